// Stand-in for the Unity player loop (engine not available here): the host drives frames, time, input and paths through this class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string name;
            internal float due;
            internal float rate;
            internal bool cancelled;
        }

        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();

        // Hooks for other stand-ins (UI, animation...): called each frame after Update, and after LateUpdate.
        internal static event Action FrameUpdate;
        internal static event Action LateFrame;
        // Called by Reset after every object is gone, to clear other stand-ins' state.
        internal static event Action ResetHook;

        public static string StreamingAssetsPath { get; set; } = "";
        public static string PersistentDataPath { get; set; } = "";
        public static int ScreenWidth { get; set; } = 1152;
        public static int ScreenHeight { get; set; } = 2048;
        public static bool QuitRequested { get; internal set; }

        // Scene objects (not prefab assets), in creation order.
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>(allObjects.Count);
            foreach (GameObject go in allObjects)
            {
                if (!go.destroyed && !go.IsAssetTree)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        public static void SetMouse(Vector3 position, bool held)
        {
            Input.s_pending.Enqueue(new KeyValuePair<Vector3, bool>(position, held));
        }

        /// <summary>
        /// Only Start, Update and LateUpdate go out here; no FixedUpdate or physics step runs,
        /// unlike Unity's player loop, which calls FixedUpdate on its fixed timestep.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            Behaviour[] snap = behaviours.ToArray();
            foreach (Behaviour b in snap)
            {
                if (!b.destroyed && b.enabledState && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null, false);
                }
            }
            foreach (Behaviour b in snap)
            {
                if (!b.destroyed && b.enabledState && b.started)
                {
                    Messages.Send(b, "Update", null, false);
                }
            }
            if (FrameUpdate != null)
            {
                FrameUpdate();
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.wait != Coroutine.Wait.EndOfFrame && co.stepFrame != Time.frameCount && co.Ready)
                {
                    co.Step();
                }
            }
            RunInvokes();
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledState && b.started)
                {
                    Messages.Send(b, "LateUpdate", null, false);
                }
            }
            if (LateFrame != null)
            {
                LateFrame();
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.wait == Coroutine.Wait.EndOfFrame)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            RunDestroys();
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || Object.IsNull(e.owner))
                {
                    e.cancelled = true;
                    continue;
                }
                if (Time.time + 1e-4f < e.due)
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                }
                else
                {
                    e.cancelled = true;
                }
                if (!Messages.Send(e.owner, e.name, null, false))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                }
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_pendingDestroy.FindAll(p => p.Value <= Time.time);
            s_pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                p.Key.DestroyNow();
            }
        }

        // Brings Awake/OnEnable/OnDisable of every component under go up to date with the active state.
        internal static void RefreshTree(GameObject go)
        {
            if (go == null || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                c.UpdateState();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        // methodName null stops all of owner's coroutines, otherwise only those started by that name.
        internal static void StopCoroutines(Behaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName))
                {
                    co.done = true;
                }
            }
        }

        internal static void CancelInvokes(Behaviour owner, string methodName)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (e.owner == (object)owner && (methodName == null || e.name == methodName))
                {
                    e.cancelled = true;
                }
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Messages.Send(b, "OnApplicationPause", paused, true);
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in allObjects.ToArray())
            {
                if (!go.destroyed && go.transform.m_parent == null)
                {
                    go.DestroyNow();
                }
            }
            allObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            s_pendingDestroy.Clear();
            Time.Clear();
            Input.Clear();
            QuitRequested = false;
            PlayerPrefs.Forget();
            if (ResetHook != null)
            {
                ResetHook();
            }
        }
    }
}
