/*
 * Handles the game's side of the Android SDK exchange. Requests go out through
 * AndroidAgent.SendMsg, and replies come back through Ret_SDKData. Ret_SDKData stores phone and
 * location info both as raw text and as key/value dictionaries, and fires the one-shot callback
 * saved for a request. Each callback field holds one pending request, is replaced by a newer one
 * and is cleared after it fires. Initialization ends when both phone and location info have
 * arrived or when a 1.5 second timer runs out, whichever comes first.
 */
using UnityEngine;
using System.Collections;
using System;
using FenroLix.Common;
using FenroLix.Common.Singleton;
using System.Collections.Generic;
using CString;
using System.IO;

public class SDKManager : TSingleton<SDKManager>
{
    /// <summary>
    /// Names, not numbers, cross the bridge: AndroidAgent sends ToString of a value and parses
    /// replies with Enum.Parse, so renaming a member changes the message text.
    /// </summary>
    public enum ActionType
    {
        Init=1,
        Req_LBSPos,
        Ret_LBSPos,
        Req_PhoneInfo,
        Ret_PhoneInfo,
        ReqShare,
        RetShare,
        ReqCopyText,
        Req_PlatformLogin,
        Ret_PlatformLogin,
        Req_Push,
        Req_ClearPush,
        Req_UpdateCornerCount,
        Ret_BroadCast,
        Req_ScanFile,
        Ret_ScanFile,
        ReqDynamicPhoneInfo,
        RetDynamicPhoneInfo,
    }

    /// <summary>
    /// Keys into sdkInfoDict. ID_End is the number of entries that marks initialization as
    /// finished.
    /// </summary>
    private const int ID_PhoneInfo = 0;
    private const int ID_LbsInfo = 1;
    private const int ID_End = 2;

    Action finishInitCall;
    Action<bool> lbsLocationEndCall;
    Coroutine lbsLocationEndCheck;
    Action<string> shareEndCall;
    Action<string> loginEndCall;
    Action<string> dyncGetPhoneInfoCall;
    Action<string> saveImgPhotoToAlbumCall;

    /// <summary>
    /// Raw reply text per key, alongside the same text split into pairs by StringToDict.
    /// </summary>
    Dictionary<int,string> sdkInfoDict = new Dictionary<int,string>();
    Dictionary<int,Dictionary<string, string>> sdkInfoSplitDict = new Dictionary<int, Dictionary<string, string>>();
    string[] typeValueSplitCharacter = new string[] {MsgType.SplitCharacter4.ToString()};
    string[] msgNodeSplitCharacter = new string[] { MsgType.SplitCharacter5.ToString() };

    private SDKManager() { 
        
    }

    public void Init(Action finishInitCall)
    {
        this.finishInitCall = finishInitCall;

        // Clearing restarts the count that Ret_SDKData checks. The split dictionary keeps its
        // earlier values until new replies replace them.
        sdkInfoDict.Clear();

        // The timeout starts before the requests go out, so initialization finishes even if no
        // reply ever comes.
        TSingletonMono<CoroutineBehaviour>.Instance.StartCoroutine(CheckFinishInit());

        Debug.Log("SDKManager.Init()");
        TSingletonMono<AndroidAgent>.Instance.Init();
    }

    IEnumerator CheckFinishInit()
    {
        yield return new WaitForSeconds(1.5f);
        if (this.finishInitCall != null)
        {
            finishInitCall();
            finishInitCall = null;
        }
    }

    IEnumerator CheckLbsLocationEnd()
    {
        yield return new WaitForSeconds(1f);
        // Reports false only when no location reply has cleared the callback within one second.
        if (this.lbsLocationEndCall != null)
        {
            lbsLocationEndCall(false);
            lbsLocationEndCall = null;
        }
    }

    public void DoOnceLocation(Action<bool> lbsLocationEndCall)
    {
        this.lbsLocationEndCall = lbsLocationEndCall;

        // A repeated call stops the old timer and starts a fresh one-second window. The earlier
        // callback is replaced without being called.
        if (lbsLocationEndCheck != null)
        {
            TSingletonMono<CoroutineBehaviour>.Instance.StopCoroutine(lbsLocationEndCheck);
        }
        lbsLocationEndCheck = TSingletonMono<CoroutineBehaviour>.Instance.StartCoroutine(CheckLbsLocationEnd());

        TSingletonMono<AndroidAgent>.Instance.SendMsg(ActionType.Req_LBSPos, string.Empty);
    }

