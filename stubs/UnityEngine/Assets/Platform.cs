// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass (engine not available here): the Android bridge only logs what it is sent.
using System;

namespace UnityEngine
{
    // No Java VM here: every call is logged and gives the default value; an object result is another logging stand-in.
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_name;

        internal AndroidJavaObject(string name) { m_name = name; }

        static string Join(object[] args)
        {
            if (args == null)
            {
                return "";
            }
            string[] s = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                s[i] = args[i] == null ? "null" : args[i].ToString();
            }
            return string.Join(", ", s);
        }

        T Result<T>(string member)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(m_name + "." + member);
            }
            return default(T);
        }

        void Log(string what, string member, object[] args)
        {
            Debug.Log("[Android] " + what + " " + m_name + "." + member + (args != null ? "(" + Join(args) + ")" : ""));
        }

        public void Call(string methodName, params object[] args) { Log("Call", methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            Log("GetStatic", fieldName, null);
            return Result<T>(fieldName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
