// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game's scripts call, run by the Engine class beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)b == null) return !Alive(a);
            if ((object)a == null) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// With no delay this stub removes the object at once, unlike Unity, which destroys it only
        /// after the current frame's updates.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0) { Engine.Schedule(t, null, () => Destroy(obj)); return; }
            if (obj is GameObject go) Engine.DestroyObject(go);
            else if (obj is Component c && c.gameObject != null)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Engine.Copy(source, position, rotation);
            if (original is GameObject) return copy;
            return copy.components[source.components.IndexOf((Component)original)];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, keepOnLoad, prefab;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool inScene { get { return !transform.root.gameObject.prefab && !destroyed; } }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Add(new T());
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// This stub matches the whole name only, while Unity also accepts a slash-separated path
        /// through parents.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
        /// <summary>Stand-in only: lets a copy made by Instantiate stop sharing its mutable state with the original.</summary>
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true, awoken, started;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (awoken && gameObject.activeInHierarchy && gameObject.inScene)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(time, this, () => Engine.Call(this, methodName, null), methodName);
        }

        public void CancelInvoke(string methodName) { Engine.Cancel(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.StepCoroutine(c);
            return c;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentValue;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 world = position;
                bool wasActive = gameObject.activeInHierarchy;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                // Only the world position is kept here; Unity's parent setter also keeps world
                // rotation and scale, which in this stub stay as local values.
                position = world;
                if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
            }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform child in children.ToList())
                foreach (Transform t in child.Walk()) yield return t;
        }

        internal void Detach(Transform child) { children.Remove(child); }

        public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

        public Vector3 position
        {
            get
            {
                if (parentValue == null) return localPosition;
                // Only the parent's z rotation turns the offset here, unlike Unity, which applies
                // the parent's full rotation.
                return parentValue.position + Quaternion.Euler(0, 0, parentValue.eulerAngles.z) * Vector3.Scale(parentValue.lossyScale, localPosition);
            }
            set
            {
                if (parentValue == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Euler(0, 0, -parentValue.eulerAngles.z) * (value - parentValue.position);
                Vector3 s = parentValue.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Angles add per component here; Unity composes the rotations, which agrees with this
            // sum when every level turns about z alone.
            get { return parentValue == null ? localEulerAngles : parentValue.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentValue == null ? value : value - parentValue.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }
    }
}
