// Stand-in for the Unity player (not Unity's code): the scene's objects, the frame loop at 1/30 s, Invoke and coroutines.
// The host registers a builder for each scene and calls Load, Frame and Run; scripts reach it through the engine's own members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const float Step = 1f / 30;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly SortedDictionary<string, int> Prefs = new SortedDictionary<string, int> ();
		public static string Scene { get; private set; }
		internal static string pending;
		internal static int frame;
		internal static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Routine> invokes = new List<Routine> ();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string method;
			public float at;
			public int after;
		}

		// A prefab: kept out of the scene, so that it never runs and only its copies do.
		public static GameObject Prefab (GameObject original)
		{
			Objects.Remove (original);
			foreach (Transform child in original.transform.children) {
				Prefab (child.gameObject);
			}
			return original;
		}

		public static void Load (string name)
		{
			pending = null;
			Objects.Clear ();
			routines.Clear ();
			invokes.Clear ();
			Scene = name;
			Call (Scenes [name]);
			Wake ();
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / Step); i++) {
				Frame ();
			}
		}

		// One frame; input, such as a click, is handled in it before the scripts' Update.
		public static void Frame (Action input = null)
		{
			Wake ();
			if (input != null) {
				Call (input);
			}
			frame++;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Scripts ().Where (m => m.started && m.enabled && m.gameObject.activeInHierarchy)) {
				Call (m, "Update");
			}
			foreach (Routine r in invokes.Where (r => r.at <= Time.time).ToList ()) {
				invokes.Remove (r);
				Call (r.owner, r.method);
			}
			foreach (Routine r in routines.Where (r => r.after < frame && r.at <= Time.time).ToList ()) {
				routines.Remove (r);
				Resume (r);
			}
			if (pending != null) {
				Load (pending);
			}
		}

		static List<MonoBehaviour> Scripts ()
		{
			return Objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
		}

		// Awake for each script of an active object, then Start, until objects switched on by them have had theirs too.
		static void Wake ()
		{
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour m in Scripts ().Where (m => !m.awake && m.gameObject.activeInHierarchy)) {
					m.awake = again = true;
					Call (m, "Awake");
				}
				foreach (MonoBehaviour m in Scripts ().Where (m => !m.started && m.enabled && m.gameObject.activeInHierarchy)) {
					m.started = again = true;
					Call (m, "Start");
				}
			}
		}

		internal static void Later (MonoBehaviour owner, string method, float time)
		{
			invokes.Add (new Routine { owner = owner, method = method, at = Time.time + time });
		}

		internal static void Resume (Routine r)
		{
			if (Call (() => r.steps.MoveNext ())) {
				r.after = frame;
				r.at = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
				routines.Add (r);
			}
		}

		static void Call (MonoBehaviour m, string method)
		{
			MethodInfo info = m.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (info != null) {
				Call (() => info.Invoke (m, null));
			}
		}

		// As in Unity, an exception in a script is printed and the loop goes on.
		static bool Call (Func<bool> callback)
		{
			try {
				return callback ();
			} catch (Exception e) {
				Debug.Log ((e.InnerException ?? e).GetType ().Name + ": " + (e.InnerException ?? e).Message);
				return false;
			}
		}

		static void Call (Action callback)
		{
			Call (() => {
				callback ();
				return false;
			});
		}
	}
}
