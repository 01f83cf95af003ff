// Stand-in for Unity's UnityEngine.GameObject (engine not available here): components, active state, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        /// <summary>
        /// Only RequireReceiver is declared here. Unity's enum also has DontRequireReceiver, which
        /// turns off the missing-receiver error.
        /// </summary>
        RequireReceiver = 0
    }

    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject s_constructing;
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        internal bool isAsset;   // set on the root of a prefab asset tree: no messages, not found by Find
        internal bool dying;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            m_transform = rect ? new RectTransform() : new Transform();
            Attach(m_transform);
            EngineHost.allObjects.Add(this);
        }

        public Transform transform { get { return m_transform; } }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted as a tag in this stub, and null becomes "Untagged". Unity,
            // unlike this stub, throws for a tag that is not defined in its tag list.
            set { m_tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || dying || !m_active)
                {
                    return false;
                }
                Transform p = m_transform.m_parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal bool IsAssetTree
        {
            get
            {
                Transform t = m_transform;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t.gameObject.isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value || destroyed)
            {
                return;
            }
            m_active = value;
            EngineHost.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + componentType);
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                MakeRectTransform();
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return m_transform;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added");
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
                {
                    AddComponent(rc.m_Type0);
                }
            }
            Component c;
            GameObject saved = s_constructing;
            s_constructing = this;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            finally
            {
                s_constructing = saved;
            }
            Attach(c);
            c.UpdateState();
            return c;
        }

        // Unity UI components need a RectTransform: swap the Transform for one, keeping hierarchy and local values.
        internal void MakeRectTransform()
        {
            Transform old = m_transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null)
            {
                List<Transform> sib = old.m_parent.children;
                sib[sib.IndexOf(old)] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
            {
                child.m_parent = rt;
            }
            old.children.Clear();
            components[components.IndexOf(old)] = rt;
            m_transform = rt;
            rt.localPosition = old.m_localPosition;
            old.destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!IsNull(c) && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(type, false, false, list);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(type, true, includeInactive, list);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        void Collect(Type type, bool deep, bool includeInactive, List<Component> list)
        {
            if (deep && !includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!IsNull(c) && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            if (deep)
            {
                foreach (Transform child in m_transform.children)
                {
                    child.gameObject.Collect(type, true, includeInactive, list);
                }
            }
        }

        static T[] Cast<T>(Component[] src)
        {
            T[] res = new T[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                res[i] = (T)(object)src[i];
            }
            return res;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (!IsNull(c) && !(c is Transform) && Messages.Send(c, methodName, value, true))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name[0] == '/';
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i])
                {
                    t = t.m_parent;
                    i--;
                }
                if (i < 0 && (!rooted || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            dying = true;
            EngineHost.RefreshTree(this);
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform))
                {
                    c.DestroyNow();
                }
            }
            foreach (Transform child in m_transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            m_transform.Detach();
            m_transform.destroyed = true;
            destroyed = true;
            EngineHost.allObjects.Remove(this);
        }
    }
}
