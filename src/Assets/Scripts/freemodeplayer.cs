/*
 * Spawns the bike saved as CycleNumber at PlayerPosition with normal time scale, then in Start
 * points the camera switcher at it and, on Android, logs the free mode screen.
 */
using UnityEngine;

public class freemodeplayer : MonoBehaviour {


	 int CycleNumber;
	GameObject _player;
	public GameObject[] CyclePrefabs;
	public Transform PlayerPosition;

	void Awake()
	{
		
		CycleNumber = PlayerPrefs.GetInt ("CycleNumber");

		_player = Instantiate (CyclePrefabs [CycleNumber], PlayerPosition.position, PlayerPosition.rotation);
		Time.timeScale = 1;
	}

	// Use this for initialization
	void Start () {
		camSwitcher.Instance.cameraTarget = _player.transform;
		if (Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsV4.instance.LogScreen ("Free Mode");
		}
	}
}
