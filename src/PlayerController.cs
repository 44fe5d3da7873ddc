using UnityEngine;
using UnityEngine.UI;
using utils;
using game_utils;

/// <summary>
/// Hero of the levels. UILevel's buttons drive it through PlatformerMotor2D; action opens or
/// attacks, a tap shoots an arrow, and it revives at its checkpoint.
/// </summary>
public class PlayerController : healthObject {

	public int countMoney;
	public int countStrels;
	public bool isKey;
	public ChekPoint currentCheckPoint;

	public AudioClip shootClip;
	public AudioClip meleClip;
	public AudioClip jumpClip;
	public AudioClip damageClip;
	public AudioClip moneyClip;

	// An arrow appears this far from the hero's centre toward the aim, clear of the hero's own collider.
	public float strelaDist = 0.6f;

	private PlatformerMotor2D motor;
	private Animator animator;
	private AttackTrigger attackTrigger;
	private ggColide colide;
	private Vector3 startPosition;
	private Vector2 aim;

	private bool _isDamageState = false;

	private GameObject[] _mass_heart;

	void Start () {
		motor = GetComponent<PlatformerMotor2D>();
		animator = GetComponent<Animator>();
		attackTrigger = transform.Find("attackTrigger").GetComponent<AttackTrigger>();
		colide = gameObject.GetComponentInChildren<ggColide>();
		startPosition = transform.position;

		// The level starts from the saved state.
		countStrels = GameData.getCountStrels();
		countMoney = GameData.getMoney();
		init();
	}

	void Update () {
		// Positive x scale faces right; the hero turns to the way it walks.
		if (motor.normalizedXMovement * transform.localScale.x < 0)
			flipFace();

		// A tap outside the UI aims at that point and starts the shot while arrows last.
		if (Input.GetMouseButtonDown(0) && !Utils.isMousInUI() && countStrels > 0 && !isDead() && !animator.GetBool("isShoot")) {
			Vector3 p = GameUtils.getCamera().ScreenToWorldPoint(Input.mousePosition);
			aim = new Vector2(p.x - transform.position.x, p.y - transform.position.y);
			if (aim.x * transform.localScale.x < 0)
				flipFace();
			animator.SetBool("isShoot", true);
		}
	}

