/*
 * Exposes SystemTime's heartbeat, ping and server clock calls to Lua. Each callback checks an
 * exact argument count that includes the SystemTime object in slot 1 and reads the rest with typed
 * checks. It returns how many results it pushed: 0 for the four setters and starters, 1 for the
 * two getters. Failures become a Lua error via toluaL_exception.
 */
using System;
using LuaInterface;

public class SystemTimeWrap
{
	/// <summary>
	/// Binds the heartbeat, ping and server-time calls; Instance comes from the singleton base.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SystemTime), typeof(FenroLix.Common.Singleton.TSingleton<SystemTime>));
		L.RegFunction("SetHeartBeatFlag", SetHeartBeatFlag);
		L.RegFunction("StartPingTime", StartPingTime);
		L.RegFunction("StartCaculateTime", StartCaculateTime);
		L.RegFunction("SetServerNowTimestamp", SetServerNowTimestamp);
		L.RegFunction("GetCurrentServerUniversalTime", GetCurrentServerUniversalTime);
		L.RegFunction("GetTimeGapToServerNow", GetTimeGapToServerNow);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int SetHeartBeatFlag(IntPtr L)
	{
		try
		{
			// Two slots: the SystemTime object and the flag.
			ToLua.CheckArgsCount(L, 2);
			SystemTime obj = (SystemTime)ToLua.CheckObject<SystemTime>(L, 1);
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetHeartBeatFlag(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int StartPingTime(IntPtr L)
	{
		try
		{
			// Three slots: the object, a string, then a Lua function.
			ToLua.CheckArgsCount(L, 3);
			SystemTime obj = (SystemTime)ToLua.CheckObject<SystemTime>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.StartPingTime(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int StartCaculateTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SystemTime obj = (SystemTime)ToLua.CheckObject<SystemTime>(L, 1);
			// The Lua double is narrowed to float.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.StartCaculateTime(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Timestamps are milliseconds, read and pushed as 64-bit integers.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int SetServerNowTimestamp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SystemTime obj = (SystemTime)ToLua.CheckObject<SystemTime>(L, 1);
			// Read without narrowing, unlike the float argument of StartCaculateTime.
			long arg0 = LuaDLL.tolua_checkint64(L, 2);
			obj.SetServerNowTimestamp(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetCurrentServerUniversalTime(IntPtr L)
	{
		try
		{
			// A count of 1 means the getter takes only the object, as in
			// time:GetCurrentServerUniversalTime().
			ToLua.CheckArgsCount(L, 1);
			SystemTime obj = (SystemTime)ToLua.CheckObject<SystemTime>(L, 1);
			long o = obj.GetCurrentServerUniversalTime();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetTimeGapToServerNow(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SystemTime obj = (SystemTime)ToLua.CheckObject<SystemTime>(L, 1);
			// The timestamp is read as long, but the gap comes back as int and is widened to long
			// for lua_pushinteger.
			long arg0 = LuaDLL.tolua_checkint64(L, 2);
			int o = obj.GetTimeGapToServerNow(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
