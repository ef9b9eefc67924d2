// Stand-in for Unity's Android Java bridge (not Unity, not Android): each call is printed with its
// arguments; objects it returns are new AndroidJavaObjects, other results their type's default.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass)) Print("new", args);
        }

        void Print(string member, object[] args)
        {
            Host.Print("[android] " + className + "." + member + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
        }

        T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaClass(className + "." + member + "()");
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Print(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Result<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Result<T>(methodName); }

        /// <summary>A static field: an object is the field itself, a string its qualified name.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Host.Print("[android] " + className + "." + fieldName);
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaClass(className + "." + fieldName) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
