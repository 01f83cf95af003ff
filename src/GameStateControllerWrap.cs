/*
 * Exposes GameStateController to Lua through ToLua. Register builds the Lua class table: the
 * controller's methods, New as its constructor, and __tostring. Each callback reads its arguments
 * from the Lua stack, calls the matching C# method and pushes any result. The int it returns is
 * the number of values it left on the stack. C# exceptions are turned into Lua errors through
 * toluaL_exception.
 */
using System;
using LuaInterface;
using FenroLix.Common.State;

public class GameStateControllerWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction between BeginClass and EndClass is attached to the GameStateController
		// table, with System.Object as its base.
		L.BeginClass(typeof(GameStateController), typeof(System.Object));
		L.RegFunction("RegisterStates", RegisterStates);
		L.RegFunction("ExecuteChangeState", ExecuteChangeState);
		L.RegFunction("GetCurrentState", GetCurrentState);
		L.RegFunction("Clear", Clear);
		L.RegFunction("New", _CreateGameStateController);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateGameStateController(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// New takes no arguments, so a colon call such as GameStateController:New() puts one
			// value on the stack and raises a Lua error.
			if (count == 0)
			{
				GameStateController obj = new GameStateController();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GameStateController.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int RegisterStates(IntPtr L)
	{
		try
		{
			// The only stack value is the instance, so Lua must call this as obj:RegisterStates().
			ToLua.CheckArgsCount(L, 1);
			GameStateController obj = (GameStateController)ToLua.CheckObject<GameStateController>(L, 1);
			obj.RegisterStates();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int ExecuteChangeState(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// The overload is chosen by stack size, which includes the instance. For example,
			// obj:ExecuteChangeState(s, 0.5) gives a count of 3 and so passes a delay float.
			if (count == 2)
			{
				GameStateController obj = (GameStateController)ToLua.CheckObject<GameStateController>(L, 1);
				FenroLix.Common.State.GameStateEnum arg0 = (FenroLix.Common.State.GameStateEnum)ToLua.CheckObject(L, 2, typeof(FenroLix.Common.State.GameStateEnum));
				obj.ExecuteChangeState(arg0);
				return 0;
			}
			else if (count == 3)
			{
				GameStateController obj = (GameStateController)ToLua.CheckObject<GameStateController>(L, 1);
				FenroLix.Common.State.GameStateEnum arg0 = (FenroLix.Common.State.GameStateEnum)ToLua.CheckObject(L, 2, typeof(FenroLix.Common.State.GameStateEnum));
				// luaL_checknumber returns a double, which is narrowed to float here.
				float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
				obj.ExecuteChangeState(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				GameStateController obj = (GameStateController)ToLua.CheckObject<GameStateController>(L, 1);
				FenroLix.Common.State.GameStateEnum arg0 = (FenroLix.Common.State.GameStateEnum)ToLua.CheckObject(L, 2, typeof(FenroLix.Common.State.GameStateEnum));
				float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
				// The fourth value is converted without a type check, so any Lua value is
				// accepted.
				object arg2 = ToLua.ToVarObject(L, 4);
				obj.ExecuteChangeState(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: GameStateController.ExecuteChangeState");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetCurrentState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameStateController obj = (GameStateController)ToLua.CheckObject<GameStateController>(L, 1);
			GameState o = obj.GetCurrentState();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameStateController obj = (GameStateController)ToLua.CheckObject<GameStateController>(L, 1);
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
