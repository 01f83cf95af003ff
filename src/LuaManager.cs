/*
 * Start builds the Lua state once. It installs LuaResLoader as the global file loader, starts the
 * state, registers the C# bindings, then runs Main.lua and its Main function. Each later call
 * looks a Lua function up by name, runs it and disposes the handle at once. Before Start, or for a
 * missing name, Call does nothing and Invoke returns default(R).
 */
using UnityEngine;
using LuaInterface;
using FenroLix.Common.Singleton;
using FenroLix.Resource;

/// <summary>
/// Owns the Lua virtual machine: binds the C# classes Lua uses, loads Lua files from the asset
/// bundles and runs the entry file. Calls by a global or dotted function name; a missing function
/// is only logged.
/// </summary>
public class LuaManager : TSingleton<LuaManager>
{
    /// <summary>
    /// 入口lua文件(ToLua的约定): 执行Main.lua, 再调用其中的全局函数Main
    /// </summary>
    const string MAIN_LUA = "Main";

    LuaState lua;

    /// <summary>
    /// Private so the only instance is the one TSingleton creates through reflection.
    /// </summary>
    private LuaManager()
    {

    }

    public LuaState LuaState
    {
        get { return lua; }
    }

    /// <summary>
    /// Lua文件从资源包读取, 读不到时再找LuaFileUtils的搜索路径
    /// </summary>
    class LuaResLoader : LuaFileUtils
    {
        public override byte[] ReadFile(string fileName)
        {
            // Strips .lua, then turns dots into slashes, so "ui.login" and "ui/login.lua" both ask
            // the bundle for "ui/login".
            if (fileName.EndsWith(".lua"))
            {
                fileName = fileName.Substring(0, fileName.Length - 4);
            }
            byte[] bytes = TSingletonMono<ResourceManager>.Instance.LoadLuaTextAsset(fileName.Replace('.', '/'));
            // A null from the bundle falls back to the search paths, which get the name without
            // its .lua suffix.
            return bytes ?? base.ReadFile(fileName);
        }
    }

    /// <summary>
    /// Runs once; later calls do nothing.
    /// </summary>
    public void Start()
    {
        if (lua != null)
        {
            return;
        }
        // Set before the state is created; the entry check below reads through this loader too.
        LuaFileUtils.Instance = new LuaResLoader();
        lua = new LuaState();
        lua.Start();
        Bind(lua);

        // This read only tests that the entry exists, so a missing Main.lua leaves the state
        // started and bound but runs nothing.
        if (LuaFileUtils.Instance.ReadFile(MAIN_LUA) == null)
        {
            Debug.LogWarning("lua entry not found: " + MAIN_LUA + ".lua");
            return;
        }
        Debug.Log("lua entry: " + MAIN_LUA + ".lua");
        lua.DoFile(MAIN_LUA);
        LuaFunction main = lua.GetFunction(MAIN_LUA, false);
        // A file with no global Main still finishes Start; only the call is skipped.
        if (main != null)
        {
            main.Call();
            main.Dispose();
        }
    }

    /// <summary>
    /// Bases are registered before the classes derived from them.
    /// </summary>
    static void Bind(LuaState L)
    {
        // Every BeginModule has a matching EndModule; the FenroLix, Common and sub-module scopes
        // close before the last four global classes are registered.
        L.BeginModule(null);
        GameStateControllerWrap.Register(L);
        L.BeginModule("FenroLix");
        L.BeginModule("Common");
        L.BeginModule("Singleton");
        FenroLix_Common_Singleton_TSingleton_uGUI_LuaManagerWrap.Register(L);
        FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Ads_YomobManagerWrap.Register(L);
        FenroLix_Common_Singleton_TSingletonMono_RootWrap.Register(L);
        FenroLix_Common_Singleton_TSingleton_SystemLoginGatewayWrap.Register(L);
        FenroLix_Common_Singleton_TSingleton_SystemTimeWrap.Register(L);
        FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Timer_TimerManagerWrap.Register(L);
        L.EndModule();
        L.BeginModule("Ads");
        FenroLix_Common_Ads_YomobManagerWrap.Register(L);
        L.EndModule();
        L.BeginModule("Timer");
        FenroLix_Common_Timer_TimerManagerWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        uGUI_LuaManagerWrap.Register(L);
        RootWrap.Register(L);
        SystemLoginGatewayWrap.Register(L);
        SystemTimeWrap.Register(L);
        L.EndModule();
    }

    LuaFunction GetFunction(string funcName, params object[] args)
    {
        LuaFunction func = lua != null ? lua.GetFunction(funcName, false) : null;
        if (func == null)
        {
            // args only feed the message; for example, a missing OnLogin called with 3 logs "lua
            // function not found: OnLogin(3)".
            Debug.LogWarning(string.Format("lua function not found: {0}({1})", funcName, string.Join(", ", args)));
        }
        return func;
    }

    public void Call(string funcName)
    {
        LuaFunction func = GetFunction(funcName);
        if (func != null)
        {
            func.Call();
            func.Dispose();
        }
    }

    public void Call<T>(string funcName, T arg)
    {
        LuaFunction func = GetFunction(funcName, arg);
        if (func != null)
        {
            func.Call<T>(arg);
            func.Dispose();
        }
    }

    public void Call<T1, T2>(string funcName, T1 arg1, T2 arg2)
    {
        LuaFunction func = GetFunction(funcName, arg1, arg2);
        if (func != null)
        {
            func.Call<T1, T2>(arg1, arg2);
            func.Dispose();
        }
    }

    public R Invoke<R>(string funcName)
    {
        LuaFunction func = GetFunction(funcName);
        if (func == null)
        {
            return default(R);
        }
        R ret = func.Invoke<R>();
        func.Dispose();
        return ret;
    }

    public LuaTable CreateLuaTable()
    {
        // Needs Start first; before it, lua is null and this throws.
        return lua.NewTable();
    }
}
