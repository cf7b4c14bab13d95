// Stand-in for the Unity engine core (UnityEngine, .SceneManagement, .Events): a plain stand-in, not a rebuild; only the members this project calls, plus the frame loop the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    public class Object
    {
        string _name = "";
        [NonSerialized] internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Copy.Of(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Copy.Of(original); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj) EngineLoop.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = Copy.GoOf(target);
            // The root of the whole hierarchy is kept even when a child is passed. Unity keeps
            // only root objects and warns when given a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }

    // Instantiate: deep copy of a hierarchy; field values copied shallow, references inside the copied hierarchy remapped.
    static class Copy
    {
        internal static GameObject GoOf(Object o) { return o is GameObject g ? g : o is Component c ? c.gameObject : null; }

        internal static Object Of(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = GoOf(original);
            if (src == null)
            {
                var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
                Object a = (Object)m.Invoke(original, null);
                a.name = original.name + "(Clone)";
                return a;
            }
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = Build(src, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var p in pairs) Fields(p.Key, p.Value, map);
            Fields(src.transform, copy.transform, map, true);
            // Awake runs on every copied behaviour even when the copy is inactive. Unity waits
            // until the object is first active.
            foreach (var p in pairs) p.Value.Added(true);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag; go.active = src.active;
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go; go.components.Add(n); map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in src.transform.children)
            {
                if (ch.destroyed) continue;
                GameObject cg = Build(ch.gameObject, map, pairs);
                Fields(ch, cg.transform, map, true);
                cg.transform.parentT = go.transform; go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static void Fields(object src, object dst, Dictionary<object, object> map, bool transform = false)
        {
            for (Type t = src.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field is copied, private unserialized ones too, and lists or plain
                    // class objects stay shared with the source. Unity's Instantiate copies only
                    // serialized fields, deep-copying serializable lists and classes, and leaves
                    // other fields at their initial values.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (transform && (f.Name == "parentT" || f.Name == "children" || f.Name == "go")) continue;
                    object v = f.GetValue(src);
                    object n;
                    if (v != null && map.TryGetValue(v, out n)) v = n;
                    else if (v is UnityEventBase) v = Activator.CreateInstance(v.GetType());
                    f.SetValue(dst, v);
                }
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, asset, keep;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name; this.asset = asset;
            // Every GameObject gets a RectTransform here, so a cast to RectTransform always
            // succeeds. In Unity only UI objects have one.
            _transform = new RectTransform();
            _transform.go = this;
            components.Add(_transform);
            EngineLoop.objects.Add(this);
        }
        internal static GameObject Asset(string name) { return new GameObject(name, true); }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }
        internal bool activeChain
        {
            get { return active && (_transform.parentT == null || _transform.parentT.gameObject.activeChain); }
        }
        public bool activeInHierarchy { get { return activeChain && inScene; } }
        internal bool inScene { get { return !destroyed && !_transform.root.gameObject.asset; } }
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, and a behaviour made active for
        /// the first time is awoken and started at the next Step. Unity calls Awake and OnEnable
        /// inside SetActive.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return _transform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            // Null serialized fields are filled with placeholders, which Unity never does. Awake
            // then runs whenever the object is in the scene, even if inactive, whereas Unity runs
            // it only for an active object.
            Placeholders.Fill(c);
            c.Added(inScene);
            return c;
        }
        // The placeholder rule: a missing component is added, as if the scene or prefab had held it.
        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c is T x ? x : default(T);
        }
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return null;
            return AddComponent(t);
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (Component c in components) if (c is T x && !c.destroyed) r.Add(x);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> r)
        {
            if (!inactive && !g.activeChain) return;
            r.AddRange(g.GetComponents<T>());
            foreach (Transform ch in g._transform.children.ToArray()) Collect(ch.gameObject, inactive, r);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too. Unity's GetComponentInParent skips components on
            // inactive objects unless told to include them.
            for (Transform t = _transform; t != null; t = t.parentT)
            {
                T[] a = t.gameObject.GetComponents<T>();
                if (a.Length > 0) return a[0];
            }
            return default(T);
        }

        // Only objects that exist and are active; a path "A/B/C" finds "A", then follows "B/C" as Transform.Find.
        public static GameObject Find(string name)
        {
            string first = name.TrimStart('/'), rest = null;
            int i = first.IndexOf('/');
            if (i >= 0) { rest = first.Substring(i + 1); first = first.Substring(0, i); }
            GameObject hit = null;
            // The loaded scene's objects come before those kept across loads, roots before children.
            foreach (int pass in new[] { 0, 1, 2, 3 })
                foreach (GameObject g in EngineLoop.objects.ToArray())
                    if (g.name == first && g.activeInHierarchy && g._transform.root.gameObject.keep == pass > 1
                        && (g._transform.parentT == null) == (pass % 2 == 0))
                    {
                        if (string.IsNullOrEmpty(rest)) return g;
                        Transform t = g._transform.Find(rest, false);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                        if (hit == null) hit = g;
                    }
            // When no active match has the path's tail, the first match of the leading name goes
            // through the making Find, which returns an inactive child or makes the missing ones.
            // Unity gives null in that case.
            return hit == null ? null : hit._transform.Find(rest).gameObject;
        }
    }

    static class Placeholders
    {
        static int depth;
        // Null public or [SerializeField] Unity-object fields of a newly added project component get blank placeholders.
        internal static void Fill(Component c)
        {
            if (depth > 2) return;
            depth++;
            try
            {
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool ser = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), true);
                        if (!ser || f.IsInitOnly || f.GetValue(c) != null) continue;
                        Type ft = f.FieldType;
                        if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && c.gameObject.inScene)
                            f.SetValue(c, c.transform.Find(f.Name).gameObject.GetComponent(ft)); // a child the prefab held
                        else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Make(ft, f.Name));
                    }
            }
            finally { depth--; }
        }
        internal static Object Make(Type t, string name)
        {
            if (t == typeof(GameObject)) return GameObject.Asset(name);
            if (typeof(Component).IsAssignableFrom(t)) return GameObject.Asset(name).AddComponent(t);
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        internal virtual void Added(bool awake) { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal override void Added(bool awake)
        {
            EngineLoop.behaviours.Add(this);
            if (awake) Awake();
        }
        internal void Awake()
        {
            if (awoken) return;
            awoken = true;
            EngineLoop.Send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (!go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineLoop.coroutines) if ((object)c.owner == this && c.root == routine) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.coroutines) if ((object)c.owner == this) c.done = true;
        }
        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.now + time });
        }
        public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => (object)i.owner == this); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => (object)i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return EngineLoop.invokes.Exists(i => (object)i.owner == this); }
        public bool IsInvoking(string methodName) { return EngineLoop.invokes.Exists(i => (object)i.owner == this && i.method == methodName); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 _localPosition, _localScale = Vector3.one;
        Quaternion _localRotation = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// Only the world position is kept with worldPositionStays; rotation and scale keep their
        /// local values. Unity keeps world rotation and scale as well.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parentT) return;
            for (Transform a = p; a != null; a = a.parentT) if (a == (object)this) return;
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        /// <summary>
        /// World position here adds the parents' positions only, ignoring their rotation and scale,
        /// and TransformPoint does the same. Unity applies the full parent transform, so results
        /// differ under a rotated or scaled parent.
        /// </summary>
        public Vector3 position
        {
            get { return parentT == null ? _localPosition : parentT.position + _localPosition; }
            set { _localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Vector3 TransformPoint(Vector3 local) { return position + local; }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Quaternion rotation
        {
            get { return parentT == null ? _localRotation : parentT.rotation * _localRotation; }
            set { _localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        public int childCount { get { return children.Count; } }
        // The placeholder rule: a missing child is made, blank and active, on first use.
        public Transform GetChild(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index");
            while (children.Count <= index) Make("Child" + children.Count);
            return children[index];
        }
        /// <summary>
        /// A missing name makes a blank active child instead of the null that Unity's
        /// Transform.Find returns.
        /// </summary>
        public Transform Find(string n) { return Find(n, true); }
        internal Transform Find(string n, bool make)
        {
            Transform t = this;
            foreach (string seg in n.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform hit = null;
                foreach (Transform ch in t.children) if (ch.name == seg && !ch.destroyed) { hit = ch; break; }
                if (hit == null && !make) return null;
                t = hit ?? t.Make(seg);
            }
            return t;
        }
        Transform Make(string n)
        {
            var g = new GameObject(n, false);
            g.transform.parentT = this;
            children.Add(g.transform);
            return g.transform;
        }
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            List<Transform> l = parentT.children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 offsetMin { get; set; }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            // anchoredPosition is taken to be localPosition. In Unity it is measured from the
            // anchors, so the two match only when the anchors sit at the parent's pivot.
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }

    public class YieldInstruction { }
    /// <summary>
    /// The coroutine runner does not handle WaitForEndOfFrame, so it waits like yield null until
    /// the next Step. Unity resumes in the same frame, after rendering.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        internal string scene;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        double wakeAt;
        object waitFor;
        int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator r) { this.owner = owner; root = r; stack.Push(r); }

        internal void Tick()
        {
            if (done || lastFrame == Time.frames) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (waitFor is Coroutine c && !c.done) return;
            if (waitFor is AsyncOperation a && !a.isDone) return;
            if (wakeAt > Time.now + 1e-6) return;
            Advance();
        }

        internal void Advance()
        {
            lastFrame = Time.frames;
            waitFor = null; wakeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator e2) { stack.Push(e2); continue; }
                if (y is WaitForSeconds w) wakeAt = Time.now + w.seconds;
                else if (y is Coroutine || y is AsyncOperation) waitFor = y;
                return;
            }
        }
    }

    public static class Time
    {
        internal static double now, real;
        internal static int frames;
        internal static float dt, udt;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
        public static bool QuitRequested;
        /// <summary>
        /// Only a flag is set and the host decides whether to stop. Unity closes the player.
        /// </summary>
        public static void Quit() { QuitRequested = true; }
    }

    public static class Debug
    {
        public static TextWriter Output = Console.Error;
        public static void Log(object message) { Output.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        // Stand-in only: the key is down during the next frame.
        public static void Press(KeyCode k) { pending.Add(k); }
        /// <summary>
        /// A pressed key is down for exactly one Step, so GetKey gives the same answer as
        /// GetKeyDown. In Unity, GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type t = systemTypeInstance == typeof(Object) ? null : systemTypeInstance;
            string key = path + "|" + (t == null ? "" : t.FullName);
            Object o;
            if (cache.TryGetValue(key, out o) && o) return o;
            if (t == null || t == typeof(TextAsset))
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string f = Path.Combine(Root, path + ext);
                    if (File.Exists(f)) { o = new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) }; break; }
                }
            // A missing asset of any type but TextAsset yields a blank placeholder, cached like a
            // real one, where Unity's Resources.Load returns null. A missing TextAsset still gives
            // null.
            if (o == null && (t == null || typeof(Object).IsAssignableFrom(t)) && t != typeof(TextAsset))
                o = Placeholders.Make(t ?? typeof(GameObject), Path.GetFileName(path));
            if (o != null) cache[key] = o;
            return o;
        }
    }

    // Stand-in only: the frame loop that the start program and the tests drive.
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<AI.NavMeshAgent> agents = new List<AI.NavMeshAgent>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static List<Action> later = new List<Action>();
        internal static AsyncOperation load;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public double due; }

        public static void RunLater(Action a) { later.Add(a); }

        public static void Step()
        {
            // Each Step is one frame of fixed length, 1/targetFrameRate or else 1/30 s, whatever
            // the wall clock does. Unity measures the real frame time.
            float frame = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f;
            Time.frames++;
            Time.udt = frame;
            Time.dt = frame * Time.timeScale;
            Time.now += Time.dt;
            Time.real += frame;
            Input.down.Clear(); Input.down.UnionWith(Input.pending); Input.pending.Clear();
            List<Action> due = later; later = new List<Action>();

            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    {
                        any = true; b.started = true;
                        b.Awake();
                        if (Send(b, "Start") is IEnumerator r) b.StartCoroutine(r);
                    }
            }
            Each("Update");
            foreach (AI.NavMeshAgent a in agents.ToArray()) a.Tick();
            Each("LateUpdate");

            foreach (Invocation i in invokes.ToArray())
            {
                if (!i.owner) { invokes.Remove(i); continue; }
                if (i.due > Time.now + 1e-6) continue;
                invokes.Remove(i);
                Send(i.owner, i.method);
            }
            // Coroutines resume after LateUpdate here. Unity resumes those waiting on null or
            // WaitForSeconds after Update and before LateUpdate.
            foreach (Coroutine c in coroutines.ToArray()) c.Tick();
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Tick(Time.dt);
            foreach (Action a in due)
                try { a(); } catch (Exception e) { Report(e); }

            Predicate<KeyValuePair<Object, double>> ripe = d => d.Value <= Time.now + 1e-6;
            List<KeyValuePair<Object, double>> gone = destroys.FindAll(ripe);
            destroys.RemoveAll(ripe);
            foreach (var d in gone) DestroyNow(d.Key);
            // A scene load only destroys the old roots not kept across loads and then raises
            // sceneLoaded. Unlike Unity, no object of the named scene is made.
            if (load != null && load.allowSceneActivation)
            {
                AsyncOperation op = load; load = null;
                foreach (GameObject g in objects.ToArray())
                    if (g.transform.parentT == null && g.inScene && !g.keep) DestroyNow(g);
                SceneManager.active = new Scene(op.scene);
                op.isDone = true;
                SceneManager.Raise();
            }
            behaviours.RemoveAll(b => b.destroyed);
            agents.RemoveAll(b => b.destroyed);
            Input.down.Clear();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        internal static object Send(MonoBehaviour b, string method)
        {
            Type t = b.GetType();
            string key = t.FullName + ":" + method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                    m = x.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        // As in Unity, an exception in a script is logged and the frame goes on; Errors keeps them for the host.
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static void Report(Exception e) { Errors.Add(e); Debug.Log(e); }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                    c.destroyed = true;
                }
                Transform p = g.transform.parentT;
                if (p != null) p.children.Remove(g.transform);
                objects.Remove(g);
                g.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // Stand-in only (tests): every object gone, time and settings back to their start.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); agents.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            later.Clear(); load = null; Errors.Clear();
            SceneManager.active = new Scene("");
            SceneManager.ClearHandlers();
            Input.pending.Clear(); Input.down.Clear();
            Time.now = Time.real = 0; Time.frames = 0; Time.dt = Time.udt = 0; Time.timeScale = 1f;
            Application.targetFrameRate = -1; Application.QuitRequested = false;
            Resources.cache.Clear();
            Random.InitState(0);
            DG.Tweening.DOTween.Clear();
            RiseSdk.Instance.Defaults();
            RiseSdkListener.Clear();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();
        public void RemoveAllListeners() { calls.Clear(); }
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name ?? ""; } }
        public GameObject[] GetRootGameObjects()
        {
            var r = new List<GameObject>();
            // Objects kept across loads are listed too. In Unity they belong to a separate scene
            // and are not roots of the active one.
            foreach (GameObject g in EngineLoop.objects) if (g.transform.parent == null && g.inScene) r.Add(g);
            return r.ToArray();
        }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void Raise() { if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single); }
        internal static void ClearHandlers() { sceneLoaded = null; }
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { EngineLoop.load = new AsyncOperation { scene = sceneName }; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineLoop.load = new AsyncOperation { scene = sceneName };
        }
    }
}
