// Stand-ins for the ad services (Unity Ads and the house ads loader) and the Google Analytics plug-in:
// no ads are shown and nothing is sent; each call prints one line.
using UnityEngine;

public static class UnityAdsHelper
{
	public static void ShowAd (string zone)
	{
		Debug.Log ("Ad shown: " + zone);
	}
}

public class AdsHandler
{
	public static AdsHandler Instance = new AdsHandler ();

	public void LoadAd ()
	{
		Debug.Log ("Ad loaded");
	}
}

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4 ();

	public void LogScreen (string title)
	{
		Debug.Log ("Analytics screen: " + title);
	}
}
