using UnityEngine;
using FenroLix.Common.Util;

/// <summary>
/// Launch stage: the first stage; goes straight on to the SDK initialization.
/// </summary>
public class GameLaunchState : GameState
{
    public GameLaunchState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[Launch] game launch, platform:" + ToolsUtil.GetPlatformName());
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.SdkInit);
    }
}
