// Stand-in for the Unity engine's object model (UnityEngine): objects, hierarchy, components and the
// frame loop that calls Awake, OnEnable, Start, Update, coroutines, Invoke and Destroy as Unity does.
// Only what the game's scripts call is here; Engine is the stand-in's own handle for the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Only views (prefabs) from Resources are instantiated: each copy is read anew.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be passed here, and the copy is built from its prefab. Unity
            // also clones a component passed directly, which throws InvalidCastException in this
            // stub.
            return View.Build(((GameObject)original).prefab);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = (GameObject)Instantiate(original);
            go.transform.position = position;
            go.transform.localRotation = rotation;
            return go;
        }

        /// <summary>As in Unity, the object goes at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o) Engine.doomed.Add(o);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly string prefab;
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        internal GameObject(string name, string prefab)
        {
            this.name = name;
            this.prefab = prefab;
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (GameObject g in child.gameObject.Subtree()) yield return g;
        }

        public void SetActive(bool value) { Change(delegate { activeSelf = value; }); }

        public void SetActiveRecursively(bool value)
        {
            Change(delegate { foreach (GameObject g in Subtree()) g.activeSelf = value; });
        }

        /// <summary>Fires OnEnable/OnDisable (and a first Awake) on each object whose activeInHierarchy changed.</summary>
        void Change(Action apply)
        {
            List<GameObject> all = Subtree().ToList();
            List<bool> was = all.Select(g => g.activeInHierarchy).ToList();
            apply();
            for (int i = 0; i < all.Count; i++)
                if (all[i].activeInHierarchy != was[i])
                    foreach (MonoBehaviour b in all[i].components.OfType<MonoBehaviour>().ToList()) b.Activate(!was[i]);
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && activeInHierarchy) b.Activate(true);
            return c;
        }

        /// <summary>Calls the method on every script of this object that has it; inactive objects get nothing.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so a message nobody receives passes silently, where
            // Unity logs an error under RequireReceiver.
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            foreach (GameObject g in Subtree().ToList()) g.SendMessage(methodName, null, options);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent
        {
            get { return parentTransform; }
            // The local position is kept, so the world position moves with the new parent, unlike
            // Unity, which keeps the world position when parent is set.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else Engine.roots.Add(gameObject);
            }
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 position
        {
            // World position is the parents' local positions added together; parent rotation and
            // scale are ignored, unlike in Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }

        internal void Activate(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake", null);
            }
            if (awoken && enabled && !destroyed) Engine.Call(this, on ? "OnEnable" : "OnDisable", null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { owner = this, body = routine }); }

        public void StartCoroutine(string methodName)
        {
            IEnumerator body = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null);
            Engine.Resume(new Engine.Routine { owner = this, body = body, name = methodName });
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.RemoveAll(r => r.owner == (object)this && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, name = methodName, wakeAt = Time.time + time });
        }
    }

    public static class Engine
    {
        /// <summary>The one frame step of the host and the tests: 30 frames a second.</summary>
        public const float FrameTime = 1f / 30f;
        public static int frameCount;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        static readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public float wakeAt;
            public int frame;
        }

        /// <summary>A new scene: every object is destroyed, and the services and clock start afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) Kill(g);
            doomed.Clear();
            routines.Clear();
            invokes.Clear();
            singles.Clear();
            Services.Calls.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        /// <summary>One instance of a plug-in manager for the scene's life.</summary>
        public static T Single<T>() where T : new()
        {
            object o;
            if (!singles.TryGetValue(typeof(T), out o)) singles[typeof(T)] = o = new T();
            return (T)o;
        }

        public static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(g => g.Subtree());
        }

        public static void Step()
        {
            frameCount++;
            // deltaTime is always FrameTime times timeScale, unlike Unity, where it follows the
            // real time of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Live().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in live.Where(b => b && b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update", null);
            foreach (Routine r in invokes.Where(r => r.wakeAt <= Time.time).ToList())
            {
                invokes.Remove(r);
                if (r.owner) Call(r.owner, r.name, null);
            }
            foreach (Routine r in routines.Where(r => r.frame < frameCount && r.wakeAt <= Time.time).ToList())
                if (routines.Remove(r)) Resume(r);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                GameObject g = o as GameObject;
                if (g != null) Kill(g);
                else if (o)
                {
                    Component c = (Component)o;
                    c.gameObject.components.Remove(c);
                    Bury(c);
                }
            }
            Input.EndFrame();
        }

        /// <summary>OnApplicationQuit goes to every script, as when the player quits.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Live().ToList()) Call(b, "OnApplicationQuit", null);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> all = g.Subtree().ToList();
            g.transform.parent = null;
            roots.Remove(g);
            foreach (GameObject d in all)
                foreach (Component c in d.components) Bury(c);
            foreach (GameObject d in all) d.destroyed = true;
        }

        static void Bury(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken && !c.destroyed) Call(b, "OnDestroy", null);
            c.destroyed = true;
        }

        internal static void Resume(Routine r)
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) return;
            // Only WaitForSeconds delays a coroutine. Any other yielded value resumes it on the
            // next frame, where Unity waits for a yielded coroutine to finish.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
            r.frame = frameCount;
            routines.Add(r);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        /// <summary>Calls a script's method by name, with the value where it takes one; a coroutine is started.</summary>
        internal static void Call(Component target, string name, object value)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { ps[0].ParameterType.IsInstanceOfType(value) ? value : null };
            IEnumerator body = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
            if (body != null) ((MonoBehaviour)target).StartCoroutine(body);
        }
    }
}
