using UnityEngine;
using FenroLix.Common.Global;

/// <summary>
/// AssetBundle stage: bundles come from the sandbox hot-patch folder first, then from the app's
/// StreamingAssets.
/// </summary>
public class GameAssetBundleState : GameState
{
    public GameAssetBundleState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log(string.Format("[AssetBundle] bundles from {0}, else from {1}", Globals.SandboxHotpatch, Globals.AppStreamingAssets));
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.Init);
    }
}
