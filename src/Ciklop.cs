/*
 * A cyclops boss that cycles through three random states. Each state teleports it to a matching
 * door transform. In ATTACK_METEOR and ATTACK_MOLOT it stands still, counts down IdleBegin and
 * then sets isAttack. onAttackEndAnimation performs the attack, either enabling the fireball
 * generator or spawning perfabMolot, and switches to IdleEnd before the next roll. In IDLE it
 * patrols by driving the WheelJoint2D motor on down, turning at platform edges and walls. It
 * chases the hero in range and strikes in melee, and rolls again after timeIdleState. A random
 * shield roll can block hits. Death drops money, opens the door and spawns a kill effect.
 */
using UnityEngine;
using game_utils;
using utils;

/// <summary>
/// Циклоп
/// </summary>
public class Ciklop : UI_HeadlthObject
{
	public AudioClip axeClip;
	public AudioClip agroClip;
	public GameObject door;
	public GameObject perfabMolot;

	public enum StateClobal
	{
		ATTACK_METEOR,
		ATTACK_MOLOT,
		IDLE,
		NONE
	};

	private enum StateSub
	{
		IdleBegin,	//Пауза перед действием
		Action,		//Действие
		IdleEnd		//Пауза конец
	};
	public int napr = 1;
	private float SPEED = 10f;
	private float SPEED_AGRO = 1f;

	private string KILL_PERFAB_NAME = "perfabs\\enemyKill\\ciclipKill";
	private StateClobal currentState = StateClobal.NONE;

	private StateSub currentStateSub;

	private float currentTime;
	public float currentTimeIdleState;

	private Animator _animator;
	public GameObject down;
	public GameObject target;
	
	public Transform deffPosition;

	public Transform endPlatform;
	public Transform wall;
	public LayerMask whatIsGround;
    private GameObject targetGO;
    private GameObject player;

	private WheelJoint2D wj2DDown;
	private float timeTargetLoose;
	private bool fasingLeft = false;
	public float dist;

	public bool pause = true;
    public float timeIdleState = 3.0f;
    public GameObject positionFireball;
    private float timeMeteorIdleStart = 1.0f;
    private float timeMeteorIdleStop = 1.0f;

    private float timeMolotIdleStart = 2.0f;
    private float timeMolotIdleStop = 2.0f;

	private float endPlatformRadius = 0.02f;

    public GameObject doorIdle;
	public GameObject doorMeteor;
	public GameObject doorMolot;
	// Use this for initialization
	void Start()
	{
		this.timeTargetLoose = Constans.TIME_TARGET_LOOSE_CICLOP;
        player = GameUtils.getHero();
        animator = GetComponent<Animator> ();
		rb2D = GetComponent<Rigidbody2D> ();
		translatedKinematik = GetComponent<TranslatedKinematik> ();
		wj2DDown = down.GetComponent<WheelJoint2D> ();
        setMaxHealth(Constans.HP_CICLOP);
		init ();
		goMove();
		newState();
    }

    private void newState() 
    {
        // Re-rolling the current state is ignored by changeState. Its timer stays expired, so
        // Update rolls again on the next frame until a different state comes up.
        int rnd = UnityEngine.Random.Range(0, 3);
        if(rnd == 0)
        {
            changeState(StateClobal.ATTACK_METEOR);
        }
        if(rnd == 1)
        {
            changeState(StateClobal.ATTACK_MOLOT);
        }
        if (rnd == 2)
        {
            changeState(StateClobal.IDLE);
        }
    }

    private void changeState(StateClobal newState) 
	{
		if (currentState != newState)
		{
			currentState = newState;

			if (newState == StateClobal.IDLE)
			{
                transform.position = doorIdle.transform.position;
				goMove();
			}
			if (newState == StateClobal.ATTACK_METEOR)
			{
                transform.position = doorMeteor.transform.position;
                // The IDLE countdown is armed when an attack starts. It does not tick during the
                // attack, so the following IDLE lasts the full timeIdleState.
                currentTimeIdleState = timeIdleState;
                currentStateSub = StateSub.IdleBegin;
				currentTime = timeMeteorIdleStart;
				// stop sets SPEED to 0, which keeps the motor at rest until goMove runs again on
				// IDLE entry or after a defend or melee animation.
				stop();
			}
			if (newState == StateClobal.ATTACK_MOLOT)
			{
                transform.position = doorMolot.transform.position;
                currentTimeIdleState = timeIdleState;
				currentStateSub = StateSub.IdleBegin;
				currentTime = timeMolotIdleStart;
				stop();
			}

		}
	}

