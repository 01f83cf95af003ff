#if UNITY_IOS || UNITY_ANDROID || UNITY_WEBGL
using UnityEngine;
using FenroLix.Common.Singleton;
using FenroLix.Network;
using LuaInterface;
using System;

using FenroLix.Common;

/// <summary>
/// 系统登录游戏。
/// 1.与游戏服务器进行连接
/// 2.平台相关的登陆操作，例如微信，facebook。
/// </summary>
public class SystemLoginGame : TSingleton<SystemLoginGame>
{
    public enum ConnectionStatus { init, connecting, connected, disconnected };
    public ConnectionStatus connectionStatus;
    private LuaFunction OnConnectedLuaCall;
    private LuaFunction OnConnectFailedLuaCall;

    public event NetManager.ReceiveNetEvent OnGameRecvNetEvent;

    private SystemLoginGame() { }
    [NoToLua]
    public void Update()
    {
       
    }


    private const string commonUuidIDSaveKey = "commonUuidIDSaveKey";

    public bool ConnectToGameServer(string ip,int port, LuaFunction OnConnectedLuaCall, LuaFunction OnConnectFailedLuaCall)
    {

        try
        {
            Debug.Log("socket 正在连接 ");
            this.OnConnectedLuaCall = OnConnectedLuaCall;
            this.OnConnectFailedLuaCall = OnConnectFailedLuaCall;

            TSingletonMono<NetManager>.Instance.Close();
            TSingletonMono<NetManager>.Instance.OnReceiveNetEvent -= OnReceiveNetEvent;
            TSingletonMono<NetManager>.Instance.OnReceiveNetEvent += OnReceiveNetEvent;
            
            TSingletonMono<NetManager>.Instance.Connect(ip,port);
            connectionStatus = ConnectionStatus.connecting;

        }
        catch (Exception e)
        {
            Debug.LogError("socket connect fialed: " + e);
            return false;
        }

        return true;
    }

    private void OnReceiveNetEvent(NetManager.NetEvent netEvent)
    {
        if (netEvent == NetManager.NetEvent.Connected)
        {
            this.OnConnectedGame();
        }
        else if (netEvent == NetManager.NetEvent.ConnectFailed)
        {
            this.OnConnectGameFailed();
        }
        if (OnGameRecvNetEvent != null)
        {
            OnGameRecvNetEvent(netEvent);
        }
    }




    private void OnConnectedGame()
    {
        Debug.Log("socket 连接成功 ");
        connectionStatus = ConnectionStatus.connected;
        if (OnConnectedLuaCall!=null)
        {
            OnConnectedLuaCall.Call();
        }
        
    }

    private void OnConnectGameFailed()
    {
        Debug.Log("socket 连接失败 ");
        connectionStatus = ConnectionStatus.disconnected;
        if (OnConnectFailedLuaCall != null)
        {
            OnConnectFailedLuaCall.Call();
        }

    }

    public void OnDisconnect()
    {
        Debug.Log("socket 断开连接 ");
        //断开连接
        connectionStatus = ConnectionStatus.disconnected;
    }

}
#endif
