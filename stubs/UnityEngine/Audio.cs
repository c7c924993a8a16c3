// Stand-in for Unity's audio mixer (not rebuilt): it remembers which snapshot was applied last.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        /// <summary>The snapshot applied last (stand-in record).</summary>
        public AudioMixerSnapshot current;

        public AudioMixer(params string[] snapshotNames)
        {
            name = "AudioMixer";
            foreach (var n in snapshotNames) snapshots[n] = new AudioMixerSnapshot { name = n, mixer = this };
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            AudioMixerSnapshot s;
            return snapshots.TryGetValue(name, out s) ? s : null;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixer mixer;
        public void TransitionTo(float timeToReach) { mixer.current = this; }
    }
}
