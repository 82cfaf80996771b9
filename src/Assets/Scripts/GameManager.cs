/*
 * Sets up a level and runs its countdown. Awake reads LevelNumber and CycleNumber from
 * PlayerPrefs, enables that level's checkpoint child and spawns the chosen bike prefab at that
 * level's start child. Update counts Timer down, shows it as minutes:seconds and hands the
 * time-out to UIScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public Transform PlayerPositions;
	public Transform CheckPoints;

	int LevelNumber,CycleNumber;

	public GameObject gamescenario;
	[HideInInspector]
	public GameObject _player;
	public GameObject[] CyclePrefabs;

	public Text timertxt;
	public float Timer;
	/// <summary>
	/// Acts as a one-shot guard: cleared when time runs out so the time-out branch runs once, and
	/// set back to true by UIScript.ExtraTimeYes.
	/// </summary>
	public bool Gameover = true;

	void Awake()
	{	
		Time.timeScale = 1;
		Instance = this;
		LevelNumber = PlayerPrefs.GetInt ("LevelNumber");
		CycleNumber = PlayerPrefs.GetInt ("CycleNumber");
		CheckPoints.GetChild (LevelNumber).gameObject.SetActive (true);
		_player = Instantiate (CyclePrefabs [CycleNumber], PlayerPositions.GetChild (LevelNumber).position, PlayerPositions.GetChild (LevelNumber).rotation);

		print (LevelNumber);
	}

	// Use this for initialization
	void Start () {
		
		if (Application.platform == RuntimePlatform.Android) {
			gamescenario.GetComponent<keyboardControls> ().enabled = false;		
		}
		camSwitcher.Instance.cameraTarget = _player.transform;

		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Level : " + (LevelNumber+1) + " Starts");
		}

		AudioListener.volume = 1;
	}

	void Update()
	{
		Timer -= Time.deltaTime;

		string minutes = ((int)Timer / 60).ToString();
		// E.g. a Timer of 75.4 shows as 1:15; seconds are rounded and not zero-padded.
		string seconds = (Timer % 60).ToString("f0");
		if (Timer <= 0&&Gameover) {
			timertxt.text = "0:0";
			Timer = 0;
			if(!UIScript.Instance.LevelcompletePanel.activeInHierarchy)
			UIScript.Instance.ExtraTimeFunction ();
			if (Application.platform == RuntimePlatform.Android) {
				GoogleAnalyticsV4.instance.LogScreen ("Level : " + (LevelNumber+1) + " Times Up");
			}	
				Time.timeScale = 0.001f;
			AudioListener.volume = 0;
			Gameover = false;
		} else {
			if (Timer < 10) {
				timertxt.color = Color.red;
			}
			timertxt.text = minutes + ":" + seconds;
		}
	}
}
