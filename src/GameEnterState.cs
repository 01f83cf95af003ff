using UnityEngine;

/// <summary>
/// Enter stage: the player enters the game world; Lua drives it.
/// </summary>
public class GameEnterState : GameState
{
    public GameEnterState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[Enter] tell lua");
        LuaManager.Instance.Call("GameStateController.OnGameStateEnter_Enter");
    }
}
