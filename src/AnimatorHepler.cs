/*
 * Bridges Lua functions to C# callbacks on a Unity component: Lua registers its functions first,
 * and the private callback methods later run whichever functions are stored.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using LuaInterface;

public class AnimatorHepler : MonoBehaviour
{
    private Action getRewardAniAction;
    private Action getRewardAniEndAction;

    private Action hideTipsAction;

    /// <summary>
    /// Each call replaces both stored actions; a null Lua function yields an action that does
    /// nothing.
    /// </summary>
    public void SetLuaCallback(LuaFunction func, LuaFunction endFunc)
    {
        getRewardAniAction = new Action(() =>
        {
            if (func != null)
            {
                func.Call();
            }
        });

        getRewardAniEndAction = new Action(() =>
        {
            if (endFunc != null)
            {
                endFunc.Call();
            }
        });
    }

    /// <summary>
    /// Does nothing until SetLuaCallback has run.
    /// </summary>
    void GetRewardAniCallback()
    {
        if (getRewardAniAction != null)
        {
            getRewardAniAction();
        }
    }

    void GetRewardAniEndCallback()
    {
        if (getRewardAniEndAction != null)
        {
            getRewardAniEndAction();
        }
    }

    public void SetHideTipsActionCallback(LuaFunction luaFunction)
    {
        hideTipsAction = new Action(() =>
        {
            luaFunction.Call();
        });
    }

    /// <summary>
    /// Only a value of 1 runs the hide-tips action; any other value is ignored.
    /// </summary>
    void HideTipsCallback(int value)
    {
        if (value == 1)
        {
            if (hideTipsAction != null)
            {
                hideTipsAction();
            }
        }
    }

}
