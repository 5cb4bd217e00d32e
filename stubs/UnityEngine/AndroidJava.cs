// Stand-in for the Unity engine: the Android Java bridge; a "Java class" is the C# type of the same full name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
        readonly Type type;
        readonly object target;

        internal AndroidJavaObject(Type type, object target) { this.type = type; this.target = target; }

        public void Call(string methodName, params object[] args) => Invoke(false, methodName, args);
        public T Call<T>(string methodName, params object[] args) => As<T>(Invoke(false, methodName, args));
        public void CallStatic(string methodName, params object[] args) => Invoke(true, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => As<T>(Invoke(true, methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = Any | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var f = type.GetField(fieldName, flags);
            var p = f == null ? type.GetProperty(fieldName, flags) : null;
            if (f == null && p == null) throw new Exception("java.lang.NoSuchFieldError: " + type.FullName + "." + fieldName);
            return As<T>(f != null ? f.GetValue(null) : p.GetValue(null));
        }

        /// <summary>
        /// Dispose does nothing in this stub, while Unity's AndroidJavaObject.Dispose releases the
        /// reference it holds to the Java object.
        /// </summary>
        public void Dispose() { }

        // The method of that name and argument count; a single object[] argument is the argument list.
        object Invoke(bool isStatic, string name, object[] args)
        {
            if (args is { Length: 1 } && args[0] is object[] inner) args = inner;
            args ??= new object[0];
            var flags = Any | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            // Overloads are told apart by name and argument count only, and the first match wins,
            // whereas Unity builds a Java signature from the argument types.
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + name);
            var ps = m.GetParameters();
            var a = new object[args.Length];
            for (int i = 0; i < a.Length; i++)
            {
                var v = args[i] is AndroidJavaObject j ? j.target : args[i];
                var pt = ps[i].ParameterType;
                a[i] = v == null || pt.IsInstanceOfType(v) ? v : Convert.ChangeType(v, pt);
            }
            return m.Invoke(isStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, a, null);
        }

        static T As<T>(object v) => v switch
        {
            T t => t,
            null => default,
            _ when typeof(T) == typeof(AndroidJavaObject) => (T)(object)new AndroidJavaObject(v.GetType(), v),
            _ => (T)Convert.ChangeType(v, typeof(T)),
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(Engine.FindType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className), null) { }
    }
}
