/*
 * Exposes the static members of TSingletonMono<YomobManager> to Lua under the name
 * TSingletonMono_FenroLix_Common_Ads_YomobManager, with CachedMono as its base. Dispose and
 * GetName are static, so they take no stack arguments. Instance is a read-only property whose
 * getter pushes the singleton object, and Lua uses that object to call the YomobManager methods
 * bound in the other wrapper.
 */
using System;
using LuaInterface;
using UnityEngine;

public class FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Ads_YomobManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Ads.YomobManager>), typeof(FenroLix.Common.Mono.CachedMono), "TSingletonMono_FenroLix_Common_Ads_YomobManager");
		L.RegFunction("Dispose", new LuaCSFunction(FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Ads_YomobManagerWrap.Dispose));
		L.RegFunction("GetName", new LuaCSFunction(FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Ads_YomobManagerWrap.GetName));
		L.RegFunction("__eq", new LuaCSFunction(FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Ads_YomobManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// The null setter leaves Instance readable but not assignable from Lua.
		L.RegVar("Instance", new LuaCSFunction(FenroLix_Common_Singleton_TSingletonMono_FenroLix_Common_Ads_YomobManagerWrap.get_Instance), null);
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Dispose(IntPtr L)
	{
		int result;
		try
		{
			// The expected count is 0, so a colon-syntax call, which adds an object in slot 1,
			// fails the check.
			ToLua.CheckArgsCount(L, 0);
			FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Ads.YomobManager>.Dispose();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetName(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string s = FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Ads.YomobManager>.GetName();
			// The name goes to Lua as a string, and the function returns 1.
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Like the manager wrapper, this compares with Unity's object equality after casting
			// both operands to UnityEngine.Object.
			bool b = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		int result;
		try
		{
			// Pushes whatever the Instance getter returns as a single Lua value, hence the result
			// count of 1.
			ToLua.Push(L, FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Ads.YomobManager>.Instance);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
}
