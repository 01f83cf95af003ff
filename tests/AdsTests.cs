using FenroLix.Common.Ads;
using Together;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    const string Y = "local y = FenroLix.Common.Ads.YomobManager.Instance ";
    const string Seen = "YomobAdsManager.shown .. ' ' .. YomobAdsManager.closes";

    static string Run(string lua)
    {
        Lua.DoString(Y + "t3r = " + lua);
        return (string)Lua["t3r"];
    }

    /// <summary>Job 14: from Lua, init preloads (ready next frame), a shown ad reaches Lua's show/close handlers without award, a failed preload retries, an awarded close passes true.</summary>
    [Fact]
    public void LuaShowsAdAndGetsCloseAward()
    {
        Lua.DoString("YomobAdsManager = { shown = 0, closes = '' } " +
            "function YomobAdsManager.OnAdShowSuccess() YomobAdsManager.shown = YomobAdsManager.shown + 1 end " +
            "function YomobAdsManager.OnAdClose(award) YomobAdsManager.closes = YomobAdsManager.closes .. tostring(award) .. ' ' end " +
            Y + "y:Initialize('t3app')");
        Assert.Equal("false", Run("tostring(y:IsPreload())"));
        Frames(1);
        Assert.Equal("true true", Run("tostring(y:IsPreload()) .. ' ' .. tostring(y:CouldShowAd('s1'))"));
        Lua.DoString(Y + "y:ShowAd('s1')");
        Frames(1);
        Assert.Equal("1 ", Run(Seen));
        Frames(1);
        Assert.Equal("1 false ", Run(Seen));
        Lua.DoString(Y + "y:ShowAd('s1') y:OnPreloadAdFailed('t3') t3p = y:IsPreload()");
        Assert.Equal(false, Lua["t3p"]);
        Frames(2);
        Assert.Equal("1 false true", Run(Seen + " .. tostring(y:IsPreload())"));
        TGSDK.AwardNextAd = true;
        Lua.DoString(Y + "y:ShowAd('s2')");
        Frames(2);
        Assert.Equal("2 false true ", Run(Seen));
    }

    /// <summary>The TSingletonMono wrap: GetName, Instance equal to the manager's, Dispose destroys it and the next Instance is new; an argument to the static Dispose is a Lua error.</summary>
    [Fact]
    public void SingletonWrapFromLua()
    {
        Lua.DoString("local S = FenroLix.Common.Singleton.TSingletonMono_FenroLix_Common_Ads_YomobManager " +
            "t3name = S.GetName() t3same = S.Instance == FenroLix.Common.Ads.YomobManager.Instance " +
            "t3bad = pcall(S.Dispose, 1) S.Dispose()");
        YomobManager old = GameObject.Find("YomobManager").GetComponent<YomobManager>();
        Assert.Equal("YomobManager", Lua["t3name"]);
        Assert.Equal(true, Lua["t3same"]);
        Assert.Equal(false, Lua["t3bad"]);
        Frames(1);
        Assert.True(old == null);
        Lua.DoString("t3new = FenroLix.Common.Singleton.TSingletonMono_FenroLix_Common_Ads_YomobManager.Instance");
        Assert.True(Lua["t3new"] is YomobManager y && y != null);
    }
}
