// Stand-in for the MoPub Android ads plug-in (MoPubAndroid, MoPubAndroidManager, MoPubAdPlacement).
// No ad network: each call prints itself.
// Requesting an interstitial loads nothing, so onInterstitialLoadedEvent is never raised.
using System;
using UnityEngine;

public enum MoPubAdPlacement
{
	BottomCenter
}

public class MoPubAndroid
{
	static string bannerAdUnitId;

	public static void createBanner (string adUnitId, MoPubAdPlacement position)
	{
		Debug.Log ("MoPub createBanner " + adUnitId + " " + position);
		bannerAdUnitId = adUnitId;
	}

	public static void hideBanner (bool shouldHide)
	{
		Debug.Log ("MoPub hideBanner " + shouldHide + (bannerAdUnitId == null ? " (no banner created)" : string.Empty));
	}

	public static void requestInterstitalAd (string adUnitId)
	{
		Debug.Log ("MoPub requestInterstitalAd " + adUnitId + " (no ad network: nothing loads)");
	}

	public static void showInterstitalAd ()
	{
		Debug.Log ("MoPub showInterstitalAd (no interstitial loaded)");
	}
}

public class MoPubAndroidManager
{
#pragma warning disable 0067 // never raised: no ad network to load an interstitial
	public static event Action onInterstitialLoadedEvent;
#pragma warning restore 0067
}
