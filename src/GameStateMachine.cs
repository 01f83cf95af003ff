/*
 * Finite state machine keyed by the integer value of each state's enum: states are added once, and
 * a change exits the current state, logs and enters the new one, passing on time and data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有限状态机
/// </summary>
public class GameStateMachine
{
    /// <summary>
    /// 当前状态
    /// </summary>
    public GameState CurrentState { get; private set; }


    private Dictionary<int, GameState> stateMap;

    public GameStateMachine()
    {
        stateMap = new Dictionary<int, GameState>();
    }


    public void AddGameState(GameState state)
    {
        // A second state with the same enum is ignored; the first one stays.
        if (stateMap.ContainsKey((int)state.StateEnum) == false)
        {
            stateMap.Add((int)state.StateEnum, state);
        }
    }

    public void ExecuteChangeState(FenroLix.Common.State.GameStateEnum _enum, float time = 0f, object data = null)
    {
        GameState state = null;

        stateMap.TryGetValue((int)_enum, out state);
        // An unregistered enum leaves the current state running untouched.
        if (state == null)
        {
            return;
        }

        if (CurrentState != null)
        {
            CurrentState.OnExit();
        }

        CurrentState = state;
        Debug.Log(CurrentState.GetMessage());
        CurrentState.OnEnter(time, data);
    }


    public void Update()
    {
        if (CurrentState != null)
        {
            CurrentState.Update(Time.deltaTime);
        }
    }

}
