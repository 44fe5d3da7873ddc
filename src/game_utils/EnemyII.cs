using UnityEngine;

namespace game_utils
{
	/// <summary>
	/// A walking enemy, patrolling like Ciklop: walks by napr (1 = to +x) at SPEED units a second,
	/// turns where endPlatform finds no ground or wall finds a wall (both children placed ahead, on
	/// its +x side, mirrored by localScale.x = napr). Once timeTargetLoose has run out, a hero within
	/// distVizible is its target (speed times speedAgro); each turn reloads timeTargetLoose with ttl.
	/// The subclass decides what to do about the hero in onUpdateActionTarget.
	/// </summary>
	public abstract class EnemyII : UI_HeadlthObject
	{
		public int napr = 1;
		public Transform endPlatform;
		public Transform wall;
		public LayerMask whatIsGround;

		protected string KILL_PERFAB_NAME;
		protected float timeTargetLoose;
		protected float ttl;
		protected float distVizible;
		protected float distAttack;
		protected float speedAgro;
		protected int damage;
		protected float SPEED;
		protected bool fasingLeft;
		protected GameObject targetGO;
		protected GameObject player;

		private float SPEED_AGRO = 1f;
		private float endPlatformRadius = 0.02f;

		override public void init()
		{
			player = GameUtils.getHero();
			animator = GetComponent<Animator>();
			rb2D = GetComponent<Rigidbody2D>();
			base.init();
			goMove();
		}

		void Update()
		{
			if (isDead())
				return;
			// It stands while the attack plays; a hero gone out of sight is lost meanwhile.
			if (animator.GetBool("isAttack"))
			{
				if (!isHeroVisible())
					targetGO = null;
				return;
			}

			timeTargetLoose -= Time.deltaTime;
			if (timeTargetLoose < 0 && isHeroVisible())
			{
				targetGO = player;
				SPEED_AGRO = speedAgro;
			}
			else
			{
				targetGO = null;
				SPEED_AGRO = 1f;
			}

			onUpdateActionTarget();

			// The walk goes on only while there is ground ahead and no wall.
			bool isCollade = Physics2D.OverlapCircle(endPlatform.position, endPlatformRadius, whatIsGround);
			if (isCollade)
				isCollade = !Physics2D.OverlapCircle(wall.position, endPlatformRadius, whatIsGround);
			if (!isCollade)
			{
				napr *= -1;
				flipFace();
				timeTargetLoose = ttl;
			}

			animator.SetFloat("speed", SPEED > 0 ? 1f : -1f);
			rb2D.velocity = new Vector2(napr * SPEED * SPEED_AGRO, rb2D.velocity.y);
		}

		protected abstract void onUpdateActionTarget();

		// Sets SPEED, the walking speed.
		public abstract void goMove();

		protected bool isHeroVisible()
		{
			return Vector3.Distance(transform.position, player.transform.position) < distVizible;
		}

		protected bool isHeroAttackDist()
		{
			return Vector3.Distance(transform.position, player.transform.position) < distAttack;
		}

		// 1 when the target is to the right, else -1; faces it (localScale.x).
		protected int getNaprByTarget()
		{
			int res = targetGO.transform.position.x > transform.position.x ? 1 : -1;
			fasingLeft = res == -1;
			Vector2 scale = transform.localScale;
			scale.x = res;
			transform.localScale = scale;
			return res;
		}

		public void stop()
		{
			animator.SetFloat("speed", -1f);
			SPEED = 0;
			rb2D.velocity = new Vector2(0, rb2D.velocity.y);
		}

		public void attack()
		{
			animator.SetBool("isAttack", true);
		}

		// Animation event: a melee hit if the target is still in reach, then walking again.
		public virtual void onAttackEndAnimation()
		{
			animator.SetBool("isAttack", false);
			if (targetGO != null && isHeroAttackDist())
				targetGO.GetComponent<healthObject>().addHealth(damage);
			goMove();
		}

		// Loot, "isDead" and the falling body come from UI_HeadlthObject.
		protected override void dead()
		{
			base.dead();
			stop();
		}

		// Animation event at the end of "dead": the kill effect replaces the body.
		public void onDeadEndAnimation()
		{
			PlayerController pc = player.GetComponent<PlayerController>();
			if (pc != null)
				pc.removeTarget(this);
			else if (player.GetComponent<ggArher>() != null)
				player.GetComponent<ggArher>().removeTarget(this);
			else
				player.GetComponent<ggArher_2>().removeTarget(this);

			Object prefab = Resources.Load(KILL_PERFAB_NAME);
			if (prefab == null)
				Debug.LogError("Resource \"" + KILL_PERFAB_NAME + "\" not loaded");
			else
			{
				GameObject explosionGO = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
				explosionGO.transform.localScale = transform.localScale;
			}

			Destroy(gameObject);
		}

		void flipFace()
		{
			fasingLeft = !fasingLeft;
			Vector2 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		}
	}
}
