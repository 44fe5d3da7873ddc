using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label with an icon (e.g. "+3" and a coin) that rises from a point and removes itself after
/// its time.
/// </summary>
public class Effect_ImageUp : MonoBehaviour
{
	private const string PERFAB_NAME = "ui\\Effect_ImageUp";
	// world units per second
	private const float SPEED = 1f;
	private float timeLive;

	public static void Create(Vector3 pos, string text, string spriteName, float seconds)
	{
		Object prefab = Resources.Load(PERFAB_NAME);
		if (prefab == null)
		{
			Debug.LogError("Resource \"" + PERFAB_NAME + "\" not loaded");
			return;
		}
		GameObject go = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		go.GetComponentInChildren<Text>().text = text;
		go.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(spriteName);
		go.GetComponent<Effect_ImageUp>().timeLive = seconds;
	}

	void Update()
	{
		timeLive -= Time.deltaTime;
		if (timeLive <= 0)
		{
			Destroy(gameObject);
			return;
		}
		Vector3 p = transform.position;
		p.y += SPEED * Time.deltaTime;
		transform.position = p;
	}
}
