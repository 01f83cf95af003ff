using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    /// <summary>Pausing the app reaches Root: the heartbeat stops until resumed, and listeners hear both flags.</summary>
    [Fact]
    public void Pause_StopsHeartbeatAndTellsListeners()
    {
        using (LocalServer down = new LocalServer()) VersionManager.ServerHttpsUrl = down.Url;
        Lua.DoString("beats = 0\nLogisticsRoot = { LogisticsTime = { ReqServerTimeMsg = function() beats = beats + 1 end } }");
        List<bool> heard = new List<bool>();
        Action<bool> listener = heard.Add;
        MessageEvent.AddListener("Type_ApplicationPause", listener);
        try
        {
            new GameObject("Root").AddComponent<Root>();
            SystemTime.Instance.StartCaculateTime(1f);
            Frames(1);
            Assert.Equal(1.0, Lua["beats"]);
            EngineHost.SendApplicationPause(true);
            Frames(75);
            Assert.Equal(1.0, Lua["beats"]);
            EngineHost.SendApplicationPause(false);
            Frames(31);
            Assert.Equal(2.0, Lua["beats"]);
            Assert.Equal(new[] { true, false }, heard);
        }
        finally
        {
            MessageEvent.RemoveListener("Type_ApplicationPause", listener);
        }
    }
}
