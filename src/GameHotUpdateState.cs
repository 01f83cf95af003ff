using System.IO;
using UnityEngine;
using FenroLix.Common.Global;
using FenroLix.Common.Singleton;

/// <summary>
/// Hot update stage: copies the app's files into the sandbox on a first install or a new app
/// record, reads the local version, asks the server for its version and downloads a hot patch when
/// only the mini version is newer. Whenever the server can't be reached it goes on with what is
/// local.
/// </summary>
public class GameHotUpdateState : GameState
{
    VersionManager versionManager;

    public GameHotUpdateState(GameStateController _controller, FenroLix.Common.State.GameStateEnum _enum) : base(_controller, _enum)
    {

    }

    public override void OnEnter(float time, object param)
    {
        versionManager = TSingletonMono<VersionManager>.Instance;
        Debug.Log("[HotUpdate] check app record version");
        versionManager.CheckRecordState(OnCheckRecordState);
    }

    void OnCheckRecordState(VersionInfo.VersionState state)
    {
        bool firstInstall = !File.Exists(Path.Combine(Globals.SandboxHotpatch, "record.txt"))
            || !File.Exists(Path.Combine(Globals.SandboxHotpatch, "files.txt"));
        if (firstInstall || state != VersionInfo.VersionState.None)
        {
            Debug.Log(string.Format("[HotUpdate] {0}: copy app files to {1}", firstInstall ? "first install" : "new app record", Globals.SandboxHotpatch));
            // Patches of the old app would shadow the new app's files, so they go.
            if (!firstInstall && Directory.Exists(Globals.SandboxHotpatch))
            {
                Directory.Delete(Globals.SandboxHotpatch, true);
            }
            Directory.CreateDirectory(Globals.SandboxHotpatch);
            versionManager.StartCoroutine(versionManager.CopyFilesFromAppToSandboxHotpatch(Globals.AppStreamingAssetsWWW, CheckLocalVersion));
        }
        else
        {
            CheckLocalVersion();
        }
    }

    void CheckLocalVersion()
    {
        versionManager.CheckLocalVersionState(OnCheckLocalVersionState);
    }

    void OnCheckLocalVersionState(VersionInfo.VersionState state)
    {
        Debug.Log(string.Format("[HotUpdate] local version:{0}, check server {1}", versionManager.CurrentVersion, VersionManager.ServerHttpsUrl));
        versionManager.CheckServerVersionState(OnCheckServerVersionState);
    }

    void OnCheckServerVersionState(VersionManager.ServerVersionState state)
    {
        switch (state)
        {
            case VersionManager.ServerVersionState.Hotpatch:
                Debug.Log("[HotUpdate] hot patch " + versionManager.ServerVersion + ", check files");
                versionManager.OnUpdateHotpatchFiles(OnUpdateHotpatchFiles);
                break;
            case VersionManager.ServerVersionState.ReInstall:
                // A new app has to be installed from the store; the local version keeps running.
                Finish("server version " + versionManager.ServerVersion + " needs a new app");
                break;
            case VersionManager.ServerVersionState.Latest:
                Finish("version is latest");
                break;
            default:
                Finish("server not reachable, go on with local files");
                break;
        }
    }

    void OnUpdateHotpatchFiles(VersionManager.UpdateFileState state)
    {
        if (state == VersionManager.UpdateFileState.Success)
        {
            Debug.Log("[HotUpdate] download " + versionManager.GetDownLoadSize());
            versionManager.OnDownloadServerFiles(OnDownloadServerFiles, null);
        }
        else if (state == VersionManager.UpdateFileState.None)
        {
            versionManager.UpdateComplete();
            Finish("no file changed");
        }
        else
        {
            Finish("file list not reachable, go on with local files");
        }
    }

    void OnDownloadServerFiles(VersionManager.DownloadServerFilesState state)
    {
        if (state == VersionManager.DownloadServerFilesState.Success)
        {
            versionManager.UpdateComplete();
            Finish("hot patch done");
        }
        else
        {
            Finish("download failed, go on with local files");
        }
    }

    void Finish(string message)
    {
        Debug.Log(string.Format("[HotUpdate] {0}, version:{1}", message, versionManager.CurrentVersion));
        Controller.ExecuteChangeState(FenroLix.Common.State.GameStateEnum.AssetBundle);
    }
}
