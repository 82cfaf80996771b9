/*
 * Moves this object through the children of _Points in order at 10 units per second, facing the
 * current one each frame and wrapping from the last back to the first.
 */
using UnityEngine;

public class Bikers : MonoBehaviour {

	public Transform _Points;
	int index;

	// Update is called once per frame
	void Update () {

		transform.position = Vector3.MoveTowards(transform.position, _Points.GetChild(index).position, 10 * Time.deltaTime);
		if (Vector3.Distance(transform.position, _Points.GetChild(index).position) <= 1f) {
			if(index < _Points.childCount - 1)
				index++;
			else
				index = 0;
		}
		transform.LookAt(_Points.GetChild(index).position);
	}
}
