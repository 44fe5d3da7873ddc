/*
 * A ghost boss driven by two nested state machines that share one countdown, currentTime. Each
 * global state MOVE, ATTACK_FIRST or ATTACK_SIN runs the sub-phases RESPAWN, START and SPEED. In
 * RESPAWN it pauses, in START it is hidden at a random spawn point and fades in, and in SPEED it
 * moves and fades out. The boss then drops to IDLE, after which newState rolls again. Nothing runs
 * until pause is cleared. Touching the hero always hurts it. Death drops money, and the end of the
 * death animation opens the linked door.
 */
using System;
using UnityEngine;
using game_utils;
using utils;

/// <summary>
/// Босс призрак.
///    1. Погружение и воплощение в нужной точке (для воплощения выбираем одну из четырех точек в случайном порядке)
///    а время погружения с момента выбора точки) – 1 секунды.
///    
///    2. Ускорение(погружение) к герою и возврат вертикально на прежние позиции.
///    3. Погружение и выход в новом месте.
///    4. Движение по синусоиде с ноработой/уменьшением скорости как в слуае 3. 
///      При этом в этом промежутке времени босс ожидает столько, что бы скелетоны успели заспавнится, и начинает спавнить призраков каждые 2 секунды с нуля.
///      Призрак движется к корню текущей позиции призрака.
///    Все остольные действия повторяются в случайном порядке.
/// </summary>
public class BossChost : UI_HeadlthObject
{
	// Use this for initialization
	void Start()
	{
		// xStart is compared with each spawn point in changeStateMove to choose facing.
		xStart = transform.position.x;
		_animator = GetComponent<Animator> ();
        setMaxHealth(Constans.HP_BOSS_CHOST);
		init();
		newState();
		cTimeToChild = Constans.TIME_TO_BOSS_CHOST_CHILD;
	}