	private bool isHeroVisible()
	{
		dist = Vector3.Distance(transform.position, player.transform.position);

		if (dist < Constans.DIST_VISIBLE_CICLOP)
			return true;
		return false;
	}

	public override bool onIsDisableDamage()
	{
		// A failed roll returns true at once. On success a hit effect is parented at deffPosition,
		// the defend animation starts only if it is not already running, and the method returns
		// false.
		if (!Constans.isPercent(Constans.PRCENT_SHILD_CICLOP))
		{
			return true;
		}

		Object prefab = Resources.Load("fx\\Shoot Hits 01");

		GameObject effect = (Instantiate(prefab, deffPosition.position, Quaternion.identity) as GameObject);
		effect.transform.parent = transform;
	
		if (animator.GetBool("isDeff"))
			return false;

		animator.SetBool("isDeff", true);

		stop();

		return false;
	}

	private bool isHeroAttackDist()
	{
        dist = Vector3.Distance(transform.position, player.transform.position);

		if (dist < Constans.DIST_ATTACK_CICLOP)
			return true;
		return false;
	}

	private int getNaprByTarget()
	{
		int res = -1;

		// A target to the right gives 1, and anything else gives -1. scale.x is set to exactly
		// that sign.
		if (targetGO.transform.position.x > transform.position.x)
		{
			// На право
			res = 1;
			fasingLeft = false;
		}
		else
		{
			// На лево
			fasingLeft = true;
		}

		// decay fasing
		Vector2 scale = transform.localScale;
		scale.x = res;
		transform.localScale = scale;
		return res;
	}

	// Update is called once per frame
	void Update()
	{
		if (pause)
			return;

		if (currentState == StateClobal.ATTACK_METEOR)
		{
			if (currentStateSub == StateSub.IdleBegin)
			{
                currentTime -= Time.deltaTime;
                if (currentTime <= 0.0f)
                {
                    animator.SetBool("isAttack", true);
                }
			}

			if (currentStateSub == StateSub.IdleEnd)
			{
				// Задержка после удара
				currentTime -= Time.deltaTime;
				if (currentTime <= 0.0f)
				{
					// end state
					newState();
				}
			}

            
		}
		else if (currentState == StateClobal.ATTACK_MOLOT)
		{
			if (currentStateSub == StateSub.IdleBegin)
			{
                currentTime -= Time.deltaTime;
                if (currentTime <= 0.0f)
                {
                    animator.SetBool("isAttack", true);
                }
			}

			if (currentStateSub == StateSub.IdleEnd)
			{
				// Задержка после удара
				currentTime -= Time.deltaTime;
				if (currentTime <= 0.0f)
				{
					// end state
					newState();
				}
			}

			
		}
		else
		{
            currentTimeIdleState -= Time.deltaTime;
            if (currentTimeIdleState <= 0)
            {
                newState();
            }
            else 
            {
                // A dead body does not patrol or re-aggro, although the idle countdown above still
                // runs.
                if (animator.GetBool("isDead"))
                    return;
                // Chek agro
			    timeTargetLoose -= Time.deltaTime;
			    // Aggro is suspended after each turn, because turning resets timeTargetLoose.
			    if (timeTargetLoose < 0 && isHeroVisible())
			    {
				    targetGO = player;
				    SPEED_AGRO = Constans.SPEED_AGRO_CICLOP;
			    }
			    else
			    {
				    targetGO = null;
				    SPEED_AGRO = 1f;
			    }
			
			    // agro or not
			    if (targetGO != null)
			    {
				    napr = getNaprByTarget();
				
				    if (isHeroAttackDist())
				    {
					    // stop zeroes SPEED, so the motor line below computes 0 until goMove
					    // restores it.
					    stop();
					    attack();
				    }
			    }
			
			    // change  napr
			    bool isCollade = Physics2D.OverlapCircle(endPlatform.position, endPlatformRadius, whatIsGround);
			    if (isCollade)
			    {
				    isCollade = !Physics2D.OverlapCircle(wall.position, endPlatformRadius, whatIsGround);
			    }
			
			    if (!isCollade)
			    {
				    napr *= -1;
				    flipFace();
				    timeTargetLoose = Constans.TIME_TARGET_LOOSE_CICLOP;
			    }
			
			    animator.SetFloat("speed", 1.0f);
			    JointMotor2D motor = wj2DDown.motor;
			    // Example: SPEED 10, deltaTime 0.02 and SPEED_AGRO 1 give 200 with the sign of
			    // napr.
			    motor.motorSpeed = napr * SPEED * Time.deltaTime * 1000 * SPEED_AGRO;
			    wj2DDown.motor = motor;
            }
		}
		
	}

