using System;
using LuaInterface;

/// <summary>
/// Lua binding for the generic singleton base of SystemTime, so that Lua reaches it through
/// SystemTime.Instance.
/// </summary>
public class FenroLix_Common_Singleton_TSingleton_SystemTimeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FenroLix.Common.Singleton.TSingleton<SystemTime>), typeof(System.Object), "TSingleton_SystemTime");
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
			ToLua.PushObject(L, FenroLix.Common.Singleton.TSingleton<SystemTime>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
