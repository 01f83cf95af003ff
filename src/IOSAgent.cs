/*
 * Passes string messages between the game and the iOS side. Init calls SendMsg three times with an
 * empty payload: Init, then a phone-info request, then a location request. SendMsg turns a null
 * payload into an empty string before handing it to CallIOSFunc. Replies arrive in ReceiveMsg as
 * an action number, the separator char#, and a payload, and are forwarded to
 * SDKManager.Ret_SDKData.
 */
using UnityEngine;
using FenroLix;
using FenroLix.Common.Singleton;

public class IOSAgent : TSingletonMono<IOSAgent>
{
    /// <summary>
    /// 分割方式
    /// </summary>
    private string[] actionSplitCharacter = new string[] { "char#" };

    /// <summary>
    /// 初始化方法
    /// </summary>
    public void Init()
    {
        Debug.Log("IOSAgent.Init()");
        SendMsg(SDKManager.ActionType.Init, "");
        //请求手机信号等信息收集
        SendMsg(SDKManager.ActionType.Req_PhoneInfo, "");
        //请求GPS 位置信息
        SendMsg(SDKManager.ActionType.Req_LBSPos, "");
    }

    /// <summary>
    /// 发送消息给ios 端
    /// </summary>
    /// <param name="aType"></param>
    /// <param name="msg"></param>
    public void SendMsg(SDKManager.ActionType aType, string msg)
    {
        if (msg == null)
            msg = "";
        CallIOSFunc(aType, msg);
    }

    /// <summary>
    /// 接收ios传回来消息
    /// </summary>
    /// <param name="msg"></param>
    public void ReceiveMsg(string msg)
    {
        Debug.Log("zed IOSAgent  ReceiveMsg:  " + msg);
        // Example: "5char#abc" splits into ["5","abc"] and calls Ret_SDKData with action 5 and
        // "abc". Empty pieces are dropped, so "5char#" yields only ["5"] and nothing is forwarded.
        // A payload that itself contains char# gives more than two pieces and is also not
        // forwarded. A non-numeric first piece makes int.Parse throw.
        string[] pack = msg.Split(actionSplitCharacter, System.StringSplitOptions.RemoveEmptyEntries);
        if (pack.Length > 0 && !string.IsNullOrEmpty(pack[0]))
        {
            SDKManager.ActionType type = (SDKManager.ActionType)int.Parse(pack[0]);
            if (pack.Length == 2 && !string.IsNullOrEmpty(pack[1]))
            {
                SDKManager.Instance.Ret_SDKData(type, pack[1]);
            }
        }
    }

    private void CallIOSFunc(SDKManager.ActionType type, string msg)
    {
    }
}
