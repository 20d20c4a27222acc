// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): a plain headless replacement that lets the scripts run; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = string.Empty;
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object o) { Player.Destroy(o); }
        /// <summary>
        /// The delay t is ignored and the object goes to Player.Destroy at once, unlike Unity,
        /// which destroys it after t seconds.
        /// </summary>
        public static void Destroy(Object o, float t) { Player.Destroy(o); }
        public static void DestroyImmediate(Object o) { Player.Destroy(o); }
        public static void DestroyObject(Object o) { Player.Destroy(o); }
        public static void DontDestroyOnLoad(Object o) { Player.Keep(o); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Player.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T t = (T)Player.Clone(original, null);
            Transform tr = t is GameObject g ? g.transform : (t as Component)?.transform;
            if (tr != null) { tr.position = position; tr.rotation = rotation; }
            return t;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        /// <summary>
        /// Only components are found, since the search goes through GetComponent: asking for
        /// GameObject gives null here, unlike Unity, which returns a game object.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in Player.SceneObjects())
                if (g.activeInHierarchy) { Component c = g.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Player.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            _name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.Created(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfValue || t.gameObject.destroyed) return false;
                return !transform.root.gameObject.isAsset;
            }
        }
        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Player.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Player.ComponentAdded(c);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            if (g.destroyed || (!inactive && !g.activeSelfValue)) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.transform.children.ToArray()) Collect(c.gameObject, list, inactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy || t.gameObject.isAsset) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object arg) { SendMessage(method, arg, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object arg, SendMessageOptions options)
        {
            if (!Player.Deliver(this, method, arg) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessageUpwards(string method, object arg = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = transform; t != null; t = t.parent) any |= Player.Deliver(t.gameObject, method, arg);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessageUpwards(string method, SendMessageOptions options) { SendMessageUpwards(method, null, options); }

        public static GameObject Find(string path) { return Player.FindPath(path); }
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws for an unknown
        /// tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject._name; } set { gameObject._name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool inactive) { return gameObject.GetComponentInChildren<T>(inactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool inactive) { return gameObject.GetComponentsInChildren<T>(inactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool inactive = false) { return gameObject.GetComponentsInParent<T>(inactive); }
        public void SendMessage(string m) { gameObject.SendMessage(m); }
        public void SendMessage(string m, object a) { gameObject.SendMessage(m, a); }
        public void SendMessage(string m, SendMessageOptions o) { gameObject.SendMessage(m, o); }
        public void SendMessage(string m, object a, SendMessageOptions o) { gameObject.SendMessage(m, a, o); }
        public void SendMessageUpwards(string m, object a = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(m, a, o); }
        public void SendMessageUpwards(string m, SendMessageOptions o) { gameObject.SendMessageUpwards(m, o); }
        // What the console's `show` prints for this component; empty when nothing is seen.
        internal protected virtual string Describe() { return null; }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set { if (value != enabledValue) { enabledValue = value; Player.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;
        public static void print(object message) { Debug.Log(message); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object arg)
        {
            MethodInfo m = Player.FindMethod(GetType(), method, arg);
            if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : new object[0]));
        }
        public void StopCoroutine(Coroutine c) { Player.StopCoroutines(this, c); }
        public void StopCoroutine(string method) { Player.StopCoroutines(this, null, method); }
        public void StopAllCoroutines() { Player.StopCoroutines(this, null); }
        public void Invoke(string method, float time) { Player.Invoke(this, method, time); }
        public void CancelInvoke() { Player.CancelInvoke(this, null); }
        public void CancelInvoke(string method) { Player.CancelInvoke(this, method); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is ignored: localPosition is always kept, so the world position moves
        /// with the new parent; a child at local (1, 0, 0) under a parent at (5, 0, 0) ends at (1,
        /// 0, 0) after SetParent(null), where Unity by default keeps it at (6, 0, 0).
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            parentValue?.children.Remove(this);
            Player.Unroot(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this); else Player.Root(gameObject);
            if (was != gameObject.activeInHierarchy) Player.ActiveChanged(gameObject, !was);
        }
        public Transform root { get { Transform t = this; while (t.parent != null) t = t.parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        /// <summary>
        /// A root object gives 0, unlike Unity, which gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 position
        {
            // Rotation plays no part, only the parent's position plus its scaled offset: a child
            // at local (1, 0, 0) under a parent of scale one turned 90 degrees about z sits at
            // parent.position + (1, 0, 0) here, where Unity puts it at parent.position + (0, 1,
            // 0).
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale); }
        }
        /// <summary>
        /// Angles are added axis by axis rather than composed as rotations as Unity does, and they
        /// are not wrapped into 0 to 360.
        /// </summary>
        public Vector3 eulerAngles { get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; } set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; } }
        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool yieldEnd, done;
    }
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
}

namespace UnityEngine.UI
{
    /// <summary>Unity's UI namespace, which DBController names; nothing of it is called.</summary>
    public class Graphic : MonoBehaviour { }
}
