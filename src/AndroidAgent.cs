/*
 * Bridges Unity and the Android activity with plain text messages. SendMsg joins an action name
 * and an optional payload with one separator and calls the activity's OnUnityCall method.
 * ReceiveMsg splits an incoming string the same way, parses the name back into
 * SDKManager.ActionType and hands the payload to SDKManager.Ret_SDKData.
 */
using UnityEngine;
using System;
using FenroLix.Common;
using FenroLix.Common.Singleton;
using CString;
using LuaInterface;

public class AndroidAgent : TSingletonMono<AndroidAgent>
{
    string[] actionSplitCharacter = new string[] {MsgType.SplitCharacter3.ToString()};
    public void Init()
    {
        SendMsg(SDKManager.ActionType.Req_PhoneInfo,string.Empty);
        SendMsg(SDKManager.ActionType.Req_LBSPos,string.Empty);
    }

    public void SendMsg(SDKManager.ActionType aType,string msg)
    {
        using (IStringBlock sbk = CString.CString.Block())
        {
            string actionType = aType.ToString();
            string rightMsg = actionType;
            // With no payload only the bare action name is sent, for example Req_LBSPos alone.
            if (!string.IsNullOrEmpty(msg))
            {
                CString.CString str = CString.CString.Alloc(actionType.Length + msg.Length + 1);
                str.Append(actionType).Append(actionSplitCharacter[0]).Append(msg);
                rightMsg = str.ToString();
            }

            CallAndroidFunc("OnUnityCall", rightMsg);
        }
    }

    public void ReceiveMsg(string msg)
    {
        Debug.Log("dev AndroidAgent  ReceiveMsg:  " + msg);
        string[] infos = msg.Split(actionSplitCharacter, StringSplitOptions.RemoveEmptyEntries);
        if (infos.Length > 0 && !string.IsNullOrEmpty(infos[0]))
        {
            SDKManager.ActionType actionType = (SDKManager.ActionType)Enum.Parse(typeof(SDKManager.ActionType), infos[0]);
            // Only a name-plus-payload pair is forwarded, so a bare name is dropped, and so is a
            // payload that itself contains the separator (three or more parts). An unknown name
            // makes Enum.Parse throw before this check.
            if (infos.Length == 2 && !string.IsNullOrEmpty(infos[1]))
            {
                TSingleton<SDKManager>.Instance.Ret_SDKData(actionType, infos[1]);
            }
        }
    }

    void CallAndroidFunc(string funcName,string msg)
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            // The using blocks release both Java references once the call returns.
            currentActivity.Call(funcName, new object[] { msg });
        }
    }
}
