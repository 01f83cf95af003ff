/*
 * Game entry component. Awake sets app-wide options and creates the GameStateController, Start
 * registers its states, and Update ticks it every frame. Pause changes turn SystemTime's heartbeat
 * flag off while paused and are broadcast as "Type_ApplicationPause".
 */
using UnityEngine;
using FenroLix.Common.Singleton;
using FenroLix.Common.Timer;

/// <summary>
///游戏入口类
/// </summary>
public class Root : TSingletonMono<Root>
{
    public GameStateController controller;

	///初始化
	protected override void Awake()
	{
	    Application.runInBackground = false;
	    // Keeps the screen from dimming during play.
	    Screen.sleepTimeout = SleepTimeout.NeverSleep;
		base.Awake ();
        controller = new GameStateController();
    }

    /// <summary>
    /// 场景开始时调用
    /// </summary>
	private void Start () 
	{
	    controller.RegisterStates();
    }

    private void Update()
    {
        controller.Update();
        this.HandleGMUpdate();
    }

    /// <summary>
    /// 处理GM刷新
    /// </summary>
    void HandleGMUpdate() 
    {
        
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause " + pauseStatus);
        SystemTime.Instance.SetHeartBeatFlag(!pauseStatus);
        MessageEvent.Broadcast<bool>("Type_ApplicationPause", pauseStatus);
    }

}
