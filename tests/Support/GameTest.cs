using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FenroLix.Common.Singleton;
using LuaInterface;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh scene for each test, the app's StreamingAssets from the build output
/// and one sandbox folder for the run (Globals reads both paths once per process).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string Sandbox = Path.Combine(Path.GetTempPath(), "fenrolix-tests-" + Process.GetCurrentProcess().Id);

    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        EngineHost.PersistentDataPath = Sandbox;
        Directory.CreateDirectory(Sandbox);
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>Empties the sandbox, as on a first install.</summary>
    protected static void ClearSandbox()
    {
        Directory.Delete(Sandbox, true);
        Directory.CreateDirectory(Sandbox);
    }

    protected static void Frames(int count, float deltaTime = 1f / 30)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.RunFrame(deltaTime);
        }
    }

    /// <summary>A press and release of the mouse at a screen point, then the mouse moves away.</summary>
    protected static void Click(Vector3 at)
    {
        EngineHost.SetMouse(at, true);
        EngineHost.SetMouse(at, false);
        EngineHost.SetMouse(Vector3.zero, false);
        Frames(3);
    }

    /// <summary>A UI node of the given size, centred on its parent.</summary>
    protected static RectTransform UI(string name, Transform parent, Vector2 size)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        RectTransform rt = (RectTransform)go.transform;
        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.sizeDelta = size;
        return rt;
    }

    /// <summary>MainUIRoot of the shipped UI root, built as the Init stage does (with its event system and UI camera).</summary>
    protected static Transform MainUIRoot
    {
        get
        {
            TSingletonMono<uGUI_Init>.Instance.Initialize();
            return TSingletonMono<uGUI_Init>.Instance.MainUIRootChild.transform;
        }
    }

    /// <summary>Runs frames, giving worker threads real time, until done() or the time is up.</summary>
    protected static bool RunUntil(Func<bool> done, float seconds = 10f)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            EngineHost.RunFrame(1f / 30);
            Thread.Sleep(5);
        }
        return true;
    }

    /// <summary>The game's Lua state, started through LuaManager as the Init stage does.</summary>
    protected static LuaState Lua
    {
        get
        {
            LuaManager.Instance.Start();
            return LuaManager.Instance.LuaState;
        }
    }
}
