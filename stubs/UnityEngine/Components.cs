// Stand-in for the Unity engine (not rebuilt): cameras, renderers, animators, audio and the 2D box
// contacts, with just the members the game's scripts call. No rendering, no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
        // Screen space is world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + p; }
    }

    public class AudioListener : Behaviour { }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
    }

    public class Animator : Behaviour
    {
        internal struct Pending { public Animator animator; public string trigger; public string method; public float due; public bool unscaled; }
        internal static readonly List<Pending> pending = new List<Pending>();

        internal List<(string trigger, float seconds, string method)> events = new List<(string, float, string)>();
        internal string state;
        public bool applyRootMotion;
        public AnimatorUpdateMode updateMode;

        /// <summary>
        /// Unlike Unity, where a trigger is a parameter that the controller's transitions consume,
        /// this stub makes the trigger name the current state at once and schedules the
        /// animation-event methods listed for it. Calling it again for a state that still has
        /// events pending is ignored.
        /// </summary>
        public void SetTrigger(string name)
        {
            bool running = pending.Any(p => p.animator == this && p.trigger == name);
            if (state == name && running) return;
            pending.RemoveAll(p => p.animator == this);
            state = name;
            bool unscaled = updateMode == AnimatorUpdateMode.UnscaledTime;
            foreach (var e in events.Where(e => e.trigger == name))
                pending.Add(new Pending { animator = this, trigger = name, method = e.method, unscaled = unscaled, due = (unscaled ? Engine.realTime : Engine.scaledTime) + e.seconds });
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }

        public void Stop() { pending.RemoveAll(p => p.animator == this); }

        void OnEnable()
        {
            if (state == null && events.Any(e => e.trigger == "")) SetTrigger("");
        }

        internal static void Tick()
        {
            foreach (var p in pending.ToList())
            {
                if (p.animator.destroyed) { pending.Remove(p); continue; }
                if (!p.animator.isActiveAndEnabled) continue;
                if ((p.unscaled ? Engine.realTime : Engine.scaledTime) < p.due) continue;
                pending.Remove(p);
                p.animator.gameObject.SendMessage(p.method);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1;
        float playStart = -1;
        /// <summary>How many one-shots it has played (stand-in record).</summary>
        public int oneShots;

        public bool isPlaying
        {
            get { return playStart >= 0 && (loop || clip == null || Engine.realTime - playStart < clip.length); }
        }
        public void Play() { playStart = Engine.realTime; }
        public void Stop() { playStart = -1; }
        /// <summary>
        /// The clip argument is ignored and nothing is heard, unlike Unity, which plays the clip;
        /// only the counter grows.
        /// </summary>
        public void PlayOneShot(AudioClip c) { oneShots++; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>A one-way platform: contacts begin only from above.</summary>
    public class PlatformEffector2D : Behaviour
    {
        public bool useOneWay = true;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        internal static readonly Dictionary<(BoxCollider2D, BoxCollider2D), bool> contacts = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        /// <summary>The project's layer collision matrix: pairs of layers that never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }

        static bool Ignored(GameObject a, GameObject b)
        {
            return ignoredLayers.Contains(a.layer < b.layer ? (a.layer, b.layer) : (b.layer, a.layer));
        }

        struct Box { public BoxCollider2D c; public float minX, maxX, minY, maxY; public Rigidbody2D body; }

        static Box BoxOf(BoxCollider2D c)
        {
            var t = c.transform;
            // Rotation is ignored here: each box is an axis-aligned rectangle built from position,
            // offset and lossyScale, whereas Unity's BoxCollider2D turns with its Transform.
            Vector3 p = t.position, s = t.lossyScale;
            float cx = p.x + c.offset.x * s.x, cy = p.y + c.offset.y * s.y;
            float hx = Math.Abs(c.size.x * s.x) / 2, hy = Math.Abs(c.size.y * s.y) / 2;
            Rigidbody2D body = null;
            for (var x = t; x != null && body == null; x = x.parent) body = x.GetComponent<Rigidbody2D>();
            return new Box { c = c, minX = cx - hx, maxX = cx + hx, minY = cy - hy, maxY = cy + hy, body = body };
        }

        static List<Box> Boxes()
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy)
                         .SelectMany(g => g.components.OfType<BoxCollider2D>())
                         .Where(c => c.enabled && !c.destroyed).Select(BoxOf).ToList();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            // Only box colliders are tested, as unrotated rectangles, while Unity tests every
            // Collider2D shape.
            return Boxes().Where(b => (layerMask & (1 << b.c.gameObject.layer)) != 0)
                          .Where(b => point.x >= b.minX && point.x <= b.maxX && point.y >= b.minY && point.y <= b.maxY)
                          .Select(b => (Collider2D)b.c).FirstOrDefault();
        }

        // One contact step: pairs that start, keep or stop overlapping get Enter, Stay or Exit.
        // As in Unity, a pair needs a Rigidbody2D on one side, and a non-trigger pair a
        // non-kinematic one.
        internal static void Step()
        {
            var boxes = Boxes().OrderBy(b => b.minX).ToList();
            var now = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                var a = boxes[i];
                for (int j = i + 1; j < boxes.Count && boxes[j].minX <= a.maxX; j++)
                {
                    var b = boxes[j];
                    if (b.minY > a.maxY || b.maxY < a.minY || a.c.gameObject == b.c.gameObject) continue;
                    if (a.body == null && b.body == null) continue;
                    if (Ignored(a.c.gameObject, b.c.gameObject)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger && (a.body == null || a.body.isKinematic) && (b.body == null || b.body.isKinematic)) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (!trigger && !contacts.ContainsKey(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c)) && (FromBelow(a, b) || FromBelow(b, a))) continue;
                    now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
                }
            }
            now.Sort((p, q) => p.Item1.id != q.Item1.id ? p.Item1.id.CompareTo(q.Item1.id) : p.Item2.id.CompareTo(q.Item2.id));
            var seen = new HashSet<(BoxCollider2D, BoxCollider2D)>(now);
            foreach (var old in contacts.Keys.Where(k => !seen.Contains(k)).ToList())
            {
                contacts.Remove(old);
                if (Alive(old.Item1) && Alive(old.Item2)) Notify(old.Item1, old.Item2, "Exit");
            }
            foreach (var pair in now)
            {
                bool had = contacts.ContainsKey(pair);
                contacts[pair] = true;
                if (Alive(pair.Item1) && Alive(pair.Item2)) Notify(pair.Item1, pair.Item2, had ? "Stay" : "Enter");
            }
        }

        const float OneWayTolerance = 0.15f;
        // A contact with a one-way platform begins only when the other box comes down onto its top.
        static bool FromBelow(Box platform, Box other)
        {
            // Here an effector on the platform's object is enough, whereas Unity applies a
            // PlatformEffector2D only to colliders that have usedByEffector set.
            var effector = platform.c.GetComponent<PlatformEffector2D>();
            return effector != null && effector.useOneWay && other.minY < platform.maxY - OneWayTolerance;
        }

        static bool Alive(BoxCollider2D c) { return !c.destroyed && c.gameObject.activeInHierarchy && c.enabled; }

        static void Notify(BoxCollider2D a, BoxCollider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(a.gameObject, message, trigger ? (object)b : new Collision2D { collider = b });
            Deliver(b.gameObject, message, trigger ? (object)a : new Collision2D { collider = a });
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed) Engine.Send(m, message, arg, true);
        }
    }
}