	private void newState() 
	{
		// Integer Random.Range excludes the upper bound, so rnd is 0, 1 or 2 with equal odds. IDLE
		// is never picked here.
		int rnd = UnityEngine.Random.Range(0, 3);
		if (rnd == 0)
		{
			changeState(StateClobal.ATTACK_FIRST);
		}

		if (rnd == 1)
		{
			changeState(StateClobal.MOVE);
		}
		if (rnd == 2)
		{
			changeState(StateClobal.ATTACK_SIN);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (pause)
		{
			return;
		}

		// Every phase change resets this single timer, so each branch below only reads its own
		// countdown.
		currentTime -= Time.deltaTime;
		if (currentState == StateClobal.IDLE && currentTime <= 0.0f)
		{
			// From IDLE every roll differs from the current state, so changeState always takes
			// effect and IDLE lasts exactly timeRespawn.
			newState();
		}
		else if (currentState == StateClobal.MOVE)
		{
			if (currentStateMove == StateMove.RESPAWN && currentTime <= 0.0f)
			{
				// RespawnPoints needs at least one entry, because START indexes it directly.
				this.currentRespawnPoint = UnityEngine.Random.Range(0, RespawnPoints.Length);
				changeStateMove(StateMove.START);
			}

			// This is a plain if, not an else if, so RESPAWN falls straight into START in the same
			// frame. currentTime is then timeStart, so the fade branch runs and sets alpha to 0.
			if (currentStateMove == StateMove.START && currentTime <= 0.0f)
			{
				changeStateMove(StateMove.SPEED);
			}
			else if (currentStateMove == StateMove.START)
			{
				// Уменьшаем исчезжновение.
				float progress = ((currentTime) / timeStart);
				Utils.SetAlpha(transform, 1 - progress);
			}

			if (currentStateMove == StateMove.SPEED && currentTime <= 0.0f)
			{
				changeState(StateClobal.IDLE);
			}
			else if (currentStateMove == StateMove.SPEED)
			{
				// Уменьшаем появление 
				Vector3 v = transform.position;
				// Alpha goes from 1 down to 0 over timeSpeed, which is 2 seconds, while the boss
				// slides horizontally.
				float progress = ((currentTime) / timeSpeed);
				Utils.SetAlpha(transform, progress);
				// The sign of scale.x was set on spawn. A point right of xStart gives -1, so the
				// boss moves left.
				if (transform.localScale.x < 0)
				{
					v.x -= Constans.SPEED_BOSS_CHOST*Time.deltaTime;
				}
				else
				{
					v.x += Constans.SPEED_BOSS_CHOST*Time.deltaTime;
				}
				transform.position = v;
			}

		}
		else if (currentState == StateClobal.ATTACK_FIRST)
		{

			if (currentStateMove == StateMove.RESPAWN && currentTime <= 0.0f)
			{
				this.currentRespawnPoint = UnityEngine.Random.Range(0, RespawnPoints.Length);
				changeStateMove(StateMove.START);
			}

			if (currentStateMove == StateMove.START && currentTime <= 0.0f)
			{
				playSound(attack_1, false);
				changeStateMove(StateMove.SPEED);
			}
			else if (currentStateMove == StateMove.START)
			{
				// Уменьшаем исчезжновение.
				float progress = ((currentTime) / timeStart);
				Utils.SetAlpha(transform, 1 - progress);
			}

			if (currentStateMove == StateMove.SPEED && currentTime <= 0.0f)
			{
				changeState(StateClobal.IDLE);
			}
			else if (currentStateMove == StateMove.SPEED)
			{
				// Уменьшаем появление 
				float progress = Vector3.Distance(transform.position, heroPosition);
				// Alpha is the remaining share of the starting distance. Example: it starts 10
				// units away and is now 4 away, so alpha is 0.4.
				float progress_2 = (progress / distanseStart);
				
				Utils.SetAlpha(transform, progress_2);
				// The target is the hero position captured when SPEED began. Arriving within 0.1
				// zeroes the timer, so the next frame goes to IDLE.
				if (progress < 0.1)
				{
					// На герое.
					currentTime = 0;
				}
				else
				{
					Vector3 direction = (transform.position - heroPosition);

					direction.Normalize();
					// direction points from the hero to the boss, so the negative factor reverses
					// it. Each frame the boss steps SPEED_BOSS_CHOST times deltaTime toward the
					// target.
					direction.x *= -Constans.SPEED_BOSS_CHOST * Time.deltaTime;
					direction.y *= -Constans.SPEED_BOSS_CHOST * Time.deltaTime;


					Vector3 v = transform.position;
					v.x += direction.x;
					v.y += direction.y;
					transform.position = v;

				}

			}
			
		}
		else if (currentState == StateClobal.ATTACK_SIN)
		{			
			if (currentStateMove == StateMove.RESPAWN && currentTime <= 0.0f)
			{
				this.currentRespawnPoint = UnityEngine.Random.Range(0, RespawnPoints.Length);
				changeStateMove(StateMove.START);
			}

			if (currentStateMove == StateMove.START && currentTime <= 0.0f)
			{
				playSound(attack_2, false);
				changeStateMove(StateMove.SPEED);
			}
			else if (currentStateMove == StateMove.START)
			{
				// Уменьшаем исчезжновение.
				float progress = ((currentTime) / timeStart);
				Utils.SetAlpha(transform, 1 - progress);
			}

			if (currentStateMove == StateMove.SPEED && currentTime <= 0.0f)
			{
				changeState(StateClobal.IDLE);
			}
			else if (currentStateMove == StateMove.SPEED)
			{
				// Уменьшаем появление 
				Vector3 v = transform.position;
				float progress = ((currentTime) / timeSpeed);
				Utils.SetAlpha(transform, progress);
				if (transform.localScale.x < 0)
				{
					
					v.x -= Constans.SPEED_BOSS_CHOST * Time.deltaTime;
					// The vertical step depends on the current x, which gives the wavy path: sine
					// when moving left, cosine when moving right.
					v.y += Mathf.Sin(v.x) / 20;
				}
				else
				{
					v.x += Constans.SPEED_BOSS_CHOST * Time.deltaTime;
					v.y += Mathf.Cos(v.x) / 20;
				}
				transform.position = v;

				// cTimeToChild only counts down during this phase and is not reset between
				// attacks. One child spawns each time it expires.
				cTimeToChild -= Time.deltaTime;
				if (cTimeToChild <= 0)
				{
					cTimeToChild = Constans.TIME_TO_BOSS_CHOST_CHILD;

					Quaternion rot = transform.rotation;
					ChostChildEvent.Create(transform.position, rot);
				}
			}
		}
	}

	private void changeStateMove(StateMove newState)
	{
		// currentStateMove starts at RESPAWN, the enum default, so the very first RESPAWN request
		// is ignored. currentTime keeps its initial 0, and the first attack picks a spawn point on
		// the first unpaused frame.
		if (currentStateMove != newState)
		{
			currentStateMove = newState;

			if (newState == StateMove.RESPAWN)
			{
				_animator.SetInteger("num", 1);
				currentTime = timeRespawn;

			}
			if (newState == StateMove.START)
			{
				currentTime = timeStart;

				Utils.SetAlpha(transform, 0); // Невидим

				// The boss is made invisible before it teleports, so the jump is not seen.
				transform.position = RespawnPoints[currentRespawnPoint].position;

				Vector3 scale = transform.localScale;
				if (xStart < transform.position.x)
				{
					scale.x = -1;
				}
				else
				{
					scale.x = 1;
				}
				transform.localScale = scale;
			}
			if (newState == StateMove.SPEED)
			{
				_animator.SetInteger("num", 3);

				Utils.SetAlpha(transform, 1); // Покаывается
				currentTime = timeSpeed;

				// The hero position is sampled only once here. ATTACK_FIRST then flies to that
				// fixed point, and distanseStart scales its fade.
				heroPosition = GameUtils.getHero().transform.position;
				distanseStart = Vector3.Distance(transform.position, heroPosition);
			}
		}
	}

	private void changeState(StateClobal newState)
	{
		// After a cycle currentStateMove stays SPEED. The next state's RESPAWN request therefore
		// differs and restarts the sub-phases.
		if (currentState != newState)
		{
			currentState = newState;

			if (newState == StateClobal.IDLE)
			{
				_animator.SetInteger("num", 1);
				currentTime = timeRespawn;
			}
			if (newState == StateClobal.MOVE)
			{
				changeStateMove(StateMove.RESPAWN);
				_animator.SetInteger("num", 1);
			}
			if (newState == StateClobal.ATTACK_FIRST)
			{
				changeStateMove(StateMove.RESPAWN);
				_animator.SetInteger("num", 1);
			}
			if (newState == StateClobal.ATTACK_SIN)
			{
				changeStateMove(StateMove.RESPAWN);
				_animator.SetInteger("num", 1);
			}
		}
	}

	void OnTriggerStay2D(Collider2D col)
	{
		PlayerController hero = col.gameObject.GetComponent<PlayerController>();
		// There is no state check, so contact hurts the hero even while the boss is faded out.
		if (hero == null)
		{
			return;
		}
        hero.addHealth(Constans.DAMAGE_BOSS_CHOST.getVal());
	}

	protected override void dead()
	{
		playSound(attack_3, false);
		base.dead();
		
		_animator.SetBool("isDead", true);
		ObjectGenerator.createMoney(transform.position, Constans.MONEY_BOSS_CHOST);
	}

	// Call when       end animation "dead".
	public void onDeadEndAnimation()
	{
		// Открыть двери
		if (door != null)
		{
			OpenObject openObject = door.GetComponent<OpenObject>();
			// openKey is cleared before action is called on the door's OpenObject. The door object
			// must carry that component.
			openObject.openKey = false;
			openObject.action();
		}

		// own destroy;
		Destroy(gameObject);
	}

	public AudioClip attack_1;
	public AudioClip attack_2;
	public AudioClip attack_3;

	public GameObject door;

	public StateClobal currentState;
	private StateMove currentStateMove;

	public enum StateClobal
	{
		ATTACK_FIRST,
		ATTACK_SIN,
		MOVE,
		IDLE
	};

	private enum StateMove
	{
		RESPAWN,	//Пауза перед движением
		START,		//Невидим
		SPEED,		//С ускорением
		STOP		//Появился (уже)
	};
	private Animator _animator;
	private float currentTime;

	public Transform[] RespawnPoints;

	private float xStart;

	private Vector3 heroPosition;
	private float distanseStart;
	private float cTimeToChild;
	/// <summary>
	/// pause starts true, so the boss stays inert until another script clears it.
	/// </summary>
	public bool pause = true;

	private int currentRespawnPoint = -1;

	/// <summary>
	/// timeRespawn sets the length of both the IDLE wait and the RESPAWN pause.
	/// </summary>
	private float timeRespawn = 1.0f;
	private float timeStart = 3.0f;
	private float timeSpeed = 2.0f;
	private float timeStop = 1.0f;
}
