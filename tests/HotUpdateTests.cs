/*
 * Drives the game's startup hot-update check against a LocalServer that serves canned files by
 * path, then checks what ends up in the sandbox hotpatch folder and in VersionManager's current
 * version. Serve strips the platform's Main prefix from each request and records the relative name
 * in the shared `requests` list, which tests compare after the server is closed. RunToLogin points
 * VersionManager at that server and runs frames until the state machine reaches Login. Each test
 * clears the sandbox before it starts, and Dispose clears it again after the base cleanup.
 */
using System.Collections.Generic;
using System.IO;
using FenroLix.Common.Global;
using FenroLix.Common.State;
using FenroLix.Common.Util;
using UnityEngine;
using Xunit;

public class HotUpdateTests : GameTest
{
    /// <summary>
    /// Relative names the server was asked for, in arrival order. Entries are added under a lock
    /// inside the server callback and read by the test afterwards.
    /// </summary>
    readonly List<string> requests = new List<string>();
    /// <summary>
    /// Reads the app's own streaming-assets copy of a file, which is the reference the sandbox must
    /// match after a first install.
    /// </summary>
    static string App(string file) { return File.ReadAllText(Path.Combine(EngineHost.StreamingAssetsPath, file)); }
    /// <summary>
    /// Only builds a path inside the sandbox hotpatch folder; it reads nothing.
    /// </summary>
    static string Patch(string file) { return Path.Combine(Globals.SandboxHotpatch, file); }

    public override void Dispose()
    {
        base.Dispose();
        // Runs after the base cleanup so that no test starts with another test's patches.
        ClearSandbox();
    }

    LocalServer Serve(Dictionary<string, string> files)
    {
        // A path such as "/<platform>/Main/files.txt" becomes "files.txt". Paths outside this
        // prefix are recorded and looked up whole.
        string dir = "/" + ToolsUtil.GetPlatformName() + "/Main/";
        return new LocalServer((path, body) =>
        {
            string text, file = path.StartsWith(dir) ? path.Substring(dir.Length) : path;
            lock (requests) requests.Add(file);
            // Files not in the map get a null reply, which the error test below uses as the server
            // failing that file.
            return files.TryGetValue(file, out text) ? text : null;
        });
    }

    static VersionManager RunToLogin(string serverUrl)
    {
        // Set before Root is created so the startup check talks to this server.
        VersionManager.ServerHttpsUrl = serverUrl;
        Root root = new GameObject("Root").AddComponent<Root>();
        Frames(1);
        // Reaching Login is taken as the end of the update check. The assert fails if RunUntil
        // gives up first.
        Assert.True(RunUntil(() => root.controller.GetCurrentState().StateEnum == GameStateEnum.Login));
        return VersionManager.Instance;
    }

    /// <summary>First install copies the app's lists into the sandbox; a server that is down, at the same version or at a new app's version downloads nothing and keeps 1.0.0.</summary>
    [Theory]
    [InlineData(null)]
    [InlineData("1.0.0")]
    [InlineData("2.0.0")]
    public void NoPatch_GoesOnWithLocalFiles(string serverVersion)
    {
        ClearSandbox();
        VersionManager manager;
        using (LocalServer server = Serve(new Dictionary<string, string> { { "version.txt", serverVersion } }))
        {
            // A null version stands for a server that is down: it is disposed before startup, so
            // no request is ever logged. The using block then disposes it a second time.
            if (serverVersion == null) server.Dispose();
            manager = RunToLogin(server.Url);
        }
        Assert.Equal("1.0.0", manager.CurrentVersion.ToString());
        // A down server sees no requests at all. Otherwise only version.txt is fetched: 1.0.0
        // matches the local version, and 2.0.0 counts as a new app version, so files.txt is never
        // asked for.
        Assert.Equal(serverVersion == null ? new string[0] : new[] { "version.txt" }, requests);
        foreach (string file in new[] { "record.txt", "version.txt", "files.txt" })
        {
            Assert.Equal(App(file), File.ReadAllText(Patch(file)));
        }
        // The absence of an assets folder shows no patch file was downloaded.
        Assert.False(Directory.Exists(Patch("assets")));
    }

    /// <summary>
    /// Fakes a sandbox already at 1.0.0, with the app's record and a three-entry list in
    /// "name|hash|number" lines.
    /// </summary>
    static void InstallVersion100()
    {
        ClearSandbox();
        Directory.CreateDirectory(Globals.SandboxHotpatch);
        File.WriteAllText(Patch("record.txt"), App("record.txt"));
        File.WriteAllText(Patch("version.txt"), "1.0.0");
        File.WriteAllText(Patch("files.txt"), "version.txt|v0|5\ndata/same.txt|m1|4\ndata/changed.txt|m2|4\n");
    }