    public string Req_PhoneInfo()
    {
        string msg;
        if (sdkInfoDict.TryGetValue(ID_PhoneInfo,out msg))
        {
            return msg;
        }

        return string.Empty;
    }

    public string Req_LbsInfo()
    {
        string msg;
        if (sdkInfoDict.TryGetValue(ID_LbsInfo,out msg))
        {
            return msg;
        }

        Debug.Log("no lbs info so use default errorCode|-1");
        // Default text returned when no location reply has been stored.
        return "errorCode|-1";
    }

    public void ReqCopyToClipboard(string input)
    {
        TSingletonMono<AndroidAgent>.Instance.SendMsg(ActionType.ReqCopyText, input);
    }
    
    public void Req_Share(int platformID, string imagePath, Action<string> shareEndcall)
    {
        this.shareEndCall = shareEndcall;
        TSingletonMono<AndroidAgent>.Instance.SendMsg(ActionType.ReqShare,platformID + MsgType.SplitCharacter4.ToString() + imagePath);
    }

    public void Req_PlatformSDKLogin(int platformID, Action<string> loginEndCall)
    {
        this.loginEndCall = loginEndCall;
        // Concatenating with string.Empty turns the id into its decimal text.
        TSingletonMono<AndroidAgent>.Instance.SendMsg(ActionType.Req_PlatformLogin, platformID + string.Empty);
    }


    public void Req_Push(string pushType, int pushId, string content, int delay, int cornerIconCount)
    {
        
    }

    public void Req_ClearPush( string pushType, int pushId)
    {
        
    }
    

    public void Req_UpdateCornerCount(int count)
    {
        
    }

    public void Req_SaveImageToPhoneAlbum(string relaPath, Action<string> saveImgPhotoToAlbumCall)
    {
        string fileName = Path.GetFileName(relaPath);
        string fullPath = PathManager.GetImageFullPath(relaPath);

        // Fixed shared folder on external storage, created on first use. A file of the same name
        // already there is overwritten by the copy.
        string sharePath = "/mnt/sdcard/DCIM/touchworld"; 
        if (!Directory.Exists(sharePath)) 
        {
            Directory.CreateDirectory(sharePath);
        }

        string shareImagePath = sharePath + "/" + fileName; 

        // A failed copy reports false at once and sends no scan request. The callback is invoked
        // directly, so it must not be null.
        try
        {
            System.IO.File.Copy(fullPath, shareImagePath, true);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            saveImgPhotoToAlbumCall("saveImgToAlbumResult" + MsgType.SplitCharacter4.ToString() + "false");
            return;
        }
		
		TSingletonMono<AndroidAgent>.Instance.SendMsg(ActionType.Req_ScanFile, shareImagePath);

        // The scan request has been sent, and the result depends only on whether the copied file
        // exists.
        if (File.Exists(shareImagePath))
        {
            saveImgPhotoToAlbumCall("saveImgToAlbumResult" + MsgType.SplitCharacter4.ToString() + "true");
        }
        else
        {
            saveImgPhotoToAlbumCall("saveImgToAlbumResult" + MsgType.SplitCharacter4.ToString() + "false");
        }
    }

