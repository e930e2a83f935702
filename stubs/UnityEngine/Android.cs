// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJNI): calls are logged and return default values.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string mClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            mClassName = className;
            Log("new " + className, args);
        }

        protected AndroidJavaObject(string className, bool quiet) { mClassName = className; }

        static string Arg(object a) => a == null ? "null" : a is string s ? "\"" + s + "\"" : a is Array arr ? a.GetType().GetElementType().Name + "[" + arr.Length + "]" : a.ToString();
        protected static void Log(string what, object[] args) =>
            Debug.Log("[AndroidJava] " + what + (args == null ? "" : "(" + string.Join(", ", args.Select(Arg)) + ")"));

        /// <summary>
        /// Nothing reaches Java here. Object and class results are new wrappers named after the
        /// member, and any other type gives its default, where Unity returns what the Java call
        /// gave.
        /// </summary>
        T Result<T>(string member)
        {
            string name = mClassName + "." + member;
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(name);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name, true);
            return default;
        }

        public void Call(string methodName, params object[] args) => Log(mClassName + "." + methodName, args);
        public T Call<T>(string methodName, params object[] args) { Log(mClassName + "." + methodName, args); return Result<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) => Log(mClassName + "." + methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) { Log(mClassName + "." + methodName, args); return Result<T>(methodName); }
        public T Get<T>(string fieldName) { Log("get " + mClassName + "." + fieldName, null); return Result<T>(fieldName); }
        public void Set<T>(string fieldName, T val) => Log("set " + mClassName + "." + fieldName, new object[] { val });
        public T GetStatic<T>(string fieldName) { Log("get " + mClassName + "." + fieldName, null); return Result<T>(fieldName); }
        public void SetStatic<T>(string fieldName, T val) => Log("set " + mClassName + "." + fieldName, new object[] { val });
        public void Dispose() { }
        public override string ToString() => mClassName;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { Log("class " + className, null); }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }

        public virtual object Invoke(string methodName, object[] args)
        {
            args ??= new object[0];
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                Debug.LogWarning("[AndroidJava] " + javaInterface + " proxy has no method " + methodName);
                return null;
            }
            return m.Invoke(this, args);
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => 0;
        public static int DetachCurrentThread() => 0;
    }
}
