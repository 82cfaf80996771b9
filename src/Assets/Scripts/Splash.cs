/*
 * Shows the splash scene for three seconds, then loads the main menu and, on Android, logs the
 * splash screen view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.Invoke ("MainMenu", 3.0f);
	}
	
	void MainMenu () {
		SceneManager.LoadScene ("Main_Menu");

		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Splash Screen");
		}
	}
}
