using UnityEngine;

// Global namespace: chest.cs and spike.cs import only game_utils, ggColide.cs only utils.
/// <summary>A value drawn at random from min..max (both included).</summary>
public struct RandomVal
{
	public int min, max;

	public RandomVal(int min, int max)
	{
		this.min = min;
		this.max = max;
	}

	public int getVal() { return Random.Range(min, max + 1); }
}

/// <summary>
/// Game balance. Damage is negative (addHealth adds it); times in seconds of game time; distances
/// in world units; speeds per second; DELTA_SPEED_* in percent of the speed.
/// </summary>
public static class Constans
{
	// hero
	public const int HR_HERO = 3;
	public const int COUNT_STRELS_START = 10;
	public static readonly RandomVal COUNT_STRELS_CHEST = new RandomVal(3, 5);
	public static readonly RandomVal DAMAGE_HERO_1 = new RandomVal(-2, -1);
	public const float TIME_IMAGE_UP = 1f;

	// arrows (impulse), aim sweep in degrees per second
	public const float FORCE_STRELA = 15f;
	public static readonly RandomVal FORCE_DELTA = new RandomVal(-1, 1);
	public static readonly RandomVal DAMAGE_STRELA = new RandomVal(-1, -1);
	public const float TIME_LIVE_STRELA = 5f;
	public const float SPEED_STRELA_NAPR = 90f;

	// chest drop: number of pickups
	public const int HEALTH_CHEST = 1;
	public const int MONEY_CHEST = 10;
	public const int STRELS_CHEST = 1;

	public static readonly RandomVal DAMAGE_SPIKE = new RandomVal(-1, -1);

	// small enemies
	public const int HP_BAT = 2;
	public static readonly RandomVal MONEY_BAT = new RandomVal(1, 3);
	public static readonly RandomVal DAMAGE_BAT = new RandomVal(-1, -1);
	public const int HP_BAT_EYE = 3;
	public static readonly RandomVal MONEY_BAT_EYE = new RandomVal(2, 4);
	public static readonly RandomVal DAMAGE_BAT_EYE = new RandomVal(-1, -1);
	public const int HP_BAT_BOSS = 8;
	public static readonly RandomVal MONEY_BAT_BOSS = new RandomVal(5, 10);
	public static readonly RandomVal DAMAGE_BAT_BOSS = new RandomVal(-1, -1);
	public const int HP_SMILE_1 = 2;
	public static readonly RandomVal MONEY_SMILE_1 = new RandomVal(1, 3);
	public static readonly RandomVal DAMAGE_SMILE_1 = new RandomVal(-1, -1);
	public const int HP_SMILE_2 = 4;
	public static readonly RandomVal MONEY_SMILE_2 = new RandomVal(2, 4);
	public static readonly RandomVal DAMAGE_SMILE_2 = new RandomVal(-1, -1);

	// skeleton archer
	public const int HP_SKELET_3 = 4;
	public static readonly RandomVal MONEY_SKELET_3 = new RandomVal(3, 5);
	public static readonly RandomVal STRELS_SKELET_3 = new RandomVal(0, 1);
	public const int DAMAGE_SKELET_3 = -1;
	public const float SPEED_SKELET_3 = 1.5f;
	public static readonly RandomVal DELTA_SPEED_SKELET_3 = new RandomVal(80, 120);
	public const float SPEED_AGRO_SKELET_3 = 0.75f; // it backs away slower than the hero walks (3), so a follower comes into its reach
	public const float DIST_VISIBLE_SKELET_3 = 6f;
	public const float DIST_ATTACK_SKELET_3 = 2.5f; // its arrow (about 5 units/s) reaches about this far before it falls
	public const float TIME_TARGET_LOOSE_SKELET_3 = 2f;
	public const float TIME_ATTACK_SKELET_3 = 1.5f;

	// cyclops boss
	public const int HP_CICLOP = 20;
	public const int MONEY_CICLOP = 30;
	public static readonly RandomVal DAMAGE_CICLOP = new RandomVal(-2, -1);
	public const float SPEED_CICLOP = 10f; // wheel motor factor (Ciklop: SPEED * deltaTime * 1000)
	public static readonly RandomVal DELTA_SPEED_CICLOP = new RandomVal(80, 120);
	public const float SPEED_AGRO_CICLOP = 2f;
	public const float DIST_VISIBLE_CICLOP = 5f;
	public const float DIST_ATTACK_CICLOP = 1.5f;
	public const float TIME_TARGET_LOOSE_CICLOP = 2f;
	public const int PRCENT_SHILD_CICLOP = 30;

	// ghost boss
	public const int HP_BOSS_CHOST = 20;
	public const int MONEY_BOSS_CHOST = 30;
	public static readonly RandomVal DAMAGE_BOSS_CHOST = new RandomVal(-1, -1);
	public const float SPEED_BOSS_CHOST = 6f;
	public const float TIME_TO_BOSS_CHOST_CHILD = 0.5f;
	public static readonly RandomVal DAMAGE_BOSS_CHOST_CHILD = new RandomVal(-1, -1);
	public const float TIME_LIVE_BOSS_CHOST_CHILD = 4f;

	// true with probability p percent
	public static bool isPercent(int p)
	{
		return Random.Range(0, 100) < p;
	}
}
