using UnityEngine;

/// <summary>
/// PreLoad stage: nothing is preloaded on the C# side; goes on to the login.
/// </summary>
public class GamePreLoadState : GameState
{
    public GamePreLoadState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[PreLoad] preload done");
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.Login);
    }
}