    public void ReqDynamicPhoneInfo(string callInfo, Action<string> dyncGetPhoneInfoCall)
    {
        this.dyncGetPhoneInfoCall = dyncGetPhoneInfoCall;
        TSingletonMono<AndroidAgent>.Instance.SendMsg(ActionType.ReqDynamicPhoneInfo, callInfo);
    }
    public void Ret_SDKData(ActionType aType,string msg)
    {
        switch (aType)
        {
            // The location reply is stored, then the pending DoOnceLocation callback receives
            // true. Its one-second timer keeps running but finds the callback null.
            case ActionType.Ret_LBSPos: 
                sdkInfoDict[ID_LbsInfo] = msg;
                sdkInfoSplitDict[ID_LbsInfo] = StringToDict(msg);
                if (lbsLocationEndCall != null)   
                {
                    lbsLocationEndCall(true);
                    lbsLocationEndCall = null;
                }
                break;

            case ActionType.Ret_PhoneInfo: 
                // Phone info is only stored here, and GetLocalLanguageName and GetPhoneCountry
                // read it later.
                sdkInfoDict[ID_PhoneInfo] = msg;
                sdkInfoSplitDict[ID_PhoneInfo] = StringToDict(msg);
                break;

            case ActionType.RetShare:
                if (shareEndCall != null)
                {
                    shareEndCall(msg);
                    shareEndCall = null;
                }
                break;

            case ActionType.Ret_PlatformLogin: 
                if (loginEndCall != null)
                {
                    loginEndCall(msg);
                    loginEndCall = null;
                }
                break;

            case ActionType.Ret_ScanFile:
                if (saveImgPhotoToAlbumCall != null)
                {
                    saveImgPhotoToAlbumCall(msg);
                    saveImgPhotoToAlbumCall = null;
                }
                break;
                
            case ActionType.RetDynamicPhoneInfo:
                if(dyncGetPhoneInfoCall!=null)
                {
                    dyncGetPhoneInfoCall(msg);
                    dyncGetPhoneInfoCall = null;
                }
                break;
            case ActionType.Ret_BroadCast:
                break;

            default:
                break;
        }

        // This check runs after every reply. Only the two info cases write sdkInfoDict, so the
        // count reaches 2 only when both have arrived. Phone info arriving first gives 1 and
        // waits; location arriving next gives 2 and fires the callback once.
        if (sdkInfoDict.Count >= ID_End)
        {
            if (this.finishInitCall != null)
            {
                finishInitCall();
                finishInitCall = null;
            }
        }
    }

    string DictToString(Dictionary<string, string> dict)
    {
        if (dict == null || dict.Count == 0)
            return string.Empty;

        string key;
        string value;

        using (IStringBlock sbk = CString.CString.Block())
        {
            CString.CString str = CString.CString.Alloc(512);

            Dictionary<string, string>.Enumerator e = dict.GetEnumerator();

            int i = 0;
            while (e.MoveNext())
            {
                key = e.Current.Key;
                value = e.Current.Value;
                // Pairs with an empty key or value are skipped, and i counts written pairs so the
                // node separator goes only between them. For example, {a:1, b:2} gives a, type
                // separator, 1, node separator, b, type separator, 2, in enumeration order.
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    if (i > 0)
                    {
                        str.Append(msgNodeSplitCharacter[0]);
                    }

                    str.Append(key).Append(typeValueSplitCharacter[0]).Append(value);
                    i++;
                }
            }

            e.Dispose();

            return str.ToString();
        }
    }

    Dictionary<string, string> StringToDict(string msg)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();

        if (!String.IsNullOrEmpty(msg))
        {
            string[] splitStr = msg.Split(msgNodeSplitCharacter, StringSplitOptions.RemoveEmptyEntries);
            string[] keyValue;
            for (int i = 0; i < splitStr.Length; i++)
            {
                if (!String.IsNullOrEmpty(splitStr[i]))
                {
                    keyValue = splitStr[i].Split(typeValueSplitCharacter, StringSplitOptions.RemoveEmptyEntries);
                    // A node is kept only if it splits into exactly two non-empty parts. A key
                    // that repeats makes Add throw.
                    if (keyValue.Length == 2 && !string.IsNullOrEmpty(keyValue[0]) && !string.IsNullOrEmpty(keyValue[1]))
                    {
                        dict.Add(keyValue[0], keyValue[1]);
                    }
                }
            }
        }

        return dict;
    }

    public String GetLocalLanguageName()
    {
        string key = "languageName";
        string ret = "en";
        // Falls back to "en" when no phone info has arrived or when it lacks the key.
        if (sdkInfoSplitDict.ContainsKey(ID_PhoneInfo))
        {
            Dictionary<string, string> phoneInfoDict = sdkInfoSplitDict[ID_PhoneInfo];
            if (phoneInfoDict != null)
            {
                string value;
                if (phoneInfoDict.TryGetValue(key, out value))
                {
                    ret = value;
                }
            }
        }
        return ret;
    }

    public String GetPhoneCountry()
    {
        string key = "countryName";
        string ret = string.Empty;
        Dictionary<string, string> phoneInfoDict;
        if (sdkInfoSplitDict.TryGetValue(ID_PhoneInfo, out phoneInfoDict) && phoneInfoDict != null)
        {
            // When phone info exists but has no countryName, TryGetValue sets ret to null, so the
            // result is null rather than empty.
            phoneInfoDict.TryGetValue(key, out ret);
        }
        return ret;
    }
}
