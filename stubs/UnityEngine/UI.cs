// Stand-in for Unity's UI module (not rebuilt): images, texts, buttons and scroll views hold their
// values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        /// <summary>
        /// Image does not override this empty method here, while Unity's Image resizes its
        /// RectTransform to the sprite's size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
        public float horizontalNormalizedPosition;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>What the inspector wires: persistent (target, method) calls, plus listeners.</summary>
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            readonly List<(Object target, string method)> calls = new List<(Object, string)>();

            public void AddListener(Action call) { listeners.Add(call); }
            /// <summary>Stand-in: wires a click to target.method as the inspector does.</summary>
            public void AddPersistent(Object target, string method) { calls.Add((target, method)); }

            public void Invoke()
            {
                foreach (var c in calls.ToList())
                {
                    if (c.target == null) continue;
                    var m = c.target.GetType().GetMethod(c.method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    try { m.Invoke(c.target, null); }
                    catch (System.Reflection.TargetInvocationException e) { Engine.Log("error in " + c.method + ": " + e.InnerException.Message); Engine.Errors.Add(e.InnerException.ToString()); }
                }
                foreach (var l in listeners.ToList()) l();
            }

            internal ButtonClickedEvent Copy(Func<Object, Object> map)
            {
                var e = new ButtonClickedEvent();
                foreach (var c in calls) e.calls.Add((map(c.target), c.method));
                return e;
            }
        }
    }
}
