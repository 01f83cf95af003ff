using System;
using Xunit;

public class SystemTimeTests : GameTest
{
    /// <summary>Server time set from a reply advances with the frames' real time; a ping hands Lua its round trip, or -1 for a name that doesn't resolve.</summary>
    [Fact]
    public void ServerTimeAdvancesWithFrames()
    {
        Frames(5, 0.1f);
        SystemTime.Instance.SetServerNowTimestamp(1700000000000);
        Frames(25, 0.1f);
        Assert.InRange(SystemTime.Instance.GetCurrentServerUniversalTime(), 1700000002499L, 1700000002501L);
        Assert.Equal("2023-11-14 22:13:22", SystemTime.Instance.GetCurrentServerDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
        Assert.Equal(8, SystemTime.Instance.GetTimeGapToServerNow(1700000010));

        Lua.DoString("function T1Ping(t) T1PingTime = t end");
        foreach (string address in new[] { "127.0.0.1", "no-such-host.invalid" })
        {
            Lua.DoString("T1PingTime = nil");
            SystemTime.Instance.StartPingTime(address, Lua.GetFunction("T1Ping"));
            Assert.True(RunUntil(() => Lua["T1PingTime"] != null));
            double time = Convert.ToDouble(Lua["T1PingTime"]);
            Assert.True(address == "127.0.0.1" ? time >= 0 : time == -1, address + " gave " + time);
        }
    }

    /// <summary>The heartbeat asks Lua for server time at most once a second, and not while the flag is off.</summary>
    [Fact]
    public void HeartBeatAsksLuaOnlyWhileFlagIsOn()
    {
        Lua.DoString("T2Beats = 0 LogisticsRoot = {LogisticsTime = {ReqServerTimeMsg = function() T2Beats = T2Beats + 1 end}}");
        SystemTime.Instance.SetHeartBeatFlag(true);
        SystemTime.Instance.StartCaculateTime(0f);
        Frames(25, 0.1f);
        Assert.Equal(3, Convert.ToInt32(Lua["T2Beats"]));
        SystemTime.Instance.SetHeartBeatFlag(false);
        Frames(20, 0.1f);
        Assert.Equal(3, Convert.ToInt32(Lua["T2Beats"]));
        SystemTime.Instance.SetHeartBeatFlag(true);
        Frames(10, 0.1f);
        Assert.Equal(4, Convert.ToInt32(Lua["T2Beats"]));
    }
}
