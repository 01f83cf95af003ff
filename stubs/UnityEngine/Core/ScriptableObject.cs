// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): plain data objects created with CreateInstance.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        void Message(string name)
        {
            MethodInfo m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
            {
                Messages.Invoke(this, m, null);
            }
        }

        internal override void DestroyNow()
        {
            if (!destroyed)
            {
                Message("OnDisable");
                Message("OnDestroy");
                base.DestroyNow();
            }
        }
    }
}
