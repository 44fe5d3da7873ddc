// Plain stand-in for the Unity engine (UnityEngine): animator, sprites, audio, camera, social platform hook.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	// Keeps its parameters; clips are not played (the host sends their events).
	public class Animator : Behaviour
	{
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>
		/// A parameter that was never set reads as false or 0 here, and the setters add any name,
		/// where Unity warns about a parameter its controller does not define.
		/// </summary>
		T get<T>(string n) => parameters.TryGetValue(n, out var v) && v is T t ? t : default;
		public bool GetBool(string name) => get<bool>(name);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public float GetFloat(string name) => get<float>(name);
		public void SetFloat(string name, float value) => parameters[name] = value;
		public int GetInteger(string name) => get<int>(name);
		public void SetInteger(string name, int value) => parameters[name] = value;
		public IEnumerable<KeyValuePair<string, object>> Parameters => parameters;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public float pixelsPerUnit = 100;
		public Sprite(string name, Rect rect, float pixelsPerUnit) { this.name = name; this.rect = rect; this.pixelsPerUnit = pixelsPerUnit; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public bool flipX;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool loop;
		/// <summary>
		/// isPlaying stays true after Play until Stop, even for a non-looping clip, while Unity's
		/// turns false once the clip has ended.
		/// </summary>
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }
		public void Play() { isPlaying = true; lastPlayed = clip; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1) => lastPlayed = c;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// Takes the first Camera found, with no check of the MainCamera tag that Unity's
		/// Camera.main goes by.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
		float ppu => Screen.height / (2 * orthographicSize);
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / ppu, c.y + (p.y - Screen.height / 2f) / ppu, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) * ppu + Screen.width / 2f, (p.y - c.y) * ppu + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Screen
	{
		public static int width = 960, height = 540;
	}

	public static class Social
	{
		// Set by the platform's Activate(); before that no report reaches anything.
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (Active == null) callback(false); else Active.ReportProgress(id, progress, callback);
		}
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
