using UnityEngine;

/// <summary>
/// Normal stage: regular play; Lua drives it.
/// </summary>
public class GameNormalState : GameState
{
    public GameNormalState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[Normal] tell lua");
        LuaManager.Instance.Call("GameStateController.OnGameStateEnter_Normal");
    }
}
