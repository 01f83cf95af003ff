/*
 * Base for the game states: holds the controller and the enum value that keys it in the state
 * machine, with empty enter, exit and update hooks for subclasses to override.
 */
using FenroLix.Common.State;
using FenroLix.Common.Util;
using UnityEngine;

public class GameState : StateBase
{
    private GameStateEnum stateEnum;

    GameStateController controller;

    public GameState(GameStateController _controller, GameStateEnum _state)
    {
        StateEnum = _state;
        Controller = _controller;
    }

    public GameStateController Controller
    {
        get { return controller; }
        set { controller = value; }
    }

    public GameStateEnum StateEnum
    {
        get { return stateEnum; }
        set { stateEnum = value; }
    }

    public string GetMessage()
    {
        // Logged by the machine on each successful change; the color tag is Unity rich text.
        return string.Format("<color=green>[state change] current state:{0}</color>", StateEnum.ToString());
    }

    public override void OnEnter(float time, object param)
    {

    }

    public override void OnExit()
    {

    }

    public override void Update(float time)
    {

    }

}
