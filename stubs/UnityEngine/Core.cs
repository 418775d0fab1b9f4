// Stand-in for the Unity engine (UnityEngine.dll), which cannot be had here. It holds only the
// members the game calls, working, and nothing is drawn: objects, components, the frame loop
// that the host (stubs/UnityPlayer) ticks, and the wiring that stands in for scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        // Exact comparison: board points are dictionary keys.
        public static bool operator ==(Vector3 a, Vector3 b) { return a.Equals(b); }
        /// <summary>
        /// Unity's == and != count vectors that differ by less than about 1e-5 as equal; here both
        /// compare exactly, as Equals does.
        /// </summary>
        public static bool operator !=(Vector3 a, Vector3 b) { return !a.Equals(b); }
        public bool Equals(Vector3 o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z); }
        public override bool Equals(object obj) { return obj is Vector3 v && Equals(v); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    public class Object
    {
        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsDestroyed();
            bool bNull = ReferenceEquals(b, null) || b.IsDestroyed();
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        private bool IsDestroyed()
        {
            GameObject go = this as GameObject ?? (this as Component)?.gameObject;
            return go is not null && go.destroyed;
        }

        /// <summary>
        /// Unity's Instantiate copies the original's field values, children and active state, and
        /// it also accepts a component; here only a GameObject original works, and the copy gets
        /// fresh components of the same types, wired and awoken anew, with no children.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.SetParent(parent);
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                    copy.AddComponent(c.GetType());
            }
            return copy as T;
        }

        /// <summary>
        /// Unity defers destruction to the end of the frame, and for a component it removes only
        /// that component; here the whole GameObject and its children go at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go is null && obj is Component c)
                go = c.gameObject;
            if (go is not null)
                go.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity's FindObjectsOfType leaves out inactive objects by default; here only destroyed
        /// ones are left out.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FrameLoop.liveObjects.ToList().Where(go => !go.destroyed)
                .SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool destroyed;
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live, Type transformType = null)
        {
            this.name = name;
            Transform t = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform));
            t.gameObject = this;
            components.Add(t);
            if (live)
                FrameLoop.liveObjects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unity sends OnEnable or OnDisable here, and Awake on first activation; this stub only
        /// sets the flag.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component and, as the editor's wiring would, fills each empty public field of
        /// an engine type with a fresh blank object (a GameObject field gets a hidden child, a
        /// component field a child holding that component); Awake runs at once, as in Unity.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (type.Assembly != typeof(GameObject).Assembly)
                Wire(c);
            // Unity delays Awake until an inactive object is first activated; here it runs at
            // once, even on a hidden object.
            if (c is MonoBehaviour mb)
                mb.CallAwake();
            return c;
        }

        private void Wire(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null || f.FieldType.Assembly != typeof(GameObject).Assembly)
                    continue;
                if (f.FieldType == typeof(GameObject))
                {
                    // A sub-object held by a script is a part that the script shows when needed,
                    // so it starts hidden, as such parts are saved in the editor.
                    GameObject child = new GameObject(f.Name);
                    child.transform.SetParent(transform);
                    child.SetActive(false);
                    f.SetValue(c, child);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                {
                    bool isTransform = typeof(Transform).IsAssignableFrom(f.FieldType);
                    GameObject child = new GameObject(f.Name, true, isTransform ? f.FieldType : null);
                    child.transform.SetParent(transform);
                    f.SetValue(c, isTransform ? child.transform : child.AddComponent(f.FieldType));
                }
            }
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.DestroyNow();
            destroyed = true;
            transform.SetParent(null);
            FrameLoop.liveObjects.Remove(this);
            foreach (Component c in components)
                if (c is MonoBehaviour mb)
                    mb.CallDestroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        /// <summary>
        /// This is a plain stored field. Unlike Unity's world position, it does not follow the
        /// parent's movement.
        /// </summary>
        public Vector3 position;
        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            if (mParent is not null) mParent.children.Remove(this);
            mParent = newParent;
            if (mParent is not null) mParent.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (mParent is null) return;
            mParent.children.Remove(this);
            mParent.children.Add(this);
        }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            FrameLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        // Unity finds these messages by name, whatever their access.
        internal void Send(string message)
        {
            MethodInfo m = GetType().GetMethod(message, Any, null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(this, null);
        }

        internal void CallAwake() { if (!awoken) { awoken = true; Send("Awake"); } }
        internal void CallDestroy() { Send("OnDestroy"); }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs until the next yield that waits for a frame, a download or a load.</summary>
        internal void Step()
        {
            if (waitingOn is WWW www && !www.isDone) return;
            if (waitingOn is AsyncOperation op && !op.isDone) return;
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = yielded;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>
    /// The frame loop that the host calls once a frame: Start once, then Update and FixedUpdate on
    /// each live, active MonoBehaviour, then the coroutines and scene loads.
    /// </summary>
    public static class FrameLoop
    {
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();

        /// <summary>Set by Application.Quit; the host stops ticking.</summary>
        public static bool quitRequested;

        public static void Tick(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && Alive(mb)) { mb.started = true; mb.Send("Start"); }
            }
            foreach (MonoBehaviour mb in behaviours)
                if (Alive(mb)) mb.Send("Update");
            // Unity calls FixedUpdate on a fixed timestep, before Update, and possibly several
            // times or not at all in a frame; here it runs once a tick, after Update.
            foreach (MonoBehaviour mb in behaviours)
                if (Alive(mb)) mb.Send("FixedUpdate");
            foreach (Coroutine co in coroutines.ToList())
            {
                // Unity also stops an object's coroutines when the object is deactivated; here
                // only destruction ends them.
                if (co.owner.gameObject.destroyed) { coroutines.Remove(co); continue; }
                co.Step();
                if (co.done) coroutines.Remove(co);
            }
            foreach (AsyncOperation op in sceneLoads.ToList())
                op.Advance();
            Input.NextFrame();
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return !mb.gameObject.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return liveObjects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>A new scene replaces the old: every root object not kept across loads goes.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in liveObjects.ToList())
            {
                if (go.transform.parent is null && !go.dontDestroyOnLoad)
                    go.DestroyNow();
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                mb.Send("OnApplicationQuit");
            quitRequested = true;
        }

        /// <summary>Forgets every object, coroutine and load: a fresh start for another run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in liveObjects.ToList()) go.DestroyNow();
            liveObjects.Clear();
            coroutines.Clear();
            sceneLoads.Clear();
            quitRequested = false;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}
