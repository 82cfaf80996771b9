// Stand-ins for the bike-physics asset: its chase camera and its desktop riding input.
using UnityEngine;

public class camSwitcher : MonoBehaviour
{
	public static camSwitcher Instance;
	public Transform cameraTarget;

	void Awake ()
	{
		Instance = this;
	}
}

public class keyboardControls : MonoBehaviour
{
}
