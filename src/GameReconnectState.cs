using UnityEngine;

/// <summary>
/// Reconnect stage: the connection to the game server is being restored; Lua drives it.
/// </summary>
public class GameReconnectState : GameState
{
    public GameReconnectState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[Reconnect] tell lua");
        LuaManager.Instance.Call("GameStateController.OnGameStateEnter_Reconnect");
    }
}
