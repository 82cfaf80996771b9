// Stand-in for the Unity engine (not Unity's code): time, saved settings, platform, sound, logging and the value types the game uses.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, deltaTime, time;
	}

	public static class PlayerPrefs
	{
		public static bool HasKey (string key)
		{
			return Player.Prefs.ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			return HasKey (key) ? Player.Prefs [key] : 0;
		}

		public static void SetInt (string key, int value)
		{
			// The value lives only in Player.Prefs for this run, while Unity saves PlayerPrefs to
			// disk.
			Player.Prefs [key] = value;
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform;

		/// <summary>
		/// Only logs the URL, while Unity opens it.
		/// </summary>
		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL " + url);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color red = new Color { r = 1, a = 1 };
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = b - a;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance (current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1 };

		// Degrees about z, then x, then y, as in Unity.
		public static Quaternion Euler (float x, float y, float z)
		{
			return Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);
		}

		static Quaternion Axis (float x, float y, float z, float degrees)
		{
			float s = (float)Math.Sin (degrees * Math.PI / 360);
			return new Quaternion { x = x * s, y = y * s, z = z * s, w = (float)Math.Cos (degrees * Math.PI / 360) };
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion {
				x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
			};
		}
	}
}
