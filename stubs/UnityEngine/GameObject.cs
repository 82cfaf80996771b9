// Stand-in for the Unity engine (not Unity's code): objects, components and transforms, with only what the game calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy (original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			GameObject copy = new GameObject (original.name);
			copy.transform.parent = parent;
			copy.SetActive (original.activeSelf);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Skip (1)) {
				copy.components.Add (c.CopyTo (copy));
			}
			foreach (Transform child in original.transform.children) {
				Copy (child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Player.Objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only sets the flag; Unity runs Awake and OnEnable during SetActive(true), while here
			// Awake and Start wait for Player's next Wake.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponent<T> ()
		{
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> ()
		{
			if (activeInHierarchy && GetComponent<T> () != null) {
				return GetComponent<T> ();
			}
			return transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		internal Component CopyTo (GameObject owner)
		{
			// MemberwiseClone copies fields shallowly, so a field that points into the original's
			// hierarchy still points there, while Unity's Instantiate repoints such references to
			// the matching parts of the copy.
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public static void print (object message)
		{
			Debug.Log (message);
		}

		public void Invoke (string methodName, float time)
		{
			Player.Later (this, methodName, time);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Player.Resume (new Player.Routine { owner = this, steps = routine });
		}

		public void StopCoroutine (IEnumerator routine)
		{
			Player.routines.RemoveAll (r => r.steps == routine);
		}
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return up; }
			set {
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform Find (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public void Rotate (float x, float y, float z)
		{
			rotation = rotation * Quaternion.Euler (x, y, z);
		}

		public void LookAt (Vector3 target)
		{
			Vector3 d = target - position;
			double degrees = 180 / System.Math.PI;
			if (Vector3.Distance (target, position) > 0) {
				rotation = Quaternion.Euler ((float)(-System.Math.Atan2 (d.y, System.Math.Sqrt (d.x * d.x + d.z * d.z)) * degrees), (float)(System.Math.Atan2 (d.x, d.z) * degrees), 0);
			}
		}
	}
}
