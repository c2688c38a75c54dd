// Stand-in only, not part of the engine's API: the host side of the engine stand-in. The example and
// the tests use it to register scene builders, step frames, set the pointer and keys, send
// OnApplicationPause and clear everything; the stand-in's classes use it for the life cycle, Invoke,
// coroutines, 2D triggers and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer { public double at; public MonoBehaviour owner; public string name; public Action action; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly List<Action> frameUpdaters = new List<Action>();
        static bool loading;
        static string pendingScene;
        internal static double now;

        /// <summary>Every line the engine and the stand-ins printed since the last Clear.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>The scene that was loaded last.</summary>
        public static string scene { get; private set; }

        public static void Print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Loads a scene at once, as the engine does with the first scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyObject(go);
            touching.Clear();
            scene = name;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Behaviour b in go.GetComponents<Behaviour>())
                        if (!b.awoken && !b.destroyed) Awaken(b);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>A prefab: an object outside the scene, which gets no life-cycle calls and no finds.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void SetPointer(bool held, Vector3 position)
        {
            Input.held = held;
            Input.mousePosition = position;
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        /// <summary>
        /// FixedUpdate runs exactly once per Step whatever dt is. The engine runs it on its own
        /// fixed timestep, which may be several times or not at all in a frame.
        /// </summary>
        public static void Step(float dt)
        {
            now += dt;
            Time.deltaTime = dt;
            Debug.lines.Clear();
            List<GameObject> scene = SceneObjects();
            List<Behaviour> all = scene.SelectMany(g => g.GetComponents<Behaviour>()).ToList();
            foreach (Behaviour b in all)
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            Each(all, "FixedUpdate");
            Triggers(scene);
            Each(all, "Update");
            foreach (Timer t in timers.Where(t => t.at <= now + 1e-6).OrderBy(t => t.at).ToList())
            {
                if (!timers.Remove(t)) continue;
                if (t.owner == null && (object)t.owner != null) continue;
                t.action();
            }
            foreach (Coroutine c in coroutines.Where(c => c.resumeAt <= now + 1e-6).ToList())
                if (coroutines.Contains(c)) StepCoroutine(c);
            foreach (Action updater in frameUpdaters.ToList()) updater();
            Input.keysDown.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void Each(List<Behaviour> all, string method)
        {
            foreach (Behaviour b in all)
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, method, null);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as the OS sends the app to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in SceneObjects().SelectMany(g => g.GetComponents<Behaviour>()).ToList())
                if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", paused);
        }

        /// <summary>Forgets every object, timer, saved value, line printed and platform, for the next test.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToList()) DestroyObject(go);
            timers.Clear();
            coroutines.Clear();
            touching.Clear();
            frameUpdaters.Clear();
            log.Clear();
            Debug.lines.Clear();
            PlayerPrefs.DeleteAll();
            Input.keysDown.Clear();
            Input.held = false;
            Social.Active = null;
            pendingScene = null;
            now = 0;
            Random.InitState(0);
        }

        internal static List<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            go.transform.parent?.Detach(go.transform);
            foreach (Transform t in go.transform.Walk())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                objects.Remove(t.gameObject);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        internal static void Schedule(float delay, MonoBehaviour owner, Action action, string name = null)
        {
            timers.Add(new Timer { at = now + delay, owner = owner, name = name, action = action });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(t => t.owner == owner && t.name == name);
        }

        internal static void StepCoroutine(Coroutine c)
        {
            if (c.owner.destroyed || !c.routine.MoveNext()) { coroutines.Remove(c); return; }
            // A yield of anything but WaitForSeconds resumes 1e-5 seconds later, which in practice
            // is the next Step.
            c.resumeAt = now + (c.routine.Current is WaitForSeconds w ? w.seconds : 1e-5);
        }

        /// <summary>Calls a method by name, any visibility, with or without the one argument it takes.</summary>
        internal static void Call(Component target, string name, object arg)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static void Awaken(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake", null);
            if (b.enabledValue && !b.destroyed) Call(b, "OnEnable", null);
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b && !loading && c.gameObject.inScene && c.gameObject.activeInHierarchy) Awaken(b);
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in ActiveSubtree(child.gameObject)) yield return g;
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading || !go.inScene) return;
            foreach (GameObject g in ActiveSubtree(go).ToList())
                foreach (Behaviour b in g.GetComponents<Behaviour>())
                {
                    if (active && !b.awoken) Awaken(b);
                    else if (b.awoken && b.enabledValue) Call(b, active ? "OnEnable" : "OnDisable", null);
                    if (!active) coroutines.RemoveAll(c => c.owner == b);
                }
        }

        /// <summary>A deep copy of an object and its children with every component and field;
        /// references into the copied hierarchy point at the copies, others stay.</summary>
        internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = null;
            foreach (Transform t in source.transform.Walk())
            {
                GameObject g = new GameObject(t.name) { tag = t.gameObject.tag, activeSelfValue = t.gameObject.activeSelf };
                root = root ?? g;
                map[t.gameObject] = g;
                Transform ct = g.transform;
                if (t != source.transform) ct.parent = (Transform)map[t.parent];
                ct.localPosition = t.localPosition;
                ct.localEulerAngles = t.localEulerAngles;
                ct.localScale = t.localScale;
                map[t] = ct;
                foreach (Component c in t.gameObject.components.Skip(1))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    g.Add(cc);
                    map[c] = cc;
                    pairs.Add((c, cc));
                }
            }
            foreach ((Component from, Component to) in pairs)
            {
                if (from is Behaviour fb) ((Behaviour)to).enabledValue = fb.enabledValue;
                for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach ((Component from, Component to) in pairs) to.OnCopied();
            foreach ((Component from, Component to) in pairs) Added(to);
            return root;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Only OnTriggerEnter2D is ever sent, for colliders that begin to overlap where at least
        /// one of them is on an object with a Rigidbody2D. There is no OnTriggerStay2D or
        /// OnTriggerExit2D and no isTrigger check, unlike the engine.
        /// </summary>
        static void Triggers(List<GameObject> scene)
        {
            List<Collider2D> colliders = scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D mover in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null).ToList())
                foreach (Collider2D other in colliders)
                {
                    if (other.gameObject == mover.gameObject || !mover.Overlaps(other)) continue;
                    overlapping.Add((mover, other));
                    if (touching.Contains((mover, other))) continue;
                    if (mover.gameObject.activeInHierarchy) mover.SendMessage("OnTriggerEnter2D", other);
                    if (other.gameObject.activeInHierarchy) other.SendMessage("OnTriggerEnter2D", mover);
                }
            touching.Clear();
            touching.UnionWith(overlapping);
        }
    }
}
