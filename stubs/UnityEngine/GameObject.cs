// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and their helper types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new();
        internal readonly bool asset; // a loaded prefab: outside the scene, never awakened or updated
        internal bool kept; // DontDestroyOnLoad: a loaded level leaves it in place

        public GameObject(string name = "New Game Object") : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            if (!asset) Engine.objects.Add(this);
        }

        public Transform transform { get; }
        /// <summary>
        /// Any int is accepted here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value) { activeSelf = value; Engine.Wake(this); }
        public void SetActiveRecursively(bool state)
        {
            foreach (var t in GetComponentsInChildren<Transform>(true)) t.gameObject.activeSelf = state;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) is null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            comps.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool all, List<T> list)
        {
            if (!all && !g.activeInHierarchy) return;
            foreach (var c in g.comps) if (c is T t) list.Add(t);
            foreach (var ch in g.transform.children) Collect(ch.gameObject, all, list);
        }

        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();

        public void SendMessage(string methodName) => Engine.Message(this, methodName, false, null, true);
        public void SendMessage(string methodName, object value) => Engine.Message(this, methodName, true, value, true);
        public void SendMessage(string methodName, SendMessageOptions options) =>
            Engine.Message(this, methodName, false, null, options == SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Engine.Message(this, methodName, true, value, options == SendMessageOptions.RequireReceiver);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Animation animation => gameObject.animation;
        public AudioSource audio => gameObject.audio;
        public Collider collider => gameObject.collider;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing enabled here only flips the field and sends no OnEnable or OnDisable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public bool IsInvoking() => Engine.invokes.Exists(i => ReferenceEquals(i.owner, this));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step(); // runs up to its first yield right away
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new();
        internal bool done;
        int wakeFrame;
        double wakeAt;
        WWW www;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready => Engine.frame >= wakeFrame && Engine.now + 1e-6 >= wakeAt
            && (www == null || www.isDone) && (waitFor == null || waitFor.done);

        internal void Step()
        {
            try
            {
                while (stack.Count > 0)
                {
                    var e = stack.Peek();
                    if (!e.MoveNext()) { stack.Pop(); continue; }
                    var y = e.Current;
                    if (y is IEnumerator nested) { stack.Push(nested); continue; }
                    wakeFrame = Engine.frame + 1;
                    wakeAt = y is WaitForSeconds w ? Engine.now + w.seconds : 0;
                    www = y as WWW;
                    waitFor = y as Coroutine;
                    return;
                }
            }
            catch (Exception ex) { Debug.LogError(ex); }
            stack.Clear();
            done = true;
        }
    }
}
