using System;
using System.Collections.Generic;
using FenroLix.Common.Pool;
using FenroLix.Common.Timer;
using Xunit;

public class TimerTests : GameTest
{
    static int Hits(string key)
    {
        return Convert.ToInt32(Lua["T2Hits." + key]);
    }

    public TimerTests()
    {
        Lua.DoString("T2Timers = FenroLix.Common.Timer.TimerManager.Instance T2Hits = {a = 0, b = 0, self = 0, other = 0, victim = 0} "
            + "for _, k in ipairs({'a', 'b', 'self', 'other', 'victim'}) do _G['T2Timer_' .. k] = function() T2Hits[k] = T2Hits[k] + 1 end end "
            + "function T2Timer_self() T2Hits.self = T2Hits.self + 1 T2Timers:RemoveTimer('self') end "
            + "function T2Timer_other() T2Hits.other = T2Hits.other + 1 T2Timers:RemoveTimer('victim') end");
    }

    /// <summary>A Lua timer fires on the first frame, then each time its interval has passed; a duplicate key is ignored.</summary>
    [Fact]
    public void LuaTimerRepeatsOnItsInterval()
    {
        Lua.DoString("T2Timers:CreateTimer('a', 0.25, T2Timer_a) T2Timers:CreateTimer('a', 0.1, T2Timer_b)");
        Frames(10, 0.1f);
        Assert.Equal(4, Hits("a"));
        Assert.Equal(0, Hits("b"));
        Lua.DoString("T2Timers:SetTimerStop('a', true)");
        Frames(5, 0.1f);
        Assert.Equal(4, Hits("a"));
        Lua.DoString("T2Timers:SetTimerStop('a', false)");
        Frames(1, 0.1f);
        Assert.Equal(5, Hits("a"));
    }

    /// <summary>Removal inside a callback is deferred to the frame's end: the due timer runs that frame, never after.</summary>
    [Fact]
    public void TimersRemovedInsideCallbacksStop()
    {
        Lua.DoString("for _, k in ipairs({'self', 'other', 'victim'}) do T2Timers:CreateTimer(k, 0.05, _G['T2Timer_' .. k]) end");
        Frames(10, 0.1f);
        Assert.Equal(1, Hits("self"));
        Assert.Equal(1, Hits("victim"));
        Assert.Equal(10, Hits("other"));
        Assert.Single(TimerManager.Instance.GetAllTimers());

        // The released removal list is no longer the manager's: a list another part takes from the pool stays its own.
        List<TimerItem> taken = ListPool<TimerItem>.Get();
        Lua.DoString("T2Timers:RemoveTimer('other')");
        Assert.Empty(taken);
    }

    /// <summary>A callback that creates a timer or clears them all leaves the frame's other timers running; none runs after Clear.</summary>
    [Fact]
    public void CallbacksCreateAndClearTimers()
    {
        Lua.DoString("T2Timers:CreateTimer('self', 0.05, function() if T2Clear then T2Timers:Clear() else T2Timers:CreateTimer('a', 0.05, T2Timer_a) end end) "
            + "T2Timers:CreateTimer('b', 0.05, T2Timer_b)");
        Frames(3, 0.1f);
        Assert.Equal(3, Hits("b"));
        Assert.Equal(2, Hits("a"));
        Lua.DoString("T2Clear = true");
        Frames(1, 0.1f);
        Assert.Equal(3, Hits("b"));
        Assert.Empty(TimerManager.Instance.GetAllTimers());
    }
}
