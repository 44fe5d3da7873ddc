// The prefabs and sprites the scripts load by name (blank placeholders for art), and the layer matrix.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Scenes;

public static class Prefabs
{
	/// <summary>
	/// Layer numbers 8 to 14, taken from Unity's user layers. Masks elsewhere are built from them
	/// as 1 &lt;&lt; Ground and so on.
	/// </summary>
	public const int Ground = 8, Ladder = 9, Wall = 10, Player = 11, Arrow = 12, Enemy = 13, Pickup = 14;
	/// <summary>
	/// The one placeholder sprite that with puts on every scripted object.
	/// </summary>
	public static Sprite blank = new Sprite("blank", new Rect(0, 0, 64, 64), 32);

	/// <summary>
	/// Stores the object under path for Resources.Load and returns it, so calls can be nested.
	/// </summary>
	static GameObject reg(string path, GameObject go) { Resources.Register(path, go); return go; }
	// A prefab object named as the last part of its path.
	static GameObject named(string path, params Type[] components) => obj(path.Substring(path.LastIndexOf('/') + 1), null, 0, 0, components);

	// A prefab that plays a one-shot clip and removes itself at its end.
	static GameObject effect(string path) => reg(path, fx(named(path)));
	public static GameObject fx(GameObject go)
	{
		// Host.frames sends OnAnimationEnd to the object once play has stayed true for ten frames.
		go.AddComponent<Animator>().SetBool("play", true);
		go.AddComponent<timeToLive>();
		return go;
	}

	/// <summary>
	/// Sets the layer first, then adds a Rigidbody2D of the given type and a w by h box. trigger
	/// makes the box a trigger, as for arrows.
	/// </summary>
	public static GameObject body(GameObject go, RigidbodyType2D type, float w, float h, bool trigger, int layer)
	{
		go.layer = layer;
		go.AddComponent<Rigidbody2D>().bodyType = type;
		var c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return go;
	}

	public static T creature<T>(string name, Transform parent, float x, float y) where T : Component
	{
		// Every enemy is a kinematic 0.8 square on the Enemy layer. Through the Player–Enemy
		// ignore in register, it passes through the hero, and with gives it its sprite, animator
		// and sound.
		return with<T>(body(obj(name, parent, x, y), RigidbodyType2D.Kinematic, 0.8f, 0.8f, false, Enemy));
	}

	static void projectile<T>(string path, RigidbodyType2D type) where T : MonoBehaviour
	{
		// A thin 0.5 by 0.1 trigger on the Arrow layer.
		var go = body(named(path), type, 0.5f, 0.1f, true, Arrow);
		var p = go.AddComponent<T>();
		var check = obj("groundCheck", go.transform, 0.25f, 0).transform;
		// The tip probe 0.25 ahead and the ground mask 256 are set by reflection, only when T has
		// public fields with these names. GetField gives null for a missing field, and ?. then
		// skips it.
		typeof(T).GetField("groundCheck")?.SetValue(p, check);
		typeof(T).GetField("whatIsGround")?.SetValue(p, (LayerMask)(1 << Ground));
		reg(path, go);
	}

	static void pickup<T>(string path, string ui) where T : Component
	{
		// A dynamic 0.3 body on Pickup, which ignores both Player and Enemy but still lands on
		// Ground. Its HUD icon is registered as a separate prefab.
		var go = body(named(path), RigidbodyType2D.Dynamic, 0.3f, 0.3f, false, Pickup);
		go.AddComponent<T>();
		reg(path, go);
		var icon = named(ui, typeof(RectTransform));
		icon.AddComponent<Image>();
		icon.AddComponent<ObjectUI>();
		reg(ui, icon);
	}

	public static void register()
	{
		// Sprites loaded by name, each 32 by 32.
		foreach (var s in new[] { "health", "healthOff", "health_1", "money", "strels" })
			Resources.Register(s, new Sprite(s, new Rect(0, 0, 32, 32), 32));
		// The collision matrix: pickups pass through the hero and the enemies, and the hero and
		// the enemies pass through each other. Player–Arrow is set per scene by level and arher.
		Physics2D.IgnoreLayerCollision(Player, Pickup);
		Physics2D.IgnoreLayerCollision(Enemy, Pickup);
		Physics2D.IgnoreLayerCollision(Player, Enemy);

		// The settings panel.
		var props = obj("props", null, 0, 0, typeof(RectTransform));
		// The sliders call PrMenuEvent's methods through persistent listeners, as the Inspector's
		// value-changed entries would.
		var pr = props.AddComponent<PrMenuEvent>();
		var sound = obj("sSound", props.transform).AddComponent<Slider>();
		sound.onValueChanged.AddPersistentListener(pr, "onChangeGroundSound");
		var music = obj("sMuzik", props.transform).AddComponent<Slider>();
		music.onValueChanged.AddPersistentListener(pr, "onChangeGroundMuzik");
		obj("sound_p", props.transform, 0, 0, typeof(AudioSource));
		text("tSound", props.transform, "- Звуки +", true);
		text("tMuzik", props.transform, "- Музыка +", true);
		button("btnBack", props.transform, "Назад", pr, "OnCancel");
		button("btnEn", props.transform, "Ру", pr, "setEn");
		// Both hud and mainMenu load the panel from this path.
		reg("ui/props", props);

		// The level button has no click target. levelSelect hands it to LevelSelectScript as
		// prefabButton.
		var level = button("levelButton", null, null, null, null).gameObject;
		text("Text", level.transform, "");
		reg("ui/levelButton", level);

		// Each call registers a world prefab and its HUD icon, for example perfabs/money with
		// ui/moneyUI.
		pickup<money>("perfabs/money", "ui/moneyUI");
		pickup<Strels>("perfabs/strels", "ui/strelsUI");
		pickup<Health>("perfabs/health", "ui/healthUI");

		var up = obj("Effect_ImageUp");
		up.AddComponent<Effect_ImageUp>();
		text("text", up.transform, "");
		obj("image", up.transform).AddComponent<Image>();
		reg("ui/Effect_ImageUp", up);

		var bar = obj("UI_HeadlthObject");
		var healthBar = obj("bar", bar.transform);
		healthBar.AddComponent<UI_HealthBar>();
		hidden(obj("part", healthBar.transform, 0, 0, typeof(Image)));
		reg("ui/UI_HeadlthObject", bar);

		// named keeps only the part after the last slash as the object's name, so this one is
		// named "Shoot Hits 09".
		effect("fx/Shoot Hits 09");
		effect("fx/Shoot Hits 01");
		effect("perfabs/enemyKill/skelet_3Kill");
		effect("perfabs/enemyKill/ciclipKill");

		// The arrow and the axe are built the same way. The axe is also the prefab that ciklop
		// gives to the cyclops and its fireball generator.
		projectile<StrelaEvent>("bolts/strela", RigidbodyType2D.Dynamic);
		projectile<AxeEvent>("bolts/axe", RigidbodyType2D.Dynamic);
		// chostChild is a kinematic trigger on layer 0, built without the ground probe that
		// projectile adds.
		var child = body(obj("chostChild"), RigidbodyType2D.Kinematic, 0.4f, 0.4f, true, 0);
		child.AddComponent<ChostChildEvent>();
		reg("bolts/chostChild", child);

		reg("perfabs/smile_1", creature<Smile_1>("smile_1", null, 0, 0).gameObject);
		reg("perfabs/bat", creature<Bat>("bat", null, 0, 0).gameObject);
	}
}
