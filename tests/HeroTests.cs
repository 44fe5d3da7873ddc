/*
 * Loads the level_1_1 scene and drives the hero with scripted commands: clicks, sends, mouse and
 * key events, axis values, ad results and frame steps. The tests then check position, health,
 * counters, HUD visibility and time scale. Some tests switch to the arher, arher_2 or platformer
 * scenes instead. xUnit builds a new instance for each test, so every test begins from this scene
 * after one frame. The static helpers read the Player's controller and motor, read object
 * positions and active flags by path, teleport the hero and measure jump height.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : GameTest
{
	/// <summary>
	/// The single frame after the scene load lets the scene's objects run one update before the
	/// first assertion reads them.
	/// </summary>
	public HeroTests() : base("level_1_1") { run("frames 1"); }

	static PlayerController pc => get<PlayerController>("Player");
	static PlatformerMotor2D motor => get<PlatformerMotor2D>("Player");
	static Vector3 pos(string path) => find(path).transform.position;
	static bool on(string path) => find(path).activeSelf;
	/// <summary>
	/// Moves the hero directly, then steps two frames so that triggers at the new spot can fire: x
	/// 6 sets the checkpoint and x 12 takes the key. The default y of 0.5 is the standing height
	/// that the ladder tests expect the hero to return to.
	/// </summary>
	static void at(float x, float y = 0.5f) { find("Player").transform.position = new Vector3(x, y, 0); run("frames 2"); }
	/// <summary>
	/// Returns the body of the first StrelaEvent found, so callers read it right after a shot.
	/// </summary>
	static Rigidbody2D arrow() => Object.FindObjectOfType<StrelaEvent>().GetComponent<Rigidbody2D>();
	/// <summary>
	/// Keeps only the largest rise above the starting y over 70 single frames after the input, so
	/// the window must cover the whole arc. A result of 0 means the hero never rose.
	/// </summary>
	static float peak(params string[] press)
	{
		float y0 = pos("Player").y, top = 0;
		run(press);
		for (int i = 0; i < 70; i++) { run("frames 1"); top = Mathf.Max(top, pos("Player").y - y0); }
		return top;
	}

	[Fact]
	public void HudButtonsAndStickMoveHero()
	{
		// The hero starts at x 0, so x > 1 after 20 held frames shows that btn_right moved it.
		run("click Canvas/btn_right", "frames 20");
		float x = pos("Player").x;
		Assert.True(x > 1, "x " + x);
		run("click Canvas/btn_left", "frames 10");
		Assert.True(pos("Player").x < x);
		// Moving left mirrors the hero through a negative x scale.
		Assert.True(find("Player").transform.localScale.x < 0);
		// Only the right input is stopped here, and the left press is still held, so motor
		// movement stays non-zero.
		run("send Canvas rightStop", "frames 2");
		Assert.NotEqual(0, motor.normalizedXMovement);
		// With both buttons released, the stick takes over. Dragging the mouse to x 150 moves the
		// knob there and gives full movement of 1. Releasing it snaps the knob back to 100 and
		// zeroes movement.
		run("send Canvas leftStop", "send Canvas stickDown", "mouse 150 100 move", "frames 10");
		Assert.Equal(150, pos("Canvas/btnStick").x);
		Assert.Equal(1, motor.normalizedXMovement);
		run("send Canvas stickUp");
		Assert.Equal(100, pos("Canvas/btnStick").x);
		Assert.Equal(0, motor.normalizedXMovement);
	}

	[Fact]
	public void LadderClimbJumpOffAndDoubleDownDrop()
	{
		// At x 16, 25 frames of btn_up climb above y 1.2, and on the ladder the HUD swaps
		// btnAction for btnLadderDown.
		at(16);
		run("click Canvas/btn_up", "frames 25");
		Assert.True(pos("Player").y > 1.2f);
		Assert.True(on("Canvas/btnLadderDown"));
		Assert.False(on("Canvas/btnAction"));
		// The first jump press keeps the hero on the ladder, and only a second press leaves it.
		// The hero then falls back to y 0.5 within 100 frames.
		run("click Canvas/btn_jump", "send Canvas jumpStop");
		Assert.True(motor.IsOnLadder());
		run("click Canvas/btn_jump", "send Canvas jumpStop");
		Assert.False(motor.IsOnLadder());
		run("frames 100");
		Assert.Equal(0.5f, pos("Player").y, 1);
		// After upStop the hero must hang still, with y unchanged over five frames.
		run("click Canvas/btn_up", "frames 25", "send Canvas upStop", "frames 5");
		float y = pos("Player").y;
		run("frames 5");
		Assert.Equal(y, pos("Player").y);
		// btn_down takes two presses in the same way: the second one drops the hero to the ground
		// within 40 frames and hides btnLadderDown.
		run("click Canvas/btn_down");
		Assert.True(motor.IsOnLadder());
		run("click Canvas/btn_down");
		Assert.False(motor.IsOnLadder());
		run("frames 40");
		Assert.Equal(0.5f, pos("Player").y, 1);
		Assert.False(on("Canvas/btnLadderDown"));
	}

	[Fact]
	public void LongerJumpPressJumpsHigher()
	{
		// A one-frame tap must rise over 0.5, and a 12-frame hold must beat the tap by more than
		// 0.5. For example, a tap of 1.0 needs a hold above 1.5.
		float tap = peak("click Canvas/btn_jump", "frames 1", "send Canvas jumpStop");
		float hold = peak("click Canvas/btn_jump", "frames 12", "send Canvas jumpStop");
		Assert.True(tap > 0.5f && hold > tap + 0.5f, tap + " " + hold);
	}

	[Fact]
	public void PauseMenuClosesRestartsAndLeaves()
	{
		run("click Canvas/menuGo");
		Assert.True(on("Canvas/menu"));
		Assert.False(on("Canvas/menuGo"));
		// The open menu freezes time at scale 0, and closing it restores 1.
		Assert.Equal(0, Time.timeScale);
		run("click Canvas/menu/btnClose");
		Assert.False(on("Canvas/menu"));
		Assert.Equal(1, Time.timeScale);
		at(1);
		// The platform is activated before the clicks. Two menu openings give exactly two "Play
		// Games achievements" entries, counted as the pieces of the split minus one.
		GooglePlayGames.PlayGamesPlatform.Activate();
		var log = output("click Canvas/menuGo", "click Canvas/menu/btnAchiv", "click Canvas/menuGo", "click Canvas/menu/btnAchiv");
		Assert.Equal(2, log.Split("Play Games achievements").Length - 1);
		// Restart brings the hero back from x 1 to x 0 and leaves time running.
		run("click Canvas/menuGo", "click Canvas/menu/btnRestart", "frames 1");
		Assert.Equal(0, pos("Player").x);
		Assert.Equal(1, Time.timeScale);
		// Main menu loads a scene whose Canvas carries mainMenuEvent, with btnContinue hidden and
		// time scale back at 1.
		run("click Canvas/menuGo", "click Canvas/menu/btnMainMenu", "frames 1");
		Assert.NotNull(get<mainMenuEvent>("Canvas"));
		Assert.False(on("Canvas/menu/btnContinue"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SettingsFromPauseMenuSetSoundVolume()
	{
		// Clicking btnClose while settings are open leaves the pause menu open.
		Assert.Equal(0.8f, get<AudioSource>("ambient").volume);
		run("click Canvas/menuGo", "click Canvas/menu/btnProps", "frames 1", "click Canvas/menu/btnClose");
		Assert.True(on("Canvas/menu"));
		Assert.Equal(0.4f, get<AudioSource>("muzik_p").volume);
		// The slider is set directly rather than dragged. btnBack then applies 0.3 to ambient,
		// closes the menu as well and restores time scale 1.
		get<Slider>("Canvas/props(Clone)/sSound").value = 0.3f;
		run("click Canvas/props(Clone)/btnBack", "frames 2");
		Assert.False(on("Canvas/menu"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.3f, get<AudioSource>("ambient").volume);
	}

	[Fact]
	public void DeathDialogRevivesAtCheckpointForCoinsOrWatchedAd()
	{
		// Passing x 6 makes that checkpoint current and active. The hero then returns to x 1 so
		// the revive position can be told apart from it.
		at(6);
		var cp = get<ChekPoint>("checkpoint");
		Assert.Same(cp, pc.currentCheckPoint);
		Assert.True(cp.isActive());
		at(1);
		// Losing 3 health from full health kills the hero, and the death dialog shows on the next
		// frame.
		pc.addHealth(-3);
		run("frames 1");
		Assert.True(on("Canvas/dlgDeathPro"));
		run("click Canvas/dlgDeathPro/btnContinue", "frames 1");
		Assert.False(on("Canvas/dlgDeathPro"));
		// Continue charges coins even from 0, leaving -100. It restores 3 health and places the
		// hero at the checkpoint x 6.
		Assert.Equal(-100, pc.countMoney);
		Assert.Equal(3, pc.getHealth());
		Assert.Equal(6, pos("Player").x);
		Assert.False(motor.IsKill());
		run("frames 60");
		pc.addHealth(-3);
		// A skipped ad leaves the hero dead with the dialog still up. Only a finished ad revives,
		// and it charges nothing, so money stays at -100.
		run("ad skipped", "frames 1", "click Canvas/dlgDeathPro/btnDeathADS", "frames 1");
		Assert.True(motor.IsKill() && on("Canvas/dlgDeathPro"));
		run("ad finished", "click Canvas/dlgDeathPro/btnDeathADS", "frames 1");
		Assert.False(on("Canvas/dlgDeathPro"));
		Assert.Equal(3, pc.getHealth());
		Assert.Equal(-100, pc.countMoney);
	}

	[Fact]
	public void FullVersionOfferAndDebugWin()
	{
		Assert.False(on("Canvas/dlgGoPro"));
		// WinDemo shows the full-version offer on the next frame. Both offer buttons open a store
		// page through Application.OpenURL without setting ProVer.
		GameData.WinDemo = true;
		run("frames 1");
		Assert.True(on("Canvas/dlgGoPro"));
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/", output("click Canvas/dlgGoPro/btnFull", "click Canvas/dlgGoPro/btnSell"));
		Assert.False(GameData.ProVer);
		// debug_Win finishes the level, so the current level becomes 1 and levelSelect loads.
		run("set Canvas debug_Win true", "frames 1");
		Assert.Equal(1, GameData.getLevelCurr());
		Assert.Equal("levelSelect", Engine.sceneName);
	}

	[Fact]
	public void ActionOpensChestOrAttacks()
	{
		// At x 8 the action opens the chest. At x 39.9, beside smile_1, the same action attacks
		// instead.
		at(8);
		run("send Canvas action");
		Assert.True(get<chest>("chest").isOpen());
		at(39.9f);
		var smile = get<Smile_1>("smile_1");
		run("send Canvas action", "frames 1");
		Assert.True(get<Animator>("Player").GetBool("isAttack"));
		run("frames 10");
		// One hit takes smile_1 below 2 health and leaves one timeToLive object. A second hit
		// kills it, and 11 frames later that object is gone.
		Assert.True(smile.getHealth() < 2);
		Assert.Single(Object.FindObjectsOfType<timeToLive>());
		run("send Canvas action", "frames 11");
		Assert.True(smile.isDead());
		Assert.Empty(Object.FindObjectsOfType<timeToLive>());
		Assert.Equal(3, pc.getHealth());
		var slime = get<Smile_2>("smile_2");
		at(41.9f);
		// A dead hero's action starts no attack, so smile_2 keeps 4 health.
		pc.addHealth(-3);
		run("send Canvas action", "frames 11");
		Assert.False(get<Animator>("Player").GetBool("isAttack"));
		Assert.Equal(4, slime.getHealth());
	}

	[Fact]
	public void TapShootsArrowUnlessOverHudOrOutOfArrows()
	{
		int n = pc.countStrels;
		// A tap at 10,10 lies over the HUD and fires nothing. A tap at 700,270 fires one arrow
		// rightward faster than 10, and the label shows "- " plus the new count.
		run("mouse 10 10 down", "mouse 10 10 up", "frames 12");
		Assert.Equal(n, pc.countStrels);
		run("mouse 700 270 down", "mouse 700 270 up", "frames 12");
		Assert.Equal(n - 1, pc.countStrels);
		Assert.Equal("- " + (n - 1), text("tCountStrels"));
		var v = arrow().velocity;
		Assert.True(v.x > 10);
		Assert.Equal(3, pc.getHealth());
		// With the arrow count at zero, a tap does not even start the shoot animation.
		pc.addStrels(-n);
		run("mouse 700 270 down", "mouse 700 270 up", "frames 2");
		Assert.False(get<Animator>("Player").GetBool("isShoot"));
	}

	[Fact]
	public void PickupsCountWithFlyingIcons()
	{
		// Losing one health first lets the health pickup show its effect: 25 frames walking right
		// collect one coin.
		pc.addHealth(-1);
		int n = pc.countStrels;
		run("send Canvas right", "frames 25");
		Assert.Equal(1, pc.countMoney);
		Assert.Equal("- 1", text("tCountMoney"));
		var icon = find("moneyUI(Clone)");
		float y = icon.transform.position.y;
		// Within 35 frames the flying moneyUI copy is destroyed. By then arrows have risen by 3 to
		// 5, and health is back at 3 with health_3 refilled.
		run("frames 35");
		Assert.True(icon == null);
		Assert.InRange(pc.countStrels, n + 3, n + 5);
		Assert.Equal(3, pc.getHealth());
		Assert.Equal("health", get<Image>("health_3").sprite.name);
		Assert.True(Object.FindObjectOfType<ObjectUI>().transform.position.y > y);
	}

	[Fact]
	public void KeyHelpAndEnemyContactWithDamageBlink()
	{
		Assert.False(on("Canvas/iKey"));
		// The key at x 12 sets isKey, shows iKey and destroys the key object. The help text shows
		// at x 10 and hides again at x 1.
		at(12);
		Assert.True(pc.isKey);
		Assert.True(on("Canvas/iKey"));
		Assert.Null(find("key"));
		at(10);
		Assert.True(on("Canvas/tHelp"));
		at(1);
		Assert.False(on("Canvas/tHelp"));
		// Contact at x 41 costs one health and hides health_4. A second contact right away costs
		// nothing, and only after 60 frames does contact take health again. countDamageBuLevel
		// therefore reaches 2.
		at(41);
		Assert.Equal(2, pc.getHealth());
		Assert.Equal("healthOff", get<Image>("health_3").sprite.name);
		Assert.False(on("health_4"));
		at(39);
		at(41);
		Assert.Equal(2, pc.getHealth());
		at(39);
		run("frames 60");
		at(41);
		Assert.Equal(1, pc.getHealth());
		Assert.Equal(2, GameData.countDamageBuLevel);
	}

	[Fact]
	public void LevelDialogsWinAndLose()
	{
		// level_win after level_start shows dlg_win and clears the started state, and level_over
		// shows dlg_esc.
		run("send level_data level_start", "send level_data level_win");
		Assert.True(on("level_data/Canvas/dlg_win"));
		Assert.False(get<level_data>("level_data").level_started());
		run("send level_data level_over");
		Assert.True(on("level_data/Canvas/dlg_esc"));
	}

	[Fact]
	public void ArcherMovesJumpsClimbsAndTurnsCamera()
	{
		// Facing left sets the camera's faceLeft and puts the camera left of the hero, and facing
		// right clears it.
		run("load arher", "frames 1", "axis Horizontal -1", "frames 10");
		Assert.True(pos("Player").x < -0.4f);
		Assert.True(get<CameraFollow2D>("Camera").faceLeft);
		Assert.True(pos("Camera").x < pos("Player").x);
		run("axis Horizontal 1", "frames 10");
		Assert.False(get<CameraFollow2D>("Camera").faceLeft);
		run("axis Horizontal 0", "key Space down", "frames 5", "key Space up", "frames 5");
		Assert.True(pos("Player").y > 1);
		// At x 7 and y 1.5, Vertical 1 climbs above y 2, and Vertical 0 then holds y steady to two
		// decimals.
		at(7, 1.5f);
		run("axis Vertical 1", "frames 10");
		Assert.True(pos("Player").y > 2);
		run("axis Vertical 0", "frames 3");
		float y = pos("Player").y;
		run("frames 10");
		Assert.Equal(y, pos("Player").y, 2);
	}

	[Fact]
	public void ArcherShootsThenFightsAndOpensChest()
	{
		// Walking right for 60 frames collects one coin and brings arrows to 33–35.
		run("load arher", "frames 1", "axis Horizontal 1", "frames 60", "axis Horizontal 0");
		var a = get<ggArher>("Player");
		Assert.Equal(1, a.getMoney());
		Assert.Equal("- 1", text("tCountMoney"));
		int n = a.getStrels();
		Assert.InRange(n, 33, 35);
		run("mouse 900 270 down", "mouse 900 270 up", "frames 12");
		Assert.Equal(n - 1, a.getStrels());
		Assert.True(arrow().velocity.x > 10);
		at(5);
		run("send Player action");
		Assert.True(get<chest>("chest").isOpen());
		// At x 8.4 the bat drops the hero to 2 health and into damage state, and the action starts
		// no attack. With arrows at zero, the action hurts the bat below 2 health.
		at(8.4f);
		Assert.Equal(2, a.getHealth());
		Assert.True(a.isDamageState());
		run("send Player action", "frames 1");
		Assert.False(get<Animator>("Player").GetBool("isAttack"));
		a.addStrels(-n);
		run("send Player action", "frames 11");
		Assert.True(get<Bat>("bat").getHealth() < 2);
	}

	[Fact]
	public void SwingAimSweepsWhileHeldAndShootsOnRelease()
	{
		// Holding the mouse shows naprObject and, after 10 frames, an angle of about 72. Releasing
		// fires a rising arrow whose x speed is more than twice its y speed, leaving 29 arrows.
		run("load arher_2", "frames 1", "mouse 700 270 down", "frames 10");
		var a = get<ggArher_2>("Player");
		Assert.True(on("Player/naprObject"));
		Assert.Equal(72, a.angleStrela, 0);
		run("mouse 700 270 up", "frames 11");
		Assert.Equal(29, a.getStrels());
		var v = arrow().velocity;
		Assert.True(v.x > 2 * v.y && v.y > 0, v.ToString());
		// A 60-frame hold leaves naprStrela at 1 and sweeps the angle into the 0–30 range.
		run("mouse 700 270 down", "frames 60");
		Assert.Equal(1, a.naprStrela);
		Assert.InRange(a.angleStrela, 0, 30);
		run("mouse 700 270 up", "frames 11", "axis Horizontal -1", "frames 10", "axis Horizontal 0");
		// Counting arrows before the next shot picks out the new one, which must fly left now that
		// the hero faces left.
		var shot = Object.FindObjectsOfType<StrelaEvent>().Length;
		run("mouse 700 270 down", "frames 10", "mouse 700 270 up", "frames 11");
		Assert.True(Object.FindObjectsOfType<StrelaEvent>()[shot].GetComponent<Rigidbody2D>().velocity.x < 0);
	}

	[Fact]
	public void SwingArcherTakesPickupsAndDropsDeadTargets()
	{
		run("load arher_2", "frames 1", "axis Horizontal 1", "frames 60", "axis Horizontal 0");
		var a = get<ggArher_2>("Player");
		// The tuple checks the money value and its label together.
		Assert.Equal((1, "- 1"), (a.getMoney(), text("tCountMoney")));
		Assert.InRange(a.getStrels(), 33, 35);
		Assert.Null(find("arrows"));
		// Two damage kills the bat, and its object is gone within 70 frames.
		get<Bat>("bat").addHealth(-2);
		run("frames 70");
		Assert.Null(find("bat"));
	}

	[Fact]
	public void PhysicsHeroRunsJumpsHopsAndFlips()
	{
		// Here facing is shown through flipX rather than scale.
		run("load platformer", "frames 1");
		Assert.False(get<SpriteRenderer>("Player").flipX);
		run("axis Horizontal -1", "frames 10");
		Assert.True(pos("Player").x < -1);
		Assert.True(get<SpriteRenderer>("Player").flipX);
		run("axis Horizontal 1", "frames 10");
		run("axis Horizontal 0", "frames 2");
		Assert.False(get<SpriteRenderer>("Player").flipX);
		float jump = peak("key Jump down", "frames 20", "key Jump up");
		float hop = peak("key Jump down", "frames 3", "key Jump up");
		// A 20-frame jump must top 2, and a 3-frame hop must be more than 0.5 lower.
		Assert.True(jump > 2 && hop < jump - 0.5f, jump + " " + hop);
	}
}
