using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace utils
{
	public class Utils
	{
		/// <summary>
		/// Finds an object of the active scene, inactive ones too. "a/b/c" starts at the root "a";
		/// a plain name is searched depth-first through every root.
		/// </summary>
		public static GameObject GameObjectFindByName(string nameOrPath)
		{
			int slash = nameOrPath.IndexOf('/');
			foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			{
				Transform t = null;
				if (slash < 0)
					t = findDeep(root.transform, nameOrPath);
				else if (root.name == nameOrPath.Substring(0, slash))
					t = root.transform.Find(nameOrPath.Substring(slash + 1));
				if (t != null)
					return t.gameObject;
			}
			return null;
		}

		static Transform findDeep(Transform t, string name)
		{
			if (t.gameObject.name == name)
				return t;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform r = findDeep(t.GetChild(i), name);
				if (r != null)
					return r;
			}
			return null;
		}

		/// <summary>Sets the alpha of the object's SpriteRenderer color.</summary>
		public static void SetAlpha(Transform t, float a)
		{
			SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
			Color c = sr.color;
			c.a = a;
			sr.color = c;
		}

		public static bool isMousInUI()
		{
			return EventSystem.current.IsPointerOverGameObject();
		}

		public static bool IsInLayerMask(int layer, int mask)
		{
			return (mask & (1 << layer)) != 0;
		}
	}
}
