/*
 * Wraps the static TGSDK ad calls in a MonoBehaviour singleton and forwards ad events to Lua.
 * Initialize passes the application ID to the SDK, installs this object's handlers as the SDK
 * callbacks, and then requests the first preload, so the handlers are in place before the preload
 * can report back. Show success, show failure and close are passed on to the YomobAdsManager
 * functions through LuaManager, and only the close passes data, the award flag. The preload result
 * is kept in m_Preload, and a failed preload starts another one.
 */
using Together;
using UnityEngine;
using FenroLix.Common;
using FenroLix.Common.Singleton;

namespace FenroLix.Common.Ads
{
	public class YomobManager : TSingletonMono<YomobManager>
	{
		private static readonly string ADS_NAME = "oneway";

		/// <summary>
		/// Stays false until the SDK reports a preload result. OnPreloadAdSuccess sets it true,
		/// OnPreloadAdFailed sets it false, and IsPreload reads it.
		/// </summary>
		private bool m_Preload;

		public void Initialize(string applicationID)
		{
			TGSDK.Initialize(applicationID);
			this.OnAdsCallbackInitialize();
			this.PreloadAd();
		}

		private void OnAdsDebugInitialize()
		{
			TGSDK.SetSDKConfig("debugForceADSDK", ADS_NAME);
		}

		private void OnAdsCallbackInitialize()
		{
			TGSDK.PreloadAdSuccessCallback = this.OnPreloadAdSuccess;
			TGSDK.PreloadAdFailedCallback = this.OnPreloadAdFailed;
			TGSDK.AwardVideoLoadedCallback = this.OnAwardVideoLoadedCallback;
			TGSDK.InterstitialVideoLoadedCallback = this.OnInterstitialVideoLoadedCallback;
			TGSDK.InterstitialLoadedCallback = this.OnInterstitialLoadedCallback;
			TGSDK.AdShowSuccessCallback = this.OnAdShowSuccess;
			TGSDK.AdShowFailedCallback = this.OnAdShowFailed;
			TGSDK.AdCloseCallback = this.OnAdClose;
			TGSDK.AdClickCallback = this.OnAdClick;
		}

		public void OnAdShowSuccess(string scene, string msg)
		{
			Debug.Log("OnAdShowSuccess :" + msg);
			TSingleton<LuaManager>.Instance.Call("YomobAdsManager.OnAdShowSuccess");
		}

		public void OnAdShowFailed(string scene, string msg, string err)
		{
			Debug.Log("OnAdShowFailed :" + msg);
			TSingleton<LuaManager>.Instance.Call("YomobAdsManager.OnAdShowFailed");
		}

		public void OnAdClose(string scene, string msg, bool award)
		{
			Debug.Log(string.Format("OnAdClose scene:{0},msg:{1},award:{2}", scene, msg, award));
			// The award flag is the only value handed to Lua; scene and msg are only logged.
			TSingleton<LuaManager>.Instance.Call<bool>("YomobAdsManager.OnAdClose", award);
		}

		public void OnAdClick(string scene, string msg)
		{
			Debug.Log("OnAdClick :" + msg);
		}

		public void OnPreloadAdSuccess(string msg)
		{
			this.m_Preload = true;
			Debug.Log("PreloadAdSuccessCallback : " + msg);
		}

		public void OnPreloadAdFailed(string error)
		{
			this.m_Preload = false;
			// Each failure the SDK reports starts another preload at once, before the error is
			// logged.
			this.PreloadAd();
			Debug.Log("PreloadAdFailedCallback : " + error);
		}

		public void OnAwardVideoLoadedCallback(string msg)
		{
			Debug.Log("AwardVideoLoadedCallback : " + msg);
		}

		public void OnInterstitialVideoLoadedCallback(string msg)
		{
			Debug.Log("InterstitialVideoLoadedCallback : " + msg);
		}

		public void OnInterstitialLoadedCallback(string msg)
		{
			Debug.Log("InterstitialLoadedCallback : " + msg);
		}

		public void PreloadAd()
		{
			TGSDK.PreloadAd();
		}

		public void ShowAd(string sceneID)
		{
			// Checks readiness first, so a call for a scene that cannot show an ad does nothing
			// and tells the caller nothing.
			if (TGSDK.CouldShowAd(sceneID))
			{
				TGSDK.ShowAd(sceneID);
			}
		}

		public bool CouldShowAd(string sceneID)
		{
			return TGSDK.CouldShowAd(sceneID);
		}

		public bool IsPreload()
		{
			return this.m_Preload;
		}
	}
}