	void flipFace(){
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public void left(){ motor.normalizedXMovement = -1; }
	// A stop clears the direction only if it is still the one set.
	public void leftStop(){ if(motor.normalizedXMovement == -1) motor.normalizedXMovement = 0; }
	public void right(){ motor.normalizedXMovement = 1; }
	public void rightStop(){ if(motor.normalizedXMovement == 1) motor.normalizedXMovement = 0; }

	// Up and down climb; they do nothing away from a ladder.
	public void up(){ motor.normalizedYMovement = 1; }
	public void down(){ motor.normalizedYMovement = -1; }

	public void Stop(){
		motor.normalizedXMovement = 0;
		motor.normalizedYMovement = 0;
	}

	/// <summary>
	/// fromDown (second press of down) drops from a ladder. On a ladder the jump button climbs up,
	/// and its second press jumps off. Elsewhere it jumps; holding it jumps higher.
	/// </summary>
	public void jump(bool doublePress, bool fromDown){
		if (fromDown) {
			motor.DropFromLadder();
			return;
		}

		if (motor.IsOnLadder() && !doublePress) {
			up();
			return;
		}

		if (motor.Jump())
			playSound(jumpClip, false);
	}

	public void jumpStop(){
		motor.EndJump();
		if (motor.IsOnLadder())
			motor.normalizedYMovement = 0;
	}

	/// <summary>
	/// Opens the first touched OpenObject; with none, a melee attack. A dead hero does neither.
	/// </summary>
	public void action(){
		if (isDead())
			return;

		for(int i=0;i<colide.collidedObject.Count;i++){
			GameObject obj = (GameObject)colide.collidedObject[i];
			// picked-up objects are destroyed but stay in the list
			if (obj == null) continue;

			OpenObject oo = obj.GetComponent<OpenObject>();
			if(oo!=null){
				oo.action();
				return;
			}
		}

		playSound(meleClip, false);
		animator.SetBool("isAttack", true);
	}

	// The attack ends with its animation.
	public void actionStop(){
	}

	public void onAttackEndAnimation(){
		animator.SetBool("isAttack", false);

		// Damage lands on the first living target only.
		for(int i=0;i<attackTrigger.targets.Count;i++){
			healthObject ho = (healthObject) attackTrigger.targets[i];
			if(ho.isDead()) continue;

			ho.addHealth(Constans.DAMAGE_HERO_1.getVal());
			if(ho.isDead())
				GameData.killEnemy(1, true);
			break;
		}
	}

	public void onShootEndAnimation(){
		animator.SetBool("isShoot", false);
		playSound(shootClip, false);
		addStrels(-1);

		Vector2 dir = aim;
		dir.Normalize();
		Vector3 pos = transform.position + new Vector3(dir.x, dir.y, 0) * strelaDist;
		float force = Constans.FORCE_STRELA + Constans.FORCE_DELTA.getVal();

		GameObject go_eventStrela = StrelaEvent.Create(pos, Quaternion.identity);
		go_eventStrela.GetComponent<Rigidbody2D>().AddForce(dir * force, ForceMode2D.Impulse);
	}

	public void removeTarget(healthObject ho){
		attackTrigger.targets.Remove(ho);
	}

	/// <summary>
	/// Full health, the motor revived, and the hero placed at its checkpoint (or where it started);
	/// the level's saved objects (a fallen trap stone) are put back.
	/// </summary>
	public void reLive(){
		foreach (SaveStateObject s in FindObjectsOfType<SaveStateObject>())
			s.restart();
		setMaxHealth(getMaxHealth());
		motor.Revive();
		transform.position = currentCheckPoint != null ? currentCheckPoint.transform.position : startPosition;
		updateUIHealth();
	}

	// UILevel shows the death dialog while the motor is killed.
	protected override void dead(){
		motor.Kill();
	}

	public bool isDamageState(){
		return _isDamageState;
	}

	// No damage during the post-hit blink.
	public override bool onIsDisableDamage(){
		return !isDamageState();
	}

	public override void onDamage(int val){
		string prefix = "+";
		if(val<0){
			prefix = string.Empty;
			playSound(damageClip, false);
			GameData.countDamageBuLevel++;
		}

		Effect_ImageUp.Create(transform.position, prefix + val.ToString(), "health_1", Constans.TIME_IMAGE_UP);

		if(val<0 && !isDamageState()){
			// The alpha alternates between 0.5 and 1 on each tick; the end restores it.
			GameUtils.getTimeManager().createTimerMulty(0, 20, 50, null,
				delegate() {
					SpriteRenderer sr = GetComponent<SpriteRenderer>();
					if(sr.color.a == 1)
						Utils.SetAlpha(transform, 0.5f);
					else
						Utils.SetAlpha(transform, 1f);
				}, delegate() {
					_isDamageState = false;
					Utils.SetAlpha(transform, 1f);
				});

			_isDamageState = true;
		}
		updateUIHealth();
	}

	override public void init(){
		base.init();

		_mass_heart = new GameObject[10];
		for(int i=1;i<=10;i++){
			_mass_heart[i-1] = Utils.GameObjectFindByName("health_" + i.ToString());
		}

		// the health left at the end of the last level comes along
		setMaxHealth(GameData.getMaxXP());
		health = GameData.getXP();
		updateUIHealth();
		updateUIMoney();
		updateUIStrels();
	}

	void updateUIHealth(){
		int countHead = getMaxHealth();
		// Slots up to max health are shown; full hearts up to the current health, empty ones after.
		for(int i=1;i<=10;i++){
			GameObject heart = _mass_heart[i-1];
			if(heart==null) continue;

			heart.SetActive(countHead >= i);
			if(countHead >= i)
				heart.GetComponent<Image>().sprite = Resources.Load<Sprite>(getHealth() >= i ? "health" : "healthOff");
		}
	}

	/// <summary>
	/// A positive amount is a pickup (sound, rising label, coin achievements); UILevel charges a
	/// revive with a negative one.
	/// </summary>
	public void addMoney(int c){
		if(c>0){
			playSound(moneyClip, false);
			Effect_ImageUp.Create(transform.position, "+" + c.ToString(), "money", Constans.TIME_IMAGE_UP);
			GameData.addMoneyByAchiv(c);
		}

		countMoney+=c;
		updateUIMoney();
	}

	void updateUIMoney(){
		Utils.GameObjectFindByName("tCountMoney").GetComponent<Text>().text = "- " + countMoney;
	}

	public void addStrels(int c){
		if(c>0)
			Effect_ImageUp.Create(transform.position, "+" + c.ToString(), "strels", Constans.TIME_IMAGE_UP);

		countStrels+=c;
		if(countStrels<0)
			countStrels = 0;

		updateUIStrels();
	}

	void updateUIStrels(){
		Utils.GameObjectFindByName("tCountStrels").GetComponent<Text>().text = "- " + countStrels;
	}
}
