/*
 * Sends a login request to an HTTP gateway and routes the reply back to Lua. Each of the three
 * request methods stores the account id, gateway address, platform type and both Lua callbacks in
 * fields. SendLoginMsg then posts an openid/type/version form to the address plus "login", with
 * OnReqLoginGatewayResult as the reply handler. Because the callbacks live in fields, a later
 * request replaces those of an earlier one. Update only forwards to HttpManager.ProcessMsg.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using FenroLix.Common.Singleton;
using LuaInterface;

public class SystemLoginGateway : TSingleton<SystemLoginGateway>
{
    //账户数据
    private string openID;
    private string address;
    private string platform;
    private LuaFunction loginSuccessedCallback;
    private LuaFunction loginFailedCallback;
    //登陆完成数据
    private string userId, uuid, socketIp;
    private int socketPort;
    private long time;
    private short sessionKey;

    /// <summary>
    /// Reused for every request: GetUserLoginInfo clears and refills this same instance, so it
    /// always holds the latest request's values.
    /// </summary>
    private Dictionary<string, string> infoDic = new Dictionary<string, string>();

    private readonly string commonUuidIDSaveKey = "commonUuidIDSaveKey";

    private SystemLoginGateway() { }
    [NoToLua]
    public void Update()
    {
        HttpManager.Instance.ProcessMsg();
    }



    /// <summary>
    /// The three ReqLogin methods differ only in the name of their first argument, and each sends
    /// it as openid.
    /// </summary>
    public void ReqLoginByUserName(string userName, string address, string platform, LuaFunction cbSuccessed, LuaFunction cbFailed)
    {
        this.openID = userName;
        this.address = address;
        this.platform = platform;
        this.loginSuccessedCallback = cbSuccessed;
        this.loginFailedCallback = cbFailed;

        SendLoginMsg();

    }

    public void ReqLoginByUUID(string uuid, string address, string platform, LuaFunction cbSuccessed, LuaFunction cbFailed)
    {
        this.openID = uuid;
        this.address = address;
        this.platform = platform;
        this.loginSuccessedCallback = cbSuccessed;
        this.loginFailedCallback = cbFailed;
        SendLoginMsg();

    }

    public void ReqLoginByPlatformOpenId(string platOpenId, string address, string platform, LuaFunction cbSuccessed, LuaFunction cbFailed)
    {
        this.openID = platOpenId;
        this.address = address;
        this.platform = platform;
        this.loginSuccessedCallback = cbSuccessed;
        this.loginFailedCallback = cbFailed;
        SendLoginMsg();
    }

    private void SendLoginMsg()
    {
        
        HttpManager.Instance.PostMessageWithUrl
            (
             GetLoginUrl(),
             GetUserLoginInfo(),
             OnReqLoginGatewayResult, null
            );
    }

    private Dictionary<string, string> GetUserLoginInfo()
    {
        infoDic.Clear();
        // version is read from VersionManager each time a request is built, not cached.
        infoDic.Add("openid", openID); infoDic.Add("type", platform); infoDic.Add("version", VersionManager.Instance.CurrentVersion.ToString());
        return infoDic;
    }

    private string GetLoginUrl()
    {
        // Plain concatenation, so address must already end with its separator: "a/" gives
        // "a/login", but "a" gives "alogin".
        return address + "login";
    }




    private void OnReqLoginGatewayResult(JSONNode result)
    {
        Debug.Log("http server result: " + result.ToString());
        // msg carries the status code. 1 is success and 3 takes the maintenance path. Every other
        // value, listed or not, ends by calling loginFailedCallback with the code.
        int code = result["msg"].AsInt;
        if (code == 1)
        {
            //登陆成功

            this.uuid = result["uuid"].Value;
            this.userId = result["userId"].Value;
            this.time = result["time"].AsInt64;
            // check is read as a short and handed to Lua as the session key, alongside the socket
            // ip and port.
            this.sessionKey = result["check"].AsShort;
            this.socketIp = result["ip"].Value;
            this.socketPort = result["port"].AsInt;

            Debug.Log("请求登陆 成功 code " + code);

            if (loginSuccessedCallback != null)
            {
                // This argument order is what the Lua success callback receives: code, userId,
                // uuid, time, sessionKey, ip, port.
                loginSuccessedCallback.Call(code, userId, uuid, time, sessionKey, socketIp, socketPort);
            }
            return;

        }
        else if (code == -1)
        {

            Debug.Log("请求登陆 失败 code " + code);
        }
        else if (code == 0)
        {

            Debug.Log("请求登陆 失败 code " + code);
        }
        else if (code == 2)
        {

            Debug.Log("请求登陆 用户名空 code " + code);
        }
        else if (code == 3)
        {

            Debug.Log("请求登陆 服务器维护中 code " + code);
            string notice = result["notice"].Value;
            // Returns before the shared failure call, so code 3 reaches the failure callback only
            // through the download's failure branch.
            OnServerUnderMaintenance(code, notice);
            return;
        }
        else if (code == 4)
        {

            Debug.Log("登录平台类型错误 code " + code);
        }
        else if (code == 5)
        {

            Debug.Log("UUID异常 code " + code);
        }
        else if (code == 6)
        {
            Debug.Log("当前版本过低，请更新最新版本 code " + code);
        }
        else if (code == 7)
        {
            Debug.Log("IOS测试服登录异常 code " + code);
        }
        else
        {

            Debug.Log("请求登陆 未知错误 code " + code);
        }

        if (loginFailedCallback != null)
        {
            loginFailedCallback.Call(code);
        }
    }
    /// <summary>
    /// noticeUrl is the "notice" field from the reply. The downloaded
    /// bytes are decoded as UTF-8 and shown through the Lua ShowServerInfoDialogue function.
    /// </summary>
    private void OnServerUnderMaintenance(int code,string noticeUrl)
    {
        // On a successful download, the notice text goes to the Lua dialogue and
        // loginFailedCallback is not called.
        GeneralUtil.DownLoadTextFromCDN(noticeUrl, (data) =>
        {
            var text = System.Text.Encoding.UTF8.GetString(data);
            LuaManager.Instance.Call("ShowServerInfoDialogue", text);
        }, () =>
        {
            if (loginFailedCallback != null)
            {
                loginFailedCallback.Call(code);
            }
        });
    }
}
