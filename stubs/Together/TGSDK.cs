// Stand-in for the Together TGSDK ad service: preloads on the next frame, shows no real ad.
// Test-only switch: set TGSDK.AwardNextAd = true before ShowAd and that one ad closes with award true
// (the switch then resets); otherwise a shown ad closes without award.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        public static bool AwardNextAd;

        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> AwardVideoLoadedCallback;
        public static Action<string> InterstitialVideoLoadedCallback;
        public static Action<string> InterstitialLoadedCallback;
        public static Action<string, string> AdShowSuccessCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;
        public static Action<string, string> AdClickCallback;

        static string appID;
        static bool ready;
        static TGSDKRunner runner;

        public static void Initialize(string applicationID)
        {
            appID = applicationID;
        }

        public static void SetSDKConfig(string key, string value)
        {
        }

        // The answer arrives on the next frame: ready after Initialize, failed before it.
        public static void PreloadAd()
        {
            Later(() =>
            {
                if (string.IsNullOrEmpty(appID))
                {
                    ready = false;
                    Raise(PreloadAdFailedCallback, "TGSDK not initialized");
                    return;
                }
                ready = true;
                Raise(PreloadAdSuccessCallback, appID);
                Raise(AwardVideoLoadedCallback, appID);
                Raise(InterstitialVideoLoadedCallback, appID);
                Raise(InterstitialLoadedCallback, appID);
            });
        }

        public static bool CouldShowAd(string sceneID)
        {
            return ready && !string.IsNullOrEmpty(sceneID);
        }

        // The ad "shows" on the next frame and closes on the one after; it is used up.
        public static void ShowAd(string sceneID)
        {
            if (!CouldShowAd(sceneID))
            {
                Later(() =>
                {
                    if (AdShowFailedCallback != null)
                        AdShowFailedCallback(sceneID, string.Empty, "no ad ready");
                });
                return;
            }
            ready = false;
            bool award = AwardNextAd;
            AwardNextAd = false;
            Later(() =>
            {
                if (AdShowSuccessCallback != null)
                    AdShowSuccessCallback(sceneID, string.Empty);
                Later(() =>
                {
                    if (AdCloseCallback != null)
                        AdCloseCallback(sceneID, string.Empty, award);
                });
            });
        }

        static void Raise(Action<string> cb, string msg)
        {
            if (cb != null)
                cb(msg);
        }

        static void Later(Action a)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("TGSDK");
                runner = go.AddComponent<TGSDKRunner>();
            }
            runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, a));
        }
    }

    // Runs the SDK's queued answers on the main thread, each on the frame after it was queued.
    public class TGSDKRunner : MonoBehaviour
    {
        internal readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

        void Update()
        {
            List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key < Time.frameCount);
            queue.RemoveAll(e => e.Key < Time.frameCount);
            foreach (KeyValuePair<int, Action> e in due)
                e.Value();
        }
    }
}
