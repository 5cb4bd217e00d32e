// Stand-in for the Unity engine: UnityEngine.Object (identity, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed, dying;

        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object counts as null, like in the engine.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool x = a, y = b;
            return x && y ? ReferenceEquals(a, b) : x == y;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.Doom(obj, t); }
        public static void DestroyImmediate(Object obj)
        {
            // Unity writes no such log line; this stub logs the destruction of a root GameObject.
            if (obj is GameObject g && g && g.transform.parentT is null) Debug.Log("[Engine] destroy " + g.name);
            Engine.Kill(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if ((target is Component c ? c.gameObject : target) is GameObject g && g) g.kept = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Engine.objects
            .Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.comps.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType).ToArray();

        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is not GameObject src)
            {
                // A component or other non-GameObject gets only a shallow member copy here, with
                // no new GameObject; Unity clones the component's whole GameObject and returns the
                // copied component.
                var o = (Object)original.MemberwiseClone();
                o.dying = false;
                return o;
            }
            var map = new Dictionary<Object, Object>();
            var go = Clone(src, null, map);
            go.name = src.name + "(Clone)";
            foreach (var (from, to) in map) if (from is Component) CopyFields(from, to, map);
            Transform st = src.transform, gt = go.transform;
            gt.localPosition = st.position;
            gt.localRotation = st.rotation;
            gt.localScale = st.Scale;
            Engine.Wake(go);
            return go;
        }

        // New instances of every component type (field initializers run), no Awake yet.
        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.parentT = parent;
            parent?.children.Add(go.transform);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.comps.Add(n);
                map[c] = n;
            }
            foreach (var t in src.transform.children) Clone(t.gameObject, go.transform, map);
            return go;
        }

        // Copies the serialized (public) fields; references into the source tree point into the copy.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Only public, non-readonly fields are copied; Unity also copies private fields marked
            // SerializeField, which here keep the values their initializers gave.
            foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Copy(f.GetValue(from), map));
            if (from is Animation a) foreach (var s in a.states) ((Animation)to).AddClip(s.clip, s.name);
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Copy(x, map));
                    return list;
            }
            var t = v.GetType();
            if (!t.IsClass || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly || v is Delegate) return v;
            var n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map);
            return n;
        }
    }
}
