/*
 * Keeps one shared instance per MonoBehaviour subclass T. Instance returns the cached one, else
 * the T on a scene object named after T's class, else a new object of that name with T added.
 * Awake caches a scene instance only if none is cached yet. Dispose destroys the object and clears
 * the cache, so the next read rebuilds it.
 */
using UnityEngine;
using FenroLix.Common.Mono;

namespace FenroLix.Common.Singleton
{
    /// <summary>
    /// MonoBehaviour单例基类: Instance先找场景里以类型命名的物体, 找不到就创建一个并挂上组件
    /// </summary>
    public class TSingletonMono<T> : CachedMono where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = GameObject.Find(GetName());
                    T comp = go != null ? go.GetComponent<T>() : null;
                    // A same-named object without T is not reused; a second object of that name is
                    // made.
                    if (comp == null)
                    {
                        go = new GameObject(GetName());
                        comp = go.AddComponent<T>();
                    }
                    instance = comp;
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
        }

        /// <summary>
        /// 销毁单例物体, 下次访问Instance时重新创建
        /// </summary>
        public static void Dispose()
        {
            if (instance != null)
            {
                Object.Destroy(instance.gameObject);
            }
            instance = null;
        }

        public static string GetName()
        {
            return typeof(T).Name;
        }
    }
}
