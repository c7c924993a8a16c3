using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The start: registers every scene and prefab builder, loads the first scene and runs the
    /// commands read from standard input (see README).
    /// </summary>
    public static class Program
    {
        public static void RegisterAll()
        {
            Front.Register();
            StageParts.Register();
            StageScene.Register();
            HomeScene.Register();
            TutorialScene.Register();
            CollectionScene.Register();
            CoffeeBreakScene.Register();
            DebugScene.Register();
        }

        public static int Main(string[] args)
        {
            RegisterAll();
            Engine.Logged += Console.WriteLine;
            Engine.Start(args.Length > 0 ? args[0] : "Splash");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                Run(words);
            }
            return 0;
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Run(string[] words)
        {
            string arg = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words[1])); break;
                case "tap": Engine.Tap(Number(words[1]), Number(words[2])); break;
                case "click": if (!Engine.Click(arg)) Console.WriteLine("no button " + arg); break;
                case "show": Show(arg); break;
                case "prefs": Prefs(); break;
                case "pause": Engine.Broadcast("OnApplicationPause"); break;
                default: Console.WriteLine("unknown command " + words[0]); break;
            }
        }

        static void Prefs()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            Console.WriteLine(File.Exists(file) ? File.ReadAllText(file).TrimEnd() : "(no saved prefs)");
        }

        /// <summary>Prints what a player would see of an object.</summary>
        public static void Show(string name)
        {
            var go = Engine.Find(name);
            if (go == null) { Console.WriteLine("no active " + name); return; }
            Console.WriteLine(Describe(go));
        }

        static string Sprite(GameObject go)
        {
            var image = go.GetComponent<Image>();
            return image != null && image.sprite != null ? ":" + image.sprite.name : "";
        }

        public static string Describe(GameObject go)
        {
            var p = go.transform.position;
            var parts = new System.Collections.Generic.List<string> { go.name + " at (" + p.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.00", CultureInfo.InvariantCulture) + ")" };
            var text = go.GetComponent<Text>();
            if (text != null) parts.Add("text \"" + text.text + "\"");
            var image = go.GetComponent<Image>();
            if (image != null)
                parts.Add("image " + (image.sprite != null ? image.sprite.name : "none") + (image.enabled ? " on" : " off")
                          + " alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture)
                          + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null) parts.Add("sprite " + (sprite.sprite != null ? sprite.sprite.name : "none") + (sprite.enabled ? " on" : " off"));
            var animator = go.GetComponent<Animator>();
            if (animator != null && Engine.AnimatorState(animator) != null) parts.Add("animator " + Engine.AnimatorState(animator));
            var children = go.transform.Cast<Transform>().Select(c => c.gameObject.name + (c.gameObject.activeSelf ? "+" : "-") + Sprite(c.gameObject)).ToList();
            if (children.Count > 0) parts.Add("children " + string.Join(" ", children));
            return string.Join("; ", parts);
        }
    }
}
