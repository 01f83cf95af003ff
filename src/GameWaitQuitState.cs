using UnityEngine;

/// <summary>
/// WaitQuit stage: waits for the player to confirm quitting; Lua drives it.
/// </summary>
public class GameWaitQuitState : GameState
{
    public GameWaitQuitState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[WaitQuit] tell lua");
        LuaManager.Instance.Call("GameStateController.OnGameStateEnter_WaitQuit");
    }
}
