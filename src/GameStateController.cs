/*
 * Owns the game state machine: RegisterStates builds it, adds every state with this controller as
 * owner and starts in Launch, after which Update forwards frames and ExecuteChangeState forwards
 * requests. Before RegisterStates the machine is null, so changes and updates do nothing.
 */
using LuaInterface;
using UnityEngine;
using FenroLix.Common.State;
using FenroLix.Common.Util;

public class GameStateController : IController
{
    /// <summary>
    /// 关卡状态机
    /// </summary>
    GameStateMachine machine;

    public GameStateController()
    {

    }

    /// <summary>
    /// Each call builds a fresh machine, dropping the old one and its current state without calling
    /// OnExit.
    /// </summary>
    public void RegisterStates()
    {
        machine = new GameStateMachine();
        machine.AddGameState(new GameLaunchState(this, GameStateEnum.Launch));
        machine.AddGameState(new GameSDKInitState(this, GameStateEnum.SdkInit));
        machine.AddGameState(new GameHotUpdateState(this, GameStateEnum.HotUpdate));
        machine.AddGameState(new GameAssetBundleState(this, GameStateEnum.AssetBundle));
        machine.AddGameState(new GameInitState(this, GameStateEnum.Init));
        machine.AddGameState(new GamePreLoadState(this, GameStateEnum.PreLoad));
        machine.AddGameState(new GameLoginState(this, GameStateEnum.Login));
        machine.AddGameState(new GameEnterState(this, GameStateEnum.Enter));
        machine.AddGameState(new GameWaitQuitState(this, GameStateEnum.WaitQuit));
        machine.AddGameState(new GameQuitState(this, GameStateEnum.Quit));
        machine.AddGameState(new GameLoadingState(this, GameStateEnum.Loading));
        machine.AddGameState(new GameNormalState(this, GameStateEnum.Normal));
        machine.AddGameState(new GameReconnectState(this, GameStateEnum.Reconnect));
        ExecuteChangeState(GameStateEnum.Launch, 0f);
    }

    public void ExecuteChangeState(GameStateEnum _enum, float time = 0f, object data = null)
    {
        if (machine != null)
        {
            machine.ExecuteChangeState(_enum, time, data);
        }
    }
    /// <summary>
    /// Unlike the other methods this has no null check, so it needs RegisterStates to have run
    /// first.
    /// </summary>
    public GameState GetCurrentState()
    {
        return machine.CurrentState;
    }


    /// <summary>
    /// 每帧更新
    /// </summary>
    [NoToLua]
    public void Update()
    {
        // Hands each call on to the machine, which passes Time.deltaTime to the current state.
        if (machine != null)
        {
            machine.Update();
        }
    }


    public void Clear()
    {

    }

}
