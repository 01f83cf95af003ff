using System;
using LuaInterface;

public class RootWrap
{
	/// <summary>
	/// Binds the game entry's running state machine; Instance comes from the singleton base.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Root), typeof(FenroLix.Common.Singleton.TSingletonMono<Root>));
		L.RegFunction("__tostring", ToLua.op_ToString);
		// The setter is null, so Lua can use the controller but not replace it.
		L.RegVar("controller", get_controller, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_controller(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			Root obj = (Root)o;
			ToLua.PushObject(L, obj.controller);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index controller on a nil value");
		}
	}
}
