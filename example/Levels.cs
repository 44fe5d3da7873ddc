// The level scenes: the PlayerController hero with its HUD, the level's objects, the boss arenas and the other heroes.
using System;
using game_utils;
using UnityEngine;
using UnityEngine.UI;
using static Prefabs;

public static partial class Scenes
{
	/// <summary>
	/// A box collider with no Rigidbody2D, on layer Ground unless another layer is given. The masks
	/// built below as 1 &lt;&lt; Ground or 1 &lt;&lt; Wall pick these boxes out by that layer. x
	/// and y are the box's centre, and w and h are its full size.
	/// </summary>
	static GameObject solid(string name, float x, float y, float w, float h, int layer = Ground)
	{
		var go = obj(name, null, x, y);
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	/// <summary>
	/// A trigger box, 1 by 1 unless sized. With a parent, x and y are local to it, so the hero's
	/// attackTrigger and colide move with him. No layer is set, so the box stays on layer 0 unless
	/// the caller changes it, as the ladder does.
	/// </summary>
	static GameObject trigger(string name, float x, float y, float w = 1, float h = 1, Transform parent = null)
	{
		var go = obj(name, parent, x, y);
		var c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = true;
		return go;
	}

	// A scripted object with its sprite, animator and sound.
	public static T with<T>(GameObject go) where T : Component
	{
		// The sprite, animator and sound go on before T, so they are already on the object when T
		// is added. Every scripted object shares the one blank sprite.
		go.AddComponent<SpriteRenderer>().sprite = blank;
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// An empty object used only for its Transform, as a point such as a ground probe, a path end
	/// or a respawn spot. With a parent, x and y are offsets from it.
	/// </summary>
	static Transform mark(string name, Transform parent, float x, float y) => obj(name, parent, x, y).transform;

	// The HUD canvas with hearts and counters, then the camera and the ground.
	static GameObject world()
	{
		// The HUD canvas is returned so that level can put UILevel on it. The archer and
		// platformer scenes build it too but add no HUD script.
		var can = canvas();
		// Ten hearts, named health_1 to health_10.
		for (int i = 1; i <= 10; i++) obj("health_" + i, can.transform, 0, 0, typeof(Image));
		text("tCountMoney", can.transform, "");
		text("tCountStrels", can.transform, "");
		var cam = obj("Camera", null, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow2D>();
		// The ground runs from x = -20 to 100 (centre 40, width 120), and its top is at y = 0.
		// That is why 1-high objects that stand on it are placed at y = 0.5.
		solid("ground", 40, -0.5f, 120, 1);
		return can;
	}

	static GameObject level(string name)
	{
		// The layer matrix is global and arher turns hero-arrow collisions off, so level turns
		// them back on. Otherwise the setting would carry over from an archer scene loaded
		// earlier.
		Physics2D.IgnoreLayerCollision(Player, Arrow, false);
		var can = world();
		// The hero is a dynamic 1 by 1 box on the Player layer, with his feet at y = 0 on the
		// ground. Prefabs.register makes Player ignore Enemy and Pickup.
		var hero = body(obj("Player", null, 0, 0.5f), RigidbodyType2D.Dynamic, 1, 1, false, Player);
		var motor = hero.AddComponent<PlatformerMotor2D>();
		// The motor's masks are layer bits: Ground = 8 gives 256, and Ladder = 9 gives 512.
		motor.groundLayer = 1 << Ground;
		motor.ladderLayer = 1 << Ladder;
		hero.AddComponent<Purchaser>();
		with<PlayerController>(hero).command = 2;
		// The melee reach is centred 0.6 to the hero's right and spans x = 0.2 to 1.0. It is his
		// child, so AttackTrigger can skip his own healthObject by comparing it with its parent.
		trigger("attackTrigger", 0.6f, 0, 0.8f, 1, hero.transform).AddComponent<AttackTrigger>();
		// colide is a 1.2 square on the hero, 0.1 beyond his body on each side.
		trigger("colide", 0, 0, 1.2f, 1.2f, hero.transform).AddComponent<ggColide>();
		// hud needs the canvas that world made, so it runs after world.
		hud(can);
		obj("muzik_p", null, 0, 0, typeof(AudioSource)); // the level's music, set by the settings panel
		// level_data has its own Canvas child holding the win and escape dialogs, both hidden at
		// the start.
		var data = obj("level_data").AddComponent<level_data>();
		var dlgs = obj("Canvas", data.transform);
		hidden(obj("dlg_win", dlgs.transform));
		hidden(obj("dlg_esc", dlgs.transform));
		// The two boss scenes get their arena instead of the first level's objects. Every other
		// level_ name gets the same object set.
		if (name == "level_5_2") ciklop();
		else if (name == "level_10_4") chost();
		else things(can);
		return hero;
	}

	static void hud(GameObject can)
	{
		// UILevel and a sound source go on the world canvas. Each field the Inspector would hold
		// is filled here, before the buttons that call back into ui are made.
		var ui = can.AddComponent<UILevel>();
		can.AddComponent<AudioSource>();
		ui.CanvasGO = can;
		// The settings panel comes from the prefab that Prefabs.register stored under ui/props, so
		// register must have run before any level is built.
		ui.propPerfab = (GameObject)Resources.Load("ui/props");
		ui.btnStick = obj("btnStick", can.transform, 100, 100, typeof(RectTransform));
		ui.iKey = obj("iKey", can.transform, 0, 0, typeof(Image));
		// Each direction button is named btn_ plus the UILevel method it calls; for example,
		// btn_left calls left.
		foreach (var m in new[] { "left", "right", "jump", "down", "up" }) button("btn_" + m, can.transform, null, ui, m);
		ui.btnAction = button("btnAction", can.transform, null, ui, "action").gameObject;
		// The ladder buttons call the same up and down methods as btn_up and btn_down.
		ui.btnLadderUp = button("btnLadderUp", can.transform, null, ui, "up").gameObject;
		ui.btnLadderDown = button("btnLadderDown", can.transform, null, ui, "down").gameObject;
		ui.menuGo = button("menuGo", can.transform, null, ui, "toMenu").gameObject;
		// The menu and the death and full-version dialogs start hidden. Their buttons are built as
		// children, so they show and hide with them.
		ui.menu = hidden(obj("menu", can.transform));
		button("btnClose", ui.menu.transform, "Назад", ui, "closeMenu");
		button("btnRestart", ui.menu.transform, "Переиграть", ui, "restart");
		button("btnMainMenu", ui.menu.transform, null, ui, "toGMenu");
		button("btnAchiv", ui.menu.transform, "Достижения", ui, "achiv");
		button("btnProps", ui.menu.transform, "Настройки", ui, "props");
		ui.dlgDeath = hidden(obj("dlgDeath", can.transform));
		ui.dlgDeathPro = hidden(obj("dlgDeathPro", can.transform));
		button("btnContinue", ui.dlgDeathPro.transform, "Продолжить (100 монет)", ui, "heroDeath");
		ui.btnDeathADS = button("btnDeathADS", ui.dlgDeathPro.transform, "100 монет за рекламу", ui, "heroDeathADS").gameObject;
		ui.dlgGoPro = hidden(obj("dlgGoPro", can.transform));
		button("btnFull", ui.dlgGoPro.transform, "Полная Версия", ui, "onFull");
		button("btnSell", ui.dlgGoPro.transform, "Снять ограничения", ui, "sellGame");
		// things looks up tHelp by name to hand it to the help sign, so hud must run before
		// things, as it does in level.
		hidden(text("tHelp", can.transform, "Прыгая по платформам можно преодолевать различные препятствия. Прыгаем вверх!", true).gameObject);
		// tGrave is the counter that things gives to the graveyard's Mogils by name lookup.
		text("tGrave", can.transform, "");
	}

	// The first level's objects along the ground, left to right.
	static void things(GameObject can)
	{
		// The pickups are 0.3 triggers one unit apart from x = 2. Each gets only its script, with
		// no sprite or animator.
		trigger("coin", 2, 0.5f, 0.3f, 0.3f).AddComponent<money>();
		trigger("arrows", 3, 0.5f, 0.3f, 0.3f).AddComponent<Strels>();
		trigger("heart", 4, 0.5f, 0.3f, 0.3f).AddComponent<Health>();
		// The checkpoint and the chest go through with, so each also gets a sprite, an animator
		// and a sound.
		with<ChekPoint>(trigger("checkpoint", 6, 0.5f));
		with<chest>(trigger("chest", 8, 0.5f));
		trigger("help", 10, 0.5f).AddComponent<HelpScript>().message = utils.Utils.GameObjectFindByName("tHelp");
		trigger("key", 12, 0.5f).AddComponent<KeyEvent>();
		with<Door>(trigger("keyDoor", 14, 0.5f)).openKey = true;
		// The ladder is a trigger marked only by the Ladder layer, which the motor's ladderLayer
		// mask selects. It spans y = 0 to 4.
		trigger("ladder", 16, 2, 1, 4).layer = Ladder;
		solid("shelf", 18, 4, 2, 0.5f);
		var levers = new GameObject[3];
		// The levers stand at x = 20, 22 and 24 and are named lever_1 to lever_3. The array keeps
		// them for the door's three fields below.
		for (int i = 0; i < 3; i++) with<Lever>(levers[i] = trigger("lever_" + (i + 1), 20 + i * 2, 0.5f));
		var door = with<Door>(trigger("leverDoor", 26, 0.5f));
		door.treeLever = true;
		(door.leve_1, door.leve_2, door.leve_3) = (levers[0], levers[1], levers[2]);
		// The platform is a kinematic 2 by 0.3 body on Ground, so the hero can stand on it.
		// Because isStartByLever is set, Lever.OnOpenBegin calls its action when any lever is
		// switched on.
		var platform = body(obj("platform", null, 28, 1.5f), RigidbodyType2D.Kinematic, 2, 0.3f, false, Ground).AddComponent<TranslatedKinematik>();
		platform.isStartByLever = true;
		(platform.startPoint, platform.targetPoint) = (mark("from", null, 28, 1.5f), mark("to", null, 28, 4));
		solid("ledge", 30, 3.5f, 2, 0.5f); // reached from the platform at its top
		// The spikes are a 1 by 0.5 trigger from y = 0 to 0.5 under the ledge. They carry both the
		// spike damage script and SpikeAnim.
		var spikes = trigger("spikes", 30, 0.25f, 1, 0.5f);
		spikes.AddComponent<spike>();
		with<SpikeAnim>(spikes);
		// creature returns the Bat, and its GameObject also gets a TranslatedKinematik. The path
		// ends batFrom and batTo run from x = 33, the bat's own start, to x = 36.
		var bat = creature<Bat>("bat", null, 33, 1.5f).gameObject.AddComponent<TranslatedKinematik>();
		(bat.startPoint, bat.targetPoint) = (mark("batFrom", null, 33, 1.5f), mark("batTo", null, 36, 1.5f));
		creature<BatEye>("batEye", null, 37, 3);
		creature<BatBoss>("batBoss", null, 39, 3);
		creature<Smile_1>("smile_1", null, 41, 0.5f);
		creature<Smile_2>("smile_2", null, 43, 0.5f);
		var skelet = creature<Skelet_3>("skelet", null, 50, 0.5f);
		// endPlatform and wall are probes 0.6 ahead of the skeleton. endPlatform sits below its
		// feet (the 0.8 box ends at -0.4), and wall sits at its middle. whatIsGround is 256 | 1024
		// = 1280.
		skelet.endPlatform = mark("endPlatform", skelet.transform, 0.6f, -0.6f);
		skelet.wall = mark("wall", skelet.transform, 0.6f, 0);
		skelet.whatIsGround = 1 << Ground | 1 << Wall;
		// wallEnd is on the Wall layer, which the skeleton's mask includes.
		solid("wallEnd", 60, 1, 1, 2, Wall);
		// The graveyard's spawn points are its children spawn_1 and spawn_2, 2 apart. Its door is
		// a separate trigger at x = 74.
		var grave = obj("graveyard", null, 70, 0).AddComponent<Mogils>();
		mark("spawn_1", grave.transform, 0, 0.5f);
		mark("spawn_2", grave.transform, 2, 0.5f);
		grave.dor = trigger("graveDoor", 74, 0.5f);
		grave.textCount = utils.Utils.GameObjectFindByName("tGrave");
		// Its enemy list holds the smile_1 prefab registered in Prefabs.register.
		grave.enemys = new[] { (GameObject)Resources.Load("perfabs/smile_1") };
		(grave.count, grave.countEnemyByOneTime) = (3, 2);
		// The stone is a dynamic body on layer 0 at y = 4 with SaveStateObject. The trap trigger
		// under it, at x = 78, gets the stone as its actionObject.
		var stone = body(obj("stone", null, 78, 4), RigidbodyType2D.Dynamic, 1, 1, false, 0);
		stone.AddComponent<SaveStateObject>();
		trigger("trap", 78, 0.5f).AddComponent<StatToDinam>().actionObject = stone;
		// obj adds the AudioSource before SoundBase is added.
		obj("ambient", null, 0, 0, typeof(AudioSource)).AddComponent<SoundBase>();
	}

	/// <summary>
	/// Both boss arenas share this door at x = 12, which is handed to the boss as its door.
	/// </summary>
	static Door bossDoor() => with<Door>(trigger("bossDoor", 12, 0.5f));

	static void ciklop()
	{
		// The cyclops stands at x = 6, between the arena walls at x = -3 and 14.
		var c = creature<Ciklop>("ciklop", null, 6, 0.5f);
		c.pause = false;
		c.door = bossDoor().gameObject;
		// perfabMolot is the axe projectile from Prefabs.register. The same prefab is given to the
		// fireball RandomGenerator below.
		c.perfabMolot = (GameObject)Resources.Load("bolts/axe");
		// down is a child 0.4 under the centre, at the bottom of the 0.8 box, and carries a
		// WheelJoint2D.
		c.down = obj("down", c.transform, 0, -0.4f);
		c.down.AddComponent<WheelJoint2D>();
		c.deffPosition = mark("deffPosition", c.transform, 0.5f, 0.5f);
		c.endPlatform = mark("endPlatform", c.transform, 0.6f, -0.6f);
		c.wall = mark("wall", c.transform, 0.6f, 0);
		c.whatIsGround = 1 << Ground | 1 << Wall;
		// These three marker objects at x = 6, 9 and 3 have no components.
		c.doorIdle = obj("doorIdle", null, 6, 0.5f);
		c.doorMeteor = obj("doorMeteor", null, 9, 0.5f);
		c.doorMolot = obj("doorMolot", null, 3, 0.5f);
		// The fireball generator sits at (6, 6) above the arena and is also given to the cyclops
		// as positionFireball.
		var rain = obj("fireball", null, 6, 6).AddComponent<RandomGenerator>();
		rain.perfab = c.perfabMolot;
		c.positionFireball = rain.gameObject;
		solid("wallLeft", -3, 1, 1, 2, Wall);
		solid("wallRight", 14, 1, 1, 2, Wall);
	}

	static void chost()
	{
		// The ghost boss starts at (6, 3), with its box made a trigger and its layer reset below.
		var b = creature<BossChost>("chost", null, 6, 3);
		b.GetComponent<BoxCollider2D>().isTrigger = true;
		b.gameObject.layer = 0; // a ghost: its trigger meets the hero, who ignores the Enemy layer
		b.pause = false;
		b.door = bossDoor().gameObject;
		// The four respawn points are the corners of a box with x = 2 or 10 and y = 1 or 3.
		b.RespawnPoints = new[] { mark("p1", null, 2, 3), mark("p2", null, 10, 3), mark("p3", null, 2, 1), mark("p4", null, 10, 1) };
	}

	// ggArher or ggArher_2 with counters, hearts, a coin, arrows, a chest, a ladder and a bat to fight.
	static void arher(bool swing)
	{
		// In the archer scenes the hero and the arrows pass through each other.
		Physics2D.IgnoreLayerCollision(Player, Arrow);
		// These scenes take the canvas, camera and ground from world but get no hud.
		world();
		var hero = body(obj("Player", null, 0, 0.5f), RigidbodyType2D.Dynamic, 1, 1, false, Player);
		// groundCheck sits 0.02 below the hero's feet; his box is 1 high, so his feet are at -0.5.
		var check = mark("groundCheck", hero.transform, 0, -0.52f);
		// naprObject is a point 0.5 to the hero's right.
		var napr = obj("naprObject", hero.transform, 0.5f, 0);
		trigger("attackTrigger", 0.6f, 0, 0.8f, 1, hero.transform).AddComponent<AttackTrigger>();
		var colide = trigger("colide", 0, 0, 1.2f, 1.2f, hero.transform);
		colide.AddComponent<ggColide>();
		// swing picks ggArher_2 (scene arher_2), which has wall probes and the camera, or else
		// ggArher (scene arher), which has the colide trigger and a footstep sound. Both get the
		// same masks, speed 3 and jump force 300.
		if (swing)
		{
			var a = with<ggArher_2>(hero);
			(a.groundCheck, a.naprObject, a.camera) = (check, napr, Camera.main);
			(a.whatIsGround, a.whatIsLadder, a.whatIsWall) = (1 << Ground, 1 << Ladder, 1 << Wall);
			// The wall probes stand 0.6 ahead of the hero, 0.3 below and 0.3 above his centre.
			a.downWallTrigger = mark("downWall", hero.transform, 0.6f, -0.3f);
			a.upWallTrigger = mark("upWall", hero.transform, 0.6f, 0.3f);
			(a.maxSpeed, a.jumpForce) = (3, 300);
		}
		else
		{
			var a = with<ggArher>(hero);
			(a.groundCheck, a.naprObject, a.collideTrigger) = (check, napr, colide);
			(a.whatIsGround, a.whatIsLadder, a.whatIsWall) = (1 << Ground, 1 << Ladder, 1 << Wall);
			a.footstep = obj("footstep", hero.transform, 0, 0, typeof(AudioSource));
			(a.maxSpeed, a.jumpForce) = (3, 300);
		}
		// The archer course runs coin at 2, arrows at 3, chest at 5, ladder at 7 and a bat at 9,
		// with a wall at 11 closing it.
		trigger("coin", 2, 0.5f, 0.3f, 0.3f).AddComponent<money>();
		trigger("arrows", 3, 0.5f, 0.3f, 0.3f).AddComponent<Strels>();
		with<chest>(trigger("chest", 5, 0.5f));
		trigger("ladder", 7, 2, 1, 4).layer = Ladder;
		creature<Bat>("bat", null, 9, 0.5f);
		solid("wall", 11, 1, 1, 2, Wall);
	}

	static void platformer()
	{
		world();
		// The hero is kinematic. His sprite, animator and PlayerPlatformerController are added by
		// hand instead of through with, so he gets no AudioSource.
		var hero = body(obj("Player", null, 0, 0.5f), RigidbodyType2D.Kinematic, 1, 1, false, Player);
		hero.AddComponent<SpriteRenderer>().sprite = blank;
		hero.AddComponent<Animator>();
		hero.AddComponent<PlayerPlatformerController>();
	}
}
