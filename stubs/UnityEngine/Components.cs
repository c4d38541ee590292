// Stand-in for the game engine: components, assets, time, application, scene loading and the
// Android bridge. What the engine would make seen or heard is printed a line each.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static string persistentDataPath = "data";
        public static void Quit() { Engine.Print("quit"); }
        public static void OpenURL(string url) { Engine.Print("url " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    /// <summary>Assets are the files under Resources/ beside the program; an asset is named after its path.</summary>
    public static class Resources
    {
        static string File(string path)
        {
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault();
        }

        public static Object Load(string path)
        {
            string f = File(path);
            if (f == null) return null;
            Object o = f.EndsWith(".wav") ? (Object)new AudioClip() : new Sprite();
            o.name = path;
            return o;
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            return File(path) == null ? null : new T { name = path };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play()
        {
            if (clip != null && !destroyed) Engine.Print("sound " + Engine.PathOf(this) + " " + clip.name);
        }
        internal override string State() { return "clip=" + (clip == null ? "null" : clip.name) + " volume=" + volume.ToString("F3", System.Globalization.CultureInfo.InvariantCulture); }
    }

    public class Animator : Behaviour
    {
        string state;
        /// <summary>A disabled Animator does not take the state.</summary>
        public void Play(string stateName)
        {
            if (!enabled) return;
            state = stateName;
            if (!destroyed) Engine.Print("anim " + Engine.PathOf(this) + " " + stateName);
        }
        public void Rebind() { state = null; }
        internal override string State() { return "enabled=" + enabled + " state=" + (state ?? "none"); }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled Camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        internal override string State() { return "enabled=" + enabled; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal override string State() { return "enabled=" + enabled; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Physics is not simulated: a body keeps its values, and torque adds to its spin.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float angularDrag = 0.05f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // The mode is ignored here and the spin changes at once by torque times
            // fixedDeltaTime, with no mass or inertia. Unity applies the torque at the next
            // physics step, scaled by inertia and ForceMode.
            angularVelocity = angularVelocity + torque * Time.fixedDeltaTime;
        }
        internal override string State() { return "angularVelocity=" + angularVelocity + " angularDrag=" + angularDrag.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody;
        internal override string State() { return "connectedBody=" + (connectedBody == null ? "null" : Engine.PathOf(connectedBody)); }
    }

    public class Collider : Component
    {
        internal string colliderName;
        public new string name { get { return colliderName; } }
    }

    public class Collision
    {
        public Collider collider { get; }
        internal Collision(string colliderName) { collider = new Collider { colliderName = colliderName }; }
    }

    /// <summary>Prints the Java call it would make.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            Engine.Print("java " + className + "." + fieldName);
            // Unity reads the Java static field. This stub builds a new T from a text naming the
            // field, so T needs a constructor that takes one string.
            return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
        }
        public void CallStatic(string methodName, params object[] args)
        {
            Engine.Print("java " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : Convert.ToString(a))) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current command or frame, as the engine does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The mode is ignored here, while in Unity Additive keeps the scenes already loaded.
            Engine.Print("scene " + sceneName);
            Engine.pendingScene = sceneName;
        }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
