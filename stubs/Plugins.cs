// Stand-ins for the game's third-party plug-ins and services: analytics, ads, billing, lightning visuals, touch pad.
using System;
using UnityEngine;

// Stand-in for the Google Analytics plug-in: each hit is logged as one line and sent nowhere.
public class Analytics
{
	public static AnalyticsTracker gua = new AnalyticsTracker();
}

public class AnalyticsTracker
{
	public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
	{ Debug.Log("Analytics event: " + eventCategory + " / " + eventAction); }
	public void sendAppScreenHit(string screenName) { Debug.Log("Analytics screen: " + screenName); }
}

// Stand-in for the ads config plug-in: a placeholder game id.
public class vg_interstitial
{
	public static string unityAdsid = "ads-test-id";
}

// Stand-in for the Unity Ads SDK: no network; a shown ad answers at once.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId, bool testMode = false)
		{ isInitialized = true; Debug.Log("Advertisement initialized: " + gameId); }
		// Answers Finished once initialized, Failed before Initialize.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement shown: " + (placementId ?? "default"));
			showOptions?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
		}
		// Stand-in only: uninitialized again, so each test starts fresh.
		public static void Reset() { isInitialized = false; }
	}
}

// Stand-in for the billing plug-in's store; every purchase answers not paid; only a test's own call
// to AnswerNextPurchasePaid makes the next one answer paid.
public static class Unibiller
{
	public static event Action<string> onPurchaseCompleteEvent;
	public static event Action<string> onPurchaseFailedEvent;
	static bool nextPaid;
	public static bool Initialised { get; private set; }

	public static void Initialise() { Initialised = true; Debug.Log("Unibiller initialised"); }

	public static void initiatePurchase(string productId)
	{
		Debug.Log("Unibiller purchase: " + productId);
		bool paid = Initialised && nextPaid;
		nextPaid = false;
		if (paid) onPurchaseCompleteEvent?.Invoke(productId);
		else onPurchaseFailedEvent?.Invoke(productId);
	}

	// Stand-in only: for a test's own call.
	public static void AnswerNextPurchasePaid() { nextPaid = true; }

	// Stand-in only: uninitialised, unpaid, no listeners.
	public static void Reset()
	{
		Initialised = false; nextPaid = false;
		onPurchaseCompleteEvent = null; onPurchaseFailedEvent = null;
	}
}

// Stand-in for the Thunder and Lightning asset's bolt renderer: counts and logs the bolts.
namespace DigitalRuby.ThunderAndLightning
{
	public class LightningBoltPrefabScriptBase : MonoBehaviour
	{
		public int BoltsCalled;
		public virtual void CallLightning() { BoltsCalled++; Debug.Log("Lightning bolt: " + name); }
	}
}

// Stand-in for the touch-pad control from Unity Standard Assets.
namespace UnityStandardAssets.CrossPlatformInput
{
	public class TouchPad : MonoBehaviour { }
}

// Stand-in for the Audience Network ads SDK, which the game only imports.
namespace AudienceNetwork { internal static class AdSettings { } }
namespace AudienceNetwork.Utility { internal static class AdUtility { } }
