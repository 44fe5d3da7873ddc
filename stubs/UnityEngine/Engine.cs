// Plain stand-in for the Unity engine (UnityEngine): the player loop the host drives, scenes, time, resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// The host's side of the stand-in: it builds scenes and runs frames. Not a Unity API.
	public static class Engine
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static AsyncOperation pendingLoad;
		public static Action<string> sceneBuilder;
		public static string sceneName = "";
		internal static readonly List<string> sceneNames = new List<string>();

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Destroys every object and loads the scene now (the host's start); its scripts get Start before the next input.
		public static void Load(string name)
		{
			foreach (var go in sceneObjects.ToArray()) if (!go.keepOnLoad) destroyNow(go);
			pendingLoad = null;
			sceneName = name;
			if (!sceneNames.Contains(name)) sceneNames.Add(name);
			Building(() => sceneBuilder?.Invoke(name));
			foreach (var go in sceneObjects.ToArray()) if (go.transform.parent == null) awakeTree(go);
			start();
		}

		static void start()
		{
			foreach (var b in behaviours()) if (!b.started && b.isActiveAndEnabled) { b.started = true; call(b, "Start"); }
		}

		// Objects made inside build are awoken only after it, as a loaded scene's objects are.
		public static void Building(Action build)
		{
			building = true;
			try { build(); } finally { building = false; }
		}
		static bool building;

		// One frame of 0.02 s.
		public static void Frame()
		{
			// deltaTime is always 0.02 times timeScale, and each frame runs exactly one
			// FixedUpdate pass, where Unity measures real frame time and runs zero or more fixed
			// steps per frame.
			Time.deltaTime = 0.02f * Time.timeScale;
			start();
			if (Time.timeScale > 0)
			{
				foreach (var b in behaviours()) if (b.started) call(b, "FixedUpdate");
				Physics2D.step(0.02f * Time.timeScale);
			}
			foreach (var b in behaviours()) if (b.started) call(b, "Update");
			// Each coroutine moves one step per frame whatever it yielded, so a WaitForSeconds
			// waits only one frame here. behaviours() leaves out disabled scripts, so their
			// coroutines pause, while Unity keeps running them.
			foreach (var b in behaviours())
				foreach (var co in b.coroutines.ToArray())
					if (b.isActiveAndEnabled && !co.MoveNext()) b.coroutines.Remove(co);
			foreach (var b in behaviours()) if (b.started) call(b, "LateUpdate");
			foreach (var o in pendingDestroy.ToArray()) destroyNow(o);
			pendingDestroy.Clear();
			Input.endFrame();
			if (pendingLoad != null)
			{
				pendingLoad.advance();
				if (pendingLoad.isDone) Load(pendingLoad.scene);
			}
		}

		static List<MonoBehaviour> behaviours()
		{
			var res = new List<MonoBehaviour>();
			foreach (var go in sceneObjects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed && b.enabled) res.Add(b);
			return res;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo findMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			for (var x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		internal static void call(Component c, string method, object arg = null)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			var m = findMethod(c.GetType(), method);
			if (m != null) invoke(c, m, arg);
		}

		// Calls a script's method with its argument, if it takes one; an exception is logged, as Unity does.
		internal static void invoke(object target, MethodInfo m, object arg)
		{
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(target.GetType().Name + "." + m.Name + ": " + e.InnerException); }
		}

		internal static void awake(Component c)
		{
			if (!building && c is MonoBehaviour b && !b.awoken) { b.awoken = true; call(b, "Awake"); }
		}
		internal static void awakeTree(GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) awake(c);
			foreach (Transform child in go.transform) awakeTree(child.gameObject);
		}

		internal static GameObject goOf(Object o) => o is GameObject g ? g : (o as Component)?.gameObject;

		internal static void destroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) destroyNow(child.gameObject);
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				go.transform.parentValue?.children.Remove(go.transform);
				sceneObjects.Remove(go);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// Marks a tree as an asset (prefab): it is not in the scene and does not run.
		internal static void makeAsset(GameObject go)
		{
			go.isAsset = true;
			go.keepOnLoad = true;
			sceneObjects.Remove(go);
			foreach (Transform child in go.transform) makeAsset(child.gameObject);
		}

		// Active objects only; a path "a/b" starts at a root object.
		internal static GameObject findInScene(string path)
		{
			var parts = path.Split(new[] { '/' }, 2);
			if (parts.Length == 1) return sceneObjects.FirstOrDefault(g => g.name == path && g.activeInHierarchy);
			foreach (var go in sceneObjects.ToArray())
			{
				if (go.transform.parent != null || go.name != parts[0]) continue;
				var t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// Deep copy with the references inside the copied tree pointing into the copy.
		internal static Object instantiate(Object original, Vector3? pos, Quaternion? rot)
		{
			var srcGo = goOf(original);
			var map = new Dictionary<Object, Object>();
			var copy = cloneTree(srcGo, map);
			copy.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component sc) copyFields(sc, (Component)pair.Value, map);
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			awakeTree(copy);
			return map[original];
		}

		static GameObject cloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var tr = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
			var go = new GameObject(true, tr) { name = src.name, layer = src.layer, activeSelfValue = src.activeSelfValue };
			sceneObjects.Add(go);
			map[src] = go;
			map[src.transform] = tr;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform)
			{
				var cc = cloneTree(child.gameObject, map);
				cc.transform.parentValue = tr;
				tr.children.Add(cc.transform);
			}
			return go;
		}

		// Engine components copy all their state; game scripts copy their serialized (public or [SerializeField]) fields.
		static void copyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					if (!engine && v != null && !serializable(v.GetType())) continue;
					f.SetValue(dst, cloneValue(v, map));
				}
			}
		}

		/// <summary>
		/// A game's own [Serializable] class fails this test, so a script field holding one keeps
		/// the clone's initial value, while Unity copies it.
		/// </summary>
		static bool serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsSerializable && t.Assembly == typeof(Engine).Assembly;

		static object cloneValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) na.SetValue(cloneValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(cloneValue(e, map));
					return nl;
				case IDictionary d:
					var nd = (IDictionary)Activator.CreateInstance(v.GetType());
					foreach (DictionaryEntry e in d) nd[e.Key] = e.Value;
					return nd;
			}
			if (v.GetType().IsValueType) return v;
			var copy = Activator.CreateInstance(v.GetType(), true);
			foreach (var f in v.GetType().GetFields(All))
				if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, cloneValue(f.GetValue(v), map));
			return copy;
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		/// <summary>
		/// Frame steps a fixed 0.02 s and never reads fixedDeltaTime, so setting it has no effect
		/// here, unlike in Unity.
		/// </summary>
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static string key(string path) => path.Replace('\\', '/');

		// The host registers prefabs and sprites here; a registered GameObject becomes an asset (not in the scene).
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) Engine.makeAsset(go);
			assets[key(path)] = asset;
		}
		public static Object Load(string path) => assets.TryGetValue(key(path), out var o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public class AsyncOperation
	{
		internal string scene;
		float progressValue;
		internal bool activated;
		public bool allowSceneActivation = true;
		public float progress => progressValue;
		public bool isDone => activated;

		internal AsyncOperation(string scene) { this.scene = scene; }

		// Progress rises over frames and stops at 0.9 while activation is not allowed.
		internal void advance()
		{
			// With activation allowed, progress goes 0.25, 0.5, 0.75, then 1, so the scene loads
			// at the end of the fourth frame; Unity's progress follows the real loading work.
			progressValue = Mathf.Min(progressValue + 0.25f, allowSceneActivation ? 1f : 0.9f);
			if (progressValue >= 0.9f && allowSceneActivation) { progressValue = 1; activated = true; }
		}
	}

	public static class Application
	{
		public static string version = "1.0";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool quitRequested;
		/// <summary>
		/// Quit only records the request and logs it, where Unity's player exits.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
		/// <summary>
		/// The index is the order in which scene names were first loaded, which LoadLevel(int) also
		/// uses, not Unity's build index.
		/// </summary>
		[Obsolete] public static int loadedLevel => Engine.sceneNames.IndexOf(Engine.sceneName);
		[Obsolete] public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		[Obsolete] public static void LoadLevel(int index) => SceneManager.LoadScene(Engine.sceneNames[index]);
		[Obsolete] public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name => Engine.sceneName;
		public GameObject[] GetRootGameObjects() => Engine.sceneObjects.Where(g => g.transform.parent == null).ToArray();
	}

	public static class SceneManager
	{
		// Loads at the end of the frame, like Unity.
		public static void LoadScene(string name)
		{
			Engine.pendingLoad = new AsyncOperation(name) { activated = true };
		}
		public static AsyncOperation LoadSceneAsync(string name) => Engine.pendingLoad = new AsyncOperation(name);
		public static Scene GetActiveScene() => new Scene();
	}
}
