using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does Unity's part: sets the data folders, creates the scene object Root and runs frames at 30
/// per second for the seconds given (default 10) or until the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
        string baseDir = AppContext.BaseDirectory;
        EngineHost.StreamingAssetsPath = Path.Combine(baseDir, "StreamingAssets");
        EngineHost.PersistentDataPath = Path.Combine(baseDir, "PersistentData");
        Directory.CreateDirectory(EngineHost.PersistentDataPath);

        GameObject root = new GameObject("Root");
        root.AddComponent<Root>();

        const float frameTime = 1f / 30;
        int frames = (int)(seconds * 30);
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.RunFrame(frameTime);
            Thread.Sleep(33);
        }
    }
}
