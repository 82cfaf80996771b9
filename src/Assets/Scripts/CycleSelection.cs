/*
 * Runs the bike selection screen, where one child of this object is shown at a time and the left
 * and right buttons step between them. The coin balance and each entry's price live in
 * PlayerPrefs. Start seeds both on first run, then calls Leftfunction to show child 0. A price of
 * 0 marks an entry as owned, and buying subtracts the price from TotalCoines and sets it to 0. The
 * chosen index is saved as CycleNumber for the gameplay scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CycleSelection : MonoBehaviour
{
	public GameObject LeftButton, RightButton, BackButton, SelectButton, FreeModePanel, BuyButton, balancePanel, Loading;
	public Text Coines;
	public int[] carPrice;

	public Text Price;

	/// <summary>
	/// Starts at 1 so the Leftfunction call in Start moves it to 0; the range 0 to 3 is kept only
	/// by hiding the left and right buttons at the ends.
	/// </summary>
	int cycleindex = 1;
	// Use this for initialization
	void Start ()
	{

		if (!PlayerPrefs.HasKey ("TotalCoines")) {
			PlayerPrefs.SetInt ("TotalCoines", 100);
		}

		if (!PlayerPrefs.HasKey ("CarPrice1")) {
			for (int i = 0; i < carPrice.Length; i++) {
				PlayerPrefs.SetInt ("CarPrice" + i, carPrice [i]);
			}
		}

		Coines.text = "Coines :" + PlayerPrefs.GetInt ("TotalCoines").ToString ();

		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (false);
		}
		Leftfunction ();

		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Cycle Selection");
		}
			
	}

	public void Rightfunction ()
	{	
		LeftButton.SetActive (true);
		transform.GetChild (cycleindex).gameObject.SetActive (false);
		cycleindex++;
		transform.GetChild (cycleindex).gameObject.SetActive (true);

		CarPrice ();

		if (cycleindex == 3) {
			RightButton.SetActive (false);
		
		}
	}

	public void Leftfunction ()
	{
		RightButton.SetActive (true);
		transform.GetChild (cycleindex).gameObject.SetActive (false);
		cycleindex--;
		transform.GetChild (cycleindex).gameObject.SetActive (true);

		CarPrice ();


		if (cycleindex == 0) {
			LeftButton.SetActive (false);
		}
	}

	public void Backfunction ()
	{
		SceneManager.LoadScene ("Main_Menu");
	}

	public void Selectfunction ()
	{	
			FreeModePanel.SetActive (true);
			PlayerPrefs.SetInt ("CycleNumber", cycleindex);

	}


	void CarPrice ()
	{
		
		Price.text = PlayerPrefs.GetInt ("CarPrice" + cycleindex).ToString ();

		if (PlayerPrefs.GetInt ("CarPrice" + cycleindex) != 0) {
			BuyButton.SetActive (true);
		} else {
			Price.text = "Owned";

			BuyButton.SetActive (false);
		}

	}

	public void BuyFuntion ()
	{

		// The purchase goes through only when the balance covers the price; e.g. a price of 300
		// with 100 coins opens balancePanel instead.
		if ((PlayerPrefs.GetInt ("CarPrice" + cycleindex)) <= (PlayerPrefs.GetInt ("TotalCoines"))) {
			PlayerPrefs.SetInt ("TotalCoines", PlayerPrefs.GetInt ("TotalCoines") - PlayerPrefs.GetInt ("CarPrice" + cycleindex));
			PlayerPrefs.SetInt ("CarPrice" + cycleindex, 0);
			Coines.text = "Coines :" + PlayerPrefs.GetInt ("TotalCoines").ToString ();
			BuyButton.SetActive (false);
			Price.text = ": Owned";
		} else {
			balancePanel.SetActive (true);
		}

	}
		
	public void OKfunction ()
	{
		balancePanel.SetActive (false);
	}

	public void levelselectionfunc ()
	{	
		
		SceneManager.LoadScene ("Level_Selection");
		PlayerPrefs.SetInt ("CycleNumber", cycleindex);
		FreeModePanel.SetActive (false);
		
			
	}
	public void backfunc ()
	{
		FreeModePanel.SetActive (false);
	}
	public void freeModfunc ()
	{			
		Loading.SetActive (true);
		SceneManager.LoadScene ("_FreeMode");
		
	}

	public void EarnCoins ()
	{

		if (PlayerPrefs.GetInt ("isAdsoff") == 0) {
			UnityAdsHelper.ShowAd ("rewardedVideo");
		}
		// The 50 coins are added whether or not the ad is shown.
		PlayerPrefs.SetInt ("TotalCoines", PlayerPrefs.GetInt ("TotalCoines") + 50);
		Coines.text = "Coines :" + PlayerPrefs.GetInt ("TotalCoines").ToString ();
			

	}
}
