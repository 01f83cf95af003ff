/*
 * Loads the uGUI root prefab once and exposes its camera and layer nodes. It also acts as a
 * per-frame scheduler and event bridge for Lua code. Initialize loads the root prefab, parents it
 * under this object and resolves each configured child path into nodeDic, which GetUINode and the
 * camera and mask properties then read. Unity's Update drives two timers each frame: first the
 * one-shot delayed calls queued by the AddDelegate methods, then the keyed repeating calls. Start
 * separately schedules a plain list of Lua functions every 10 seconds. luaToUnityUIEventDelegate
 * attaches Lua functions as listeners to UI component events, and StarToFindGameObject polls the
 * scene for a named object and hands it to a callback.
 */
using FenroLix.Resource;
using FenroLix.UI.Extension;
using UnityEngine;
using LuaInterface;
using System.Collections;
using System.Collections.Generic;
using FenroLix.Common.Singleton;
using System;
using UnityEngine.UI;
using FenroLix.Common;

/// <summary>
/// All shared state sits in instance fields of this one component, so the timers only advance while
/// its GameObject is active and the component enabled, since Unity calls Update only then.
/// </summary>
public class uGUI_Init : TSingletonMono<uGUI_Init>
{
    /// <summary>
    /// Each member is a key into nodeConfig; its int value is the key stored in nodeDic.
    /// </summary>
    public enum UINodeEnum
    {
        UICamera, //3d ui摄像机
        HeadPortraitCaptureCamera , //头像摄像机
        UITopCamera, //顶层ui摄像机
        UICache, //隐藏的缓存节点
        MainUIRoot, //大厅的ui
        MainUIRootTopLayer, //大厅顶层的ui层
        UIRootObj, //存放3d模型的节点
        UILock, //遮挡事件响应的ui
        UIBackMask, //背景遮罩的ui
    }

    /// <summary>
    /// One delayed Lua call. OnUpdateluaExecuteInvokeList counts invokeTime down with SubTime and
    /// fires at or below zero; startTime is read only by invokeState.
    /// </summary>
    public class LuaFunctionInvokeStruct
    {
        public LuaFunction luaFunc; // lua方法委托
        public float invokeTime; // 调用所需时间(单位:秒)
        public float startTime; //起始时间
        public string luaName; // lua文件名字

