// Stand-in for Unity's UI, scene manager and event system (not Unity's code), with only what the game calls.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// As in Unity, the scene changes at the end of the frame.
		public static void LoadScene (string sceneName)
		{
			Player.pending = sceneName;
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = Player.Scene };
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		/// <summary>
		/// Never null in this stub, unlike Unity, where it is null without an active EventSystem.
		/// </summary>
		public static EventSystem current = new EventSystem ();
		// The host sets it to the button that was clicked.
		public GameObject currentSelectedGameObject;
	}
}
