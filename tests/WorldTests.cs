/*
 * Runs the level_1_1 scene, and the boss levels level_5_2 and level_10_4 where a test loads them,
 * and checks how enemies, bosses, projectiles and level objects behave. It checks only from
 * outside: positions, animator flags, health, money and object counts. Each test gets a new game
 * from GameTest. It moves objects straight to a place with at or heroAt, then moves time on with
 * run("frames n"). Many tests poll frame by frame until a state appears or a loop bound runs out.
 * hit and click turn a melee swing and a mouse tap into host commands.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Every test starts in level_1_1. Boss tests load their own level first and look objects up
	/// only after that.
	/// </summary>
	public WorldTests() : base("level_1_1") { }

	/// <summary>
	/// Looked up again on every access instead of being cached, so it follows a scene load.
	/// </summary>
	static GameObject hero => find("Player");
	static PlayerController pc => get<PlayerController>("Player");
	/// <summary>
	/// Counts live objects of type T, so a drop such as coins shows as a rise between two calls.
	/// </summary>
	static int count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;
	/// <summary>
	/// Sets the position directly, with y = 0.5 and z = 0 unless given, without moving through
	/// physics.
	/// </summary>
	static void at(GameObject go, float x, float y = 0.5f) => go.transform.position = new Vector3(x, y, 0);
	static bool open(string door) => get<Door>(door).isOpen();
	/// <summary>
	/// Two frames pass after the move, so the new position has been simulated before the caller
	/// checks anything.
	/// </summary>
	static void heroAt(float x) { at(hero, x); run("frames 2"); }
	// A melee hit: the target stands in the hero's reach while his attack plays.
	static void hit(GameObject e)
	{
		// The target is put 1.05 units right of the hero. The ten frames that follow give the
		// swing time to land.
		e.transform.position = hero.transform.position + new Vector3(1.05f, 0, 0);
		run("send Player action", "frames 10");
	}
	static void click(Vector3 world)
	{
		var p = Camera.main.WorldToScreenPoint(world);
		// Press and release are one frame apart. The nine frames after them leave time for
		// whatever the tap launches to spawn, so each click uses 11 frames.
		run($"mouse {p.x} {p.y} down", "frames 1", $"mouse {p.x} {p.y} up", "frames 9");
	}

	/// <summary>
	/// Runs once for each of the six named enemies in level_1_1 and checks the same life cycle for
	/// all of them.
	/// </summary>
	[Theory]
	[InlineData("bat")]
	[InlineData("batEye")]
	[InlineData("batBoss")]
	[InlineData("smile_1")]
	[InlineData("smile_2")]
	[InlineData("skelet")]
	public void EnemyShowsBarOnFirstHitDropsCoinsAndGoes(string name)
	{
		run("frames 1");
		var e = find(name);
		var h = e.GetComponent<game_utils.healthObject>();
		var bar = e.GetComponentInChildren<UI_HealthBar>();
		Assert.False(bar.enabled);
		int coins = count<money>();
		hit(e);
		// If the first hit kills the enemy, the health bar check is skipped.
		Assert.True(h.isDead() || bar.enabled && bar.hp == h.getHealth());
		Assert.NotNull(e.GetComponentInChildren<timeToLive>());
		var targets = hero.GetComponentInChildren<AttackTrigger>().targets;
		Assert.Contains(h, targets.Cast<object>());
		// Hits are capped at 30 so that an enemy that never dies fails on the coin check and does
		// not loop forever.
		for (int i = 0; i < 30 && !h.isDead(); i++) hit(e);
		Assert.True(count<money>() > coins);
		run("frames 10");
		// Ten frames after death the dead enemy's health object must have left the hero's
		// attack-trigger target list.
		Assert.DoesNotContain(h, targets.Cast<object>());
		run("frames 55");
		// Uses Unity's overloaded equality, which is true once the object has been destroyed.
		Assert.True(e == null);
	}

	[Fact]
	public void SkeletonPatrolsAndTurnsAtWallsAndEdges()
	{
		var s = find("skelet");
		run("frames 30");
		// After 30 frames the skeleton must have walked right past x 50.3. Placed at 58.5 it must
		// face and move left, and placed at -19 it must face and move right.
		Assert.True(s.transform.position.x > 50.3f);
		at(s, 58.5f);
		run("frames 20");
		Assert.True(s.transform.localScale.x < 0 && s.GetComponent<Rigidbody2D>().velocity.x < 0);
		at(s, -19);
		run("frames 40");
		Assert.True(s.transform.localScale.x > 0 && s.GetComponent<Rigidbody2D>().velocity.x > 0);
	}

	[Fact]
	public void SkeletonFleesSlowerThanAFollowingHeroThenFacesShootsAndHits()
	{
		run("frames 1");
		var s = find("skelet");
		heroAt(44);
		// The hero starts at x 44 and keeps walking right for the whole loop.
		run("send Canvas right");
		var shots = new HashSet<StrelaEvent>();
		bool drew = false;
		for (int i = 0; i < 300; i++)
		{
			run("frames 1");
			float side = Mathf.Sign(hero.transform.position.x - s.transform.position.x);
			// Records whether the skeleton has stood still, facing the hero, with isAttack set. A
			// new arrow passes only if such a draw came first.
			drew |= s.GetComponent<Animator>().GetBool("isAttack") && side == s.transform.localScale.x && s.GetComponent<Rigidbody2D>().velocity.x == 0;
			// HashSet.Add returns false for arrows already seen, so each arrow is checked once, on
			// the first frame it exists.
			foreach (var a in Object.FindObjectsOfType<StrelaEvent>().Where(shots.Add))
				Assert.True(drew && side == Mathf.Sign(a.GetComponent<Rigidbody2D>().velocity.x));
			// The `a &&` part skips destroyed arrows. No arrow may have become Static during the
			// chase.
			Assert.DoesNotContain(shots, a => a && a.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static);
		}
		Assert.True(shots.Count > 0 && pc.getHealth() < 3);
	}

	[Fact]
	public void SkeletonLosesAHeroWhoLeavesDuringTheDraw()
	{
		run("frames 1");
		var s = find("skelet");
		heroAt(56);
		at(s, 58.5f);
		// Waits up to 300 frames for the draw to start, then moves the hero back to x 45. The shot
		// must be dropped and the skeleton must walk again.
		for (int i = 0; i < 300 && !s.GetComponent<Animator>().GetBool("isAttack"); i++) run("frames 1");
		heroAt(45);
		run("frames 10");
		Assert.Null(Object.FindObjectOfType<StrelaEvent>());
		Assert.NotEqual(0, s.GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void CyclopsTakesIdleMeteorAndHammerTurns()
	{
		run("load level_5_2");
		var c = find("ciklop");
		var wheel = find("ciklop/down").GetComponent<WheelJoint2D>();
		var axes = new HashSet<AxeEvent>();
		bool meteor = false, hammer = false, walks = false;
		float x0 = c.transform.position.x, m0 = 0;
		for (int i = 0; i < 1000; i++)
		{
			run("frames 1");
			float x = c.transform.position.x, m = wheel.motor.motorSpeed;
			// Counts as walking only when a small step (under 0.5 per frame) follows the sign of
			// the last motor speed. For example, with m0 = 2, a step from 10.00 to 10.03 counts,
			// but a jump of 0.5 or more does not.
			walks |= m0 != 0 && x != x0 && Mathf.Abs(x - x0) < 0.5f && Mathf.Sign(x - x0) == Mathf.Sign(m0);
			(x0, m0) = (x, m);
			foreach (var a in Object.FindObjectsOfType<AxeEvent>().Where(axes.Add))
			{
				// Exact comparisons: a meteor axe spawns at y 6 and a hammer axe spawns at exactly
				// (3.5, 1, 0).
				meteor |= a.transform.position.y == 6;
				hammer |= a.transform.position == new Vector3(3.5f, 1, 0);
			}
		}
		Assert.True(meteor && hammer && walks);
	}

	[Fact]
	public void CyclopsPatrolsTurnsChargesAndHits()
	{
		run("load level_5_2");
		var c = get<Ciklop>("ciklop");
		var wheel = find("ciklop/down").GetComponent<WheelJoint2D>();
		// Waits until the walk animation's speed parameter reaches 1 before reading the patrol
		// motor speed.
		for (int i = 0; i < 1000 && c.GetComponent<Animator>().GetFloat("speed") != 1; i++) run("frames 1");
		c.currentTimeIdleState = 1000;
		float patrol = wheel.motor.motorSpeed, x = c.transform.position.x;
		run("frames 10");
		Assert.True(patrol > 0 && c.transform.position.x > x);
		for (int i = 0; i < 300 && wheel.motor.motorSpeed > 0; i++) run("frames 1");
		Assert.Equal(-patrol, wheel.motor.motorSpeed);
		Assert.InRange(c.transform.position.x, 12, 13);
		for (int i = 0; i < 300 && wheel.motor.motorSpeed == -patrol; i++) run("frames 1");
		// The charge must run at twice the reversed patrol speed. For example, a patrol of 3
		// becomes -3 at the turn and then -6.
		Assert.Equal(-2 * patrol, wheel.motor.motorSpeed, 3);
		Assert.InRange(c.transform.position.x, 4, 5);
		run("frames 40");
		Assert.True(pc.getHealth() < 3);
	}

	[Fact]
	public void CyclopsShieldsSomeHitsAndItsDeathOpensTheDoor()
	{
		run("load level_5_2", "frames 1");
		var c = get<Ciklop>("ciklop");
		c.pause = true;
		bool shielded = false;
		// The boss is paused so it stands still for up to 60 hits. A hit that leaves health
		// unchanged while isDeff is set counts as shielded.
		for (int i = 0; i < 60 && !c.isDead(); i++)
		{
			int hp = c.getHealth();
			hit(c.gameObject);
			shielded |= c.getHealth() == hp && c.GetComponent<Animator>().GetBool("isDeff");
		}
		Assert.True(shielded && c.isDead() && count<money>() >= 30);
		// The door stays closed in the frame of death and opens only after ten more frames, when
		// the boss is gone.
		Assert.False(open("bossDoor"));
		run("frames 10");
		Assert.True(open("bossDoor") && c == null);
		Assert.Contains(Object.FindObjectsOfType<timeToLive>(), t => t.name.Contains("ciclipKill"));
	}

	[Fact]
	public void GhostWaitsWhilePausedThenDashesFromAllFourPoints()
	{
		run("load level_10_4");
		var b = get<BossChost>("chost");
		b.pause = true;
		run("frames 100");
		// While paused for 100 frames the ghost must stay exactly at (6, 3, 0).
		Assert.Equal(new Vector3(6, 3, 0), b.transform.position);
		b.pause = false;
		var used = new HashSet<int>();
		bool minions = false;
		float near = 99;
		for (int i = 0; i < 4000; i++)
		{
			run("frames 1");
			// Marks each of the four respawn points whose position the ghost matches exactly on
			// this frame.
			used.UnionWith(Enumerable.Range(0, 4).Where(k => b.RespawnPoints[k].position == b.transform.position));
			minions |= count<ChostChildEvent>() > 0;
			near = Mathf.Min(near, Vector3.Distance(b.transform.position, hero.transform.position));
		}
		Assert.Equal(4, used.Count);
		Assert.True(minions && near < 0.2f && pc.getHealth() < 3);
	}

	[Fact]
	public void GhostMinionFliesAtTheHeroAndHurtsHim()
	{
		run("load level_10_4");
		get<BossChost>("chost").pause = true;
		run("frames 1");
		var m = ChostChildEvent.Create(new Vector3(4, 0.5f, 0), Quaternion.identity);
		run("frames 30");
		// The minion starts at x 4 and must pass x 3.5 within 30 frames. After 60 more it must be
		// gone and the hero at health 2, which is one hit from the starting 3.
		Assert.True(m.transform.position.x < 3.5f);
		run("frames 60");
		Assert.True(m == null && pc.getHealth() == 2);
	}

	[Fact]
	public void GhostDeathOpensTheDoor()
	{
		run("load level_10_4", "frames 1");
		var b = get<BossChost>("chost");
		b.pause = true;
		for (int i = 0; i < 40 && !b.isDead(); i++) hit(b.gameObject);
		Assert.False(open("bossDoor"));
		run("frames 10");
		Assert.True(open("bossDoor") && b == null);
	}

	[Fact]
	public void ArrowFliesNoseFirstHurtsAndCountsTheKill()
	{
		run("frames 1");
		var s = get<Smile_1>("smile_1");
		at(s.gameObject, 4);
		click(s.transform.position);
		var arrow = Object.FindObjectOfType<StrelaEvent>().transform;
		run("frames 2");
		var v = arrow.GetComponent<Rigidbody2D>().velocity;
		// The arrow must be falling, and its local x axis must be within 0.1 degrees of its
		// velocity.
		Assert.True(v.y < 0 && Vector2.Angle(arrow.rotation * new Vector3(1, 0, 0), v) < 0.1f);
		run("frames 20");
		Assert.True(arrow == null && s.getHealth() == 1);
		click(s.transform.position);
		run("frames 12");
		// In the axe test smile_1 has health 2, so the first arrow leaves 1 and the second one
		// kills.
		Assert.True(s.isDead());
		click(s.transform.position);
		run("frames 12");
		// Clicking the dead body spawns no arrow, and the body still exists 12 frames after death.
		Assert.True(s != null && Object.FindObjectOfType<StrelaEvent>() == null);
		GameData.saveData();
		// Only after saveData does PlayerPrefs hold the kill count, which must be exactly 1.
		Assert.Equal(1, PlayerPrefs.GetInt("ed::countKillEnemy"));
	}

	[Fact]
	public void ArrowSticksInTheGroundHarmlessUntilItsLifetimeEnds()
	{
		run("frames 1");
		click(new Vector3(2, 0, 0));
		var arrow = Object.FindObjectOfType<StrelaEvent>().GetComponent<Rigidbody2D>();
		run("frames 20");
		Assert.Equal(RigidbodyType2D.Static, arrow.bodyType);
		var s = get<Smile_2>("smile_2");
		at(s.gameObject, arrow.transform.position.x, arrow.transform.position.y);
		run("frames 10");
		// An arrow stuck in the ground must not hurt smile_2 when it stands on it; health stays 4.
		Assert.Equal(4, s.getHealth());
		run("frames 230");
		Assert.True(arrow == null);
	}

	[Fact]
	public void AxeHurtsOnlyTheHerosSideAndSticks()
	{
		run("frames 1");
		var s = get<Smile_1>("smile_1");
		var miss = AxeEvent.Create(s.transform.position + Vector3.up, Quaternion.identity);
		var hits = AxeEvent.Create(hero.transform.position + Vector3.up * 1.5f, Quaternion.identity);
		run("frames 30");
		// Each axe drops from above one target. Only the one over the hero does damage (3 to 2)
		// and is destroyed. The other turns Kinematic and is gone within 230 frames.
		Assert.True(s.getHealth() == 2 && pc.getHealth() == 2 && hits == null);
		Assert.Equal(RigidbodyType2D.Kinematic, miss.GetComponent<Rigidbody2D>().bodyType);
		run("frames 230");
		Assert.True(miss == null);
	}

	[Fact]
	public void ChestOpensAndDropsAndKeyDoorNeedsTheKey()
	{
		heroAt(8);
		run("send Canvas action", "frames 5");
		// The chest opens at once, but its 10 coins reach the hero only after about 40 frames.
		Assert.True(get<chest>("chest").isOpen() && pc.countMoney == 0);
		run("frames 40");
		Assert.Equal(10, pc.countMoney);
		heroAt(14);
		run("send Canvas action", "frames 30");
		Assert.False(open("keyDoor"));
		// Without the key the door stays shut. After a visit to x 12 and back, isKey is set and
		// the same action opens it.
		heroAt(12);
		heroAt(14);
		run("send Canvas action", "frames 2");
		Assert.True(pc.isKey && open("keyDoor"));
	}

	[Fact]
	public void LeverStartsThePlatformAndTheDoorWantsLevers1And3()
	{
		var platform = find("platform").transform;
		heroAt(20);
		run("frames 50");
		Assert.Equal(1.5f, platform.position.y);
		run("send Canvas action", "frames 25");
		Assert.True(platform.position.y > 1.8f);
		// Levers sit at x 20, 22 and 24. With all three on the door stays hidden. Turning 22 off
		// leaves 20 and 24 on, which shows and opens it.
		foreach (var x in new[] { 22, 24 }) { heroAt(x); run("send Canvas action"); }
		run("frames 2");
		Assert.False(get<SpriteRenderer>("leverDoor").enabled || open("leverDoor"));
		heroAt(22);
		run("send Canvas action", "frames 2");
		Assert.True(get<SpriteRenderer>("leverDoor").enabled && open("leverDoor"));
		at(hero, 28, platform.position.y + 0.7f);
		// The hero rides the platform up to y 4.3, then walks right and must settle on the ledge
		// at y 4.25 past x 29.
		for (int i = 0; i < 300 && hero.transform.position.y < 4.3f; i++) run("frames 1");
		run("send Canvas right", "frames 20", "send Canvas rightStop", "frames 60");
		Assert.True(hero.transform.position.x > 29 && Mathf.Abs(hero.transform.position.y - 4.25f) < 0.05f, hero.transform.position.ToString());
	}

	[Fact]
	public void SpikesHurtOncePerEntryWhileTheyCycle()
	{
		var anim = get<Animator>("spikes");
		heroAt(30);
		// Stepping on the spikes costs one health and sets next. Staying through the cycle costs
		// nothing more. Only a new entry, via x 31.6 and back, takes another point.
		Assert.True(pc.getHealth() == 2 && anim.GetBool("next"));
		run("frames 10");
		Assert.False(anim.GetBool("next"));
		run("frames 53");
		Assert.True(anim.GetBool("next"));
		run("frames 40");
		Assert.Equal(2, pc.getHealth());
		heroAt(31.6f);
		heroAt(30);
		Assert.Equal(1, pc.getHealth());
	}

	[Fact]
	public void GraveyardSpawnsUpToItsCapCountsAndShowsTheDoor()
	{
		var grave = get<Mogils>("graveyard");
		run("frames 1");
		// The counter starts at 0/3. Two spawns appear within 200 frames. Killing one lets a third
		// spawn, and the door shows only once all spawns are dead.
		Assert.True(text("tGrave") == "0/3" && !find("graveDoor").activeSelf);
		run("frames 200");
		Assert.Equal("2/3", text("tGrave"));
		var first = grave.enemyByTime[0];
		for (int i = 0; i < 5 && !first.isDead(); i++) hit(first.gameObject);
		run("frames 60");
		Assert.True(text("tGrave") == "3/3" && !find("graveDoor").activeSelf);
		// A copy is looped over, so the loop does not change if enemyByTime changes as enemies
		// die.
		foreach (var e in grave.enemyByTime.ToArray())
			for (int i = 0; i < 5 && !e.isDead(); i++) hit(e.gameObject);
		run("frames 2");
		Assert.True(find("graveDoor").activeSelf);
	}

	[Fact]
	public void FlierGoesBackAndForthPausingAtTheEnds()
	{
		var bat = find("bat").transform;
		var flier = bat.GetComponent<TranslatedKinematik>();
		// The end pause is set to 1. The bat must sit at exactly x 33 after 40 frames, pass 35.7,
		// hold for 30 frames, then head back at a height of 1.5.
		flier.timePause = flier.currTimePause = 1;
		run("frames 40");
		Assert.Equal(33f, bat.position.x);
		run("frames 160");
		float end = bat.position.x;
		Assert.True(end > 35.7f);
		run("frames 30");
		Assert.Equal(end, bat.position.x);
		run("frames 60");
		Assert.True(bat.position.x < end - 0.5f && bat.position.y == 1.5f);
	}

	[Fact]
	public void TrapDropsItsStoneWhenACreatureEnters()
	{
		run("frames 1");
		var stone = find("stone");
		Assert.False(stone.activeSelf);
		// A coin landing in the trap must not set it off; only the hero does.
		ObjectGenerator.createMoney(find("trap").transform.position, 1);
		run("frames 5");
		Assert.False(stone.activeSelf);
		heroAt(78);
		Assert.True(stone.activeSelf);
		run("frames 60");
		Assert.Equal(1.5f, stone.transform.position.y, 1);
		pc.addHealth(-3);
		// Dying and pressing Continue must reset the stone to inactive at (78, 4, 0), ready to
		// fall again.
		run("frames 1", "click Canvas/dlgDeathPro/btnContinue", "frames 1");
		Assert.False(stone.activeSelf);
		Assert.Equal(new Vector3(78, 4, 0), stone.transform.position);
		heroAt(78);
		Assert.True(stone.activeSelf);
	}

	[Fact]
	public void OnlyPositiveResponseStatusesAreSuccesses()
	{
		// Success and SuccessWithStale count as success; InternalError and Timeout do not.
		Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Success) && CommonTypesUtil.StatusIsSuccess(ResponseStatus.SuccessWithStale));
		Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.InternalError) || CommonTypesUtil.StatusIsSuccess(ResponseStatus.Timeout));
	}
}
