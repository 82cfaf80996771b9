/*
 * Drives the game's scenes headlessly and asserts on what they leave behind: each test loads a
 * scene through Player.Load, feeds it lines such as a button name or "wait" with seconds, then
 * reads object visibility, text labels, stored prefs and the captured console output. The
 * constructor resets the static state that Player.Load does not touch, because prefs, time scale,
 * volume, platform and console output are statics that would otherwise carry over from one test to
 * the next. Prefs do persist across the several Play calls inside one test, which later steps of a
 * test rely on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, through the scenes that example/ builds, clicked as the example does.
public class GameTests
{
	const string StorePage = "OpenURL https://play.google.com/store/apps/details?id=com.example.kidswatersurfingbikeadventure";
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one.
	/// </summary>
	public GameTests ()
	{
		Program.Register ();
		// Player.Load clears objects and routines but not prefs, so this is the only place they
		// are wiped.
		Player.Prefs.Clear ();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		// Android is the default platform here; the analytics and keyboard tests depend on it and
		// switch it themselves.
		Application.platform = RuntimePlatform.Android;
		Console.SetOut (output);
	}

	static void Play (string scene, params string[] lines)
	{
		Player.Load (scene);
		Type (lines);
	}

	static void Type (params string[] lines)
	{
		foreach (string line in lines) {
			// Each line is handed to Program.Type in order, so a click and the waits after it act
			// on the same loaded scene.
			Program.Type (line);
		}
	}

	static GameObject Find (string name)
	{
		// Searches only Player.Objects, so prefabs removed by Player.Prefab are never found, while
		// their copies (named with "(Clone)") are; First throws if nothing matches and returns the
		// earliest object on a duplicate name.
		return Player.Objects.First (o => o.name == name);
	}

	static bool Shown (string name)
	{
		// activeInHierarchy, so an object under a hidden parent counts as not shown.
		return Find (name).activeInHierarchy;
	}

	static string Label (string name)
	{
		return Find (name).GetComponent<Text> ().text;
	}

	static int Pref (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	[Fact]
	public void SplashGoesToTheMainMenuAfterThreeSeconds ()
	{
		// The two waits, 2.9 s and then 0.2 s, put the three-second switch between them.
		Play ("Splash", "wait 2.9");
		Assert.Equal ("Splash", Player.Scene);
		Type ("wait 0.2");
		Assert.Equal ("Main_Menu", Player.Scene);
	}

	[Fact]
	public void PlayStartsTheFirstLevelThenTheCycleShop ()
	{
		PlayerPrefs.SetInt ("HelpDone", 1);
		// With LevelNumber never stored, Play leads to GamePlay after a loading screen still up at
		// 1.9 s and gone by 2.1 s.
		Play ("Main_Menu", "Playfun", "wait 1.9");
		Assert.True (Shown ("Loading"));
		Type ("wait 0.2");
		Assert.Equal ("GamePlay", Player.Scene);
		Assert.Contains ("Ad loaded", output.ToString ());
		PlayerPrefs.SetInt ("LevelNumber", 0);
		// A stored 0 leads to the cycle shop instead, so it is the presence of the key, not its
		// value, that decides.
		Play ("Main_Menu", "Playfun", "wait 2.1");
		Assert.Equal ("_CycleSelection", Player.Scene);
	}

	[Fact]
	public void MoreAppsAndRateUsOpenTheStorePages ()
	{
		Play ("Main_Menu", "MoreAppsfun");
		Assert.Contains ("OpenURL https://play.google.com/store/apps/developer?id=JalbeRex", output.ToString ());
		Assert.False (PlayerPrefs.HasKey ("RateDone"));
		Type ("RateUsfun");
		Assert.Contains (StorePage, output.ToString ());
		Assert.Equal (1, Pref ("RateDone"));
	}

	[Fact]
	public void CycleShopShowsEachCycleWithItsPrice ()
	{
		Play ("_CycleSelection");
		Assert.Equal ("Coines :100", Label ("Coines"));
		Assert.Equal (300, Pref ("CarPrice2"));
		// Cycle 0 is owned from the start; its label is "Owned", unlike the ": Owned" shown after
		// a purchase.
		Assert.Equal ("Owned", Label ("Price"));
		Assert.False (Shown ("LeftButton") || Shown ("BuyButton"));
		Type ("Rightfunction");
		Assert.True (Shown ("Cycle1") && Shown ("LeftButton") && Shown ("BuyButton"));
		Assert.False (Shown ("Cycle0"));
		Assert.Equal ("150", Label ("Price"));
		Type ("Rightfunction");
		Assert.True (Shown ("RightButton"));
		// Three Right clicks reach the last cycle, where the right button hides; Left then returns
		// to Cycle2 at 300.
		Type ("Rightfunction");
		Assert.False (Shown ("RightButton"));
		Type ("Leftfunction");
		Assert.True (Shown ("Cycle2") && Shown ("RightButton"));
		Assert.Equal ("300", Label ("Price"));
	}

	[Fact]
	public void BuyingACycleNeedsTheCoins ()
	{
		// Cycle 1 costs 150 against 100 coins, so the balance panel shows and neither pref
		// changes.
		Play ("_CycleSelection", "Rightfunction", "BuyFuntion");
		Assert.True (Shown ("balancePanel"));
		Assert.Equal (100, Pref ("TotalCoines"));
		Assert.Equal (150, Pref ("CarPrice1"));
		Type ("OKfunction");
		Assert.False (Shown ("balancePanel"));
		PlayerPrefs.SetInt ("TotalCoines", 150);
		Type ("BuyFuntion");
		// Buying stores the price as 0, which marks the cycle owned: 150 − 150 leaves 0 coins.
		Assert.Equal (0, Pref ("CarPrice1"));
		Assert.Equal ("Coines :0", Label ("Coines"));
		Assert.Equal (": Owned", Label ("Price"));
		Assert.False (Shown ("BuyButton") || Shown ("balancePanel"));
	}

	[Fact]
	public void EarnCoinsShowsARewardedAd ()
	{
		Play ("_CycleSelection", "EarnCoins");
		// The starting 100 coins plus 50 from the rewarded ad give 150.
		Assert.Equal ("Coines :150", Label ("Coines"));
		Assert.Contains ("Ad shown: rewardedVideo", output.ToString ());
	}

	[Fact]
	public void SelectingACycleLeadsToTheLevelsOrFreeMode ()
	{
		Play ("_CycleSelection", "Rightfunction", "Selectfunction");
		Assert.True (Shown ("FreeModePanel"));
		Assert.Equal (1, Pref ("CycleNumber"));
		Type ("backfunc");
		Assert.False (Shown ("FreeModePanel"));
		Type ("levelselectionfunc");
		Assert.Equal ("Level_Selection", Player.Scene);
		Play ("_CycleSelection", "freeModfunc");
		Assert.Equal ("_FreeMode", Player.Scene);
		Play ("_CycleSelection", "Backfunction");
		Assert.Equal ("Main_Menu", Player.Scene);
	}

	[Fact]
	public void LevelSelectionOpensTheUnlockedLevels ()
	{
		PlayerPrefs.SetInt ("UnlockedLevels", 2);
		Play ("Level_Selection", "ChangePanel");
		// Level objects are numbered from 1 and LevelNumber from 0: with UnlockedLevels 2, buttons
		// up to Level3 are interactable and Level4 is not.
		Assert.True (Find ("Level3").GetComponent<Button> ().interactable);
		Assert.False (Find ("Level4").GetComponent<Button> ().interactable);
		Assert.True (Shown ("RightPanel") && Shown ("LeftButton"));
		Assert.False (Shown ("LeftPanel") || Shown ("RightButton"));
		Type ("LevelSelect 2");
		Assert.Equal (2, Pref ("LevelNumber"));
		Assert.True (Shown ("Level3"));
		Play ("Level_Selection", "BackFun");
		Assert.Equal ("_CycleSelection", Player.Scene);
	}

	[Fact]
	public void ALevelStartsWithItsCheckpointsCycleAndTime ()
	{
		PlayerPrefs.SetInt ("LevelNumber", 3);
		PlayerPrefs.SetInt ("CycleNumber", 2);
		Play ("GamePlay");
		Assert.True (Shown ("Level4"));
		Assert.False (Shown ("Level1") || Shown ("HelpPanel"));
		Transform cycle = Find ("Cycle2(Clone)").transform;
		Assert.Equal (Find ("Start4").transform.position, cycle.position);
		Assert.Same (cycle, camSwitcher.Instance.cameraTarget);
		Assert.Equal (90, GameManager.Instance.Timer);
		// On Android the keyboard controls are off; on the desktop run below they are on.
		Assert.False (Find ("gamescenario").GetComponent<keyboardControls> ().enabled);
		// Clearing prefs removes HelpDone, so the second load shows the help panel with time
		// nearly stopped until GO.
		Player.Prefs.Clear ();
		Application.platform = RuntimePlatform.OSXPlayer;
		Play ("GamePlay");
		Assert.True (Find ("gamescenario").GetComponent<keyboardControls> ().enabled);
		Assert.True (Shown ("HelpPanel"));
		Assert.Equal (0.0001f, Time.timeScale);
		Type ("GO");
		Assert.False (Shown ("HelpPanel"));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, Pref ("HelpDone"));
	}

	[Fact]
	public void TheCountdownGivesExtraTimeOnceThenFails ()
	{
		// HelpDone is unset, so GO first dismisses the help panel to let the countdown run.
		Play ("GamePlay", "GO", "wait 49");
		Assert.Equal ("0:11", Label ("timertxt"));
		Assert.NotEqual (Color.red, Find ("timertxt").GetComponent<Text> ().color);
		Type ("wait 2");
		// Seconds are not zero-padded, and the label turns red once fewer than ten remain.
		Assert.Equal ("0:9", Label ("timertxt"));
		Assert.Equal (Color.red, Find ("timertxt").GetComponent<Text> ().color);
		Type ("wait 9");
		Assert.True (Shown ("ExtraTimePanel"));
		Assert.Equal (0.001f, Time.timeScale);
		Assert.Equal (0, AudioListener.volume);
		// The extra time keeps the level alive through 29 s but not through 30.1 s.
		Type ("ExtraTimeYes", "wait 29");
		Assert.False (Shown ("ExtraTimePanel") || Shown ("LevelfailedPanel"));
		Assert.Equal (1, Time.timeScale * AudioListener.volume);
		Type ("wait 1.1");
		Assert.True (Shown ("LevelfailedPanel"));
		// HelpDone was stored by GO above, so no help panel stands in the way here.
		Play ("GamePlay", "ExtraTimeNo");
		Assert.True (Shown ("LevelfailedPanel"));
	}

	[Fact]
	public void PauseStopsTimeUntilResume ()
	{
		PlayerPrefs.SetInt ("HelpDone", 1);
		Play ("GamePlay", "Pausefunction");
		Assert.True (Shown ("PausePanel") && Shown ("houseads"));
		Assert.Equal (0.001f, Time.timeScale);
		Type ("Resume");
		Assert.False (Shown ("PausePanel") || Shown ("houseads"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void SoundOnOffMutesAndUnmutes ()
	{
		Play ("GamePlay", "SoundOnOff");
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("Sound Off", Label ("Label"));
		Type ("SoundOnOff");
		Assert.Equal (1, AudioListener.volume);
		Assert.Equal ("Sound On", Label ("Label"));
	}

	[Fact]
	public void SkipGoesToTheNextLevelOrBackToPlay ()
	{
		PlayerPrefs.SetInt ("HelpDone", 1);
		Play ("GamePlay", "Skipfunction", "SkipNo");
		Assert.False (Shown ("SkipLevelPanel"));
		Assert.Equal (1, Time.timeScale);
		Type ("SkipYes");
		Assert.Equal (1, Pref ("LevelNumber"));
		// Skipping from level 0 unlocks level 1; repeating it below leaves 1, so the count is set,
		// not added to.
		Assert.Equal (1, Pref ("UnlockedLevels"));
		Assert.True (Shown ("Level2"));
		PlayerPrefs.SetInt ("LevelNumber", 0);
		Play ("GamePlay", "Skipfunction", "SkipYes");
		Assert.Equal (1, Pref ("UnlockedLevels"));
	}

	[Fact]
	public void LevelCompleteRewardsUnlocksAndMovesOn ()
	{
		PlayerPrefs.SetInt ("LevelNumber", 1);
		PlayerPrefs.SetInt ("UnlockedLevels", 1);
		Play ("GamePlay", "LevelCompletefunction", "wait 4.9");
		Assert.Equal (1, Pref ("LevelNumber"));
		Assert.Equal (100, Pref ("TotalCoines"));
		// After 4.9 s the reward is in and the next level unlocked, but LevelNumber has not yet
		// moved; by 7.2 s Level3 is showing.
		Assert.Equal (2, Pref ("UnlockedLevels"));
		Assert.True (Shown ("LevelcompletePanel") && Shown ("Nextbtn"));
		Assert.Equal ("You earn 100 Coins", Label ("Detail"));
		Type ("wait 2.3");
		Assert.True (Shown ("Level3"));
		PlayerPrefs.SetInt ("LevelNumber", 19);
		Play ("GamePlay", "LevelCompletefunction");
		// Index 19 is the last level: no Next button, and the unlocked count is not raised.
		Assert.Equal (2, Pref ("UnlockedLevels"));
		Assert.False (Shown ("Nextbtn"));
		PlayerPrefs.SetInt ("UnlockedLevels", 19);
		Play ("GamePlay", "LevelCompletefunction");
		Assert.Equal (19, Pref ("UnlockedLevels"));
		PlayerPrefs.SetInt ("LevelNumber", 3);
		// With RateDone unset, level index 3 interrupts completion with the rating dialogs at time
		// scale 0.001.
		Play ("GamePlay", "LevelCompletefunction", "RateUS1OK");
		Assert.True (Shown ("RateUS2"));
		Assert.False (Shown ("LevelcompletePanel"));
		Assert.Equal (0.001f, Time.timeScale);
		Type ("RateUS2NO");
		Assert.True (Shown ("RateUS3"));
		Type ("RateUS3OK");
		Assert.Contains (StorePage, output.ToString ());
		Assert.True (Shown ("LevelcompletePanel"));
		Assert.Equal (1, Pref ("RateDone"));
		// RateDone is now 1, so the same completion goes straight to the level complete panel.
		Play ("GamePlay", "LevelCompletefunction");
		Assert.True (Shown ("LevelcompletePanel"));
	}

	[Fact]
	public void DoubleCoinsGivesAHundredMore ()
	{
		PlayerPrefs.SetInt ("LevelNumber", 1);
		Play ("GamePlay", "LevelCompletefunction", "DoubleCoins");
		Assert.Equal (200, Pref ("TotalCoines"));
		// The doubled label spells "Earn" with a capital, unlike the single reward's "earn".
		Assert.Equal ("You Earn 200 Coins", Label ("Detail"));
		Assert.False (Shown ("DoubleCoins"));
	}

	[Fact]
	public void AFailedLevelRestartsOrGoesToTheMenu ()
	{
		PlayerPrefs.SetInt ("LevelNumber", 2);
		Play ("GamePlay", "GO", "LevelFaildfunction");
		Assert.True (Shown ("LevelfailedPanel"));
		// The restart takes about two seconds: the failed panel is still up at 1.9 s and gone at
		// 2.1 s.
		Type ("Restart", "wait 1.9");
		Assert.True (Shown ("LevelfailedPanel"));
		Type ("wait 0.2");
		Assert.False (Shown ("LevelfailedPanel"));
		Assert.True (Shown ("Level3"));
		Type ("MainMenu", "wait 2.1");
		Assert.Equal ("Main_Menu", Player.Scene);
	}

	[Fact]
	public void FreeModeSpawnsTheChosenCycle ()
	{
		PlayerPrefs.SetInt ("CycleNumber", 2);
		Play ("_FreeMode");
		Transform cycle = Find ("Cycle2(Clone)").transform;
		Assert.Equal (new Vector3 (5, 0, 5), cycle.position);
		Assert.Same (cycle, camSwitcher.Instance.cameraTarget);
	}

	[Fact]
	public void RidersGoRoundTheirPathAndTyresSpin ()
	{
		PlayerPrefs.SetInt ("HelpDone", 1);
		Play ("_FreeMode", "wait 1");
		Transform rider = Find ("Rider").transform;
		Transform tyre = Find ("Tyre").transform;
		// The asserts trace the rider along x first, then z, then back along a line where x and z
		// stay within 1 of each other.
		Assert.InRange (rider.position.x, 9, 10);
		Quaternion turned = tyre.rotation;
		Type ("wait 2");
		Assert.InRange (rider.position.x, 19, 20);
		Assert.InRange (rider.position.z, 10, 12);
		Assert.NotEqual (turned, tyre.rotation);
		Type ("wait 2.5");
		Assert.InRange (rider.position.x, 1, 19);
		Assert.InRange (rider.position.x - rider.position.z, -1, 1);
	}

	[Fact]
	public void PurchasesAreGrantedOnlyWhenTheStoreApproves ()
	{
		Play ("_CycleSelection");
		Play ("Main_Menu", "BuyMyProduct1", "BuyMyProduct2", "RestorePurchases");
		Assert.Contains ("OnPurchaseFailed: FAIL. Product: 'unlockall_pack'", output.ToString ());
		Assert.Contains ("RestorePurchases FAIL. Not supported on this platform", output.ToString ());
		Assert.False (PlayerPrefs.HasKey ("isAdsoff") || PlayerPrefs.HasKey ("UnlockedLevels"));
		UnityPurchasing.approvePurchases = true;
		try {
			Type ("BuyMyProduct1");
			Assert.Equal (1, Pref ("isAdsoff") * Pref ("Purchasing"));
			PlayerPrefs.SetInt ("isAdsoff", 0);
			Type ("BuyMyProduct2");
		} finally {
			// approvePurchases is static, so it is switched back even when an assert throws,
			// keeping later tests on refusals.
			UnityPurchasing.approvePurchases = false;
		}
		Assert.Equal (19, Pref ("UnlockedLevels"));
		Play ("_CycleSelection", "Rightfunction", "Rightfunction", "Rightfunction", "EarnCoins");
		Assert.Equal ("Owned", Label ("Price"));
		// The output was never cleared in this test, so this shows no ad was shown at any point
		// after both packs.
		Assert.DoesNotContain ("Ad shown", output.ToString ());
	}

	[Fact]
	public void AnalyticsLogScreensOnAndroidOnly ()
	{
		Play ("GamePlay");
		Assert.Contains ("Analytics screen: Level : 1 Starts", output.ToString ());
		// Clearing the captured output lets the second check see only what the iPhone load prints.
		output.GetStringBuilder ().Clear ();
		Application.platform = RuntimePlatform.IPhonePlayer;
		Play ("GamePlay");
		Assert.DoesNotContain ("Analytics", output.ToString ());
	}
}
