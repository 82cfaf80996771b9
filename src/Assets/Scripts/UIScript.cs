/*
 * Drives the in-level panels and the end-of-level flow, exposing itself through a static Instance
 * for GameManager. Panels pause play by setting Time.timeScale to a tiny value rather than 0, and
 * closing them restores it to 1. The first time-out offers extra time and the second fails the
 * level. Completing a level awards coins, may unlock the next one, optionally walks through the
 * rate prompts, then shows the complete panel and advances after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIScript : MonoBehaviour {
	public GameObject PausePanel, LevelcompletePanel, LevelfailedPanel,SkipLevelPanel,HelpPanel;
	public GameObject Nextbtn,Loading;
	public GameObject houseads;
	public GameObject RateUS1, RateUS2, RateUS3;
	public GameObject ExtraTimePanel;

	public static UIScript Instance;
	/// <summary>
	/// Allows only one extra-time offer per scene load.
	/// </summary>
	bool extratimecheck = false;
	GameObject SoundBtn;
	// Use this for initialization
	void Awake() {
		Instance = this;
		// The help panel appears only on the first level, until GO saves HelpDone.
		if (!PlayerPrefs.HasKey ("HelpDone") && PlayerPrefs.GetInt ("LevelNumber") == 0) {
			HelpPanel.SetActive (true);
			Time.timeScale = 0.0001f;
		}
	}

	public void Skipfunction()
	{
		SkipLevelPanel.SetActive (true);
		Time.timeScale = 0.001f;
	}

	public void Pausefunction()
	{
		PausePanel.SetActive (true);
		ToggleHouseAds ();
		Time.timeScale = 0.001f;
	}

	public void ExtraTimeFunction()
	{
		if (!extratimecheck) {
			ExtraTimePanel.SetActive (true);
			extratimecheck = true;
		} else {
			LevelFaildfunction ();
		}
	}

	public void ExtraTimeYes()
	{
		ExtraTimePanel.SetActive (false);
		GameManager.Instance.Timer += 30;
		GameManager.Instance.Gameover = true;
		if (PlayerPrefs.GetInt ("isAdsoff") == 0) {
			UnityAdsHelper.ShowAd ("rewardedVideo");
		}
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}

	public void ExtraTimeNo()
	{
		ExtraTimePanel.SetActive (false);
		LevelFaildfunction ();
	}

	public void LevelCompletefunction()
	{
		PlayerPrefs.SetInt ("TotalCoines", PlayerPrefs.GetInt ("TotalCoines") + 100);

		// Unlocks the next level only when the finished one is the highest unlocked and the cap of
		// 19 is not reached; e.g. finishing level 4 with UnlockedLevels 4 raises it to 5, while
		// replaying level 2 changes nothing.
		if (PlayerPrefs.GetInt ("LevelNumber") == PlayerPrefs.GetInt ("UnlockedLevels") && PlayerPrefs.GetInt ("UnlockedLevels") < 19) {
			PlayerPrefs.SetInt ("UnlockedLevels", PlayerPrefs.GetInt ("UnlockedLevels") + 1);
		}
		
		Time.timeScale = 0.001f;

		RateusStuff ();

	}

	public void RateusStuff()
	{
		// The rate prompt is offered after levels 0, 3, 6 and 9 until RateDone is saved; otherwise
		// the complete panel shows straight away.
		if (PlayerPrefs.GetInt ("LevelNumber") == 0 || PlayerPrefs.GetInt ("LevelNumber") == 3 || PlayerPrefs.GetInt ("LevelNumber") == 6 || PlayerPrefs.GetInt ("LevelNumber") == 9) {
			if (!PlayerPrefs.HasKey ("RateDone")) {
				RateUS1.SetActive (true);	
			} else {
				LevelCompleteStuff ();
			}
		} else {
			LevelCompleteStuff ();
		}
	}

	/// <summary>
	/// RateUS1 leads to RateUS2 on yes and RateUS3 on no; every path ends in LevelCompleteStuff,
	/// and the yes choices of RateUS2 and RateUS3 save RateDone.
	/// </summary>
	public void RateUS1OK()
	{
		RateUS1.SetActive (false);
		RateUS2.SetActive (true);	
	}
	public void RateUS1NO()
	{
		RateUS1.SetActive (false);
		RateUS3.SetActive (true);	
	}
	public void RateUS2OK()
	{
		RateUS2.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.kidswatersurfingbikeadventure");
		PlayerPrefs.SetInt ("RateDone", 1);
		LevelCompleteStuff ();
	}
	public void RateUS2NO()
	{
		RateUS2.SetActive (false);
		RateUS3.SetActive (true);	
	}
	public void RateUS3OK()
	{
		RateUS3.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.kidswatersurfingbikeadventure");
		PlayerPrefs.SetInt ("RateDone", 1);
		LevelCompleteStuff ();
	}
	public void RateUS3NO()
	{
		RateUS3.SetActive (false);
		LevelCompleteStuff ();
	}

	public void DoubleCoins()
	{
		if (PlayerPrefs.GetInt ("isAdsoff") == 0) {
			UnityAdsHelper.ShowAd ("rewardedVideo");
		}
		PlayerPrefs.SetInt ("TotalCoines", PlayerPrefs.GetInt ("TotalCoines") + 100);
		// These 100 coins plus the 100 from LevelCompletefunction make the 200 shown.
		LevelcompletePanel.transform.GetChild (0).Find ("Detail").GetComponent<Text> ().text = "You Earn 200 Coins";
		// Hides the clicked button, so the bonus is claimed once per panel.
		EventSystem.current.currentSelectedGameObject.SetActive (false);
	}

	void LevelCompleteStuff()
	{
		if (PlayerPrefs.GetInt ("LevelNumber") == 19) {
			Nextbtn.SetActive (false);
		}

		LevelcompletePanel.SetActive (true);
		ToggleHouseAds ();
		// Time scale returns to 1 here so the Invoke of Next runs after five real seconds, since
		// Invoke delays follow scaled time.
		Time.timeScale = 1;
		this.Invoke ("Next", 5);
		LevelcompletePanel.transform.GetChild (0).Find ("Detail").GetComponent<Text> ().text = "You earn 100 Coins";
		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Level : " + (PlayerPrefs.GetInt ("LevelNumber")+1) + " Completed");
		}
	}

	public void LevelFaildfunction()
	{
		LevelfailedPanel.SetActive (true);	
		ToggleHouseAds ();
		Time.timeScale = 0.001f;
		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Level " + (PlayerPrefs.GetInt ("LevelNumber")+1) + " Failed" );
		}
	}

	public void Resume()
	{
		PausePanel.SetActive (false);
		ToggleHouseAds ();
		Time.timeScale = 1;
	}

	public void SoundOnOff()
	{
		// The first clicked sound button is cached and relabelled on every later call.
		if (SoundBtn == null)
			SoundBtn = EventSystem.current.currentSelectedGameObject;
		
		if (AudioListener.volume > 0) {
			AudioListener.volume = 0;
			SoundBtn.GetComponentInChildren<Text> ().text = "Sound Off";
		} else {
			AudioListener.volume = 1;
			SoundBtn.GetComponentInChildren<Text> ().text = "Sound On";
		}
	}

	public void Restart()
	{
		Time.timeScale = 1;
		ToggleHouseAds ();
		Loading.SetActive (true);
		StartCoroutine ( LoadAds ());
	}

	public void Next()
	{	
		if (PlayerPrefs.GetInt ("LevelNumber") < 19)
			PlayerPrefs.SetInt ("LevelNumber", PlayerPrefs.GetInt ("LevelNumber") + 1);
		Restart ();
	}

	public void MainMenu()
	{
		Time.timeScale = 1;
		ToggleHouseAds ();
		Loading.SetActive (true);
		StartCoroutine (LoadAdsMenu ());
	}

	public void SkipYes()
	{
		if (PlayerPrefs.GetInt ("isAdsoff") == 0) {
			UnityAdsHelper.ShowAd ("rewardedVideo");
		}

		if (PlayerPrefs.GetInt ("LevelNumber") < 19) {
			PlayerPrefs.SetInt ("LevelNumber", PlayerPrefs.GetInt ("LevelNumber") + 1);
			// Skipping past the highest unlocked level unlocks the new one; e.g. skipping level 5
			// with UnlockedLevels 5 raises it to 6.
			if (PlayerPrefs.GetInt ("LevelNumber") > PlayerPrefs.GetInt ("UnlockedLevels"))
				PlayerPrefs.SetInt ("UnlockedLevels", PlayerPrefs.GetInt ("UnlockedLevels")+1);
		}
		Time.timeScale = 1;
		Loading.SetActive (true);
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);		
	}

	public void SkipNo()
	{
		SkipLevelPanel.SetActive (false);
		Time.timeScale = 1;
	}

	IEnumerator LoadAdsMenu()
	{
		yield return new WaitForSeconds (2);
		SceneManager.LoadScene("Main_Menu");
		if (PlayerPrefs.GetInt ("isAdsoff") == 0) {
			AdsHandler.Instance.LoadAd ();
		}
		StopCoroutine(LoadAdsMenu());
	}
	IEnumerator LoadAds()
	{
		yield return new WaitForSeconds (2);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		if (PlayerPrefs.GetInt ("isAdsoff") == 0) {
			AdsHandler.Instance.LoadAd ();
		}
		StopCoroutine (LoadAds());
	}

	void ToggleHouseAds()
	{
		// Flips rather than sets, so whether houseads is shown depends on how many calls came
		// before in this scene.
		houseads.SetActive (!houseads.activeInHierarchy);
	}

	public void GO()
	{
		HelpPanel.SetActive (false);
		Time.timeScale = 1;
		PlayerPrefs.SetInt ("HelpDone", 1);
	}
}
