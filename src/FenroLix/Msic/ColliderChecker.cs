/*
 * Base component for objects that react to clicks on a 3D collider. OnInit, run from Awake, reuses
 * a BoxCollider or adds one so that raycasts can hit the object. UserInputHandle calls the empty
 * virtual OnCC methods, which subclasses override. ignoreUI lets a click register even when UI
 * covers the point.
 */
using LuaInterface;
using UnityEngine;
using FenroLix.Common;
using FenroLix.Common.Singleton;

namespace FenroLix.Msic
{
    public class ColliderChecker : MonoBehaviour
    {

        public bool ignoreUI;

        protected Collider cc;

        void Awake()
        {
            OnInit();
        }

        [NoToLua]
        protected virtual void OnInit()
        {
            cc = GetComponent<BoxCollider>();
            if (cc == null)
            {
                cc = gameObject.AddComponent<BoxCollider>();
            }
        }

        public virtual void OnCCMouseDown()
        {
        }

        public virtual void OnCCMouseReleaseDown()
        {
        }

        public virtual void OnCCMouseUp()
        {
        }

        public virtual void OnCCMousePress()
        {
        }
    }
}
