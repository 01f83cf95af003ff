using System;
using LuaInterface;

/// <summary>
/// Lua binding for the generic singleton base of Root, so that Lua reaches the running game through
/// Root.Instance.
/// </summary>
public class FenroLix_Common_Singleton_TSingletonMono_RootWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FenroLix.Common.Singleton.TSingletonMono<Root>), typeof(FenroLix.Common.Mono.CachedMono), "TSingletonMono_Root");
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
			ToLua.Push(L, FenroLix.Common.Singleton.TSingletonMono<Root>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
