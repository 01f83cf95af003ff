/*
 * Drives the login screen: entering shows the loading UI through Lua and resets the counters, and
 * each frame fills the bar toward 0.3 while the login gateway is ticked.
 */
using UnityEngine;
using UnityEngine.UI;
using FenroLix.Common.Singleton;

public class GameLoginState : GameState
{
    private float loginProgress;
    private float elapsedTime;
    private float toProgressValue = 0.3f;
    public GameLoginState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {

        LuaManager.Instance.Call("ShowLoadingUI");
        loginProgress = 0.0f;
        elapsedTime = 0.0f;

        LuaManager.Instance.Call("GameStateController.OnGameStateEnter_Login");
    }


    public override void OnExit()
    {

    }

    public override void Update(float time)
    {
        if (loginProgress < toProgressValue)
        {
            elapsedTime += Time.smoothDeltaTime;
            if (elapsedTime > 0.1f)
            {
                // Each step adds 0.3 / 1.0 * 0.1 = 0.03, so about ten steps of 0.1 s take the bar
                // to 0.3 in roughly a second.
                loginProgress = loginProgress + toProgressValue / 1.0f * 0.1f;
                loginProgress = Mathf.Clamp(loginProgress, 0.0f, toProgressValue);
                LuaManager.Instance.Call<float>("OnUpdateLoadingUIProgress", loginProgress);

                elapsedTime = 0.0f;
            }
        }

        // Runs every frame, also after the bar has stopped.
        SystemLoginGateway.Instance.Update();
    }
}
