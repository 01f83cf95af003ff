using FenroLix.Common.State;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>The scene object Root runs Launch → ... → Login, building the UI root and starting Lua on the way.</summary>
    [Fact]
    public void Root_RunsStatesFromLaunchToLogin()
    {
        using (LocalServer down = new LocalServer()) VersionManager.ServerHttpsUrl = down.Url;
        Root root = new GameObject("Root").AddComponent<Root>();
        Frames(1);
        Assert.Equal(GameStateEnum.SdkInit, root.controller.GetCurrentState().StateEnum);
        Assert.True(RunUntil(() => root.controller.GetCurrentState().StateEnum == GameStateEnum.Login));
        Assert.NotNull(GameObject.Find("UGUI_MainRoot"));
        Assert.NotNull(uGUI_Init.Instance.GetUINode(uGUI_Init.UINodeEnum.UITopCamera).GetComponent<UICamera>());
        Assert.NotNull(LuaManager.Instance.LuaState);
    }
}
