// Stand-in for Unity's AndroidJavaObject / AndroidJavaClass (there is no Java side here): each
// call is printed as "[Android] class.method(args)" and kept in AndroidJavaObject.CallLog.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static List<string> CallLog = new List<string>();

        // The Java class name, or for a returned object the call that made it.
        protected readonly string javaName;

        public AndroidJavaObject(string className, params object[] args) { javaName = className; }

        // Prints and logs the call; returns its text, which names an object the call returns.
        string Record(string member, object[] args)
        {
            string call = javaName + "." + member;
            if (args != null) call += "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
            Console.Out.WriteLine("[Android] " + call);
            CallLog.Add("[Android] " + call);
            return call;
        }

        T Result<T>(string made)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(made);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); }

        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Record(methodName, args ?? new object[0])); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
