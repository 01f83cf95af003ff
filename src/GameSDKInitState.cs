using UnityEngine;
using FenroLix.Common.Singleton;

/// <summary>
/// SDK stage: asks the platform side for phone and location info and goes on to the hot update
/// once SDKManager reports back, or after its timeout.
/// </summary>
public class GameSDKInitState : GameState
{
    public GameSDKInitState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[SdkInit] SDKManager.Init");
        TSingleton<SDKManager>.Instance.Init(OnSdkInitFinish);
    }

    void OnSdkInitFinish()
    {
        Debug.Log("[SdkInit] sdk init finish");
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.HotUpdate);
    }
}
