// Stand-in for the Unity player loop: scenes, life cycle messages, SendMessage, coroutines,
// Invoke, Destroy and Instantiate. A plain headless replacement, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        class Scene { public string name; public Action build; }
        class Invocation { public MonoBehaviour owner; public string method; public float at; }
        class BehaviourState { public bool awake, enabledCalled, started; }

        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly Dictionary<Behaviour, BehaviourState> states = new Dictionary<Behaviour, BehaviourState>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int suspended;
        static int pendingLoad = -1;
        static bool endOfFrame;

        public static int frameCount { get; private set; }
        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName { get { return scenes.TryGetValue(loadedLevel, out Scene s) ? s.name : string.Empty; } }
        public static bool QuitRequested { get; internal set; }
        public static TextWriter Output = Console.Out;

        // ---------------------------------------------------------------- scenes
        public static void Register(int index, string name, Action build) { scenes[index] = new Scene { name = name, build = build }; }
        public static int SceneIndex(string name) { return scenes.First(s => s.Value.name == name).Key; }
        public static void LoadLevel(int index) { pendingLoad = index; }

        /// <summary>Builds a scene's objects in code; their Awake and OnEnable run when the builder is done.</summary>
        public static void Build(Action build)
        {
            suspended++;
            int first = roots.Count;
            try { build(); }
            finally { suspended--; }
            foreach (GameObject g in roots.Skip(first).ToList()) if (g.activeInHierarchy) Activate(g);
        }

        /// <summary>Marks a tree built in code as an asset: outside the scene, sent no messages, found by no Find.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.isAsset = true;
            roots.Remove(g);
            return g;
        }

        static void DoLoad(int index)
        {
            foreach (GameObject g in roots.ToList()) if (!kept.Contains(g)) DestroyNow(g);
            loadedLevel = index;
            Build(scenes[index].build);
        }

        // ---------------------------------------------------------------- object bookkeeping
        internal static void Created(GameObject g) { roots.Add(g); }
        internal static void Root(GameObject g) { if (!g.isAsset && !roots.Contains(g)) roots.Add(g); }
        internal static void Unroot(GameObject g) { roots.Remove(g); }
        internal static void Keep(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) kept.Add(g.transform.root.gameObject);
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject r in roots.ToList())
                foreach (GameObject g in Tree(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (g.destroyed) yield break;
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        internal static GameObject FindPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy || g.name != parts[0] || (path.StartsWith("/") && g.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---------------------------------------------------------------- life cycle
        static BehaviourState State(Behaviour b)
        {
            if (!states.TryGetValue(b, out BehaviourState s)) { s = new BehaviourState(); states[b] = s; behaviours.Add(b); }
            return s;
        }

        internal static void ComponentAdded(Component c)
        {
            // While a Build or an Instantiate is under way, a new Behaviour gets no Awake here.
            // Its Awake and OnEnable run only when the builder or the clone is finished. Unity
            // instead calls Awake on an active object before AddComponent returns.
            if (c is Behaviour b && suspended == 0 && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            BehaviourState s = State(b);
            if (!s.awake) { s.awake = true; Call(b, "Awake"); }
            if (b.enabledValue && !s.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed) { s.enabledCalled = true; Call(b, "OnEnable"); }
        }

        static void Sleep(Behaviour b)
        {
            if (states.TryGetValue(b, out BehaviourState s) && s.enabledCalled) { s.enabledCalled = false; Call(b, "OnDisable"); }
        }

        static void Activate(GameObject root)
        {
            foreach (GameObject g in Tree(root).ToList())
                if (g.activeInHierarchy) foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (suspended > 0 || g.transform.root.gameObject.isAsset) return;
            if (nowActive) Activate(g);
            else foreach (GameObject d in Tree(g).ToList()) foreach (Behaviour b in d.components.OfType<Behaviour>().ToList()) Sleep(b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabledValue) Wake(b); else Sleep(b);
        }

        // ---------------------------------------------------------------- destroy
        internal static void Destroy(Object o) { if (!ReferenceEquals(o, null) && !toDestroy.Contains(o)) toDestroy.Add(o); }

        static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            // A Transform passed in matches neither branch below, so it is skipped without any
            // message. Unity refuses to destroy a Transform and logs an error.
            if (o is GameObject g)
            {
                List<GameObject> tree = Tree(g).ToList();
                foreach (GameObject d in tree) foreach (Behaviour b in d.components.OfType<Behaviour>().ToList()) Sleep(b);
                foreach (GameObject d in tree)
                {
                    foreach (Component c in d.components.ToList())
                    {
                        if (c is Behaviour b && states.TryGetValue(b, out BehaviourState s) && s.awake) Call(b, "OnDestroy");
                        Forget(c);
                    }
                    d.destroyed = true;
                }
                g.transform.parent?.children.Remove(g.transform);
                roots.Remove(g);
                kept.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b) { Sleep(b); if (states.TryGetValue(b, out BehaviourState s) && s.awake) Call(b, "OnDestroy"); }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b && states.Remove(b)) behaviours.Remove(b);
        }

        // ---------------------------------------------------------------- messages
        public static MethodInfo FindMethod(Type type, string name, object arg)
        {
            int want = arg == null ? 0 : 1;
            if (methods.TryGetValue((type, name, want), out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && best == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length > 1) continue;
                    if (p.Length == 1 && arg != null && !p[0].ParameterType.IsInstanceOfType(arg)) continue;
                    if (p.Length == 1 && arg == null && p[0].ParameterType.IsValueType) continue;
                    if (best == null || p.Length == want) best = m;
                }
            }
            methods[(type, name, want)] = best;
            return best;
        }

        /// <summary>Calls a method by name on every MonoBehaviour of the object; false when none has it.</summary>
        internal static bool Deliver(GameObject g, string name, object arg)
        {
            if (g.destroyed || !g.activeInHierarchy) return false;
            bool any = false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed) continue;
                MethodInfo m = FindMethod(b.GetType(), name, arg);
                if (m == null) continue;
                any = true;
                Invoke(b, m, arg);
            }
            return any;
        }

        static void Call(Behaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, null);
            if (m != null && m.GetParameters().Length == 0) Invoke(b, m, null);
        }

        static void Invoke(Behaviour b, MethodInfo m, object arg)
        {
            object result = Safe(() => m.Invoke(m.IsStatic ? null : b, m.GetParameters().Length == 1 ? new[] { arg } : new object[0]));
            if (result is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
        }

        /// <summary>Runs a callback as Unity does: an exception is printed and play goes on.</summary>
        public static object Safe(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Output.WriteLine("error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return null;
            }
        }
        public static void Safe(Action a) { Safe(() => { a(); return null; }); }

        // ---------------------------------------------------------------- coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                Safe(() => { moved = top.MoveNext(); });
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                co.yieldFrame = frameCount;
                co.yieldEnd = endOfFrame;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object y = co.waiting;
            switch (y)
            {
                case WaitForEndOfFrame _: return endOfFrame && (co.yieldFrame < frameCount || !co.yieldEnd);
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.resumeAt;
                case WWW www: return !endOfFrame && www.isDone;
                case Coroutine c: return !endOfFrame && c.done;
                default: return !endOfFrame && co.yieldFrame < frameCount;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, string method = null)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (which == null || co == which) && (method == null || co.stack.Last().GetType().Name.Contains("<" + method + ">")))
                    co.done = true;
        }

        /// <summary>True while a web request that a coroutine or the scripts wait on is not done.</summary>
        public static bool WebPending { get { return WWW.open > 0; } }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + delay });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (Invocation i in invocations.ToList())
            {
                if (i.owner.destroyed) { invocations.Remove(i); continue; }
                if (Time.time < i.at) continue;
                invocations.Remove(i);
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
                if (m != null) Invoke(i.owner, m, null);
                else Output.WriteLine("error: Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- the frame
        /// <summary>Runs one frame of <paramref name="dt"/> seconds of real time.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            for (int guard = 0; guard < 20; guard++)
            {
                List<Behaviour> starting = behaviours.Where(b => !states[b].started && states[b].awake && b.isActiveAndEnabled).ToList();
                if (starting.Count == 0) break;
                foreach (Behaviour b in starting)
                {
                    if (b.destroyed || states[b].started || !b.isActiveAndEnabled) continue;
                    states[b].started = true;
                    Call(b, "Start");
                }
            }
            // Each frame sends only Start, Update and LateUpdate. Unlike Unity, no FixedUpdate is
            // ever sent.
            foreach (Behaviour b in behaviours.ToList())
                if (!b.destroyed && states.TryGetValue(b, out BehaviourState s) && s.started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (Behaviour b in behaviours.ToList())
                if (!b.destroyed && states.TryGetValue(b, out BehaviourState s) && s.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            FlushDestroyed();
            endOfFrame = true;
            RunCoroutines();
            endOfFrame = false;
            Input.EndFrame();
            FlushDestroyed();
            if (pendingLoad >= 0) { int i = pendingLoad; pendingLoad = -1; DoLoad(i); }
        }

        /// <summary>Destroy takes effect after the frame's updates, before its end-of-frame coroutines.</summary>
        static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Runs frames of 1/60 s for <paramref name="seconds"/> of game time, waiting for web answers as they come.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end && !QuitRequested)
            {
                if (WebPending) System.Threading.Thread.Sleep(2);
                Frame(1f / 60f);
            }
        }

        /// <summary>Runs frames until nothing waits for a web answer (at most <paramref name="limit"/> seconds of real time).</summary>
        public static void Settle(float limit = 5f)
        {
            DateTime end = DateTime.Now.AddSeconds(limit);
            Run(0.1f);
            while (WebPending && DateTime.Now < end) Run(0.05f);
            Run(0.1f);
        }

        /// <summary>Clears every scene object and all state: a fresh start of the player (used by tests).</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            roots.Clear(); kept.Clear(); behaviours.Clear(); states.Clear(); coroutines.Clear(); invocations.Clear(); toDestroy.Clear();
            pendingLoad = -1; loadedLevel = -1; QuitRequested = false; dialog = null;
            Time.timeScale = 1;
            Application.SetDataPath(dataPath);
        }

        // ---------------------------------------------------------------- Instantiate
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                copy.transform.localPosition = src.transform.localPosition;
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { suspended--; }
            if (copy.activeInHierarchy) Activate(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfValue = src.activeSelfValue;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = g.AddComponent(c.GetType());
                    map[c] = n;
                }
            foreach (Transform child in src.transform.children)
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialized(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            // A public delegate field is copied by reference, so the clone calls the same
            // delegate. Unity does not serialize delegates, so in Unity the clone's field keeps
            // the value set by its own initializer.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            if (v is Object u) return map.TryGetValue(u, out object m) ? m : u;
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                map[v] = n;
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                map[v] = n;
                foreach (object o in list) n.Add(Remap(o, map));
                return n;
            }
            // Only [Serializable] classes declared outside any namespace, plus EventDelegateBase,
            // are deep-copied. A serializable class inside a namespace falls through to the
            // shared-reference case. Unity deep-copies serializable classes whatever their
            // namespace.
            if (v.GetType().IsSerializable && !v.GetType().IsValueType && v.GetType().Namespace == null || v is EventDelegateBase)
            {
                object n = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            // Any other reference, such as a Dictionary, ends up shared between the original and
            // the clone. Unity does not serialize these types, so in Unity the clone keeps its own
            // initial value instead.
            return v;
        }
    }

    /// <summary>Marks callback holders (NGUI's EventDelegate) whose targets Instantiate points at the clones.</summary>
    public abstract class EventDelegateBase { }
}
