/*
 * Exposes the uGUI_LuaManager singleton to Lua through tolua. Register opens a Lua class whose
 * base is TSingleton<uGUI_LuaManager>, binds each Lua-visible name to one static callback here,
 * and closes the class. Every callback follows the same path: it takes the manager from stack slot
 * 1, converts the remaining Lua values to C# arguments, calls the manager method of the same name,
 * pushes any result and returns how many values it pushed. Callbacks with several argument shapes
 * count the stack and test slot types in a fixed order. No state is kept here; Register must run
 * on a LuaState before Lua code can call these names.
 */
using System;
using System.Collections;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only static members, so each callback gets everything it needs from the IntPtr of the
/// calling Lua state and from the manager object Lua passes in slot 1.
/// </summary>
public class uGUI_LuaManagerWrap
{
	/// <summary>
	/// Each string given to RegFunction is the exact name Lua code calls, so these strings are kept
	/// as they stand. Editing a string breaks every Lua caller of the old name, and renaming a C#
	/// callback only needs the delegate updated. BeginClass names TSingleton&lt;uGUI_LuaManager&gt;
	/// as the base type, so the Lua class is set up as derived from that base.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(uGUI_LuaManager), typeof(FenroLix.Common.Singleton.TSingleton<uGUI_LuaManager>), null);
		L.RegFunction("CreateWindow", new LuaCSFunction(uGUI_LuaManagerWrap.CreateWindow));
		L.RegFunction("FindObject", new LuaCSFunction(uGUI_LuaManagerWrap.FindObject));
		L.RegFunction("FindChild", new LuaCSFunction(uGUI_LuaManagerWrap.FindChild));
		L.RegFunction("FindChilds", new LuaCSFunction(uGUI_LuaManagerWrap.FindChilds));
		L.RegFunction("FindChildByPath", new LuaCSFunction(uGUI_LuaManagerWrap.FindChildByPath));
		L.RegFunction("LuaToCSharpUIButtonClick", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpUIButtonClick));
		L.RegFunction("SetRectTransformParent", new LuaCSFunction(uGUI_LuaManagerWrap.SetRectTransformParent));
		L.RegFunction("CreateClickWrap", new LuaCSFunction(uGUI_LuaManagerWrap.CreateClickWrap));
		L.RegFunction("CreateCustomBtnClickWrap", new LuaCSFunction(uGUI_LuaManagerWrap.CreateCustomBtnClickWrap));
		L.RegFunction("LuaToCSharpUIButtonClickNoRemove", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpUIButtonClickNoRemove));
		L.RegFunction("LuaToCSharpUIToggleClick", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpUIToggleClick));
		L.RegFunction("LuaToCSharpUICustomButtonClick", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpUICustomButtonClick));
		L.RegFunction("LuaToCSharpUIDropdownValueChanged", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpUIDropdownValueChanged));
		L.RegFunction("LuaToCSharpeScrollRectEvent", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpeScrollRectEvent));
		L.RegFunction("GetUIButtonObjInChildren", new LuaCSFunction(uGUI_LuaManagerWrap.GetUIButtonObjInChildren));
		L.RegFunction("GetUICustomButtonObjInChildren", new LuaCSFunction(uGUI_LuaManagerWrap.GetUICustomButtonObjInChildren));
		L.RegFunction("GetUIToggleObjInChildren", new LuaCSFunction(uGUI_LuaManagerWrap.GetUIToggleObjInChildren));
		L.RegFunction("ScreenPointToWorldPointInRectangle", new LuaCSFunction(uGUI_LuaManagerWrap.ScreenPointToWorldPointInRectangle));
		L.RegFunction("ScreenPointToLocalPointInRectangle", new LuaCSFunction(uGUI_LuaManagerWrap.ScreenPointToLocalPointInRectangle));
		L.RegFunction("LuaToUnityUIEventDelegate", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToUnityUIEventDelegate));
		L.RegFunction("LoadMaterial", new LuaCSFunction(uGUI_LuaManagerWrap.LoadMaterial));
		L.RegFunction("DelegateLuaFunctionToUnityInvoke", new LuaCSFunction(uGUI_LuaManagerWrap.DelegateLuaFunctionToUnityInvoke));
		L.RegFunction("DelegateLuaFunctionToUnityInvokeName", new LuaCSFunction(uGUI_LuaManagerWrap.DelegateLuaFunctionToUnityInvokeName));
		L.RegFunction("RemoveDelegateLuaFunctionToUnityInovke", new LuaCSFunction(uGUI_LuaManagerWrap.RemoveDelegateLuaFunctionToUnityInovke));
		L.RegFunction("AddLuaFunctionRepeateInvoke", new LuaCSFunction(uGUI_LuaManagerWrap.AddLuaFunctionRepeateInvoke));
		L.RegFunction("getUICamera", new LuaCSFunction(uGUI_LuaManagerWrap.getUICamera));
		L.RegFunction("getUITopCamera", new LuaCSFunction(uGUI_LuaManagerWrap.getUITopCamera));
		L.RegFunction("LuaToCSharpInputFieldValueChangeDelegate", new LuaCSFunction(uGUI_LuaManagerWrap.LuaToCSharpInputFieldValueChangeDelegate));
		L.RegFunction("ForceUpdateCanvases", new LuaCSFunction(uGUI_LuaManagerWrap.ForceUpdateCanvases));
		L.RegFunction("SetImageGray", new LuaCSFunction(uGUI_LuaManagerWrap.SetImageGray));
		L.RegFunction("SetSprite", new LuaCSFunction(uGUI_LuaManagerWrap.SetSprite));
		L.RegFunction("SetSpriteAutomaticMaterial", new LuaCSFunction(uGUI_LuaManagerWrap.SetSpriteAutomaticMaterial));
		L.RegFunction("SetImageNativeSize", new LuaCSFunction(uGUI_LuaManagerWrap.SetImageNativeSize));
		L.RegFunction("SetOutline", new LuaCSFunction(uGUI_LuaManagerWrap.SetOutline));
		L.RegFunction("SetMaterial", new LuaCSFunction(uGUI_LuaManagerWrap.SetMaterial));
		L.RegFunction("SetChangeColorMaterial", new LuaCSFunction(uGUI_LuaManagerWrap.SetChangeColorMaterial));
		L.RegFunction("SetMaterialPropertyFloat", new LuaCSFunction(uGUI_LuaManagerWrap.SetMaterialPropertyFloat));
		L.RegFunction("SetSpriteRenderer", new LuaCSFunction(uGUI_LuaManagerWrap.SetSpriteRenderer));
		L.RegFunction("SetRectTransformAnchors", new LuaCSFunction(uGUI_LuaManagerWrap.SetRectTransformAnchors));
		L.RegFunction("SetRectTransformPos", new LuaCSFunction(uGUI_LuaManagerWrap.SetRectTransformPos));
		L.RegFunction("SetRectTransformScale", new LuaCSFunction(uGUI_LuaManagerWrap.SetRectTransformScale));
		L.RegFunction("TweenMoveToRectTransformPos", new LuaCSFunction(uGUI_LuaManagerWrap.TweenMoveToRectTransformPos));
		L.RegFunction("SetRectTransformRandomPosInScreen", new LuaCSFunction(uGUI_LuaManagerWrap.SetRectTransformRandomPosInScreen));
		L.RegFunction("SetRectTransformStretch", new LuaCSFunction(uGUI_LuaManagerWrap.SetRectTransformStretch));
		L.RegFunction("CreateImageGameobject", new LuaCSFunction(uGUI_LuaManagerWrap.CreateImageGameobject));
		L.RegFunction("CreateUIEffectObject", new LuaCSFunction(uGUI_LuaManagerWrap.CreateUIEffectObject));
		L.RegFunction("GetRectAnchor", new LuaCSFunction(uGUI_LuaManagerWrap.GetRectAnchor));
		L.RegFunction("GetRectSize", new LuaCSFunction(uGUI_LuaManagerWrap.GetRectSize));
		L.RegFunction("GetPosInScreen", new LuaCSFunction(uGUI_LuaManagerWrap.GetPosInScreen));
		L.RegFunction("RecycleUIEffectObject", new LuaCSFunction(uGUI_LuaManagerWrap.RecycleUIEffectObject));
		L.RegFunction("AddRepeatFunction", new LuaCSFunction(uGUI_LuaManagerWrap.AddRepeatFunction));
		L.RegFunction("RemoveRepeatFunction", new LuaCSFunction(uGUI_LuaManagerWrap.RemoveRepeatFunction));
		L.RegFunction("SetGameObjectSize", new LuaCSFunction(uGUI_LuaManagerWrap.SetGameObjectSize));
		L.RegFunction("SetAnimatorEnable", new LuaCSFunction(uGUI_LuaManagerWrap.SetAnimatorEnable));
		L.RegFunction("SetAnimationEnable", new LuaCSFunction(uGUI_LuaManagerWrap.SetAnimationEnable));
		L.RegFunction("SetMessageLinkText", new LuaCSFunction(uGUI_LuaManagerWrap.SetMessageLinkText));
		L.RegFunction("AttachCanvasGroup", new LuaCSFunction(uGUI_LuaManagerWrap.AttachCanvasGroup));
		L.RegFunction("SetCanvasGroupState", new LuaCSFunction(uGUI_LuaManagerWrap.SetCanvasGroupState));
		// Routes Lua's tostring() on a manager object through ToLua.op_ToString.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Closes the class opened by BeginClass; every RegFunction for this class has to sit
		// between the two calls.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback lets ahead-of-time compiled builds hand this static method to native Lua
	/// as a function pointer, and every callback below carries it for the same reason. Lua calls
	/// this as manager:CreateWindow(parent, windowName, id), so slot 1 is the manager and the stack
	/// must hold exactly four values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateWindow(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			// A dot call such as manager.CreateWindow(parent, name, id) leaves only three values
			// on the stack and fails the count check above; with an extra argument, every value
			// sits one slot lower and the type checks fail instead.
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			string windowName = ToLua.CheckString(L, 3);
			string id = ToLua.CheckString(L, 4);
			GameObject o = uGUI_LuaManager.CreateWindow(parent, windowName, id);
			ToLua.PushSealed<GameObject>(L, o);
			// Returning 1 tells Lua that one value, the GameObject just pushed, is the result of
			// the call.
			result = 1;
		}
		catch (Exception e)
		{
			// toluaL_exception turns the caught C# exception into a Lua error on L, so the failure
			// reaches the Lua caller and does not unwind through native Lua frames; its return
			// value becomes this callback's return.
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:FindObject(path). Needs exactly two stack values and returns the GameObject
	/// the manager finds for the path string as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FindObject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string path = ToLua.CheckString(L, 2);
			GameObject o = uGUI_LuaManager.FindObject(path);
			ToLua.PushSealed<GameObject>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FindChild(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop counts every value on the stack, including the manager in slot 1, so a
			// Lua call with two arguments gives a count of 3.
			int count = LuaDLL.lua_gettop(L);
			// Overloads are tried in order: a GameObject parent matches first, and this branch
			// passes no includeInactive flag, so the manager's own default applies to it.
			if (count == 3 && TypeChecker.CheckTypes<GameObject, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				// ToObject needs no further check here because CheckTypes has already confirmed
				// the types of slots 2 and 3.
				GameObject parent = (GameObject)ToLua.ToObject(L, 2);
				string name = ToLua.ToString(L, 3);
				Transform transform = uGUI_LuaManager.FindChild(parent, name);
				ToLua.Push(L, transform);
				result = 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes<Transform, string>(L, 2))
			{
				// Reached only when slot 2 is not a GameObject, so manager:FindChild(go, name)
				// always takes the first branch and manager:FindChild(go.transform, name) takes
				// this one.
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Transform parent = (Transform)ToLua.ToObject(L, 2);
				string name = ToLua.ToString(L, 3);
				// This form passes false for includeInactive explicitly instead of leaving the
				// manager to pick a value.
				Transform transform = uGUI_LuaManager.FindChild(parent, name, false);
				ToLua.Push(L, transform);
				result = 1;
			}
			else if (count == 4)
			{
				// Unlike the typed branches above, this one converts with Check calls, so a wrong
				// type in slot 2, 3 or 4 raises an error naming that argument instead of falling
				// to the generic message below.
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Transform parent = (Transform)ToLua.CheckObject<Transform>(L, 2);
				string name = ToLua.CheckString(L, 3);
				bool includeInactive = LuaDLL.luaL_checkboolean(L, 4);
				Transform transform = uGUI_LuaManager.FindChild(parent, name, includeInactive);
				ToLua.Push(L, transform);
				result = 1;
			}
			else
			{
				// Reached for any count other than 3 or 4, or for count 3 when slots 2 and 3 are
				// neither GameObject plus string nor Transform plus string.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: uGUI_LuaManager.FindChild");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:FindChilds(parent, includeInactive). Both arguments are required and the
	/// parent must be a Transform, not a GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FindChilds(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			Transform parent = (Transform)ToLua.CheckObject<Transform>(L, 2);
			bool includeInactive = LuaDLL.luaL_checkboolean(L, 3);
			ArrayList o = uGUI_LuaManager.FindChilds(parent, includeInactive);
			// PushObject hands Lua the ArrayList as a wrapped C# object, not as a Lua table, so
			// Lua code cannot treat it as a Lua array.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:FindChildByPath(parent, path). The parent is a GameObject and the path
	/// string goes to the manager unchanged; the match comes back as one GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FindChildByPath(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			string path = ToLua.CheckString(L, 3);
			GameObject o = uGUI_LuaManager.FindChildByPath(parent, path);
			ToLua.PushSealed<GameObject>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Binds a Lua function as a click handler in four shapes: (button GameObject, func) with three
	/// stack values; (Transform, name, func) or (GameObject, name, func) with four; and (Transform,
	/// name, func, includeInactive) with five. Every branch returns 0, so Lua gets no value back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpUIButtonClick(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// With three values no types are tested first; the Check calls raise an argument error
			// if slot 2 is not a GameObject or slot 3 is not a function.
			if (count == 3)
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				GameObject btn = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
				LuaFunction func = ToLua.CheckLuaFunction(L, 3);
				uGUI_LuaManager.LuaToCSharpUIButtonClick(btn, func);
				result = 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes<Transform, string, LuaFunction>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Transform btn = (Transform)ToLua.ToObject(L, 2);
				string name = ToLua.ToString(L, 3);
				// ToLuaFunction wraps the function in slot 4 as a LuaFunction; this wrapper hands
				// it straight to the manager and never disposes it.
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				uGUI_LuaManager.LuaToCSharpUIButtonClick(btn, name, func);
				result = 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes<GameObject, string, LuaFunction>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				GameObject btn = (GameObject)ToLua.ToObject(L, 2);
				string name = ToLua.ToString(L, 3);
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				uGUI_LuaManager.LuaToCSharpUIButtonClick(btn, name, func);
				result = 0;
			}
			else if (count == 5)
			{
				// With five values every slot is converted with Check calls, so the fifth argument
				// must be a boolean and a Transform is the only parent type accepted.
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Transform btn = (Transform)ToLua.CheckObject<Transform>(L, 2);
				string name = ToLua.CheckString(L, 3);
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				bool includeInactive = LuaDLL.luaL_checkboolean(L, 5);
				uGUI_LuaManager.LuaToCSharpUIButtonClick(btn, name, func, includeInactive);
				result = 0;
			}
			else
			{
				// Reached for any count other than 3, 4 or 5, and for four values whose types fit
				// neither four-value branch.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: uGUI_LuaManager.LuaToCSharpUIButtonClick");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetRectTransformParent(uiObj, parent). The object to move comes first and
	/// the new parent second, and both are GameObjects, so passing them in the wrong order is not
	/// caught here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRectTransformParent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject uiObj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			GameObject parent = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			uGUI_LuaManager.SetRectTransformParent(uiObj, parent);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The name comes before the GameObject here, the reverse of the click-binding callbacks, which
	/// take the object first. The Button.ButtonClickedEvent built by the manager goes back to Lua
	/// as one wrapped C# object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateClickWrap(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			GameObject uiObj = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			Button.ButtonClickedEvent o = uGUI_LuaManager.CreateClickWrap(name, uiObj, func);
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same argument order and flow as CreateClickWrap, but the manager returns a
	/// CustomButton.ButtonClickedEvent, which is pushed as a wrapped C# object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateCustomBtnClickWrap(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			GameObject uiObj = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			CustomButton.ButtonClickedEvent o = uGUI_LuaManager.CreateCustomBtnClickWrap(name, uiObj, func);
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes the same three-value shape as the first LuaToCSharpUIButtonClick form. At this level,
	/// the only difference is which manager method receives the button and the function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpUIButtonClickNoRemove(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject btn = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 3);
			uGUI_LuaManager.LuaToCSharpUIButtonClickNoRemove(btn, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:LuaToCSharpUIToggleClick(toggleObject, func). The toggle is passed as a
	/// GameObject, not as a Toggle component, and nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpUIToggleClick(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject btn = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 3);
			uGUI_LuaManager.LuaToCSharpUIToggleClick(btn, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same three-value shape as LuaToCSharpUIToggleClick, forwarded to the manager's custom-button
	/// method. The button is passed as a GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpUICustomButtonClick(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject btn = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 3);
			uGUI_LuaManager.LuaToCSharpUICustomButtonClick(btn, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes the dropdown GameObject, an options list in slot 3 and the change callback in slot 4.
	/// The order matters because the options sit between the object and the function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpUIDropdownValueChanged(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject dropdown = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			// CheckStringArray converts slot 3 to string[] before the manager runs, so a value it
			// cannot convert raises an argument error and the manager is never called.
			string[] options = ToLua.CheckStringArray(L, 3);
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			uGUI_LuaManager.LuaToCSharpUIDropdownValueChanged(dropdown, options, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:LuaToCSharpeScrollRectEvent(scrollObject, func). The Lua name is this exact
	/// string, and the scroll view is passed as a GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpeScrollRectEvent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject scrollRect = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 3);
			uGUI_LuaManager.LuaToCSharpeScrollRectEvent(scrollRect, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:GetUIButtonObjInChildren(parent). Asks the manager to search under parent
	/// and returns what it gives as one GameObject value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUIButtonObjInChildren(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			GameObject o = uGUI_LuaManager.GetUIButtonObjInChildren(parent);
			ToLua.PushSealed<GameObject>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same shape as GetUIButtonObjInChildren, forwarded to the manager's custom-button search.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUICustomButtonObjInChildren(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			GameObject o = uGUI_LuaManager.GetUICustomButtonObjInChildren(parent);
			ToLua.PushSealed<GameObject>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same shape as GetUIButtonObjInChildren, forwarded to the manager's toggle search.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUIToggleObjInChildren(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			GameObject o = uGUI_LuaManager.GetUIToggleObjInChildren(parent);
			ToLua.PushSealed<GameObject>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:ScreenPointToWorldPointInRectangle(rect, screenPoint, cam). The rect must
	/// be a RectTransform, not a GameObject, and the result is a Vector3 pushed as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ScreenPointToWorldPointInRectangle(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			RectTransform rect = (RectTransform)ToLua.CheckObject(L, 2, typeof(RectTransform));
			// Slot 3 is read with ToVector2 instead of a Check call, unlike the rect and camera
			// slots around it.
			Vector2 screenPoint = ToLua.ToVector2(L, 3);
			Camera cam = (Camera)ToLua.CheckObject(L, 4, typeof(Camera));
			Vector3 o = uGUI_LuaManager.ScreenPointToWorldPointInRectangle(rect, screenPoint, cam);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes the same arguments as ScreenPointToWorldPointInRectangle but returns a Vector2 from
	/// the manager's local-point method, so Lua gets two components instead of three.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ScreenPointToLocalPointInRectangle(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			RectTransform rect = (RectTransform)ToLua.CheckObject(L, 2, typeof(RectTransform));
			Vector2 screenPoint = ToLua.ToVector2(L, 3);
			Camera cam = (Camera)ToLua.CheckObject(L, 4, typeof(Camera));
			Vector2 o = uGUI_LuaManager.ScreenPointToLocalPointInRectangle(rect, screenPoint, cam);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:LuaToUnityUIEventDelegate(ui, name, func). The name string passes through
	/// unchanged, so which event it selects is decided entirely by the manager.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToUnityUIEventDelegate(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject ui = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			string name = ToLua.CheckString(L, 3);
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			uGUI_LuaManager.LuaToUnityUIEventDelegate(ui, name, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Loads by resource name and returns the Material through the general Push overload, not
	/// through PushSealed as the GameObject results are.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadMaterial(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string resName = ToLua.CheckString(L, 2);
			Material material = uGUI_LuaManager.LoadMaterial(resName);
			ToLua.Push(L, material);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:DelegateLuaFunctionToUnityInvoke(fun, interval). The function comes first
	/// and the interval second, the reverse of AddRepeatFunction, which takes the interval before
	/// the function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelegateLuaFunctionToUnityInvoke(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			LuaFunction fun = ToLua.CheckLuaFunction(L, 2);
			// Lua numbers are doubles and the cast narrows them to float, so 0.1 becomes the
			// nearest float, about 0.100000001.
			float interval = (float)LuaDLL.luaL_checknumber(L, 3);
			uGUI_LuaManager.DelegateLuaFunctionToUnityInvoke(fun, interval);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same as DelegateLuaFunctionToUnityInvoke with a fourth value, delegateName, a string that
	/// goes to the manager unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelegateLuaFunctionToUnityInvokeName(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			LuaFunction fun = ToLua.CheckLuaFunction(L, 2);
			float interval = (float)LuaDLL.luaL_checknumber(L, 3);
			string delegateName = ToLua.CheckString(L, 4);
			uGUI_LuaManager.DelegateLuaFunctionToUnityInvokeName(fun, interval, delegateName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes one string in slot 2. Of the invoke callbacks, only this one and
	/// DelegateLuaFunctionToUnityInvokeName carry a string, and the unnamed form passes none.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveDelegateLuaFunctionToUnityInovke(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string value = ToLua.CheckString(L, 2);
			uGUI_LuaManager.RemoveDelegateLuaFunctionToUnityInovke(value);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Only the manager and the function are passed, so no interval, name or count crosses this
	/// wrapper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddLuaFunctionRepeateInvoke(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			LuaFunction func = ToLua.CheckLuaFunction(L, 2);
			uGUI_LuaManager.AddLuaFunctionRepeateInvoke(func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The Lua name starts in lowercase, so callers must write manager:getUICamera(). The manager
	/// must be the only value on the stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getUICamera(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			Camera o = uGUI_LuaManager.getUICamera();
			ToLua.PushSealed<Camera>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same shape as getUICamera, forwarded to the manager's top-camera method. Like getUICamera,
	/// the Lua name begins in lowercase.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getUITopCamera(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			Camera o = uGUI_LuaManager.getUITopCamera();
			ToLua.PushSealed<Camera>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:LuaToCSharpInputFieldValueChangeDelegate(inputField, func). The input field
	/// is passed as a GameObject, and nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaToCSharpInputFieldValueChangeDelegate(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject inputField = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			LuaFunction func = ToLua.CheckLuaFunction(L, 3);
			uGUI_LuaManager.LuaToCSharpInputFieldValueChangeDelegate(inputField, func);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The manager must be the only value on the stack, and nothing is returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ForceUpdateCanvases(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			uGUI_LuaManager.ForceUpdateCanvases();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Only the GameObject is passed, so no value that would select a gray or normal state crosses
	/// this wrapper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetImageGray(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject main = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			uGUI_LuaManager.SetImageGray(main);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Four overloads, all with three stack values and told apart only by the types in slots 2 and
	/// 3. They are tried in this order: Image with resource name, Image with Sprite, GameObject
	/// with resource name, Image with Texture2D. For example, manager:SetSprite(img, spriteName)
	/// takes the first branch and manager:SetSprite(img.gameObject, spriteName) takes the third.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSprite(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 3 && TypeChecker.CheckTypes<Image, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Image img = (Image)ToLua.ToObject(L, 2);
				string resName = ToLua.ToString(L, 3);
				uGUI_LuaManager.SetSprite(img, resName);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<Image, Sprite>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Image img = (Image)ToLua.ToObject(L, 2);
				Sprite spr = (Sprite)ToLua.ToObject(L, 3);
				uGUI_LuaManager.SetSprite(img, spr);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<GameObject, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				GameObject gameObject = (GameObject)ToLua.ToObject(L, 2);
				string resName = ToLua.ToString(L, 3);
				uGUI_LuaManager.SetSprite(gameObject, resName);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<Image, Texture2D>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Image img = (Image)ToLua.ToObject(L, 2);
				Texture2D texture = (Texture2D)ToLua.ToObject(L, 3);
				uGUI_LuaManager.SetSprite(img, texture);
				result = 0;
			}
			else
			{
				// Reached for any count other than 3, or when the first two arguments fit none of
				// the four type pairs.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: uGUI_LuaManager.SetSprite");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes a GameObject and a resource name, both checked. Unlike SetSprite, this name has no
	/// Image overload.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSpriteAutomaticMaterial(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject obj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			string resName = ToLua.CheckString(L, 3);
			uGUI_LuaManager.SetSpriteAutomaticMaterial(obj, resName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetImageNativeSize(obj). Takes a GameObject, not an Image component, and
	/// returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetImageNativeSize(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject obj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			uGUI_LuaManager.SetImageNativeSize(obj);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOutline(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject obj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			// Slot 3 is read with ToColor, so Lua passes a Color value rather than separate
			// channel numbers.
			Color color = ToLua.ToColor(L, 3);
			uGUI_LuaManager.SetOutline(obj, color);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The Image form is tried before the GameObject form; both take a resource name string in slot
	/// 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMaterial(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 3 && TypeChecker.CheckTypes<Image, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				Image obj = (Image)ToLua.ToObject(L, 2);
				string resName = ToLua.ToString(L, 3);
				uGUI_LuaManager.SetMaterial(obj, resName);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<GameObject, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				GameObject gameObject = (GameObject)ToLua.ToObject(L, 2);
				string resName = ToLua.ToString(L, 3);
				uGUI_LuaManager.SetMaterial(gameObject, resName);
				result = 0;
			}
			else
			{
				// Reached when the count is not 3 or slot 2 is neither an Image nor a GameObject
				// followed by a string.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: uGUI_LuaManager.SetMaterial");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetChangeColorMaterial(img, colorTable). Unlike most callbacks, the first
	/// argument is an Image component checked with the generic CheckObject&lt;Image&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetChangeColorMaterial(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			Image img = (Image)ToLua.CheckObject<Image>(L, 2);
			// The table is passed on as a LuaTable without conversion to Color, so the fields it
			// must hold are set by how the manager reads it.
			LuaTable color = ToLua.CheckLuaTable(L, 3);
			uGUI_LuaManager.SetChangeColorMaterial(img, color);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetMaterialPropertyFloat(gameObject, name, value). The property name goes
	/// through unchanged and the value is narrowed from double to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMaterialPropertyFloat(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			string name = ToLua.CheckString(L, 3);
			float value = (float)LuaDLL.luaL_checknumber(L, 4);
			uGUI_LuaManager.SetMaterialPropertyFloat(gameObject, name, value);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The SpriteRenderer form is tried before the GameObject form, the same pattern SetMaterial
	/// uses for Image.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSpriteRenderer(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 3 && TypeChecker.CheckTypes<SpriteRenderer, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				SpriteRenderer img = (SpriteRenderer)ToLua.ToObject(L, 2);
				string resName = ToLua.ToString(L, 3);
				uGUI_LuaManager.SetSpriteRenderer(img, resName);
				result = 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<GameObject, string>(L, 2))
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				GameObject gameObject = (GameObject)ToLua.ToObject(L, 2);
				string resName = ToLua.ToString(L, 3);
				uGUI_LuaManager.SetSpriteRenderer(gameObject, resName);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: uGUI_LuaManager.SetSpriteRenderer");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Needs six stack values: the manager, the GameObject and four Vector2 values in the order
	/// edgeSign, insets, anchorMin, anchorMax. All four vectors have the same type, so passing them
	/// in another order is not caught here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRectTransformAnchors(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 6);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector2 edgeSign = ToLua.ToVector2(L, 3);
			Vector2 insets = ToLua.ToVector2(L, 4);
			Vector2 anchorMin = ToLua.ToVector2(L, 5);
			Vector2 anchorMax = ToLua.ToVector2(L, 6);
			uGUI_LuaManager.SetRectTransformAnchors(go, edgeSign, insets, anchorMin, anchorMax);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetRectTransformPos(go, anchor, pos). The anchor is a Vector4 read with
	/// ToVector4 and the position is a Vector2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRectTransformPos(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector4 anchor = ToLua.ToVector4(L, 3);
			Vector2 pos = ToLua.ToVector2(L, 4);
			uGUI_LuaManager.SetRectTransformPos(go, anchor, pos);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Scale is read as a Vector3, so Lua passes all three axes, not a uniform number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRectTransformScale(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector3 scale = ToLua.ToVector3(L, 3);
			uGUI_LuaManager.SetRectTransformScale(go, scale);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The anchor is a Vector4 read the same way as in SetRectTransformPos. from and to are both
	/// Vector2, so swapping them is not caught here, and the call returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TweenMoveToRectTransformPos(IntPtr L)
	{
		int result;
		try
		{
			// Eight slots are required: the manager, the panel, the start anchor Vector4, the
			// start position, the target position, two numbers, and a completion callback. All of them are
			// mandatory.
			ToLua.CheckArgsCount(L, 8);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector4 anchor = ToLua.ToVector4(L, 3);
			Vector2 from = ToLua.ToVector2(L, 4);
			Vector2 to = ToLua.ToVector2(L, 5);
			// Slot 6 is time and slot 7 is delayTime, and both are narrowed from double to float.
			// Swapping the two numbers is not caught either.
			float time = (float)LuaDLL.luaL_checknumber(L, 6);
			float delayTime = (float)LuaDLL.luaL_checknumber(L, 7);
			LuaFunction endCall = ToLua.CheckLuaFunction(L, 8);
			uGUI_LuaManager.TweenMoveToRectTransformPos(go, anchor, from, to, time, delayTime, endCall);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Returns the Vector2 the manager reports, so Lua can read which position the object was
	/// given.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRectTransformRandomPosInScreen(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector2 o = uGUI_LuaManager.SetRectTransformRandomPosInScreen(go);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetRectTransformStretch(go, anchorMin, anchorMax). Returns the
	/// RectTransform the manager hands back as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRectTransformStretch(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector2 anchorMin = ToLua.ToVector2(L, 3);
			Vector2 anchorMax = ToLua.ToVector2(L, 4);
			RectTransform o = uGUI_LuaManager.SetRectTransformStretch(go, anchorMin, anchorMax);
			ToLua.PushSealed<RectTransform>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// The name comes before the parent. The manager's Image result goes back through the general
	/// Push overload, so Lua receives the component and reaches the GameObject through it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateImageGameobject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			Image o = uGUI_LuaManager.CreateImageGameobject(name, parent);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same argument order as CreateImageGameobject, name then parent, but the result is the
	/// GameObject itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateUIEffectObject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			GameObject parent = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			GameObject go = uGUI_LuaManager.CreateUIEffectObject(name, parent);
			ToLua.PushSealed<GameObject>(L, go);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Returns the manager's Vector4 for go as one Lua value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRectAnchor(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector4 o = uGUI_LuaManager.GetRectAnchor(go);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Returns the manager's Vector2 size for go as one Lua value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRectSize(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject go = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector2 o = uGUI_LuaManager.GetRectSize(go);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Returns the manager's Vector2 screen position for gameObject as one Lua value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPosInScreen(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			Vector2 o = uGUI_LuaManager.GetPosInScreen(gameObject);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Takes the GameObject to hand to the manager and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RecycleUIEffectObject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject target = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			uGUI_LuaManager.RecycleUIEffectObject(target);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Registers func under name with an interval in seconds, and Lua receives the manager's bool
	/// result. For example, manager:AddRepeatFunction(name, 0.5, f) puts four values on the stack,
	/// and adding a fifth value of 3 passes 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddRepeatFunction(IntPtr L)
	{
		int result;
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// With four arguments the invoke count defaults to -1. With five, the count is
			// truncated toward zero by the int cast, so 2.9 becomes 2 and -1.5 becomes -1.
			if (count == 4)
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				string name = ToLua.CheckString(L, 2);
				float interval = (float)LuaDLL.luaL_checknumber(L, 3);
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				bool b = uGUI_LuaManager.AddRepeatFunction(name, interval, func, -1);
				// The bool pushed here becomes the single return value because result is set to 1,
				// so Lua can branch on it.
				LuaDLL.lua_pushboolean(L, b);
				result = 1;
			}
			else if (count == 5)
			{
				uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
				string name = ToLua.CheckString(L, 2);
				float interval = (float)LuaDLL.luaL_checknumber(L, 3);
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				// Lua numbers are doubles, and the cast drops the fraction. Values outside the int
				// range do not give a defined invoke count.
				int expectInvokeCount = (int)LuaDLL.luaL_checknumber(L, 5);
				bool b = uGUI_LuaManager.AddRepeatFunction(name, interval, func, expectInvokeCount);
				LuaDLL.lua_pushboolean(L, b);
				result = 1;
			}
			else
			{
				// Reached for any count other than 4 or 5; no other overload is tried.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: uGUI_LuaManager.AddRepeatFunction");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:RemoveRepeatFunction(name). Takes only the name string given to
	/// AddRepeatFunction's slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveRepeatFunction(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			uGUI_LuaManager.RemoveRepeatFunction(name);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Width and height arrive as two separate numbers, each narrowed to float, instead of the
	/// Vector2 used by the RectTransform setters above.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetGameObjectSize(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject target = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			float x = (float)LuaDLL.luaL_checknumber(L, 3);
			float y = (float)LuaDLL.luaL_checknumber(L, 4);
			uGUI_LuaManager.SetGameObjectSize(target, x, y);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetAnimatorEnable(obj, enable). The flag is read with luaL_checkboolean and
	/// goes to the manager unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAnimatorEnable(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject obj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			bool enable = LuaDLL.luaL_checkboolean(L, 3);
			uGUI_LuaManager.SetAnimatorEnable(obj, enable);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Same shape as SetAnimatorEnable, forwarded to the manager's Animation method instead of its
	/// Animator method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAnimationEnable(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject obj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			bool enable = LuaDLL.luaL_checkboolean(L, 3);
			uGUI_LuaManager.SetAnimationEnable(obj, enable);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Lua form manager:SetMessageLinkText(text, linktext). The text object is a GameObject, and
	/// the string goes to the manager unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMessageLinkText(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject text = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			string linktext = ToLua.CheckString(L, 3);
			uGUI_LuaManager.SetMessageLinkText(text, linktext);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Returns the CanvasGroup from the manager as one value, which is the type SetCanvasGroupState
	/// expects in its slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AttachCanvasGroup(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			GameObject obj = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			CanvasGroup o = uGUI_LuaManager.AttachCanvasGroup(obj);
			ToLua.PushSealed<CanvasGroup>(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}

	/// <summary>
	/// Slot 2 must be a CanvasGroup, not a GameObject, so a caller that holds only the GameObject
	/// can get the group from AttachCanvasGroup first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCanvasGroupState(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			uGUI_LuaManager uGUI_LuaManager = (uGUI_LuaManager)ToLua.CheckObject<uGUI_LuaManager>(L, 1);
			CanvasGroup group = (CanvasGroup)ToLua.CheckObject(L, 2, typeof(CanvasGroup));
			bool state = LuaDLL.luaL_checkboolean(L, 3);
			uGUI_LuaManager.SetCanvasGroupState(group, state);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, string.Empty);
		}
		return result;
	}
}
