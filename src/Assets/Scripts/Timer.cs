using UnityEngine;

public class Timer : MonoBehaviour {

	public float LevelTimer;
	// Use this for initialization
	void Start () {

		// Copies this level's Inspector time limit into GameManager.Instance.Timer when the scene
		// starts.
		GameManager.Instance.Timer = LevelTimer;

}
	
}
