using UnityEngine;
using FenroLix.Common.Global;
using FenroLix.Common;
using FenroLix.Resource;

/// <summary>
/// AssetBundle stage: creates the bundle loader before anything loads; bundles come from the
/// sandbox hot-patch folder first, then from the app's StreamingAssets.
/// </summary>
public class GameAssetBundleState : GameState
{
    public GameAssetBundleState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        Debug.Log(string.Format("[AssetBundle] bundles from {0}, else from {1}", Globals.SandboxHotpatch, Globals.AppStreamingAssets));
        AssetBundleLoader loader = AssetBundleLoader.Instance;
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.Init);
    }
}
