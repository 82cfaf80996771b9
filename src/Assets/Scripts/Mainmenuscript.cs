/*
 * Handles the main menu buttons. Play shows the loading panel and waits two seconds. It then loads
 * the gameplay scene when no LevelNumber has been saved yet, otherwise the bike selection scene,
 * and asks AdsHandler to load an ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Mainmenuscript : MonoBehaviour
{
	public GameObject Loading;
	void Start ()
	{
		// Keeps the screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Main Menu");
		}
	}


	public void MoreAppsfun ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=JalbeRex");
	}

	public void RateUsfun ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.kidswatersurfingbikeadventure");
		PlayerPrefs.SetInt ("RateDone", 1);
	}

	public void Playfun ()
	{
		Loading.SetActive (true);
		if (!PlayerPrefs.HasKey ("LevelNumber")) {
			StartCoroutine (LoadAds ("GamePlay"));
			}else{
			StartCoroutine( LoadAds ("_CycleSelection"));
		}
	}

	IEnumerator LoadAds(string name)
	{
		yield return new WaitForSeconds (2);
		SceneManager.LoadScene (name);
		AdsHandler.Instance.LoadAd ();
		StopCoroutine (LoadAds (name));
	}
}
