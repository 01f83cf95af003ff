/*
 * Tests GameStateController as Lua reaches it through its wraps, and GameStateMachine on its own
 * with counting states.
 */
using FenroLix.Common.State;
using LuaInterface;
using UnityEngine;
using Xunit;

public class GameStateTests : GameTest
{
    /// <summary>
    /// Counts its own OnEnter and OnExit calls so the test can check how the machine moves between
    /// states.
    /// </summary>
    class Probe : GameState
    {
        public int Enters, Exits;
        public Probe(GameStateEnum e) : base(null, e) { }
        public override void OnEnter(float time, object param) { Enters++; }
        public override void OnExit() { Exits++; }
    }

    /// <summary>Lua drives Root's running controller through the wraps, changes states by number, and the states call back into Lua or quit.</summary>
    [Fact]
    public void Lua_DrivesStatesThroughWrap()
    {
        // The frame lets Root start up before Lua reads Root.Instance.controller.
        Root root = new GameObject("Root").AddComponent<Root>();
        Frames(1);
        LuaState lua = Lua;
        // The five state changes must fire the five enter hooks in the listed order and leave the
        // controller in WaitQuit. Each pcall uses an argument count the wrap rejects, so it
        // returns its error text. The last call, with three arguments, must end in Quit and
        // request that the engine quit.
        lua.DoString(@"local entered = {}
for _, n in ipairs({'Enter', 'Loading', 'Normal', 'Reconnect', 'WaitQuit'}) do
  GameStateController['OnGameStateEnter_' .. n] = function() entered[#entered + 1] = n end
end
ctrl = Root.Instance.controller
for _, e in ipairs({7, 10, 11, 12}) do ctrl:ExecuteChangeState(e) end
ctrl:ExecuteChangeState(8, 0.5)
last = ctrl:GetCurrentState()
_, badCount = pcall(ctrl.ExecuteChangeState, ctrl)
_, badNew = pcall(GameStateController.New, 1)
ctrl:ExecuteChangeState(9, 0, nil)
log = table.concat(entered, ',')");
        Assert.Equal("Enter,Loading,Normal,Reconnect,WaitQuit", lua["log"]);
        Assert.Equal(GameStateEnum.WaitQuit, ((GameState)lua["last"]).StateEnum);
        Assert.Contains("invalid arguments to method: GameStateController.ExecuteChangeState", (string)lua["badCount"]);
        Assert.Contains("invalid arguments to ctor method: GameStateController.New", (string)lua["badNew"]);
        Assert.Equal(GameStateEnum.Quit, root.controller.GetCurrentState().StateEnum);
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>The machine keeps the first state per enum and stays (no OnExit) on an unknown target.</summary>
    [Fact]
    public void Machine_IgnoresDuplicatesAndUnknownTargets()
    {
        // The machine is expected to keep the first Login state added and ignore the duplicate.
        // Quit was never added, so changing to it must leave Login current without calling its
        // OnExit.
        GameStateMachine machine = new GameStateMachine();
        Probe login = new Probe(GameStateEnum.Login), duplicate = new Probe(GameStateEnum.Login), normal = new Probe(GameStateEnum.Normal);
        machine.AddGameState(login);
        machine.AddGameState(duplicate);
        machine.AddGameState(normal);
        machine.ExecuteChangeState(GameStateEnum.Login);
        machine.ExecuteChangeState(GameStateEnum.Quit);
        Assert.Same(login, machine.CurrentState);
        Assert.Equal(0, login.Exits);
        Assert.Equal(0, duplicate.Enters);
        machine.ExecuteChangeState(GameStateEnum.Normal);
        // Only the change to Normal exits Login, so login shows 1 enter and 1 exit, and normal
        // shows 1 enter.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { login.Enters, login.Exits, normal.Enters });
    }
}
