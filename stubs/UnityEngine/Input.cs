// Plain stand-in for the Unity engine (UnityEngine): input that the host sets between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition;

		// Host side: a key (KeyCode name), an Input button ("Jump") or a mouse button ("mouse0").
		public static void Set(string name, bool pressed)
		{
			if (pressed && held.Add(name)) down.Add(name);
			if (!pressed && held.Remove(name)) up.Add(name);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetTouch(Vector2 position, bool pressed)
		{
			touchList.Clear();
			// fingerId stays 0, and a touch never gets the Moved phase Unity reports.
			touchList.Add(new Touch { position = position, phase = pressed ? TouchPhase.Began : TouchPhase.Ended });
			if (!pressed) endedTouch = true;
		}
		static bool endedTouch;

		// Down and up last one frame.
		internal static void endFrame()
		{
			down.Clear();
			up.Clear();
			if (endedTouch) { touchList.Clear(); endedTouch = false; }
			for (int i = 0; i < touchList.Count; i++) { var t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; }
		}

		/// <summary>
		/// Axes return exactly the value set, without Unity's smoothing of keyboard axes, and an
		/// unknown axis or button gives 0 or false where Unity throws.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => down.Contains(name);
		public static bool GetButtonUp(string name) => up.Contains(name);
		public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
		public static bool GetMouseButton(int b) => held.Contains("mouse" + b);
		public static bool GetMouseButtonDown(int b) => down.Contains("mouse" + b);
		public static bool GetMouseButtonUp(int b) => up.Contains("mouse" + b);
		public static int touchCount => touchList.Count;
		public static Touch[] touches => touchList.ToArray();

		public static void Reset()
		{
			axes.Clear(); held.Clear(); down.Clear(); up.Clear(); touchList.Clear();
		}
	}
}
