using UnityEngine;

public class Rotatetyre : MonoBehaviour {

	public float speed = 200;

	// Use this for initialization
	void Start () {
		// Start overrides any Inspector value, so the X-axis spin is always 300 degrees per
		// second.
		speed = 300;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (speed * Time.deltaTime, 0, 0);		
	}
}
