// Stand-in for the ad network's SDK, which can't be had here: it shows no ad, logs each banner,
// interstitial and rewarded video it is asked for, and reports a video finished at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdNetwork
{
	// A rewarded video is ready unless a test's own call sets this to false.
	public static bool videoReady = true;
	public static readonly List<string> shown = new List<string> ();

	public static void ShowBanner () => Show ("banner");

	public static void ShowInterstitial () => Show ("interstitial");

	public static bool IsRewardedVideoReady () => videoReady;

	public static void ShowRewardedVideo (Action finished)
	{
		if (videoReady) {
			Show ("video");
			finished ();
		}
	}

	static void Show (string ad)
	{
		shown.Add (ad);
		Debug.Log ("Ads: " + ad);
	}
}
