// Stand-in for the AdMob ad service: nothing is shown; each request is printed and recorded.
using System.Collections.Generic;
using UnityEngine;

public static class ManageAdMob
{
	public static readonly List<string> requests = new List<string>();

	public static void ShowAds()
	{
		Record("banner shown");
	}

	public static void HideAds()
	{
		Record("banner hidden");
	}

	public static void ShowInterstitial()
	{
		Record("interstitial shown");
	}

	static void Record(string request)
	{
		requests.Add(request);
		Debug.Log("Ads: " + request);
	}
}
