using System.Collections.Generic;
using UnityEngine;
using FenroLix.Common.Singleton;
using FenroLix.Resource;

namespace FenroLix.Common.Pool
{
    /// <summary>
    /// Pools of instantiated prefabs keyed by their asset path. Idle objects are kept inactive
    /// under this object.
    /// </summary>
    public class RescourcePoolManager : TSingletonMono<RescourcePoolManager>
    {
        private Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
        private Dictionary<GameObject, string> objPoolNames = new Dictionary<GameObject, string>();

        /// <summary>
        /// Takes an idle object of the pool, or loads a new one through ResourceManager. When the
        /// pool had none idle, autoCreate more are made and kept idle for later calls.
        /// </summary>
        public GameObject GetObjectFromPool(string poolName, bool autoActive = true, int autoCreate = 0)
        {
            Stack<GameObject> pool = GetPool(poolName);
            GameObject go = null;
            // Objects destroyed while idle are dropped.
            while (pool.Count > 0 && go == null)
            {
                go = pool.Pop();
            }
            if (go == null)
            {
                go = CreateObject(poolName);
                for (int i = 0; go != null && i < autoCreate; i++)
                {
                    GameObject extra = CreateObject(poolName);
                    if (extra != null)
                    {
                        ReturnObjectToPool(extra);
                    }
                }
            }
            if (go != null)
            {
                go.transform.SetParent(null);
                go.SetActive(autoActive);
            }
            return go;
        }

        /// <summary>
        /// Deactivates a pooled object and keeps it for reuse. An object that no pool made is
        /// destroyed.
        /// </summary>
        public void ReturnObjectToPool(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            string poolName;
            if (!objPoolNames.TryGetValue(obj, out poolName))
            {
                Destroy(obj);
                return;
            }
            obj.SetActive(false);
            obj.transform.SetParent(transform, false);
            Stack<GameObject> pool = GetPool(poolName);
            if (!pool.Contains(obj))
            {
                pool.Push(obj);
            }
        }

        Stack<GameObject> GetPool(string poolName)
        {
            Stack<GameObject> pool;
            if (!pools.TryGetValue(poolName, out pool))
            {
                pool = new Stack<GameObject>();
                pools[poolName] = pool;
            }
            return pool;
        }

        GameObject CreateObject(string poolName)
        {
            GameObject go = TSingletonMono<ResourceManager>.Instance.LoadGameObject(poolName);
            if (go != null)
            {
                objPoolNames[go] = poolName;
            }
            return go;
        }
    }
}
