using System;
using LuaInterface;

/// <summary>
/// Lua binding for the generic singleton base of uGUI_LuaManager, so that Lua reaches the
/// manager through uGUI_LuaManager.Instance.
/// </summary>
public class FenroLix_Common_Singleton_TSingleton_uGUI_LuaManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FenroLix.Common.Singleton.TSingleton<uGUI_LuaManager>), typeof(System.Object), "TSingleton_uGUI_LuaManager");
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// The setter is null, so Instance is read-only from Lua.
		L.RegVar("Instance", new LuaCSFunction(FenroLix_Common_Singleton_TSingleton_uGUI_LuaManagerWrap.get_Instance), null);
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		int result;
		try
		{
			ToLua.PushObject(L, FenroLix.Common.Singleton.TSingleton<uGUI_LuaManager>.Instance);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
}
