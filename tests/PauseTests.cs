using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    /// <summary>Pausing the app reaches Root: listeners hear both flags, and the heartbeat sends nothing while paused.</summary>
    [Fact]
    public void Pause_StopsHeartbeatAndTellsListeners()
    {
        Lua.DoString("beats = 0\nLogisticsRoot = { LogisticsTime = { ReqServerTimeMsg = function() beats = beats + 1 end } }");
        List<bool> heard = new List<bool>();
        MessageEvent.AddListener<bool>("Type_ApplicationPause", heard.Add);
        new GameObject("Root").AddComponent<Root>();
        EngineHost.SendApplicationPause(true);
        SystemTime.Instance.StartCaculateTime(1f);
        Frames(1);
        Assert.Equal(0.0, Lua["beats"]);
        EngineHost.SendApplicationPause(false);
        Assert.Equal(new[] { true, false }, heard);
    }
}
