/*
 * Estimates server time by pairing the last server timestamp with the local realtimeSinceStartup
 * at the moment it arrived, then adding elapsed local time on every read. SetServerNowTimestamp is
 * the only writer of that pair. StartCaculateTime runs an endless coroutine that asks Lua to
 * request server time at a fixed interval, gated by SetHeartBeatFlag. StartPingTime measures a
 * ping and hands the result to a Lua callback. The date helpers all build on
 * GetCurrentServerUniversalTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenroLix.Common;
using FenroLix.Common.Singleton;
using LuaInterface;

/// <summary>
/// 本地Time管理 与服务器通信获得服务器时间，修改本地与服务器的时间差（lastTime），获取本地时间，来获取游戏中的是时间。
/// 本系,lastTime=T1-T0,统处理T1为本地是时间获取与服务器的差值，（1.起服与服务器的时间差，2.服务器与本地发送） 现在只更新1 
///  n为（1，2，3...n）周期性来更新与服务器的时间差（通过发送心跳协议）。来保证使用方法GetCurrentServerUniversalTime()
/// 获取的时间为服务器时间。（但中途可能出现网络不同步情况，所以有采用http与服务器校验来做保证）
/// </summary>
public class SystemTime:TSingleton<SystemTime>
{
    
    //收时间时记录的时间
    private float localLastTime = 0;
    /// <summary>
    /// In milliseconds, since reads add elapsed seconds times 1000 to it.
    /// </summary>
    private long serverLastUpdateTimestamp = 0;
    private Ping ping = null;
    bool canSendHeartBeat = true;



    private SystemTime() { }

    private System.Collections.IEnumerator Ping(string ip,LuaFunction endCall)
    {
        ping = new Ping(ip);
        while (!ping.isDone)
        {
            // Polled once per frame until the ping completes.
            yield return null;
        }
        var time = ping.time;
        ping.DestroyPing();
        ping = null;
        // ping.time is read before DestroyPing and passed to Lua as a float.
        endCall.Call((float)time);
    }

    private System.Collections.IEnumerator UpdateTimeFromServer(float gapTime)
    {
        // The interval has a floor of one second, so 0.2 becomes 1.
        gapTime = Mathf.Max(1, gapTime);

        // Never exits and keeps no handle, so each StartCaculateTime call adds another request
        // loop.
        while (true)
        {
            if (canSendHeartBeat)
            {
                LuaManager.Instance.Call("LogisticsRoot.LogisticsTime.ReqServerTimeMsg");
            }
            else
            {
                Debug.Log("ignore SendHeartBeat");
            }
            yield return new UnityEngine.WaitForSeconds(gapTime);
        }
    }
    public void SetHeartBeatFlag(bool flag)
    {
        canSendHeartBeat = flag;
    }

    public void StartPingTime(string ip,LuaFunction endCall)
    {
        TSingletonMono<CoroutineBehaviour>.Instance.StartCoroutine(Ping(ip,endCall));
    }

    public void StartCaculateTime(float gapTime)
    {
        TSingletonMono<CoroutineBehaviour>.Instance.StartCoroutine(UpdateTimeFromServer(gapTime));
    }

    /// <summary>
    /// 设置服务器时间 根据收到的服务器时间戳记录本地当前的时间戳，每次修改时间戳，时间需要更新
    /// </summary>
    /// <param name="serverNowTimestamp"></param>
    public void SetServerNowTimestamp(long serverNowTimestamp)
    {

        serverLastUpdateTimestamp = serverNowTimestamp;
        localLastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 获得服务器当前的UTC时间 获取服务器上次校验后到现在经过的时间，根据游戏启动时间+服务器当前的时间戳
    /// </summary>
    /// <returns></returns>
    public long GetCurrentServerUniversalTime()
    {
        float timeNow = Time.realtimeSinceStartup;
        // Example: stamp 1,000,000 is set at realtime 10.0 and read at 12.5, giving gap 2500 and
        // result 1,002,500. The clamp keeps the result from dropping below the stored stamp.
        var gap = (long)(Mathf.Max(timeNow - localLastTime, 0) * 1000);
        return serverLastUpdateTimestamp + gap;
    }

    public int GetTimeGapToServerNow(long targetTimestampBySeconds)
    {
        // The target is in seconds, so now is divided by 1000 and truncated: target 1005 with now
        // at 1,002,500 ms gives 1005 - 1002 = 3.
        return (int)(targetTimestampBySeconds - (GetCurrentServerUniversalTime() / 1000));
    }


    /// <summary>
    /// 获得服务器当前的UTC时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetCurrentServerDateTime()
    {
        var now = GetCurrentServerUniversalTime();
        return GeneralUtil.TimeStampsToDateTime(now);
    }

    //获取本地当前时间。
    public DateTime GetCurrentLocalDateTime()
    {
        return DateTime.Now;
    }
    

    //<summary>
    //UTC时间转本地时间
    // </summary>
    //<param name="universalTime"></param>
    //<returns></returns>
    public DateTime GetLocalZoneCustomDateTime(long universalTime)
    {
        return GeneralUtil.TimeStampsToDateTime(universalTime).ToLocalTime();
    }

    //<summary>
    //UTC时间转本地时间
    // </summary>
    //<param name="universalTime"></param>
    //<returns></returns>
    public DateTime GetLocalZoneCustomDateTimeByuniversalTimeGapToServerNow(long gap)
    {
        // gap is added to a millisecond value, so it must be in milliseconds.
        var time = GetCurrentServerUniversalTime() + gap;
        return GeneralUtil.TimeStampsToDateTime(time).ToLocalTime();
    }

    public string DateTimeToString(DateTime dt, string format)
    {
        return dt.ToString(format);
    }
}
