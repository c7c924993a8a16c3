// Stand-in for the Unity engine's runtime (not rebuilt): the frame loop, messages, coroutines,
// cloning, scenes, prefabs and input. Stand-in-only API lives here; player/ and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances by exactly this step, so Time.deltaTime is always Step times
        /// timeScale; Unity instead measures each frame's real duration.
        /// </summary>
        public const float Step = 1f / 60f;
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> sceneOps = new List<Action>();
        static readonly Queue<InputState> inputQueue = new Queue<InputState>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int buildDepth;

        internal static string BuildingScene;
        internal static string ActiveScene;
        internal static readonly List<string> loadedScenes = new List<string>();
        internal static bool Building { get { return buildDepth > 0; } }
        internal static float realTime, scaledTime;
        internal static int frame;
        internal static InputState input = new InputState();
        internal static readonly List<Action> everyUpdate = new List<Action>();

        /// <summary>Every log line in order (scene changes, Debug.Log, stand-in calls).</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Exceptions thrown by the game's code, logged and passed over as Unity does.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static event Action<string> Logged;

        internal class InputState
        {
            public bool down, up;
            public Vector2 position;
            public int touches;
        }

        public static void Log(string line)
        {
            Lines.Add(line);
            Logged?.Invoke(line);
        }

        static void Error(string where, Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string line = "error in " + where + ": " + e.GetType().Name + ": " + e.Message;
            Errors.Add(line + "\n" + e.StackTrace);
            Log(line);
            if (Environment.GetEnvironmentVariable("GAME_TRACE") != null) Log(e.StackTrace);
        }

        // ---- registries ----
        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
        public static void RegisterPrefab(string path, Func<GameObject> builder) { prefabBuilders[path] = builder; }

        /// <summary>Forgets every object, scene and clock state (the registries stay).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); sceneOps.Clear(); inputQueue.Clear();
            prefabs.Clear(); everyUpdate.Clear(); loadedScenes.Clear(); Lines.Clear(); Errors.Clear();
            Physics2D.contacts.Clear();
            Resources.placeholders.Clear();
            Animator.pending.Clear();
            realTime = scaledTime = 0; frame = 0; Time.timeScale = 1; Time.deltaTime = 0;
            input = new InputState(); ActiveScene = null;
        }

        internal static GameObject Prefab(string path)
        {
            GameObject go;
            if (prefabs.TryGetValue(path, out go)) return go;
            Func<GameObject> builder;
            if (!prefabBuilders.TryGetValue(path, out builder)) return null;
            buildDepth++;
            string saved = BuildingScene;
            BuildingScene = null;
            try { go = builder(); }
            finally { buildDepth--; BuildingScene = saved; }
            MarkAsset(go);
            prefabs[path] = go;
            return go;
        }
        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform c in go.transform) MarkAsset(c.gameObject);
        }

        // ---- objects ----
        internal static void OnDestroyed(GameObject go, Action action)
        {
            (go.onDestroy ?? (go.onDestroy = new List<Action>())).Add(action);
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<Object> AllObjects()
        {
            var all = objects.Concat(prefabs.Values.SelectMany(Tree)).Where(g => !g.destroyed).ToList();
            return all.Cast<Object>().Concat(all.SelectMany(g => g.components));
        }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.isAsset); }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        internal static void Activate(GameObject go)
        {
            if (Building || go.isAsset) return;
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (!(c is Behaviour b) || c.destroyed || !go.activeInHierarchy) continue;
                Awaken(b);
            }
            foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            if (Building) return;
            foreach (var c in go.components.ToList())
            {
                var b = c as Behaviour;
                if (b == null) continue;
                StopCoroutines(b);
                if (b.awoken && b.enabled) Send(b, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed || o.destroyPending) return;
            o.destroyPending = true;
            toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                if (c is Behaviour b)
                {
                    StopCoroutines(b);
                    if (b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject?.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            foreach (var g in Tree(go).ToList())
            {
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                    if (b.awoken) Send(b, "OnDestroy");
            }
            go.transform.parentTransform?.children.Remove(go.transform);
            foreach (var g in Tree(go).ToList())
            {
                if (g.onDestroy != null) foreach (var a in g.onDestroy.ToList()) a();
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        // ---- cloning (Instantiate) ----
        internal static Object Clone(Object original, Vector3? position)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcRoot, null, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue) root.transform.position = position.Value;
            if (!Building && root.activeInHierarchy) Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            go.scene = parent == null ? (BuildingScene ?? ActiveScene) : parent.gameObject.scene;
            map[src] = go;
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.rotation = src.transform.rotation;
            map[src.transform] = t;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            for (Type t = src.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engine));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engineAssembly && t.IsValueType) return true;
            return !t.IsInterface && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && t.IsSerializable;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow)
        {
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is UI.Button.ButtonClickedEvent ev) return ev.Copy(x => (Object)CopyValue(x, map, true));
            if (v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, shallow), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(CopyValue(e, map, shallow));
                return copy;
            }
            if (shallow || !v.GetType().IsSerializable) return v;
            var inst = Activator.CreateInstance(v.GetType(), true);
            foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(inst, CopyValue(f.GetValue(v), map, false));
            return inst;
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methodCache.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsAbstract)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        internal static bool Send(Behaviour b, string name) { return Send(b, name, null, false); }

        internal static bool Send(Behaviour b, string name, object arg, bool hasArg)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Error(b.GetType().Name + "." + name, e); }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) received |= Send(b, name, arg, hasArg);
            // A missing receiver only adds a log line here, while Unity's SendMessage with its
            // default RequireReceiver option reports it as an error.
            if (!received) Log("SendMessage " + name + " has no receiver on " + go.name);
        }

        /// <summary>Sends a message to every live behaviour (e.g. OnApplicationPause).</summary>
        public static void Broadcast(string name)
        {
            foreach (var b in Behaviours()) Send(b, name);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy)
                          .SelectMany(g => g.components.OfType<MonoBehaviour>())
                          .Where(b => !b.destroyed && b.enabled && b.awoken).ToList();
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            if (owner.gameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastStep = frame;
            co.waitingFor = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Error(co.owner.GetType().Name + " coroutine", e); Finish(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds w) { co.resumeAt = scaledTime + w.seconds; co.waitingFor = w; return; }
                if (cur is Coroutine c && !c.done) { c.waiters.Add(co); co.waitingFor = c; return; }
                // Unity instead holds a yielded WWW until its download is done, resumes
                // WaitForEndOfFrame at the end of the same frame and resumes WaitForFixedUpdate
                // after the next FixedUpdate.
                co.waitingFor = null; // null, WWW and anything else: the next frame
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (var w in co.waiters.ToList())
                if (!w.done && w.waitingFor == co) Advance(w);
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner && c.root == routine).ToList()) StopCoroutine(co);
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) StopCoroutine(co);
        }

        static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.lastStep == frame || co.waitingFor is Coroutine) continue;
                if (co.waitingFor is WaitForSeconds && scaledTime < co.resumeAt) continue;
                Advance(co);
            }
        }

        // ---- the frame ----
        /// <summary>Runs one frame: Start, FixedUpdate and contacts (unless paused), Update, animation
        /// events, coroutines, EveryUpdate, then destroys and scene loads.</summary>
        public static void Frame()
        {
            frame++;
            realTime += Step;
            Time.deltaTime = Step * Time.timeScale;
            scaledTime += Time.deltaTime;
            input = inputQueue.Count > 0 ? inputQueue.Dequeue() : new InputState { position = input.position };

            foreach (var b in Behaviours())
            {
                if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame whenever timeScale
                // is above zero. Unity runs them once per fixed timestep of scaled time (0.02
                // seconds by default), so zero, one or several times in a frame.
                foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "FixedUpdate");
                Physics2D.Step();
            }
            // Start, FixedUpdate and Update are the only per-frame messages sent here; Unity also
            // sends LateUpdate after every Update, and that never arrives in this stub.
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            Animator.Tick();
            ResumeCoroutines();
            foreach (var a in everyUpdate.ToList()) a();
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            while (sceneOps.Count > 0)
            {
                var ops = sceneOps.ToList();
                sceneOps.Clear();
                foreach (var op in ops) op();
            }
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / Step);
            for (int i = 0; i < n; i++) Frame();
        }

        // ---- scenes ----
        internal static void LoadScene(string name, bool additive)
        {
            sceneOps.Add(() =>
            {
                if (!additive)
                {
                    foreach (var go in objects.Where(g => g.transform.parent == null && g.scene != DontDestroyScene).ToList()) DestroyNow(go);
                    loadedScenes.Clear();
                    ActiveScene = name;
                }
                loadedScenes.Add(name);
                Log((additive ? "scene additive " : "scene load ") + name);
                Build(name);
            });
        }

        internal static void UnloadScene(string name)
        {
            sceneOps.Add(() =>
            {
                Log("scene unload " + name);
                loadedScenes.Remove(name);
                foreach (var go in objects.Where(g => g.transform.parent == null && g.scene == name).ToList()) DestroyNow(go);
            });
        }

        static void Build(string name)
        {
            Action builder;
            if (!sceneBuilders.TryGetValue(name, out builder)) { Log("unknown scene " + name); return; }
            int before = objects.Count;
            buildDepth++;
            BuildingScene = name;
            try { builder(); }
            catch (Exception e) { Error("scene " + name, e); }
            finally { buildDepth--; BuildingScene = null; }
            foreach (var go in objects.Skip(before).Where(g => g.transform.parent == null && !g.isAsset && !g.destroyed).ToList()) Activate(go);
        }

        /// <summary>Loads a scene now (the start of the program or a test).</summary>
        public static void Start(string scene)
        {
            LoadScene(scene, false);
            EndOfFrame();
        }

        // ---- input ----
        /// <summary>Animation event data: after that trigger and time, the animator's object gets the message.</summary>
        public static void AddAnimationEvent(Animator animator, string trigger, float seconds, string method)
        {
            animator.events.Add((trigger, seconds, method));
        }

        /// <summary>The trigger an animator played last (its state in the stand-in).</summary>
        public static string AnimatorState(Animator animator) { return animator.state; }

        /// <summary>An audio clip of that length (the art is missing; only the length matters).</summary>
        public static AudioClip Clip(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }

        /// <summary>A tap at screen point (x, y): down and touching for two frames, released on the third.</summary>
        public static void Tap(float x, float y)
        {
            var p = new Vector2(x, y);
            inputQueue.Enqueue(new InputState { down = true, position = p, touches = 1 });
            inputQueue.Enqueue(new InputState { position = p, touches = 1 });
            inputQueue.Enqueue(new InputState { up = true, position = p });
            for (int i = 0; i < 3; i++) Frame();
        }

        /// <summary>Clicks the Button on the active object of that name, or else the one whose label
        /// reads that; false when there is none.</summary>
        public static bool Click(string name)
        {
            var buttons = LiveObjects().Where(g => g.activeInHierarchy && g.GetComponent<UI.Button>() != null).ToList();
            var go = buttons.LastOrDefault(g => g.name == name)
                  ?? buttons.LastOrDefault(g => g.GetComponentInChildren<UI.Text>()?.text == name);
            var button = go?.GetComponent<UI.Button>();
            if (button == null || !button.enabled || !button.interactable) return false;
            button.onClick.Invoke();
            EndOfFrame();
            return true;
        }

        /// <summary>The active object of that name, or path of names ("Result/Stage"), if any.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in LiveObjects().Where(g => g.name == parts[0] && g.activeInHierarchy).Reverse())
            {
                var t = parts.Length > 1 ? go.transform.FindChild(string.Join("/", parts.Skip(1))) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>The live object of that name, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            return LiveObjects().LastOrDefault(g => g.name == name);
        }
    }
}
