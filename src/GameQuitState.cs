/*
 * Last game state: entering it logs and calls Application.Quit, which Unity ignores when running
 * in the editor.
 */
using UnityEngine;

/// <summary>
/// Quit stage: quits the application.
/// </summary>
public class GameQuitState : GameState
{
    public GameQuitState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log("[Quit] Application.Quit");
        Application.Quit();
    }
}
