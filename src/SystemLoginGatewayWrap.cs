/*
 * Exposes SystemLoginGateway's three login requests to Lua. Each callback needs exactly six Lua
 * arguments with the gateway first. It checks three strings and two functions in that order,
 * passes them to the gateway and returns nothing to Lua. A wrong count or type, or an exception
 * from the request itself, becomes a Lua error through toluaL_exception.
 */
using System;
using LuaInterface;

public class SystemLoginGatewayWrap
{
	/// <summary>
	/// Binds the three login requests; Instance comes from the singleton base.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SystemLoginGateway), typeof(FenroLix.Common.Singleton.TSingleton<SystemLoginGateway>));
		L.RegFunction("ReqLoginByUserName", ReqLoginByUserName);
		L.RegFunction("ReqLoginByUUID", ReqLoginByUUID);
		L.RegFunction("ReqLoginByPlatformOpenId", ReqLoginByPlatformOpenId);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// Lua passes the gateway as argument 1, then the id, the address, the platform and the success
	/// and failure callbacks.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int ReqLoginByUserName(IntPtr L)
	{
		try
		{
			// The count of six includes the gateway, so gateway:ReqLoginByUserName(...) passes
			// five more values.
			ToLua.CheckArgsCount(L, 6);
			SystemLoginGateway obj = (SystemLoginGateway)ToLua.CheckObject<SystemLoginGateway>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			LuaFunction arg3 = ToLua.CheckLuaFunction(L, 5);
			LuaFunction arg4 = ToLua.CheckLuaFunction(L, 6);
			// The two LuaFunction handles go to the gateway as they are; the wrapper keeps no copy
			// of them.
			obj.ReqLoginByUserName(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int ReqLoginByUUID(IntPtr L)
	{
		try
		{
			// Same six-slot layout as ReqLoginByUserName; only the gateway method called differs.
			ToLua.CheckArgsCount(L, 6);
			SystemLoginGateway obj = (SystemLoginGateway)ToLua.CheckObject<SystemLoginGateway>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			LuaFunction arg3 = ToLua.CheckLuaFunction(L, 5);
			LuaFunction arg4 = ToLua.CheckLuaFunction(L, 6);
			obj.ReqLoginByUUID(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int ReqLoginByPlatformOpenId(IntPtr L)
	{
		try
		{
			// Same layout again, here for ReqLoginByPlatformOpenId.
			ToLua.CheckArgsCount(L, 6);
			SystemLoginGateway obj = (SystemLoginGateway)ToLua.CheckObject<SystemLoginGateway>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			LuaFunction arg3 = ToLua.CheckLuaFunction(L, 5);
			LuaFunction arg4 = ToLua.CheckLuaFunction(L, 6);
			obj.ReqLoginByPlatformOpenId(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
