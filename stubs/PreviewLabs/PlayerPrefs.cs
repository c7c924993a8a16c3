// Stand-in for the PreviewLabs.PlayerPrefs library: integer preferences kept in memory; Flush
// writes them to a file in Application.persistentDataPath, read back on first use.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, FileName); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int cut = line.LastIndexOf('=');
                            int v;
                            if (cut > 0 && int.TryParse(line.Substring(cut + 1), out v)) values[line.Substring(0, cut)] = v;
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void DeleteAll() { Values.Clear(); }

        public static void Flush()
        {
            File.WriteAllLines(FilePath, Values.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>Stand-in only: forget what is in memory, so the next use reads the file again.</summary>
        public static void Reload() { values = null; }
    }
}
