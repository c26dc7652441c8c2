// Stand-in for Unity's Android bridge: AndroidJavaClass/AndroidJavaObject find a stand-in Java
// class (a C# class carrying [JavaClass("java.name")]) by its Java name and call its methods by
// name through reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public readonly string Name;
        public JavaClassAttribute(string name) { Name = name; }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly Type javaType;
        protected readonly object instance;

        internal AndroidJavaObject(Type type, object instance) { javaType = type; this.instance = instance; }
        public AndroidJavaObject(string className, params object[] args) : this(Find(className), null)
        {
            instance = Activator.CreateInstance(javaType, args);
        }

        protected static Type Find(string className)
        {
            Type t = typeof(AndroidJavaObject).Assembly.GetTypes().FirstOrDefault(x => x.GetCustomAttribute<JavaClassAttribute>()?.Name == className);
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        protected object Invoke(object target, string method, object[] args)
        {
            MethodInfo m = javaType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + method);
            object r = m.Invoke(m.IsStatic ? null : target, args);
            return r != null && !(r is string) && !r.GetType().IsPrimitive && !(r is AndroidJavaObject) ? new AndroidJavaObject(r.GetType(), r) : r;
        }

        public void Call(string methodName, params object[] args) => Invoke(instance, methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Invoke(instance, methodName, args);
        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(null, methodName, args);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null) { }
    }
}
