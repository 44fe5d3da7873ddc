// The scenes, built in code with the objects, components and Inspector values the scripts look up.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// One object in one line: name, parent, position, components.
	public static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0, params Type[] components)
	{
		// The components are passed to the GameObject constructor, so they are on the object
		// before it is parented and placed.
		var go = new GameObject(name, components);
		// With false, the local values are kept, so x and y below are offsets from the parent
		// rather than world coordinates.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static Text text(string name, Transform parent, string s, bool translate = false)
	{
		// The label object is created with a RectTransform before the Text is added.
		var t = obj(name, parent, 0, 0, typeof(RectTransform)).AddComponent<Text>();
		t.text = s;
		// Only labels marked translate get textTranslater. Counters and labels filled in by code
		// get none.
		if (translate) t.gameObject.AddComponent<textTranslater>();
		return t;
	}

	// A button with a translated label, calling target.method on click as a scene's Inspector listener would.
	public static Button button(string name, Transform parent, string label, UnityEngine.Object target, string method, string argument = null)
	{
		// The Image gives the button a graphic. A label, when given, becomes a child named Text.
		var b = obj(name, parent, 0, 0, typeof(RectTransform)).AddComponent<Button>();
		b.gameObject.AddComponent<Image>();
		if (label != null) text("Text", b.transform, label, true);
		// The listener is persistent, as one set in the Inspector, and argument is passed along
		// when given. For example, levelSelect's btnBack calls loadLevel with mainMenu.
		if (target != null) b.onClick.AddPersistentListener(target, method, argument);
		return b;
	}

	/// <summary>
	/// The default canvas size is 960 by 540.
	/// </summary>
	public static GameObject canvas(float w = 960, float h = 540)
	{
		var c = obj("Canvas", null, 0, 0, typeof(RectTransform));
		((RectTransform)c.transform).sizeDelta = new Vector2(w, h);
		return c;
	}

	public static GameObject hidden(GameObject go) { go.SetActive(false); return go; }

	/// <summary>
	/// Host.Start sets this as Engine.sceneBuilder, so each load calls it with the scene's name.
	/// Any name starting with level_ builds a level, where the two boss levels are picked by their
	/// full names.
	/// </summary>
	public static void build(string name)
	{
		switch (name)
		{
			case "mainMenu": mainMenu(); break;
			case "levelSelect": levelSelect(); break;
			case "loading": loading(); break;
			case "arher": arher(false); break;
			case "arher_2": arher(true); break;
			case "platformer": platformer(); break;
			default:
				if (name.StartsWith("level_")) level(name);
				else Debug.LogError("Scene '" + name + "' couldn't be loaded");
				break;
		}
	}

	/// <summary>
	/// The main menu's fields are filled as the Inspector would fill them. CanvasGO and Scene both
	/// point to the canvas.
	/// </summary>
	static void mainMenu()
	{
		var can = canvas();
		obj("muzik_p", null, 0, 0, typeof(AudioSource));
		var m = can.AddComponent<mainMenuEvent>();
		m.CanvasGO = can;
		m.Scene = can;
		m.imgBground = obj("imgBground", can.transform, 0, 0, typeof(Image));
		m.tERROR = text("tERROR", can.transform, "").gameObject;
		m.tVersion = text("tVersion", can.transform, "").gameObject;
		text("tProgress", can.transform, "");
		m.menuGO = obj("menu", can.transform);
		// Buttons given a null label, such as btnScores and btnRu, get no Text child.
		button("btnNewGame", m.menuGO.transform, "Новая игра", m, "newGame");
		m.btnContinue = button("btnContinue", m.menuGO.transform, "Продолжить", m, "continueGame").gameObject;
		button("btnSettings", m.menuGO.transform, "Настройки", m, "props");
		button("btnAbout", m.menuGO.transform, "О Авторах", m, "about");
		button("btnAchiv", m.menuGO.transform, "Достижения", m, "achiv");
		button("btnScores", m.menuGO.transform, null, m, "scores");
		button("btnExit", m.menuGO.transform, "Выход", m, "exit");
		m.enButton = button("btnEn", m.menuGO.transform, "Ру", m, "setEn").gameObject;
		m.ruButton = button("btnRu", m.menuGO.transform, null, m, "setRu").gameObject;
		m.menuAbout = hidden(obj("menuAbout", can.transform));
		button("btnBack", m.menuAbout.transform, "Назад", m, "aboutBack");
		m.propPerfab = (GameObject)Resources.Load("ui/props");
	}

	static void levelSelect()
	{
		var can = canvas();
		text("tVersion", can.transform, "");
		// btnLoad passes an empty argument to loadLevel, while btnBack passes mainMenu.
		var l = can.AddComponent<LevelSelectScript>();
		l.bgStart = obj("bgStart", can.transform, 0, 0, typeof(Image));
		l.bgLevel = obj("bgLevel", can.transform, 0, 0, typeof(Image));
		l.bgWin = obj("bgWin", can.transform, 0, 0, typeof(Image));
		l.levelNext = button("levelNext", can.transform, null, l, "levelSelectStart").gameObject;
		l.btnLoad = button("btnLoad", can.transform, null, l, "loadLevel", "").gameObject;
		l.btnBack = button("btnBack", can.transform, "Назад", l, "loadLevel", "mainMenu").gameObject;
		// tProgress starts hidden here, while the loading scene shows its own.
		l.tProgress = hidden(text("tProgress", can.transform, "").gameObject);
		l.imgError = obj("imgError", can.transform);
		button("btnOk", l.imgError.transform, null, l, "btnOkError");
		button("btnShop", can.transform, null, l, "toShop");
		l.panelShop = hidden(obj("panelShop", can.transform));
		var shop = l.panelShop.transform;
		l.tStrels = text("tStrels", shop, "");
		l.tMoney = text("tMoney", shop, "");
		l.tHealth = text("tHealth", shop, "");
		l.tPriceHealth = text("tPriceHealth", shop, "");
		l.btnStrels = button("btnStrels", shop, "Стрелы 50 монет", l, "sellStrels");
		l.btnHealth = button("btnHealth", shop, "Здоровье  монет ", l, "sellHealth");
		l.panelLevelSel = hidden(obj("panelLevelSel", can.transform));
		// containerButton is an empty RectTransform under the level panel. btnLevels and lines
		// start as empty arrays, not null.
		obj("containerButton", l.panelLevelSel.transform, 0, 0, typeof(RectTransform));
		button("btnNext", l.panelLevelSel.transform, null, l, "nextLevelList");
		button("btnPrev", l.panelLevelSel.transform, null, l, "prevLevelList");
		l.prefabButton = (GameObject)Resources.Load("ui/levelButton");
		l.btnLevels = new GameObject[0];
		l.lines = new GameObject[0];
	}

	static void loading()
	{
		// The loading scene holds only the canvas, a progress text and LoadScene, whose target is
		// levelSelect.
		var can = canvas();
		text("tProgress", can.transform, "");
		can.AddComponent<LoadScene>().levelName = "levelSelect";
	}
}
