/*
 * Reads Unity's transform and gameObject once per component and keeps them in fields, so later
 * reads of the two properties skip the engine lookup.
 */
using UnityEngine;

namespace FenroLix.Common.Mono
{
    /// <summary>
    /// 缓存transform和gameObject的MonoBehaviour基类
    /// </summary>
    public class CachedMono : MonoBehaviour
    {
        private Transform cachedTransform;

        private GameObject cachedGameObject;

        public Transform CachedTransform
        {
            get
            {
                // Unity's overloaded == makes a destroyed cached object test as null, which sends
                // the getter back to the engine.
                if (cachedTransform == null)
                {
                    cachedTransform = transform;
                }
                return cachedTransform;
            }
        }

        public GameObject CachedGameObject
        {
            get
            {
                if (cachedGameObject == null)
                {
                    cachedGameObject = gameObject;
                }
                return cachedGameObject;
            }
        }
    }
}
