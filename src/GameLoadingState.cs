using UnityEngine;

/// <summary>
/// Loading stage: a scene or map is loading; Lua drives it.
/// </summary>
public class GameLoadingState : GameState
{
    public GameLoadingState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[Loading] tell lua");
        LuaManager.Instance.Call("GameStateController.OnGameStateEnter_Loading");
    }
}
