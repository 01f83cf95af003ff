/*
 * Decides whether the app needs a reinstall, a hotpatch or nothing, then downloads the changed
 * files into the sandbox hotpatch folder and reports progress. Version text comes from three
 * places: the copy bundled in streaming assets, the copy in the sandbox, and the server, fetched
 * by coroutines that answer through callbacks. CheckLocalVersion sets CurrentVersion, which
 * CheckServerVersion then compares with the server. A hotpatch runs in order:
 * OnUpdateHotpatchFiles builds the list of changed files and its total size, OnDownloadServerFiles
 * fetches them, and UpdateComplete writes the new file list and version. Update reads the shared
 * request and size fields each frame to report progress.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenroLix.Common.Util;
using FenroLix.Common.Singleton;
using UnityEngine.Networking;

using FenroLix.Common.Global;

public class VersionManager : TSingletonMono<VersionManager>
{
    /// <summary>
    /// File list, one line per file, parsed with UpdateFileInfo.Create on both the sandbox and the
    /// server side; the sandbox copy is overwritten by UpdateComplete.
    /// </summary>
    const string FILES_TXT = "files.txt";

    const string RECORD_TEXT = "record.txt";

    const string VERSION_TXT = "version.txt";

    /// <summary>
    /// Manifest in streaming assets listing entries to copy into the sandbox, each line being a
    /// path, a '|' and a flag.
    /// </summary>
    const string STREAMPATH_TXT = "streamPath.txt";

    /// <summary>
    /// Base address for every server request; the HOTPATCH_URL environment variable overrides the
    /// built-in default.
    /// </summary>
    public static string ServerHttpsUrl = Environment.GetEnvironmentVariable("HOTPATCH_URL") ?? "https://cdn.example/hotpatch";

    /// <summary>
    /// Result of building the download list: None means every server file already matches the local
    /// list.
    /// </summary>
    public enum UpdateFileState
    {
        None,

        Success,

        Failture
    }

    /// <summary>
    /// Latest when the local main or sub version is ahead or all parts match, ReInstall when the
    /// server's main or sub is higher, Hotpatch when only the mini version is higher.
    /// </summary>
    public enum ServerVersionState
    {
        Error,

        Latest,

        Hotpatch,

        ReInstall
    }

    public enum DownloadServerFilesState
    {
        Error,

        Success
    }

    /// <summary>
    /// Total declared byte size of every file in downloadFileDic, summed in
    /// OnUpdateDownloadFileDic.
    /// </summary>
    float size;

    /// <summary>
    /// Declared sizes of the files already written during the current download run; reset to zero
    /// when a run starts.
    /// </summary>
    float finishedSize;

    Action<string> onVersionChange;

    /// <summary>
    /// True only while DownloadServerFiles is running; Update reports progress only when it is set.
    /// </summary>
    bool isDownload;

    /// <summary>
    /// Request for the file currently downloading, stored in a field so Update can read its
    /// downloadedBytes.
    /// </summary>
    UnityWebRequest request;

    Action<string, string> onProgress;

    float downloadedSize;

    float time;

    /// <summary>
    /// Server files.txt text kept between the list check and UpdateComplete, which writes it to the
    /// sandbox.
    /// </summary>
    string ServerFileContent = string.Empty;

    /// <summary>
    /// Sandbox file list keyed by filePath, used by IsNeed2Update to detect new or changed files.
    /// </summary>
    Dictionary<string, UpdateFileInfo> localFileDic = new Dictionary<string, UpdateFileInfo>();

    /// <summary>
    /// Files to fetch, keyed by filePath so each path is downloaded at most once.
    /// </summary>
    Dictionary<string, UpdateFileInfo> downloadFileDic = new Dictionary<string, UpdateFileInfo>();

    string downValue = string.Empty;

    public VersionManager()
    {
        this.CurrentVersion = new VersionInfo();
        this.ServerVersion = new VersionInfo();
        this.RecordVersion = new VersionInfo();
        this.isDownload = false;
        this.size = 0f;
        this.finishedSize = 0f;
    }

    public Action<string> OnVersionChange {
        get {
            return this.onVersionChange;
        }

        set {
            this.onVersionChange = value;
        }
    }

    public VersionInfo CurrentVersion {
        get;
        private set;
    }

    public VersionInfo ServerVersion {
        get;
        private set;
    }

    public VersionInfo RecordVersion {
        get;
        private set;
    }

    /// <summary>
    /// Called every frame; reports progress only while a download request is pending, so nothing is
    /// reported between files or after the run.
    /// </summary>
    public void Update()
    {
        if(null != this.request && this.isDownload)
        {
            this.downloadedSize = 0;
            this.downValue = string.Empty;
            if(!this.request.isDone)
            {
                // Adds the bytes of the running request to the sizes of files already finished,
                // e.g. 2,000,000 finished plus 500,000 in flight gives 2,500,000, shown as 2.4M.
                downloadedSize = this.finishedSize + request.downloadedBytes;
                downValue = (downloadedSize < 1024 * 1024) ? String.Format("{0}kb", (downloadedSize / 1024f).ToString("f1")) : String.Format("{0}M", (downloadedSize / (1024 * 1024f)).ToString("f1"));

                if(null != this.onProgress)
                {
                    this.onProgress(downValue, this.GetDownLoadSize());
                }
            }
        }
    }

    /// <summary>
    /// Formats the total size with the same rule Update uses: below 1,048,576 bytes it is shown in
    /// kb, so 512,000 becomes 500.0kb.
    /// </summary>
    public string GetDownLoadSize()
    {
        return (this.size < 1024 * 1024) ? String.Format("{0}kb", (this.size / 1024f).ToString("f1")) : String.Format("{0}M", (this.size / (1024 * 1024f)).ToString("f1"));
    }

    /// <summary>
    /// Ignores null or empty input and fires OnVersionChange only when the text differs from
    /// CurrentVersion, so setting the same version twice raises one event.
    /// </summary>
    public void SetVersion(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        string oldVersion = this.CurrentVersion.ToString();
        if (oldVersion != str)
        {
            this.CurrentVersion.SetVersion(str);
            if (null != this.OnVersionChange)
            {
                this.OnVersionChange(str);
            }
        }
    }

    //检查记录版本，用于判断安装包apk是否更新
    public void CheckRecordState(Action<VersionInfo.VersionState> onCheckRecordStateCallback)
    {
        this.StartCoroutine(this.CheckRecordVersion(onCheckRecordStateCallback));
    }

    //检查应用内置的记录版本与热更新目录下的版本号
    public IEnumerator CheckRecordVersion(Action<VersionInfo.VersionState> onCheckRecordStateCallback)
    {
        WWW www = new WWW(Path.Combine(Globals.AppStreamingAssetsWWW, RECORD_TEXT));
        yield return www;
        string streamRecordVersion = www.text.Trim();
        www.Dispose();

        www = new WWW(Path.Combine(Globals.SandboxHotpatchWWW, RECORD_TEXT));
        yield return www;
        string sandboxRecordVersion = www.text.Trim();
        string sandError = www.error;
        www.Dispose();

        // RecordVersion always takes the bundled record, whether or not the sandbox has one.
        this.RecordVersion.SetVersion(streamRecordVersion);

        var state = VersionInfo.VersionState.None;
        // No sandbox record means nothing to compare, so the callback gets None.
        if (!string.IsNullOrEmpty(sandError))
        {
            Debug.Log("sand box not exit record.txt");
            onCheckRecordStateCallback(state);
        }
        else
        {
            state = VersionInfo.Compare(sandboxRecordVersion, streamRecordVersion);
            Debug.Log(string.Format("compare record version,sandVersion:{0},streamVersion:{1}", sandboxRecordVersion, streamRecordVersion));
            onCheckRecordStateCallback(state);
        }

        yield return null;
    }
    
    //检查热更新目录的内置版本
    public void CheckLocalVersionState(Action<VersionInfo.VersionState> onCheckLocalVersionStateCallback)
    {
        this.StartCoroutine(this.CheckLocalVersion(onCheckLocalVersionStateCallback));
    }

    ///检查本地目录的版本号
    public IEnumerator CheckLocalVersion(Action<VersionInfo.VersionState> onCheckLocalVersionStateCallback)
    {
        //检测安装包内置的版本信息
        WWW www = new WWW(Path.Combine(Globals.AppStreamingAssetsWWW,VERSION_TXT));
        yield return www;
        string streamVersion = www.text.Trim();
        www.Dispose();

        // A failed read here means the sandbox holds no version file yet, which the branch below
        // treats as a first install.
        www = new WWW(Path.Combine(Globals.SandboxHotpatchWWW, VERSION_TXT));
        yield return www;
        string sandboxVersion = www.text.Trim();
        string sandError = www.error;
        www.Dispose();

        var state = VersionInfo.VersionState.None;
        if(!string.IsNullOrEmpty(sandError))
        {
            Debug.Log(string.Format("first install app,error:{0}", sandError));
            this.SetVersion(streamVersion);
            onCheckLocalVersionStateCallback(state);
        }
        else
        {
            state = VersionInfo.Compare(sandboxVersion, streamVersion);
            Debug.Log(string.Format("installed app,sandboxVersion:{0},streamVersion:{1}", sandboxVersion, streamVersion));
            // Uses the bundled version when Compare yields the enum's zero value and the sandbox
            // version for any other result.
            this.SetVersion(state == 0 ? streamVersion : sandboxVersion);
            onCheckLocalVersionStateCallback(state);
        }

        yield return null;
    }

    public void CheckServerVersionState(Action<ServerVersionState> onCheckServerStateCallback)
    {
        this.StartCoroutine(this.CheckServerVersion(onCheckServerStateCallback));
    }

    /// 检查服务器版本号
    IEnumerator CheckServerVersion(Action<ServerVersionState> onCheckServerStateCallback)
    {
        // The response must be non-empty before ServerVersion is set; an error or blank text
        // reports Error and leaves ServerVersion as it was.
        UnityWebRequest request = this.GetServerFileRequest(VERSION_TXT);
        yield return request.SendWebRequest();
        if (null != request.error)
        {
            Debug.LogError(string.Format("request is error:{0},responseCode:{1}", request.error, request.responseCode));
            request.Dispose();
            onCheckServerStateCallback(ServerVersionState.Error);
            yield break;
        }
        else
        {
            string serverVersion = request.downloadHandler.text.Trim();
            request.Dispose();
            if (string.IsNullOrEmpty(serverVersion))
            {
                Debug.LogError("check server version is null or empty");
                onCheckServerStateCallback(ServerVersionState.Error);
                yield break;
            }
            this.ServerVersion.SetVersion(serverVersion);
        }
        
        Debug.Log(string.Format("check server version,current version:{0},server version:{1}",
            this.CurrentVersion.ToString(),
            this.ServerVersion.ToString()));

        // Main, then sub, then mini are compared; for example local main 1, sub 2, mini 3 against
        // server main 1, sub 2, mini 5 yields Hotpatch, while server sub 3 yields ReInstall.
        if (this.CurrentVersion.MainVersion > this.ServerVersion.MainVersion)
        {
            onCheckServerStateCallback(ServerVersionState.Latest);
            yield break;
        }
        else if (this.CurrentVersion.MainVersion < this.ServerVersion.MainVersion)
        {
            onCheckServerStateCallback(ServerVersionState.ReInstall);
            yield break;
        }

        if (this.CurrentVersion.SubVersion > this.ServerVersion.SubVersion)
        {
            onCheckServerStateCallback(ServerVersionState.Latest);
            yield break;
        }
        else if (this.CurrentVersion.SubVersion < this.ServerVersion.SubVersion)
        {
            onCheckServerStateCallback(ServerVersionState.ReInstall);
            yield break;
        }

        // A local mini version higher than or equal to the server's falls through to Latest.
        if (this.CurrentVersion.MiniVersion < this.ServerVersion.MiniVersion)
        {
            onCheckServerStateCallback(ServerVersionState.Hotpatch);
            yield break;
        }
        onCheckServerStateCallback(ServerVersionState.Latest);

        yield break;
    }

    #region Download

    /// <summary>
    /// 下载更新文件列表
    /// </summary>
    public void OnUpdateHotpatchFiles(Action<UpdateFileState> downloadUpdateFilesCallback)
    {
        // The local list is read synchronously before the coroutine starts, so it is complete when
        // the server list is compared with it.
        this.OnUpdateLocalFileDic();
        this.StartCoroutine(this.OnUpdateDownloadFileDic(downloadUpdateFilesCallback));
    }

    //更新文件列表字典
    public void OnUpdateLocalFileDic()
    {
        this.localFileDic.Clear();
        var updateFileInfo = default(UpdateFileInfo);
        // Expects files.txt to exist in the sandbox hotpatch folder; File.ReadAllText throws when
        // it is absent.
        var fileContent = File.ReadAllText(Path.Combine(Globals.SandboxHotpatch, FILES_TXT));
        var contents = fileContent.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        Array.ForEach(contents, (content) => {
            updateFileInfo = UpdateFileInfo.Create(content);
            // A path listed twice keeps its last entry.
            this.localFileDic[updateFileInfo.filePath] = updateFileInfo;
        });
    }

    /// <summary>
    /// 检查是否需要更新
    /// </summary>
    IEnumerator OnUpdateDownloadFileDic(Action<UpdateFileState> downloadUpdateFilesCallback)
    {
        this.downloadFileDic.Clear();

        var updateFileInfo = default(UpdateFileInfo);

        UnityWebRequest request = this.GetServerFileRequest(FILES_TXT);
        yield return request.SendWebRequest();
        if (null != request.error)
        {
            request.Dispose();
            downloadUpdateFilesCallback(UpdateFileState.Failture);
            yield break;
        }

        // Kept so UpdateComplete can later write exactly this list to disk.
        ServerFileContent = request.downloadHandler.text.Trim();
        request.Dispose();
        var contents = ServerFileContent.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

        Array.ForEach(contents, (content) => {
            updateFileInfo = UpdateFileInfo.Create(content);
            if(this.IsNeed2Update(updateFileInfo))
            {
                this.downloadFileDic[updateFileInfo.filePath] = updateFileInfo;
            }
        });

        // Recomputed from scratch on each check so the total covers only files that still need
        // fetching.
        this.size = 0;
        foreach(var item in this.downloadFileDic)
        {
            this.size += item.Value.fileSize;
        }
        // Success means at least one file must be downloaded.
        downloadUpdateFilesCallback(this.downloadFileDic.Count > 0 ? UpdateFileState.Success : UpdateFileState.None);
    }
    #endregion

    #region Download
    /// <summary>
    /// 下载服务器文件
    /// </summary>
    public void OnDownloadServerFiles(Action<DownloadServerFilesState> downloadServerFilesCallback,
        Action<string,string> onProgressCallback)
    {
        this.onProgress = onProgressCallback;
        this.StartCoroutine(this.DownloadServerFiles(downloadServerFilesCallback));
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    IEnumerator DownloadServerFiles(Action<DownloadServerFilesState> downloadServerFilesCallback)
    {
        // Resetting finishedSize and raising isDownload before the loop lets Update start progress
        // from zero.
        this.finishedSize = 0f;
        this.isDownload = true;

        foreach (var iter in this.downloadFileDic)
        {
            this.request = this.GetServerFileRequest(iter.Value.filePath);
            yield return this.request.SendWebRequest();
            // The first failed file stops the run; files already written stay in the sandbox, and
            // UpdateComplete should not be called after Error.
            if (null != this.request.error)
            {
                this.request.Dispose();
                this.isDownload = false;
                downloadServerFilesCallback(DownloadServerFilesState.Error);
                yield break;
            }
            else
            {
                // filePath is relative to the sandbox hotpatch folder, and missing parent folders
                // are created before writing.
                var localFilePath = Globals.SandboxHotpatch + "/" + iter.Value.filePath;
                var path = Path.GetDirectoryName(localFilePath);
                if(!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.Delete(localFilePath);
                File.WriteAllBytes(localFilePath, this.request.downloadHandler.data);
                this.request.Dispose();
                // Progress advances by the size declared in files.txt, not by the bytes actually
                // received.
                this.finishedSize += iter.Value.fileSize;
            }
        }

        // Lowering the flag before the callback stops Update from reporting progress.
        this.isDownload = false;
        downloadServerFilesCallback(DownloadServerFilesState.Success);
    }
    #endregion

    /// <summary>
    /// Run only after a successful download: it records the server file list and version as the
    /// sandbox's own, so later checks treat every listed file as current.
    /// </summary>
    public void UpdateComplete()
    {
        var path = Path.Combine(Globals.SandboxHotpatch, FILES_TXT);
        File.WriteAllText(path, this.ServerFileContent);

        path = Path.Combine(Globals.SandboxHotpatch, VERSION_TXT);
        // The version is written as UTF-8 bytes of ServerVersion's text, then CurrentVersion is
        // set directly without firing OnVersionChange.
        File.WriteAllBytes(path, System.Text.UTF8Encoding.UTF8.GetBytes(this.ServerVersion.ToString()));
        this.CurrentVersion.SetVersion(this.ServerVersion.ToString());
    }

    /// <summary>
    /// A file is needed when the local list lacks its path or its entry differs according to
    /// UpdateFileInfo.Equal.
    /// </summary>
    bool IsNeed2Update(UpdateFileInfo updateFileInfo)
    {
        if(!this.localFileDic.ContainsKey(updateFileInfo.filePath))
        {
            Debug.Log(string.Format("local file dic,not contains:{0}", updateFileInfo.filePath));
            return true;
        }

        // version.txt is skipped once it exists locally, because UpdateComplete writes it from
        // ServerVersion.
        if(updateFileInfo.filePath == VERSION_TXT)
        {
            return false;
        }

        if(!this.localFileDic[updateFileInfo.filePath].Equal(updateFileInfo))
        {
            Debug.Log(string.Format("file:{0},local MD5:{1},server MD5:{2}",
                updateFileInfo.filePath,
                this.localFileDic[updateFileInfo.filePath].md5,
                updateFileInfo.md5));
        }

        return !this.localFileDic[updateFileInfo.filePath].Equal(updateFileInfo);
    }

    public UnityWebRequest GetServerFileRequest(string fileName)
    {
        // Builds base/platform/Main/fileName followed by the time since startup as a query, so
        // repeated requests for the same file use different URLs.
        string url = string.Format("{0}/{1}/{2}/{3}?{4}"
            , ServerHttpsUrl, ToolsUtil.GetPlatformName(), this.GetAndroidHotpatchDir(), fileName, Time.realtimeSinceStartup);
        return UnityWebRequest.Get(url);
    }

    public string GetAndroidHotpatchDir()
    {
        return "Main";
    }

    public IEnumerator CopyFilesFromAppToSandboxHotpatch(string streamPath, Action callback = null)
    {
        // Copies the entries listed in streamPath.txt from streamPath into the sandbox hotpatch
        // folder, then invokes the optional callback.
        WWW www = new WWW(Path.Combine(streamPath,STREAMPATH_TXT));
        yield return www;
        var contents = www.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        www.Dispose();

        foreach(var content in contents)
        {
            var item = content.Trim();
            // Lines starting with /assets are skipped; all other lines must contain '|' followed
            // by an integer, or int.Parse throws.
            if(item.StartsWith("/assets"))
            {
                continue;
            }
            var parts = item.Split(new char[] { '|' });
            var fileFlag = int.Parse(parts[1]);
            item = parts[0].Trim();

            // Flag 1 copies a file and flag 0 creates a folder; other flags are ignored. Paths are
            // appended directly, so each item must begin with a separator, and a folder line must
            // come before the files inside it.
            if(fileFlag == 1)
            {
                www = new WWW(streamPath + item);
                yield return www;
                File.WriteAllBytes(Globals.SandboxHotpatch + item, www.bytes);
                www.Dispose();
            }
            else if(fileFlag == 0)
            {
                System.IO.Directory.CreateDirectory(Globals.SandboxHotpatch + item);
            }
        }

        if(null != callback)
        {
            callback();
        }
    }

    public void CheckDiffVersion(Action<bool> callback)
    {
        this.StartCoroutine(this.OnCheckDiffVersion(callback));
    }

    IEnumerator OnCheckDiffVersion(Action<bool> callback)
    {   
        // Answers true when versions differ or cannot be read, and false only when the sandbox and
        // server versions compare as None.
        string path = Path.Combine(Globals.SandboxHotpatchWWW, VERSION_TXT);

        WWW www = new WWW(path);
        yield return www;
        var sandboxVersion = www.text.Trim();
        string sandError = www.error;
        www.Dispose();

        if (!string.IsNullOrEmpty(sandError))
        {
            // A missing sandbox version counts as different, as does a server error below.
            callback.Invoke(true);
            yield break;
        }
        var sandVersionInfo = new VersionInfo(sandboxVersion);

        UnityWebRequest request = this.GetServerFileRequest(VERSION_TXT);
        yield return request.SendWebRequest();
        if (null != request.error)
        {
            request.Dispose();
            callback.Invoke(true);
            yield break;
        }
        var serverVersion = request.downloadHandler.text.Trim();
        request.Dispose();
        var cloudVersionInfo = new VersionInfo(serverVersion);

        if (sandVersionInfo.CompareWith(cloudVersionInfo) == VersionInfo.VersionState.None)
        {
            callback.Invoke(false);
            yield break;
        }
        callback.Invoke(true);
    }
}
