using UnityEngine;
using utils;
using game_utils;

// Global namespace: chest.cs and spike.cs import only game_utils, ggColide.cs only utils.
/// <summary>Drops pickups, and puts the flying pickup icons on the "Canvas".</summary>
public class ObjectGenerator
{
	public static void createMoney(Vector3 pos, int count) { create("perfabs\\money", pos, count); }
	public static void createStrels(Vector3 pos, int count) { create("perfabs\\strels", pos, count); }
	public static void createHealth(Vector3 pos, int count) { create("perfabs\\health", pos, count); }

	public static void createMoneyUI(Vector3 worldPos) { createUI("ui\\moneyUI", worldPos); }
	public static void createStrelsUI(Vector3 worldPos) { createUI("ui\\strelsUI", worldPos); }
	public static void createHealthUI(Vector3 worldPos) { createUI("ui\\healthUI", worldPos); }

	static void create(string name, Vector3 pos, int count)
	{
		Object prefab = count > 0 ? load(name) : null;
		for (int i = 0; i < count; i++)
		{
			GameObject go = Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
			// each pops out in its own direction and falls
			go.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-2f, 2f), Random.Range(2f, 4f));
		}
	}

	// an overlay canvas: the icon's position is in screen pixels
	static void createUI(string name, Vector3 worldPos)
	{
		Vector3 screen = GameUtils.getCamera().WorldToScreenPoint(worldPos);
		GameObject go = Object.Instantiate(load(name), screen, Quaternion.identity) as GameObject;
		go.transform.SetParent(Utils.GameObjectFindByName("Canvas").transform, true);
	}

	static Object load(string name)
	{
		Object prefab = Resources.Load(name);
		if (prefab == null)
			Debug.LogError("Resource \"" + name + "\" not loaded");
		return prefab;
	}
}
