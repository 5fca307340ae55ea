// Stand-in for Unity's Android bridge: a Java class name reaches the C# class of that full name, called by reflection.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal Type type;
        internal object obj;

        internal AndroidJavaObject(Type t, object o)
        {
            type = t;
            obj = o;
        }

        public void Call(string methodName, params object[] args)
        {
            Run(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Run(methodName, args));
        }

        // Instance methods when an instance is held, static ones for a class.
        internal object Run(string name, object[] args)
        {
            // In this stub the first method with a matching name, static-ness and argument count
            // is taken, and argument types are ignored. When none matches, First throws
            // InvalidOperationException, where Unity raises AndroidJavaException.
            return type.GetMethods().First(m => m.Name == name && m.IsStatic == (obj == null) && m.GetParameters().Length == args.Length)
                .Invoke(obj, Unwrap(args));
        }

        internal static T As<T>(object r)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(r == null ? null : new AndroidJavaObject(r.GetType(), r));
            return (T)r;
        }

        static object[] Unwrap(object[] args)
        {
            return Array.ConvertAll(args, a => a is AndroidJavaObject j ? j.obj : a);
        }

        internal static Type Find(string className)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Run(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(Run(methodName, args));
        }

        public T GetStatic<T>(string fieldOrProperty)
        {
            var f = type.GetField(fieldOrProperty);
            return As<T>(f != null ? f.GetValue(null) : type.GetProperty(fieldOrProperty).GetValue(null));
        }
    }
}
