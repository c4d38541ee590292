// Stand-in for the game engine: objects, the hierarchy, lookup by name, path and tag, and the
// script lifecycle (Awake, Start, FixedUpdate, Update) that host/ drives through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other && this == other; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>Made as a root of the loaded scene; with RectTransform among the types its
        /// transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(transform);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only activeSelf changes here and Awake goes to scripts not yet awoken; OnEnable and
        /// OnDisable are never sent, unlike Unity, which sends them when an object becomes active
        /// or inactive in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // Awake is held back while a scene is being built and sent by Engine.Load afterwards,
            // and no OnEnable follows; Unity calls Awake and then OnEnable at once when the object
            // is active.
            if (activeInHierarchy && !Engine.building) Engine.Awake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeInHierarchy)
                {
                    c = child.gameObject.GetComponentInChildren<T>();
                    if (c != null) return c;
                }
            return default(T);
        }

        /// <summary>Active objects only; a name with '/' is a path, a leading '/' starts at a root.</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            IEnumerable<Transform> firsts = rooted ? Engine.roots.Where(r => r.name == parts[0]) : Engine.All().Where(t => t.name == parts[0]);
            foreach (Transform first in firsts)
            {
                Transform t = first;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.children.FirstOrDefault(c => c.name == parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that matches nothing gives an empty array in this stub, unlike Unity, which throws
        /// when the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.All().Select(t => t.gameObject).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        /// <summary>
        /// Read-only here, while Unity lets the tag be set through a component as well.
        /// </summary>
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        internal virtual string State() { return null; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it sends no OnEnable or OnDisable as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentT; }
            // The local position, rotation and scale are kept, so the world pose moves with the
            // new parent; in Unity, setting parent keeps the world pose and recomputes the local
            // values.
            set
            {
                if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this); else Engine.roots.Add(this);
            }
        }

        /// <summary>
        /// Private here, where Unity's lossyScale is public.
        /// </summary>
        Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Looks among the children, inactive ones too; a '/' steps down a level.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public IEnumerator<Transform> GetEnumerator() { return children.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal string Path { get { return parentT == null ? name : parentT.Path + "/" + name; } }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Maps straight onto localPosition x and y, ignoring anchors and pivot, whereas Unity
        /// measures anchoredPosition from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    /// <summary>The engine's part that host/ drives: the loaded scene, its frames and its output.</summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Called by SceneManager.LoadScene with the scene's name: builds its objects.</summary>
        public static Func<string, bool> sceneBuilder;
        public static string pendingScene;
        /// <summary>Wall-clock milliseconds that a frame takes.</summary>
        public static int frameMilliseconds = 20;

        public static void Print(string line) { Console.Out.WriteLine(line); Console.Out.Flush(); }

        internal static IEnumerable<Transform> All()
        {
            foreach (Transform r in roots.ToList())
                foreach (Transform t in Walk(r)) yield return t;
        }
        static IEnumerable<Transform> Walk(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToList())
                foreach (Transform d in Walk(c)) yield return d;
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return All().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>().ToList());
        }

        /// <summary>Finds any object by its full path, inactive ones too.</summary>
        public static GameObject FindPath(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            Transform root = roots.FirstOrDefault(r => r.name == parts[0]);
            if (root == null) return null;
            if (parts.Length == 1) return root.gameObject;
            Transform t = root.Find(string.Join("/", parts.Skip(1)));
            return t == null ? null : t.gameObject;
        }

        /// <summary>Sends a message by name, to private methods too; a throw is printed and the frame goes on.</summary>
        public static void Send(Component c, string method, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), method, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Error(c, method, e.InnerException); }
        }

        public static void Error(Component c, string method, Exception e)
        {
            Print("error " + c.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
        }

        static MethodInfo Message(Type type, string method, int argc)
        {
            if (messages.TryGetValue((type, method), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == argc);
            return messages[(type, method)] = m;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
        }

        internal static void AwakeTree(GameObject g)
        {
            if (building) return;
            foreach (Transform t in Walk(g.transform).Where(t => t.gameObject.activeInHierarchy).ToList())
                foreach (Component c in t.gameObject.components.ToList()) Awake(c);
        }

        /// <summary>Destroys the scene, builds the next one and wakes its active scripts.</summary>
        public static bool Load(string scene)
        {
            foreach (Transform t in All()) { t.gameObject.destroyed = true; foreach (Component c in t.gameObject.components) c.destroyed = true; }
            roots.Clear();
            building = true;
            bool built;
            try { built = sceneBuilder(scene); } finally { building = false; }
            foreach (Transform r in roots.ToList()) if (r.gameObject.activeInHierarchy) AwakeTree(r.gameObject);
            StartPending();
            return built;
        }

        /// <summary>Loads the scene a script asked for, if any; true when one was loaded.</summary>
        public static bool LoadPending()
        {
            if (pendingScene == null) return false;
            string s = pendingScene;
            pendingScene = null;
            if (!Load(s)) Print("scene " + s + " is not built by this host");
            return true;
        }

        /// <summary>Start on each active, enabled script that has not had it.</summary>
        public static void StartPending()
        {
            foreach (MonoBehaviour mb in Scripts().ToList())
                if (mb.enabled && mb.awoken && !mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        /// <summary>One frame: FixedUpdate, then Update, on every active object's enabled scripts.</summary>
        public static void Frame(bool wait)
        {
            StartPending();
            Time.time += Time.deltaTime;
            // FixedUpdate runs once in every frame here, whereas Unity runs it on a fixed
            // timestep, zero or several times per frame.
            foreach (string step in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in Scripts().ToList())
                    if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, step);
            if (wait) System.Threading.Thread.Sleep(frameMilliseconds);
            LoadPending();
        }

        /// <summary>A physics contact: OnCollisionEnter on the object's scripts.</summary>
        public static void Hit(GameObject target, string colliderName)
        {
            Collision c = new Collision(colliderName);
            // Only enabled scripts get the call here; Unity also sends collision events to
            // disabled MonoBehaviours.
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
                if (mb.enabled) Send(mb, "OnCollisionEnter", c);
        }

        /// <summary>The object's state: active, pose and each component's state.</summary>
        public static string Show(GameObject g)
        {
            Transform t = g.transform;
            var lines = new List<string> { t.Path + " active=" + g.activeSelf + " position=" + t.position + " eulerAngles=" + t.eulerAngles + " localScale=" + t.localScale };
            foreach (Component c in g.components)
            {
                string s = c.State();
                if (s != null) lines.Add("  " + c.GetType().Name + " " + s);
            }
            return string.Join(Environment.NewLine, lines);
        }

        internal static string PathOf(Component c) { return c.transform.Path; }
    }
}
