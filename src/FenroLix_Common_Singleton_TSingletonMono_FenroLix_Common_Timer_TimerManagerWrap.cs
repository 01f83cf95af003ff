using System;
using LuaInterface;

/// <summary>
/// Lua binding for the generic singleton base of TimerManager, so that Lua reaches it through
/// FenroLix.Common.Timer.TimerManager.Instance.
/// </summary>
public class FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Timer_TimerManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Timer.TimerManager>), typeof(FenroLix.Common.Mono.CachedMono), "TSingletonMono_FenroLix_Common_Timer_TimerManager");
		L.RegFunction("__tostring", ToLua.op_ToString);
		// The setter is null, so Instance is read-only from Lua.
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Timer.TimerManager>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
