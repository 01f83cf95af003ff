// Stand-in for Unity's UnityEngine.Component and Behaviour (engine not available here): component access and the enable/awake lifecycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        /// <summary>
        /// Outside AddComponent, s_constructing is null. So a component made with new has no
        /// GameObject, and no warning is logged. Unity, unlike this stub, warns that a
        /// MonoBehaviour must not be created with new.
        /// </summary>
        public Component()
        {
            m_gameObject = GameObject.s_constructing;
        }

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }

        internal override string GetName() { return m_gameObject != null ? m_gameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (m_gameObject != null)
            {
                m_gameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

        // Runs Awake/OnEnable/OnDisable as the active state requires (Behaviour overrides it).
        internal virtual void UpdateState() { }

        internal virtual void OnRemoved() { }

        internal override void DestroyNow()
        {
            // Destroying a Transform is silently ignored here. Unity, unlike this stub, logs an
            // error saying a Transform can't be destroyed and that the GameObject should be
            // destroyed instead.
            if (destroyed || this is Transform)
            {
                return;
            }
            OnRemoved();
            if (m_gameObject != null)
            {
                m_gameObject.components.Remove(this);
            }
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool awoken;
        internal bool enabledState;   // OnEnable has run and OnDisable has not since
        internal bool started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    UpdateState();
                }
            }
        }

        public bool isActiveAndEnabled { get { return !destroyed && m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }

        internal override void UpdateState()
        {
            if (destroyed || m_gameObject == null || m_gameObject.IsAssetTree)
            {
                return;
            }
            bool active = m_gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                EngineHost.behaviours.Add(this);
                Messages.Send(this, "Awake", null, false);
                if (destroyed)
                {
                    return;
                }
                active = m_gameObject.activeInHierarchy;
            }
            bool want = active && m_enabled;
            if (want && !enabledState)
            {
                enabledState = true;
                Messages.Send(this, "OnEnable", null, false);
            }
            else if (!want && enabledState)
            {
                enabledState = false;
                Messages.Send(this, "OnDisable", null, false);
            }
            if (!active)
            {
                EngineHost.StopCoroutines(this, null);
            }
        }

        internal override void OnRemoved()
        {
            if (enabledState)
            {
                enabledState = false;
                Messages.Send(this, "OnDisable", null, false);
            }
            if (awoken)
            {
                Messages.Send(this, "OnDestroy", null, false);
            }
            EngineHost.StopCoroutines(this, null);
            EngineHost.CancelInvokes(this, null);
            EngineHost.behaviours.Remove(this);
        }
    }

    // Finds and calls engine messages (Awake, Update, SendMessage targets...) by reflection, private ones included.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_cache[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        // Calls the method if the component has one taking no argument or one argument fitting value; true if called.
        internal static bool Send(Component target, string name, object value, bool hasValue)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in Find(target.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    best = m;
                    break;
                }
                if (ps.Length == 0 && best == null)
                {
                    best = m;
                }
            }
            if (best == null)
            {
                return false;
            }
            object result = Invoke(target, best, best.GetParameters().Length == 1 ? new object[] { value } : null);
            System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null && name == "Start")
            {
                mb.StartCoroutine(routine);
            }
            return true;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