    /// <summary>A newer mini version downloads the files whose md5 differs or that are new (not version.txt), then writes the server's list and version.</summary>
    [Fact]
    public void HotPatch_DownloadsChangedFilesAndWritesServerVersion()
    {
        InstallVersion100();
        // Compared with the local list, same.txt keeps hash m1 and is skipped even though its
        // number changed from 4 to 9. changed.txt (m2 to m3) and new.txt are fetched.
        // version.txt's hash changed, but it is never downloaded as a patch.
        string list = "version.txt|v1|5\ndata/same.txt|m1|9\ndata/changed.txt|m3|7\ndata/new.txt|m4|5";
        VersionManager manager;
        using (LocalServer server = Serve(new Dictionary<string, string> { { "version.txt", "1.0.1\n" }, { "files.txt", list + "\n" },
            { "data/changed.txt", "patched" }, { "data/new.txt", "added" }, { "data/same.txt", "same" } }))
        {
            manager = RunToLogin(server.Url);
        }
        requests.Sort();
        // Sorting removes arrival order. There is no request for data/same.txt.
        Assert.Equal(new[] { "data/changed.txt", "data/new.txt", "files.txt", "version.txt" }, requests);
        Assert.Equal("patched", File.ReadAllText(Patch("data/changed.txt")));
        Assert.Equal("added", File.ReadAllText(Patch("data/new.txt")));
        // The server sent both files with a trailing newline, but the list and version are stored
        // without it.
        Assert.Equal(list, File.ReadAllText(Patch("files.txt")));
        Assert.Equal("1.0.1", File.ReadAllText(Patch("version.txt")));
        Assert.Equal("1.0.1", manager.CurrentVersion.ToString());
    }

    /// <summary>A file list or patch file the server answers with an HTTP error is not taken: nothing is written and the version stays.</summary>
    [Theory]
    [InlineData("files.txt")]
    [InlineData("data/new.txt")]
    public void HotPatch_HttpErrorKeepsLocalFiles(string missing)
    {
        InstallVersion100();
        // The server's list names only data/new.txt, so removing either files.txt or that file
        // breaks the patch at one step.
        Dictionary<string, string> files = new Dictionary<string, string> { { "version.txt", "1.0.1" }, { "files.txt", "data/new.txt|m4|5" }, { "data/new.txt", "added" } };
        files.Remove(missing);
        VersionManager manager;
        using (LocalServer server = Serve(files))
        {
            manager = RunToLogin(server.Url);
        }
        Assert.False(File.Exists(Patch("data/new.txt")));
        // The list and version stay byte-identical to InstallVersion100's, so a failed patch
        // leaves nothing half-written.
        Assert.Equal("version.txt|v0|5\ndata/same.txt|m1|4\ndata/changed.txt|m2|4\n", File.ReadAllText(Patch("files.txt")));
        Assert.Equal("1.0.0", File.ReadAllText(Patch("version.txt")));
        Assert.Equal("1.0.0", manager.CurrentVersion.ToString());
    }

    /// <summary>A sandbox left by another app record loses its patches and gets the app's files again.</summary>
    [Fact]
    public void NewAppRecord_ReplacesOldPatches()
    {
        // Mimics an older install: record 0.9.0 differs from the app's record, and a patched data
        // file is present.
        ClearSandbox();
        Directory.CreateDirectory(Patch("data"));
        File.WriteAllText(Patch("record.txt"), "0.9.0");
        File.WriteAllText(Patch("version.txt"), "0.9.5");
        File.WriteAllText(Patch("files.txt"), "data/old.txt|m|1");
        File.WriteAllText(Patch("data/old.txt"), "old");
        string url;
        // The server is closed at once, so its URL leads nowhere and only the record comparison
        // can act.
        using (LocalServer down = new LocalServer()) url = down.Url;
        VersionManager manager = RunToLogin(url);
        // The old patch file is deleted outright, and the lists are replaced by the app's copies.
        Assert.False(File.Exists(Patch("data/old.txt")));
        Assert.Equal(App("record.txt"), File.ReadAllText(Patch("record.txt")));
        Assert.Equal(App("files.txt"), File.ReadAllText(Patch("files.txt")));
        Assert.Equal("1.0.0", manager.CurrentVersion.ToString());
    }
}
