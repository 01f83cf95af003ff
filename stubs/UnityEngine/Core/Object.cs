// Stand-in for Unity's UnityEngine.Object (engine not available here): null rules, names, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id = --s_nextId;
        string m_name = "";
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value ?? ""; }

        public int GetInstanceID() { return m_id; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode() { return m_id; }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }

        // Immediate destruction; GameObject and Component override it to run their messages.
        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                EngineHost.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is destroyed. Unity refuses to
        /// destroy an asset with DestroyImmediate unless this flag is true, and logs an error
        /// instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        public static Object Instantiate(Object original) { return CloneObject(original, null, false); }

        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null, false); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneObject(original, parent, false); }

        static GameObject AsGameObject(Object o)
        {
            Component c = o as Component;
            return c != null ? c.gameObject : o as GameObject;
        }

        static Object CloneObject(Object original, Transform parent, bool worldPositionStays)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = AsGameObject(original);
            if (srcGo == null)
            {
                // Non-GameObject objects are copied with MemberwiseClone. That shallow copy takes
                // every field, serialized or not, and shares any referenced objects with the
                // original. Unity's Instantiate copies only the serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_id = --s_nextId;
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, null, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            root.isAsset = false;
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            EngineHost.RefreshTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform, parent == null);
            go.m_active = src.m_active;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null)
            {
                go.transform.AttachTo(parent);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || IsNull(c))
                {
                    continue;
                }
                Component nc;
                GameObject saved = GameObject.s_constructing;
                GameObject.s_constructing = go;
                try
                {
                    nc = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                finally
                {
                    GameObject.s_constructing = saved;
                }
                nc.SetName(c.GetName());
                go.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        // Unity copies serialized fields: public or [SerializeField]; stand-in types (this assembly) copy all their state.
        static List<FieldInfo> CopyableFields(Type type)
        {
            List<FieldInfo> list;
            if (s_fields.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (stub || (f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            s_fields[type] = list;
            return list;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null)
            {
                ((Behaviour)dst).m_enabled = sb.m_enabled;
            }
            foreach (FieldInfo f in CopyableFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object r;
            return o != null && map.TryGetValue(o, out r) ? r : v;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object)
            {
                return Remap(v, map);
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++)
                {
                    na.SetValue(Remap(na.GetValue(i), map), i);
                }
                return na;
            }
            // The clone gets a new, empty event of the same type, so any listeners set up on the
            // original are not carried over. Unity's Instantiate copies a UnityEvent's serialized
            // persistent listeners.
            if (v is Events.UnityEventBase)
            {
                return Activator.CreateInstance(v.GetType(), true);
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v)
                {
                    nl.Add(Remap(e, map));
                }
                return nl;
            }
            // Any other reference value, such as an instance of a [Serializable] class, is shared
            // between the original and the clone here. Unity's Instantiate gives the clone its own
            // copy of such serialized values.
            return v;
        }
    }
}
