using UnityEngine;

/// <summary>
/// Init stage: builds the UI root, starts Lua, then goes on to the preload.
/// </summary>
public class GameInitState : GameState
{
    public GameInitState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        // The UI root comes first, so the Lua entry can already reach the UI nodes.
        Debug.Log("[Init] uGUI_Init.Initialize");
        uGUI_Init.Instance.Initialize();
        Debug.Log("[Init] LuaManager.Start");
        LuaManager.Instance.Start();
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.PreLoad);
    }
}
