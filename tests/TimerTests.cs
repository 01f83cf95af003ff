using System;
using FenroLix.Common.Timer;
using LuaInterface;
using Xunit;

public class TimerTests : GameTest
{
    static readonly LuaCSFunction RemoveFromLua = L =>
    {
        TimerManager.Instance.RemoveTimer(LuaDLL.lua_tostring(L, 1));
        return 0;
    };

    static int Hits(string key)
    {
        return Convert.ToInt32(Lua["T2Hits." + key]);
    }

    static void Create(string key, float interval)
    {
        TimerManager.Instance.CreateTimer(key, interval, Lua.GetFunction("T2Timer_" + key));
    }

    public TimerTests()
    {
        Lua.RegFunction("T2RemoveTimer", RemoveFromLua);
        Lua.DoString("T2Hits = {a = 0, b = 0, self = 0, other = 0, victim = 0} "
            + "for _, k in ipairs({'a', 'b', 'self', 'other', 'victim'}) do _G['T2Timer_' .. k] = function() T2Hits[k] = T2Hits[k] + 1 end end "
            + "function T2Timer_self() T2Hits.self = T2Hits.self + 1 T2RemoveTimer('self') end "
            + "function T2Timer_other() T2Hits.other = T2Hits.other + 1 T2RemoveTimer('victim') end");
    }

    /// <summary>A Lua timer fires on the first frame, then each time its interval has passed; a duplicate key is ignored.</summary>
    [Fact]
    public void LuaTimerRepeatsOnItsInterval()
    {
        Create("a", 0.25f);
        TimerManager.Instance.CreateTimer("a", 0.1f, Lua.GetFunction("T2Timer_b"));
        Frames(10, 0.1f);
        Assert.Equal(4, Hits("a"));
        Assert.Equal(0, Hits("b"));
        TimerManager.Instance.SetTimerStop("a", true);
        Frames(5, 0.1f);
        Assert.Equal(4, Hits("a"));
        TimerManager.Instance.SetTimerStop("a", false);
        Frames(1, 0.1f);
        Assert.Equal(5, Hits("a"));
    }

    /// <summary>Removal inside a callback is deferred to the frame's end: the due timer runs that frame, never after.</summary>
    [Fact]
    public void TimersRemovedInsideCallbacksStop()
    {
        Create("self", 0.05f);
        Create("other", 0.05f);
        Create("victim", 0.05f);
        Frames(10, 0.1f);
        Assert.Equal(1, Hits("self"));
        Assert.Equal(1, Hits("victim"));
        Assert.Equal(10, Hits("other"));
        Assert.Single(TimerManager.Instance.GetAllTimers());
    }
}
