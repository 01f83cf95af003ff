/*
 * Exposes YomobManager to Lua through ToLua. Register declares the class, with
 * TSingletonMono<YomobManager> as its base, and binds each Lua-visible name to a static
 * LuaCSFunction. Each instance binding follows one pattern: check the exact stack size, read the
 * manager from slot 1 and the arguments from slot 2 onward, call the C# method, push any result,
 * and return the number of values pushed. Lua calls them with colon syntax, such as
 * mgr:ShowAd(id), which puts the object in slot 1. Any exception is caught and turned into a Lua
 * error by toluaL_exception.
 */
using System;
using LuaInterface;

public class FenroLix_Common_Ads_YomobManagerWrap
{
	public static void Register(LuaState L)
	{
		// Naming TSingletonMono<YomobManager> as the base links this class to the other wrapper,
		// where Instance, Dispose and GetName are registered. The null name leaves the Lua name to
		// ToLua.
		L.BeginClass(typeof(FenroLix.Common.Ads.YomobManager), typeof(FenroLix.Common.Singleton.TSingletonMono<FenroLix.Common.Ads.YomobManager>), null);
		L.RegFunction("Initialize", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.Initialize));
		L.RegFunction("OnAdShowSuccess", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnAdShowSuccess));
		L.RegFunction("OnAdShowFailed", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnAdShowFailed));
		L.RegFunction("OnAdClose", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnAdClose));
		L.RegFunction("OnAdClick", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnAdClick));
		L.RegFunction("OnPreloadAdSuccess", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnPreloadAdSuccess));
		L.RegFunction("OnPreloadAdFailed", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnPreloadAdFailed));
		L.RegFunction("OnAwardVideoLoadedCallback", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnAwardVideoLoadedCallback));
		L.RegFunction("OnInterstitialVideoLoadedCallback", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnInterstitialVideoLoadedCallback));
		L.RegFunction("OnInterstitialLoadedCallback", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.OnInterstitialLoadedCallback));
		L.RegFunction("PreloadAd", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.PreloadAd));
		L.RegFunction("ShowAd", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.ShowAd));
		L.RegFunction("CouldShowAd", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.CouldShowAd));
		L.RegFunction("IsPreload", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.IsPreload));
		// These are Lua metamethods: __eq uses op_Equality below, and __tostring uses ToLua's
		// shared helper.
		L.RegFunction("__eq", new LuaCSFunction(FenroLix_Common_Ads_YomobManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}
	/// <summary>
	/// MonoPInvokeCallback marks the method as callable from native Lua code, which ahead-of-time
	/// compiled platforms require. This binding takes two stack values, the manager and the
	/// application ID, and returns 0 because Initialize pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Initialize(IntPtr L)
	{
		int result;
		try
		{
			// CheckArgsCount raises an error for any count other than 2, so calling with a dot
			// instead of a colon fails here.
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string applicationID = ToLua.CheckString(L, 2);
			yomobManager.Initialize(applicationID);
			result = 0;
		}
		catch (Exception e)
		{
			// The exception becomes a Lua error, and the value toluaL_exception returns is passed
			// back as this function's result.
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	/// <summary>
	/// Lets Lua run the show-success handler directly, and that handler calls back into Lua's
	/// YomobAdsManager.OnAdShowSuccess. It takes three slots: manager, scene and msg.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnAdShowSuccess(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string scene = ToLua.CheckString(L, 2);
			string msg = ToLua.CheckString(L, 3);
			yomobManager.OnAdShowSuccess(scene, msg);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnAdShowFailed(IntPtr L)
	{
		int result;
		try
		{
			// Takes four slots: manager, scene, msg and err. OnAdShowFailed logs only msg and
			// calls Lua with no arguments.
			ToLua.CheckArgsCount(L, 4);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string scene = ToLua.CheckString(L, 2);
			string msg = ToLua.CheckString(L, 3);
			string err = ToLua.CheckString(L, 4);
			yomobManager.OnAdShowFailed(scene, msg, err);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnAdClose(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string scene = ToLua.CheckString(L, 2);
			string msg = ToLua.CheckString(L, 3);
			// Slot 4 is read as a bool, and the award value goes on to Lua's
			// YomobAdsManager.OnAdClose.
			bool award = LuaDLL.luaL_checkboolean(L, 4);
			yomobManager.OnAdClose(scene, msg, award);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnAdClick(IntPtr L)
	{
		int result;
		try
		{
			// Takes three slots. OnAdClick only logs and does not call into Lua.
			ToLua.CheckArgsCount(L, 3);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string scene = ToLua.CheckString(L, 2);
			string msg = ToLua.CheckString(L, 3);
			yomobManager.OnAdClick(scene, msg);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	/// <summary>
	/// Takes two slots, manager and message. Calling it from Lua sets the same flag the SDK
	/// callback sets, so IsPreload returns true afterward.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnPreloadAdSuccess(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string msg = ToLua.CheckString(L, 2);
			yomobManager.OnPreloadAdSuccess(msg);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnPreloadAdFailed(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string error = ToLua.CheckString(L, 2);
			// Through this binding Lua can also run the failure path, which clears the preload
			// flag and requests another preload.
			yomobManager.OnPreloadAdFailed(error);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnAwardVideoLoadedCallback(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string msg = ToLua.CheckString(L, 2);
			yomobManager.OnAwardVideoLoadedCallback(msg);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnInterstitialVideoLoadedCallback(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string msg = ToLua.CheckString(L, 2);
			yomobManager.OnInterstitialVideoLoadedCallback(msg);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnInterstitialLoadedCallback(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string msg = ToLua.CheckString(L, 2);
			yomobManager.OnInterstitialLoadedCallback(msg);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PreloadAd(IntPtr L)
	{
		int result;
		try
		{
			// Only the manager is on the stack, so the expected count is 1.
			ToLua.CheckArgsCount(L, 1);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			yomobManager.PreloadAd();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowAd(IntPtr L)
	{
		int result;
		try
		{
			// Takes the manager and the scene ID. Nothing is pushed, so Lua cannot tell whether an
			// ad was actually shown and must call CouldShowAd for that.
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string sceneID = ToLua.CheckString(L, 2);
			yomobManager.ShowAd(sceneID);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CouldShowAd(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			string sceneID = ToLua.CheckString(L, 2);
			bool b = yomobManager.CouldShowAd(sceneID);
			// The bool is pushed as a Lua boolean, and the function returns 1, the number of
			// results Lua receives.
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
	private static int IsPreload(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			FenroLix.Common.Ads.YomobManager yomobManager = (FenroLix.Common.Ads.YomobManager)ToLua.CheckObject<FenroLix.Common.Ads.YomobManager>(L, 1);
			// Returns the flag kept by the preload callbacks. It is false both before any preload
			// result and after a failure.
			bool b = yomobManager.IsPreload();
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
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are cast to UnityEngine.Object, so == uses Unity's overloaded
			// comparison, under which a destroyed object equals null. An operand that is not a
			// UnityEngine.Object throws on the cast and becomes a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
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
}