        public LuaFunctionInvokeStruct()
        {
            startTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Real-time check. With invokeTime 2 and construction at 10.0 s, it returns false before
        /// 12.0 s, and from then on it calls luaFunc and returns true on every call, so the caller
        /// must drop the entry itself. It is unaffected by Time.timeScale.
        /// </summary>
        public bool invokeState()
        {
            if (Time.realtimeSinceStartup - startTime < invokeTime)
            {
                return false;
            }
            else
            {
                luaFunc.Call();
                return true;
            }
        }

        /// <summary>
        /// Subtracts scaled frame time, so with Time.timeScale at 0 the countdown stops and the
        /// call never fires.
        /// </summary>
        public void SubTime()
        {
            invokeTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Repeating Lua call held in luaRepeatInvokeFunctionDic under key. countDown starts at 0, so
    /// the first call happens on the first Update. expectInvokeCount -1 means no limit, a positive
    /// value caps the number of calls, and 0 means none.
    /// </summary>
    public class LuaRepeatInvokeFunction
    {
        public LuaFunction luaFunc;
        public float interval;
        public float countDown;
        public int invokeCount;

        public string key = string.Empty;
        public int expectInvokeCount = -1;//预期执行次数

        public LuaRepeatInvokeFunction()
        {
        }
        public void Update()
        {
            // These same conditions make CanDelete true, so such an entry is dropped at the end of
            // the pass that checks it.
            if (luaFunc == null || interval <= 0 || this.expectInvokeCount == 0)
            {
                return;
            }
            if (expectInvokeCount >= 0 && expectInvokeCount <= invokeCount)
            {
                return;
            }
            // Example: interval 0.5 at 60 fps fires on the first frame, then each time about 0.5 s
            // of deltaTime has accumulated; any overshoot below zero is discarded when countDown
            // is reset to interval.
            countDown -= Time.deltaTime;
            if (countDown <= 0)
            {
                this.luaFunc.Call();
                this.invokeCount++;
                this.countDown = interval;
            }
        }
        /// <summary>
        /// Mirrors the early exits of Update: true once the entry can never fire again, for example
        /// expectInvokeCount 3 after invokeCount reaches 3.
        /// </summary>
        public bool CanDelete()
        {
            if (luaFunc == null || interval <= 0 || this.expectInvokeCount == 0)
            {
                return true;
            }
            if (this.expectInvokeCount >= 0 && this.expectInvokeCount <= this.invokeCount)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Paths are relative to the loaded root prefab and are resolved once in Initialize; a nested
    /// path such as MainUIRoot/TopLayer points below another configured node.
    /// </summary>
    private Dictionary<UINodeEnum, string> nodeConfig = new Dictionary<UINodeEnum, string>()
     {
         {UINodeEnum.UICamera, "UICamera"},
         {UINodeEnum.HeadPortraitCaptureCamera, "HeadPortraitCaptureCamera"},
         {UINodeEnum.UITopCamera, "UITopCamera" },
         {UINodeEnum.UICache, "UICache" },
         {UINodeEnum.MainUIRoot, "MainUIRoot" },
         {UINodeEnum.MainUIRootTopLayer, "MainUIRoot/TopLayer" },
         {UINodeEnum.UIRootObj, "UIRootObj" },
         {UINodeEnum.UILock, "UILock" },
         {UINodeEnum.UIBackMask, "MainUIRoot/BtmLayer/UIBackMask" },
     };
    /// <summary>
    /// Filled by Initialize with keys (int)UINodeEnum; empty before it runs.
    /// </summary>
    private Dictionary<int, GameObject> nodeDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Loaded root instance; non-null means Initialize has already run.
    /// </summary>
    private GameObject MainRoot;

    public  GameObject BackMask {
        get {
            return GetUINode(UINodeEnum.UIBackMask);
        }
    }

    public GameObject MainUIRootChild
    {
        get
        {
            return GetUINode(UINodeEnum.MainUIRoot);
        }
    }

    public UICamera uiCamera
    {
        get
        {
            // GetComponent is called on the looked-up node without a check, so this needs
            // Initialize to have run and the node to exist, or it throws.
            return GetUINode(UINodeEnum.UICamera).GetComponent<UICamera>();
        }
    }

    public HeadPortraitCaptureCamera headCamera
    {
        get
        {
            return GetUINode(UINodeEnum.HeadPortraitCaptureCamera).GetComponent<HeadPortraitCaptureCamera>();
        }
    }

    public UICamera uiTopCamera
    {
        get
        {
            return GetUINode(UINodeEnum.UITopCamera).GetComponent<UICamera>();
        }
    }

    /// <summary>
    /// Returns null when Initialize has not run or the key was never stored.
    /// </summary>
    public GameObject GetUINode(UINodeEnum nodeEnum)
    {
        GameObject go = null;
        int keyIndex = (int)nodeEnum;
        if (nodeDic.TryGetValue(keyIndex, out go))
        {
            return go;
        }
        return go;
    }

    #region 更新数据
    /// <summary>
    /// One-shot calls; this same list object is the lock taken by every method that touches it.
    /// </summary>
    private List<LuaFunctionInvokeStruct> luaExecuteInvokeList = new List<LuaFunctionInvokeStruct>(); //保存调用list(需unity支持)
    private List<LuaFunction> luaRepeatInvokeList = new List<LuaFunction>();

    /// <summary>
    /// Keyed repeating calls; AddRepeatFunction rejects duplicate keys.
    /// </summary>
    private Dictionary<string, LuaRepeatInvokeFunction> luaRepeatInvokeFunctionDic = new Dictionary<string, LuaRepeatInvokeFunction>();
    /// <summary>
    /// Scratch list reused across frames for keys found finished during one pass; it is cleared
    /// after each removal.
    /// </summary>
    private List<string> luaRepeatInvokeFunctionDeleteList = new List<string>();
    /// <summary>
    /// Search started by StarToFindGameObject, kept so a new search can stop it.
    /// </summary>
    private Coroutine findCoroutine;

    #endregion

    public void Initialize()
    {
        // Repeated calls are no-ops once the root exists.
        if (MainRoot != null)
            return;
        MainRoot = FenroLix.Common.Singleton.TSingletonMono<ResourceManager>.Instance.LoadGameObject("Prefab/UI/UIRoot/UGUI_MainRoot");
        MainRoot.name = "UGUI_MainRoot";
        // Assigning transform.parent keeps the loaded object's world position.
        MainRoot.transform.parent = this.gameObject.transform;
        var it = nodeConfig.GetEnumerator();
        while (it.MoveNext()) {
            var node = GeneralUtil.FindChildByPath(MainRoot, it.Current.Value);
           int keyIndex = (int)it.Current.Key;
            nodeDic[keyIndex] = node;
        }
        it.Dispose();
    }
 
    void Start()
    {
        // Runs UpdateRepeate right away and then every 10 seconds of scaled time.
        InvokeRepeating("UpdateRepeate", 0, 10);
    }

    void Update()
    {
        // One-shot calls are processed before repeating ones each frame.
        OnUpdateluaExecuteInvokeList();
        OnUpdateluaRepeatInvokeFunctionDic();
    }

    private void UpdateRepeate()
    {
        // Walking backwards means a function added during a call lands beyond i and is first
        // called in the next pass.
        for (int i = luaRepeatInvokeList.Count - 1; i >= 0; i--)
        {
            luaRepeatInvokeList[i].Call();
        }
    }

    public void AddLuaFunctionRepeateInvoke(LuaFunction luaFunction)
    {
        if (luaFunction != null)
        {
            luaRepeatInvokeList.Add(luaFunction);
        }
    }

    private void OnUpdateluaExecuteInvokeList()
    {
        // lock is reentrant on one thread, so a Lua callback that adds or removes entries through
        // the public methods below does not deadlock.
        lock (luaExecuteInvokeList)
        {
            if (luaExecuteInvokeList.Count != 0)
            {
                for (int i = luaExecuteInvokeList.Count - 1; i >= 0; i--)
                {
                    // An entry is checked before it is decremented, so it fires one frame after
                    // reaching zero. invokeTime 0 fires on the first frame; 0.04 at a steady 60
                    // fps goes 0.0233, 0.0067, -0.01 and fires on the fourth frame.
                    if (luaExecuteInvokeList[i].invokeTime <= 0)
                    {
                        LuaFunctionInvokeStruct fired = luaExecuteInvokeList[i];
                        // An entry queued with a first argument that is not a LuaFunction has a
                        // null luaFunc; it is removed without a call.
                        if (fired.luaFunc != null)
                        {
                            fired.luaFunc.Call();
                        }
                        // The Lua callback just run can remove entries, for example through
                        // RemoveDelegateLuaFunctionToUnityInovke, so the fired entry is found again;
                        // the entries before it are the ones not visited yet.
                        int index = luaExecuteInvokeList.IndexOf(fired);
                        if (index >= 0)
                        {
                            luaExecuteInvokeList.RemoveAt(index);
                        }
                        // i becomes the fired entry's index, or the list end if a callback removed
                        // it, and the loop's decrement then moves to the entry just before.
                        // Example: with three entries, the one at 2 fires and its callback removes
                        // index 0 by name; the fired entry is found at 1 and removed, and i goes
                        // to 0 next.
                        i = index >= 0 ? index : Math.Min(i, luaExecuteInvokeList.Count);
                    }
                    else
                    {
                        luaExecuteInvokeList[i].SubTime();
                    }
                }
            }
        }
    }

    public void AddDelegateLuaFunctionToUnityInvoke(ArrayList args)
    {
        // Expects exactly [LuaFunction, delay in seconds]; any other count only logs.
        if (args.Count != 2)
        {
            Debug.Log("参数有误");
            return;
        }
        try
        {
            lock (luaExecuteInvokeList)
            {
                LuaFunction tLuaFunc = args[0] as LuaFunction;
                // The delay goes through ToString and float.Parse, so a number or a numeric string
                // works; a parse failure is caught below and nothing is queued.
                float tInvokeTime = float.Parse(args[1].ToString());
                LuaFunctionInvokeStruct _struct = new LuaFunctionInvokeStruct();
                _struct.luaFunc = tLuaFunc;
                _struct.invokeTime = tInvokeTime;
                luaExecuteInvokeList.Add(_struct);
            }
        }
        catch
        {
            Debug.Log("参数有误");
        }
    }

    /// <summary>
    /// Same as above with a third element, a name that RemoveDelegateLuaFunctionToUnityInovke can
    /// later match.
    /// </summary>
    public void AddDelegateLuaFunctionToUnityInvokeName(ArrayList args)
    {
        if (args.Count != 3)
        {
            Debug.Log("参数有误");
            return;
        }
        try
        {
            lock (luaExecuteInvokeList)
            {
                LuaFunction tLuaFunc = args[0] as LuaFunction;
                float tInvokeTime = float.Parse(args[1].ToString());
                string tLuaName = args[2].ToString();
                LuaFunctionInvokeStruct _struct = new LuaFunctionInvokeStruct();
                _struct.luaFunc = tLuaFunc;
                _struct.invokeTime = tInvokeTime;
                _struct.luaName = tLuaName;
                luaExecuteInvokeList.Add(_struct);
            }
        }
        catch
        {
            Debug.Log("参数有误");
        }
    }

    public void RemoveDelegateLuaFunctionToUnityInovke(ArrayList args)
    {
        if (args.Count != 1)
        {
            Debug.Log("参数有误");
            return;
        }
        try
        {
            lock (luaExecuteInvokeList)
            {
                string luaName = args[0].ToString();
                // Removes every queued entry with that name; entries added without a name have a
                // null luaName and match no string.
                luaExecuteInvokeList.RemoveAll(q => q.luaName == luaName);
            }
        }
        catch
        {
            Debug.Log("参数有误");
        }

    }

    private void OnUpdateluaRepeatInvokeFunctionDic()
    {
        if (luaRepeatInvokeFunctionDic.Count > 0)
        {
            // A copy is walked, since a Lua callback may add or remove entries; keys that can no
            // longer fire are removed afterwards.
            var enumer = new List<KeyValuePair<string, LuaRepeatInvokeFunction>>(luaRepeatInvokeFunctionDic).GetEnumerator();
            while (enumer.MoveNext()) {
                enumer.Current.Value.Update();
                // Checked right after Update, so an entry whose last allowed call just ran is
                // marked in the same pass.
                if (enumer.Current.Value.CanDelete())
                {
                    luaRepeatInvokeFunctionDeleteList.Add(enumer.Current.Key);
                }
            }
            enumer.Dispose();

            if (luaRepeatInvokeFunctionDeleteList.Count > 0)
            {
                for (int i = 0; i < luaRepeatInvokeFunctionDeleteList.Count; i++) {
                    // Removing a key that is already gone, for example one a callback removed,
                    // does nothing.
                    luaRepeatInvokeFunctionDic.Remove(luaRepeatInvokeFunctionDeleteList[i]);
                }
                luaRepeatInvokeFunctionDeleteList.Clear();
            }
        }
    }
    public bool AddRepeatFunction(LuaRepeatInvokeFunction func)
    {
        // The first function under a key stays and the new one is rejected with false. Keys
        // default to the empty string, so two unkeyed functions collide.
        if (luaRepeatInvokeFunctionDic.ContainsKey(func.key))
        {
            return false;
        }
        luaRepeatInvokeFunctionDic[func.key] = func;
        return true;
    }

    /// <summary>
    /// Takes effect at once; if called from a callback during a pass, the copy being walked may
    /// still visit the removed entry that pass.
    /// </summary>
    public void RemoveRepeatFunction(string key)
    {
        if (luaRepeatInvokeFunctionDic.ContainsKey(key))
        {
            luaRepeatInvokeFunctionDic.Remove(key);
        }
    }

    /// <summary>
    /// Expects args as an ArrayList [GameObject, type key, LuaFunction]. Each call adds one more
    /// listener, so wiring the same object twice makes Lua run twice per event. An unknown type key
    /// adds nothing and logs nothing; a missing component or bad argument is caught and logged.
    /// </summary>
    public void luaToUnityUIEventDelegate(object args)
    {
        try
        {
            ArrayList arg = args as ArrayList;
            GameObject go = arg[0] as GameObject; //物体
            string uiType = arg[1].ToString(); //物体类型
            LuaFunction luafunc = arg[2] as LuaFunction; //方法
            switch (uiType)
            {
                case "Button":
                    {
                        // Button listeners pass the GameObject itself to Lua; the other cases pass
                        // the event value or nothing.
                        go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                        {
                            luafunc.Call(go);
                        });
                        break;
                    }
                case "Toggle":
                    {
                        go.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener((isSelect) =>
                        {
                            luafunc.Call(isSelect);
                        });
                        break;
                    }
                case "Slider":
                    {
                        go.GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener((value) =>
                        {
                            luafunc.Call(value);
                        });
                        break;
                    }
                case "InputField":
                    {
                        go.GetComponent<UnityEngine.UI.InputField>().onEndEdit.AddListener((value) =>
                        {
                            luafunc.Call(value);
                        });
                        break;
                    }
                case "MessageInputField.ValueChanged":
                    {
                        go.GetComponent<MessageInputField>().onValueChanged.AddListener((value) =>
                        {
                            luafunc.Call(value);
                        });
                        break;
                    }
                case "MessageInputField.EndEdit":
                    {
                        go.GetComponent<MessageInputField>().onEndEdit.AddListener((value) =>
                        {
                            luafunc.Call(value);
                        });
                        break;
                    }
                // This key uses a colon, unlike the dotted keys, and must be sent exactly so.
                case "MessageInputField:OnKeyPointClick":
                    {
                        go.GetComponent<MessageInputField>().OnKeyPointClick.AddListener(() =>
                        {
                            luafunc.Call();
                        });
                        break;
                    }
                case "MessageInputField.Send":
                    {
                        go.GetComponent<MessageInputField>().onSend.AddListener(() =>
                        {
                            luafunc.Call();
                        });
                        break;
                    }
                case "RepeatPress":
                    {
                        go.GetComponent<RepeatPressEventTrigger>().longPressEvent.AddListener(() =>
                        {
                            luafunc.Call();
                        });
                        break;
                    }
                case "OnPressTrigger.OnPressDown":
                    {
                        go.GetComponent<OnPressEventTrigger>().onPointerDownCallback.AddListener(() =>
                        {
                            luafunc.Call();
                        });
                        break;
                    }
                case "OnPressTrigger.OnPressUp":
                    {
                        go.GetComponent<OnPressEventTrigger>().onPointerUpCallback.AddListener(() =>
                        {
                            luafunc.Call();
                        });
                        break;
                    }
                case "OnPressTrigger.OnPressCancel":
                    {
                        go.GetComponent<OnPressEventTrigger>().onPointerCancelCallback.AddListener(() =>
                        {
                            luafunc.Call();
                        });
                        break;
                    }
            }

        }
        catch
        {
            Debug.LogError("uGUI_Init消息监听失败");
        }

    }

    public void StarToFindGameObject(ArrayList args)
    {
        // Expects [object name, Action<GameObject>]. A second element of another type becomes
        // null, so the search still runs but no callback is invoked.
        if (args != null && args.Count == 2)
        {
            // An earlier search that is still polling stops.
            if (findCoroutine != null)
            {
                StopCoroutine(findCoroutine);
            }
            string objName = args[0] as string;
            Action<GameObject> findFinishCallBack = args[1] as Action<GameObject>;
            findCoroutine = StartCoroutine(Find(objName, findFinishCallBack));
        }
        else
        {
            Debug.LogError("StarToFindGameObject执行失败");
        }
    }

    public IEnumerator Find(string objName, Action<GameObject> findFinishCallBack)
    {
        // The first lookup waits for the end of the current frame. Lookups then repeat every 0.1 s
        // of scaled time until a match, with no limit; GameObject.Find only sees active objects.
        yield return new WaitForEndOfFrame();
        while (true)
        {
            GameObject obj = GameObject.Find(objName);
            if (obj != null)
            {
                if (findFinishCallBack != null)
                {
                    findFinishCallBack(obj);
                }
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    static Dictionary<string, int> scenetable;

}
