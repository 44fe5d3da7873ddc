// The start: plays Unity's part for the game's scripts. It builds the scenes, feeds input typed on standard input,
// runs frames and shows objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	static bool ready;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	// Registers the scenes and prefabs, then opens the main menu.
	public static void Start(string scene = "mainMenu")
	{
		if (!ready)
		{
			Engine.sceneBuilder = Scenes.build;
			Engine.Building(Prefabs.register);
			ready = true;
		}
		Time.timeScale = 1;
		Input.Reset();
		Engine.Load(scene);
	}

	// Runs one typed command.
	public static void Run(string line)
	{
		int hash = line.IndexOf('#');
		var w = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		float f(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		string rest(int i) => string.Join(" ", w.Skip(i));
		try
		{
			switch (w[0])
			{
				case "load": Engine.Load(w[1]); break;
				case "frames": frames(int.Parse(w[1])); break;
				case "click": click(rest(1)); break;
				case "send": find(w[1]).SendMessage(w[2], w.Length > 3 ? rest(3) : null); break;
				case "set": set(find(w[1]), w[2], rest(3)); break;
				case "key": Input.Set(w[1], w[2] == "down"); break;
				case "axis": Input.SetAxis(w[1], f(2)); break;
				case "mouse":
					Input.mousePosition = new Vector3(f(1), f(2), 0);
					if (w[3] != "move") Input.Set("mouse0", w[3] == "down");
					break;
				case "touch": Input.SetTouch(new Vector2(f(1), f(2)), w[3] == "down"); break;
				case "show": Console.WriteLine(show(find(rest(1)))); break;
				case "ad": Advertisement.showResult = Enum.Parse<ShowResult>(w[1], true); break;
				case "signin": // signed out, so that the next sign-in has this outcome
					GooglePlayGames.PlayGamesPlatform.signInFails = w[1] == "fail";
					GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
					break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("cannot run: " + line.Trim() + " (" + (e.InnerException ?? e).Message + ")");
		}
	}

	public static GameObject find(string path)
	{
		var go = path.Contains('[') ? nth(path) : utils.Utils.GameObjectFindByName(path);
		if (go == null) Console.WriteLine("no object " + path);
		return go;
	}

	// A path from a root whose parts may end in [N]: the Nth object of that name under its parent (1-based).
	static GameObject nth(string path)
	{
		IEnumerable<Transform> under = SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform);
		Transform t = null;
		foreach (var part in path.Split('/'))
		{
			var m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
			string name = m.Success ? m.Groups[1].Value : part;
			t = under.Where(c => c.name == name).Skip(m.Success ? int.Parse(m.Groups[2].Value) - 1 : 0).FirstOrDefault();
			if (t == null) return null;
			under = t.Cast<Transform>();
		}
		return t.gameObject;
	}

	// As the Inspector in Play mode: a public field of one of the object's components, set to a number, true/false, an enum value or a text.
	static void set(GameObject go, string field, string value)
	{
		foreach (var c in go.GetComponents<Component>())
		{
			var fi = c.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
			if (fi == null) continue;
			var t = fi.FieldType;
			fi.SetValue(c, t.IsEnum ? Enum.Parse(t, value) : t == typeof(string) ? value : Convert.ChangeType(value, t, CultureInfo.InvariantCulture));
			return;
		}
		Console.WriteLine("no field " + field);
	}

	static void click(string path)
	{
		var b = find(path).GetComponent<Button>();
		if (b.isActiveAndEnabled && b.interactable) b.onClick.Invoke();
		else Console.WriteLine(path + " is not clickable");
	}

	// The clips' events: an Animator bool that stays on for a while ends its clip with this message.
	static readonly (string param, string message)[] clips =
	{
		("isAttack", "onAttackEndAnimation"), ("isShoot", "onShootEndAnimation"), ("isDead", "onDeadEndAnimation"),
		("isDeff", "onDeffEndAnimation"), ("next", "onEndAnim"), ("play", "OnAnimationEnd"),
	};
	const int clipFrames = 10;
	static readonly Dictionary<(Animator, string), int> playing = new Dictionary<(Animator, string), int>();

	public static void frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
			foreach (var a in UnityEngine.Object.FindObjectsOfType<Animator>())
				foreach (var (param, message) in clips)
				{
					if (!a.GetBool(param)) { playing.Remove((a, param)); continue; }
					playing.TryGetValue((a, param), out int t);
					playing[(a, param)] = ++t;
					if (t != clipFrames) continue;
					a.gameObject.SendMessage(message);
					// a clip whose event reset its bool plays again when the bool is set again
					if (!a.GetBool(param)) playing.Remove((a, param));
				}
			foreach (var key in playing.Keys.Where(k => !k.Item1).ToList()) playing.Remove(key);
		}
	}

	// Name, active state, position, then each component's public state.
	public static string show(GameObject go)
	{
		var s = $"{go.name} active={go.activeInHierarchy} position={go.transform.position}";
		foreach (var c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			var parts = new List<string>();
			foreach (var fi in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (!typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(fi.FieldType)) parts.Add(fi.Name + "=" + value(fi.GetValue(c)));
			foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				if ((m.Name.StartsWith("get") || m.Name.StartsWith("is") || m.Name.StartsWith("Is")) && m.GetParameters().Length == 0
					&& (m.ReturnType.IsPrimitive || m.ReturnType == typeof(string)) && !m.IsSpecialName)
					parts.Add(m.Name + "()=" + value(m.Invoke(c, null)));
			if (c is Slider sl) parts.Add("value=" + value(sl.value));
			if (c is AudioSource au) parts.Add("isPlaying=" + au.isPlaying + " lastPlayed=" + value(au.lastPlayed));
			if (c is Animator an) parts.AddRange(an.Parameters.Select(p => p.Key + "=" + value(p.Value)));
			s += "\n  " + c.GetType().Name + ": " + string.Join(" ", parts);
		}
		return s;
	}

	static string value(object v) => v switch
	{
		null => "null",
		UnityEngine.Object o => o ? o.name : "null",
		LayerMask m => m.value.ToString(),
		string str => "\"" + str + "\"",
		float x => x.ToString("0.##", CultureInfo.InvariantCulture),
		System.Collections.ICollection c => "[" + c.Count + "]",
		_ => Convert.ToString(v, CultureInfo.InvariantCulture),
	};
}