	public void goMove()
	{
		// DELTA_SPEED_CICLOP acts as a percentage. For example, 50 gives half of SPEED_CICLOP.
		SPEED = Constans.SPEED_CICLOP * Constans.DELTA_SPEED_CICLOP.getVal()/100;
	}
	public void stop()
	{
		animator.SetFloat("speed", -1f);
		JointMotor2D motor = wj2DDown.motor;
		motor.motorSpeed = 0;
		wj2DDown.motor = motor;
		SPEED = 0;

	}

	public void attack()
	{
		animator.SetBool("isAttack", true);
	}

	public void onDeffEndAnimation()
	{
		animator.SetBool("isDeff", false);
		goMove();
	}

    public void onAttackEndAnimation() 
	{
		animator.SetBool("isAttack", false);
		// Clears isAttack first, then acts on the state that was current when the animation ended.
		if (currentState == StateClobal.ATTACK_METEOR)
		{
            playSound(agroClip);
            positionFireball.GetComponent<RandomGenerator>().isgo = true;
			
			currentStateSub = StateSub.IdleEnd;
			currentTime = timeMeteorIdleStop;
			stop();
		}
		else
		if (currentState == StateClobal.ATTACK_MOLOT)
		{
			Instantiate(this.perfabMolot, deffPosition.position, Quaternion.identity);
			playSound(axeClip);
			
			currentStateSub = StateSub.IdleEnd;
			currentTime = timeMolotIdleStop;
			stop();
		}
		else
		{
			// стандартная атака
			if (isHeroAttackDist() && targetGO != null)
			{
				healthObject damager = targetGO.GetComponent<healthObject>();
				damager.addHealth(Constans.DAMAGE_CICLOP.getVal());
			}
			goMove();
		}
	}

	// Call when       end animation "dead".
	public void onDeadEndAnimation()
	{
		// Открыть двери
        if (door != null)
		{
			OpenObject openObject = door.GetComponent<OpenObject>();
			openObject.openKey = false;
			openObject.action();
		}

		// stop animations
		animator.enabled = false;

		// remove target colider
		PlayerController pc = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
		// The player object may carry PlayerController, ggArher or ggArher_2, and the first one
		// found drops this boss as a target.
		if (pc)
		{
			pc.removeTarget(GetComponent<healthObject>());
		}
		else
		{
			ggArher ggArher = Utils.GameObjectFindByName("Player").GetComponent<ggArher>();
			if (ggArher != null) ggArher.removeTarget(GetComponent<healthObject>());
			else Utils.GameObjectFindByName("Player").GetComponent<ggArher_2>().removeTarget(GetComponent<healthObject>());
		}

		Object prefab = Resources.Load(KILL_PERFAB_NAME);
		if (prefab == null)
		{
			Debug.LogError("Resource \"" + KILL_PERFAB_NAME + "\" not loaded");
			return;
		}

		GameObject explosionGO = (Instantiate(prefab, transform.position, Quaternion.identity) as GameObject);
		// The kill effect copies the body's scale, so it faces the same way.
		explosionGO.transform.localScale = transform.localScale;

		// own destroy;
		Destroy(gameObject);
		
	}
	
	protected override void dead()
	{
		if (deathClip != null)
			playSound(deathClip);

		base.dead();
		stop();

		animator.SetBool("isDead", true);
		// Switching to Dynamic lets the body fall under physics during the death animation.
		rb2D.bodyType = RigidbodyType2D.Dynamic;
		
		ObjectGenerator.createMoney(transform.position, Constans.MONEY_CICLOP);
	}

	

	void flipFace()
	{
		fasingLeft = !fasingLeft;
		Vector2 scale = transform.localScale;
		// Negating scale.x keeps its magnitude, unlike getNaprByTarget, which writes ±1.
		scale.x *= -1;
		transform.localScale = scale;
	}

}
