/*
 * Loads assets through the ResourceManager singleton: the shipped UI root prefab, text and Lua
 * files written into asset-bundle folders, and bundle and asset names derived from resource paths.
 * Put writes a file inside a bundle laid out as a directory under a given root, such as app
 * streaming assets or the sandbox hotpatch folder. It creates any missing folders and returns the
 * bundle directory.
 */
using System.IO;
using System.Text;
using FenroLix.Common.Global;
using FenroLix.Common.Singleton;
using FenroLix.Resource;
using UnityEngine;
using Xunit;

public class ResourceTests : GameTest
{
    static ResourceManager Res { get { return TSingletonMono<ResourceManager>.Instance; } }

    static string Put(string root, string bundle, string file, string text)
    {
        string dir = Path.Combine(root, bundle);
        // The leading '/' is trimmed because Path.Combine treats a rooted second part as the whole
        // path and drops the bundle directory.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file.TrimStart('/'))));
        File.WriteAllText(Path.Combine(dir, file.TrimStart('/')), text);
        return dir;
    }

    /// <summary>Job 11: the shipped UI root prefab loads (a fresh copy per call); a hot-patch bundle wins over the app's; Lua require reads the sandbox bundle.</summary>
    [Fact]
    public void LoadsShippedPrefabPatchedTextAndLuaModule()
    {
        GameObject a = Res.LoadGameObject("Prefab/UI/UIRoot/UGUI_MainRoot");
        GameObject b = Res.LoadGameObject("Prefab/UI/UIRoot/UGUI_MainRoot");
        // Each call returns a new instance of the prefab.
        Assert.NotSame(a, b);
        Assert.NotNull(a.transform.Find("MainUIRoot/BtmLayer/UIBackMask"));
        Assert.NotNull(a.transform.Find("UICamera").GetComponent<Camera>());

        string rel = "assets/assetbundleres/t3/hot.unity3d";
        string app = Put(Globals.AppStreamingAssets, rel, "note.txt", "app");
        string patch = Put(Globals.SandboxHotpatch, rel, "note.txt", "patch");
        Put(Globals.SandboxHotpatch, "lua/lua_t3_mod.unity3d", "greet.lua.bytes", "return 'hi ' .. ...");
        try
        {
            // When both copies exist, the sandbox bundle is chosen.
            Assert.Equal(patch, AssetBundleLoader.Instance.GetBundlePath(rel));
            // "T3/Hot/note" maps to bundle t3/hot.unity3d, with the folders lowercased, and asset
            // note.
            Assert.Equal("patch", Res.LoadTextAsset("T3/Hot/note").text);
            Lua.DoString("t3_greet = require('t3.mod.greet')");
            // require passes the module name as the chunk's argument, giving "hi t3.mod.greet".
            // The dotted name maps to bundle lua_t3_mod and asset greet.lua.bytes.
            Assert.Equal("hi t3.mod.greet", Lua["t3_greet"]);
        }
        finally
        {
            // Removes the t3 folder created under app streaming assets, and the sandbox bundle
            // directory.
            Directory.Delete(Path.GetDirectoryName(app), true);
            Directory.Delete(patch, true);
        }
    }

    /// <summary>The bundle and asset names derived for the path forms ResourceManager's comments document (Lua ones checked by loading).</summary>
    [Theory]
    [InlineData("UI/Icons/a", "assets/assetbundleres/ui/icons.unity3d", "assets/assetbundleres/UI/Icons/a.png")]
    [InlineData("UI/Icons\\A", "assets/assetbundleres/ui/icons.unity3d", "assets/assetbundleres/UI/Icons\\A.png")]
    [InlineData("t3/Main/login", "lua/lua_t3_main.unity3d", "login.lua.bytes")]
    [InlineData("T3/main/other.lua", "lua/lua_t3_main.unity3d", "other.lua.bytes")]
    [InlineData("t3bare", "lua/lua.unity3d", "t3bare.lua.bytes")]
    [InlineData("/t3root", "lua/lua.unity3d", "t3root.lua.bytes")]
    public void DerivesBundleAndAssetNames(string path, string bundle, string asset)
    {
        // Outside Lua, the folder part becomes a lowercased bundle name. The asset name keeps the
        // path's case and separators and adds the extension.
        if (!bundle.StartsWith("lua/"))
        {
            Assert.Equal(bundle, Res.GetAssetBundleName(path));
            Assert.Equal(asset, Res.GetAssetName(path, ".png"));
            return;
        }
        // Lua names are checked by writing the file where the expected bundle and asset say, then
        // loading it by path. A path with no folder, or with only a leading slash, goes to
        // lua/lua.unity3d, and a ".lua" suffix is not doubled.
        Put(Globals.SandboxHotpatch, bundle, asset, "-- " + path);
        Assert.Equal("-- " + path, Encoding.UTF8.GetString(Res.LoadLuaTextAsset(path)));
    }

    /// <summary>Missing assets, bundles and malformed sprite paths give null without throwing, also from the cache.</summary>
    [Fact]
    public void MissingAssetsGiveNull()
    {
        for (int i = 0; i < 2; i++)
        {
            // The second pass repeats the lookup after the first one, and it must still return
            // null.
            Assert.Null(Res.LoadGameObject("Prefab/UI/UIRoot/NoSuchWindow"));
        }
        Assert.Null(Res.LoadGameObject("No/Such/Window"));
        Assert.Null(Res.LoadTextAsset("No/Such/text"));
        Assert.Null(Res.LoadTexture("No/Such/tex"));
        Assert.Null(Res.LoadAudioClip("no/such/click.wav"));
        Assert.Null(Res.LoadLuaTextAsset("no/such/file"));
        // A sprite path with no folder is malformed and gives null.
        Assert.Null(Res.LoadSprite("nosprite"));
        Assert.Null(Res.LoadSprite("No/Such/icon"));
    }
}
