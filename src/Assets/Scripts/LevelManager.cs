/*
 * Runs the level selection screen: buttons up to the UnlockedLevels index are made interactable,
 * and picking one stores its index as LevelNumber before loading the gameplay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	int unlockedLevels;

	public Button[] buttons;
	public GameObject Loading,RightPanel,LeftPanel,RightButton,LeftButton;

	void Start () {
		unlockedLevels = PlayerPrefs.GetInt ("UnlockedLevels");

		// Inclusive bound, so with UnlockedLevels 0 or no saved key the first button is still
		// enabled; e.g. 2 enables buttons 0 to 2.
		for (int i = 0; i <= unlockedLevels; i++) {
			buttons [i].interactable = true;
		}

		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Level Selection");
		}
	}

	public void LevelSelect(int index)
	{
		PlayerPrefs.SetInt ("LevelNumber", index);
		SceneManager.LoadScene ("GamePlay");
		Loading.SetActive (true);
		Time.timeScale = 1;

	}
		
	public void ChangePanel ()
	{
		RightPanel.SetActive (!RightPanel.activeInHierarchy);
		LeftPanel.SetActive (!LeftPanel.activeInHierarchy);
		RightButton.SetActive (!RightButton.activeInHierarchy);
		LeftButton.SetActive (!LeftButton.activeInHierarchy);

	}
		
	public void BackFun()
	{
		SceneManager.LoadScene ("_CycleSelection");
	Loading.SetActive (true);
	}
}
