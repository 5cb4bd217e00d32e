// Stand-in for the Unity engine: the host-facing driver (settings, scenes, frames, messages, quit) and the main loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static string dataPath;

        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PersistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static string WwwHost { get; set; } = "127.0.0.1";
        public static float FixedStep { get; set; } = 0.02f;

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new();
        static readonly List<(Object obj, double at)> doomed = new();
        static readonly Dictionary<string, Action> scenes = new();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
        internal static double now;
        internal static float delta;
        internal static int frame;
        static double fixedTime;
        static string pendingLevel;
        internal static string levelName;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RunFrames(int n, float dt) { for (int i = 0; i < n; i++) Frame(dt); }

        public static void Frame(float dt)
        {
            now += dt;
            delta = dt;
            frame++;
            LoadPendingLevel();
            foreach (var b in Behaviours())
                if (!b.started && b.awoken && Live(b)) { b.started = true; Send(b, "Start", false, null); }
            // There is no cap on catch-up steps, so a dt of 1 with FixedStep 0.02 runs FixedUpdate
            // 50 times in one frame, whereas Unity limits the time caught up per frame by
            // Time.maximumDeltaTime.
            for (fixedTime += dt; FixedStep > 0f && fixedTime >= FixedStep - 1e-7; fixedTime -= FixedStep)
            {
                delta = FixedStep;
                foreach (var b in Behaviours()) if (b.started && Live(b)) Send(b, "FixedUpdate", false, null);
            }
            delta = dt;
            foreach (var b in Behaviours()) if (b.started && Live(b)) Send(b, "Update", false, null);
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && c.Ready) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                else if (now + 1e-6 >= i.at && Live(i.owner) && invokes.Remove(i) && !Send(i.owner, i.method, false, null))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            foreach (var d in doomed.ToArray())
                if (now + 1e-6 >= d.at) { doomed.Remove(d); Kill(d.obj); }
            LoadPendingLevel();
        }

        public static void Broadcast(string message, object arg)
        {
            Debug.Log("[Engine] " + message + "(" + arg + ")");
            foreach (var g in objects.ToArray()) if (!g.destroyed) Message(g, message, true, arg, false);
        }

        public static void Quit()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed) Message(g, "OnApplicationQuit", false, null, false);
            PlayerPrefs.Flush();
            foreach (var g in objects.ToArray()) if (g.transform.parentT is null) Kill(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            pendingLevel = null;
        }

        internal static void LoadLevel(string name)
        {
            if (scenes.ContainsKey(name)) pendingLevel = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded: no scene of that name is registered.");
        }

        static void LoadPendingLevel()
        {
            if (pendingLevel == null) return;
            var name = pendingLevel;
            pendingLevel = null;
            foreach (var g in objects.ToArray()) if (g.transform.parentT is null && !g.kept) Kill(g);
            levelName = name;
            Debug.Log("[Engine] load level " + name);
            scenes[name]();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToArray()) foreach (var c in g.comps) if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Awake for every component not awakened yet, once the object is active in the scene.
        internal static void Wake(GameObject g)
        {
            if (g.asset) return;
            foreach (var c in g.comps.ToArray())
            {
                if (!g.activeInHierarchy) return;
                // Only Awake is sent here; Unity also sends OnEnable after Awake to an enabled
                // behaviour and OnDisable when it is deactivated or destroyed, and this stub never
                // sends either message.
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed) { b.awoken = true; Send(b, "Awake", false, null); }
            }
            foreach (var t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        internal static void Doom(Object obj, float delay) => doomed.Add((obj, now + delay));

        internal static void Kill(Object o)
        {
            if (o is null || o.destroyed || o.dying) return;
            o.dying = true;
            switch (o)
            {
                case GameObject g:
                    foreach (var b in g.GetComponentsInChildren<MonoBehaviour>(true)) if (b.awoken) Send(b, "OnDestroy", false, null);
                    g.transform.parentT?.children.Remove(g.transform);
                    g.transform.parentT = null;
                    Bury(g);
                    break;
                case Transform:
                    o.dying = false;
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy", false, null);
                    c.gameObject.comps.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void Bury(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.comps) c.destroyed = true;
            foreach (var t in g.transform.children) Bury(t.gameObject);
        }

        internal static void Message(GameObject g, string name, bool hasArg, object arg, bool require)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) any |= Send(b, name, hasArg, arg);
            if (!any && require) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Calls the most-derived method of that name (public or not) taking the argument, or none;
        // one returning IEnumerator runs as a coroutine. Exceptions are logged, as the engine does.
        internal static bool Send(MonoBehaviour b, string name, bool hasArg, object arg)
        {
            var m = Method(b.GetType(), name, hasArg ? 1 : 0) ?? (hasArg ? Method(b.GetType(), name, 0) : null);
            if (m == null) return false;
            try
            {
                var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogError(ex); }
            return true;
        }

        static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        // A type by full name, or (when baseType is given) by simple name among that base type's subclasses.
        internal static Type FindType(string name, Type baseType = null)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var a in assemblies)
                if (a.GetType(name) is Type t && (baseType == null || baseType.IsAssignableFrom(t))) return t;
            if (baseType == null) return null;
            foreach (var a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types) if (t != null && t.Name == name && baseType.IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
