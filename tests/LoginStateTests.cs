/*
 * Runs GameLoginState inside a GameStateMachine, with Lua stubs that record calls to show the
 * loading UI, the enter hook, and each progress value formatted to four places. Time advances 0.04
 * s per frame, and each loop iteration updates the machine once.
 */
using FenroLix.Common.State;
using LuaInterface;
using Xunit;

public class LoginStateTests : GameTest
{
    /// <summary>Entering Login shows the loading UI and tells Lua; the bar then steps 0.03 .. 0.3, a step per 0.1 s, and stops.</summary>
    [Fact]
    public void Login_StepsLoadingBarTo30PercentThenStops()
    {
        LuaState lua = Lua;
        lua.DoString(@"steps, shown, entered = {}, 0, 0
function ShowLoadingUI() shown = shown + 1 end
GameStateController.OnGameStateEnter_Login = function() entered = entered + 1 end
function OnUpdateLoadingUIProgress(p) steps[#steps + 1] = string.format('%.4f', p) end
function StepLog() return table.concat(steps, ',') end");
        GameStateMachine machine = new GameStateMachine();
        machine.AddGameState(new GameLoginState(null, GameStateEnum.Login));
        machine.ExecuteChangeState(GameStateEnum.Login);
        // On entry, the loading UI is shown once, the Lua enter hook runs once, and no progress
        // has been reported yet.
        Assert.Equal(new object[] { 1.0, 1.0, "" }, new[] { lua["shown"], lua["entered"], LuaManager.Instance.Invoke<string>("StepLog") });
        for (int i = 0; i < 9; i++)
        {
            Frames(1, 0.04f);
            machine.Update();
        }
        // Nine frames of 0.04 s make 0.36 s, which is three 0.1 s steps of 0.03 each.
        Assert.Equal("0.0300,0.0600,0.0900", LuaManager.Instance.Invoke<string>("StepLog"));
        for (int i = 0; i < 60; i++)
        {
            Frames(1, 0.04f);
            machine.Update();
        }
        // 69 frames (2.76 s) would be 27 steps, but progress stops after ten steps, at 0.3.
        Assert.Equal("0.0300,0.0600,0.0900,0.1200,0.1500,0.1800,0.2100,0.2400,0.2700,0.3000", LuaManager.Instance.Invoke<string>("StepLog"));
    }
}
