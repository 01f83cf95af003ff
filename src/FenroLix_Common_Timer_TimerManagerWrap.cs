/*
 * Exposes TimerManager's timer methods to Lua. Register declares the class under its
 * TSingletonMono base. Each static callback reads its arguments from the Lua stack with exact
 * count and type checks, calls the manager, and returns how many values it pushed. Any failure
 * inside, a bad argument included, is caught and handed to toluaL_exception, so it reaches Lua as
 * an error rather than escaping as a C# exception.
 */
using System;
using LuaInterface;
using FenroLix.Common.Timer;

public class FenroLix_Common_Timer_TimerManagerWrap
{
	/// <summary>
	/// Binds the timer calls Lua makes; Instance comes from the singleton base.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TimerManager), typeof(FenroLix.Common.Singleton.TSingletonMono<TimerManager>));
		L.RegFunction("CreateTimer", CreateTimer);
		L.RegFunction("RemoveTimer", RemoveTimer);
		L.RegFunction("SetTimerStop", SetTimerStop);
		L.RegFunction("IsStop", IsStop);
		L.RegFunction("Clear", Clear);
		// Lets Lua's tostring print the manager through its C# ToString.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// Lua passes the manager as argument 1, then the key, the interval in seconds and the function.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int CreateTimer(IntPtr L)
	{
		try
		{
			// The count includes the manager in slot 1, so timer:CreateTimer(key, seconds, fn)
			// passes four.
			ToLua.CheckArgsCount(L, 4);
			TimerManager obj = (TimerManager)ToLua.CheckObject<TimerManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			// Lua numbers arrive as doubles and are narrowed to float here.
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			LuaFunction arg2 = ToLua.CheckLuaFunction(L, 4);
			obj.CreateTimer(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int RemoveTimer(IntPtr L)
	{
		try
		{
			// Manager plus key; IsStop uses the same two-slot layout.
			ToLua.CheckArgsCount(L, 2);
			TimerManager obj = (TimerManager)ToLua.CheckObject<TimerManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.RemoveTimer(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int SetTimerStop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			TimerManager obj = (TimerManager)ToLua.CheckObject<TimerManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.SetTimerStop(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int IsStop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TimerManager obj = (TimerManager)ToLua.CheckObject<TimerManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			bool o = obj.IsStop(arg0);
			// This is the only result, so the callback returns 1.
			LuaDLL.lua_pushboolean(L, o);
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
			// Only the manager itself is passed.
			ToLua.CheckArgsCount(L, 1);
			TimerManager obj = (TimerManager)ToLua.CheckObject<TimerManager>(L, 1);
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
