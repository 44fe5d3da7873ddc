/*
 * Controls the player hero. FixedUpdate probes for ground and ladder, merges keyboard axes with
 * the moveH/moveHUp values set by buttons, caps vertical speed, and sets walking or climbing
 * velocity. It zeroes x when a circle ahead of the motion hits a wall, and drives footstep volume,
 * animator flags and gravity. Update aims: a click outside UI turns the cursor direction into
 * angleStrela and starts the shoot animation. The animation events onShootEndAnimation and
 * onAttackEndAnimation launch a projectile or hit one target. Money and Strels counts feed UI
 * texts, and hearts use ten Image objects. At zero Strels, isArher turns false and attack switches
 * to melee.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;
using game_utils;

public class ggArher : healthObject {

	public int countWalk = 0;

	public GameObject collideTrigger;

	public AudioClip shootClip;
	public AudioClip meleClip;
	public AudioClip jumpClip;
	public AudioClip damageClip;
	public AudioClip moneyClip;

	public GameObject footstep;

	public bool wall;
	public bool grounded = false;
	public bool laddered = false;
	public bool isJump = false;
	public bool prevLaddered = false;

	/// <summary>
	/// This is the wall-probe point, placed 0.2 units ahead along the combined old and new velocity
	/// direction.
	/// </summary>
	private Vector2 nextPosition;

	public  float maxSpeed = 0.1f;
	public  float jumpForce = 100f;

	private float groundRadius = 0.02f;
	public  float wallRadius = 0.1f;
	public  float angleStrela = 45f;
	private float naprStrela = 1f;
	public  float maxSpeedY = 4;
	public  float speedY = 10;
	private AttackTrigger attackTrigger;
	private Rigidbody2D rb2D;
	private Animator animator; 

	public  Transform groundCheck;
	public  LayerMask whatIsGround;
	public  LayerMask whatIsLadder;
	public  LayerMask whatIsWall;




	private int countStrels;
	private int countMoney;
	private bool fasingLeft;
	/// <summary>
	/// While true, clicks shoot. setWarController clears it, and then attack plays the melee swing.
	/// </summary>
	private bool isArher = true;

	public GameObject naprObject;

	public float moveH = 0f;
	public float moveHUp = 0f;

	public bool isWalk = false;

	/// <summary>
	/// This is set during the blink that follows damage. onIsDisableDamage returns false while it
	/// holds.
	/// </summary>
	private bool _isDamageState = false;

	/// <summary>
	/// init fills these slots from objects named health_1 to health_10. updateUIHealth skips empty
	/// slots.
	/// </summary>
	private GameObject[] _mass_heart;

	// Use this for initialization
	void Start () {

		countMoney = 0;
		// init shows these counts in the UI, so they are set before it runs.
		countStrels = 30;

		naprObject.SetActive(false);
		rb2D= GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		attackTrigger =  gameObject.transform.Find("attackTrigger").GetComponent<AttackTrigger>();

		setArherController();
		init();	
	}

	public void left(){ moveH = -1;}
	/// <summary>
	/// The stop methods clear moveH only if it still holds their own direction, so releasing left
	/// after pressing right keeps the move right.
	/// </summary>
	public void leftStop(){ if(moveH==-1) moveH=0;}

	public void right(){moveH = 1;}
	public void rightStop(){ if(moveH==1) moveH=0;}



	void FixedUpdate () {

		grounded = Physics2D.OverlapCircle(groundCheck.position,groundRadius,whatIsGround);
		laddered = Physics2D.OverlapCircle(groundCheck.position,groundRadius,whatIsLadder);

		// This local shadows the field. A nonzero field value set by left/right overrides the
		// keyboard axis.
		float moveH = Input.GetAxis ("Horizontal");
		if (this.moveH != 0)
			moveH = this.moveH;

		float moveHUp = Input.GetAxis ("Vertical");
		if (this.moveHUp != 0)
			moveHUp = this.moveHUp;

		// Vertical input counts only on a ladder.
		if(!laddered)
			moveHUp = 0;

		float movePower = 0;
		
		speedY = Mathf.Abs(rb2D.velocity.y);
		
		if(rb2D!=null){

			#region limits velocity .y .. jump_max
				// Vertical speed is capped in both directions. For example, vy -6 with maxSpeedY 4
				// becomes -4.
				if (Mathf.Abs(rb2D.velocity.y) > maxSpeedY)
				{
					rb2D.velocity = new Vector2(rb2D.velocity.x, Mathf.Sign(rb2D.velocity.y) * maxSpeedY);
				}
			#endregion

			// Held Space calls jump every step. jump itself refuses unless the hero is grounded or
			// on a ladder.
			if(Input.GetKey(KeyCode.Space)){
				jump();
			}


			Vector2 velocityAdd = new Vector2(rb2D.velocity.x,rb2D.velocity.y);

			#region Test Wall/Ladder
			if(moveHUp==0)
			{			
				// On a ladder with no vertical input, y is zeroed so the hero hangs in place.
				if(laddered){
					velocityAdd.y = 0;
				}

				velocityAdd.x = moveH * maxSpeed;


				if(animator.GetBool("isClimb")){
					animator.SetBool("isClimb",false);
				}

			}else{		

				// Climbing stops sideways motion unless the hero is mid-jump.
				if(!isJump)
					velocityAdd.x = 0;
				
				velocityAdd.y = moveHUp * maxSpeed;
				
				if(!animator.GetBool("isClimb")){
					animator.SetBool("isClimb",true);
				}
			}

			// Old plus new velocity, normalised and scaled by 0.2, gives the probe offset. For
			// example, (0.1,0)+(0.1,0) gives (1,0) and then (0.2,0). A zero sum stays zero, which
			// puts the probe at the hero.
			Vector2 olVelocityAdd = rb2D.velocity;
			olVelocityAdd += velocityAdd;
			olVelocityAdd.Normalize();

			olVelocityAdd.x *= 0.2f;
			olVelocityAdd.y *= 0.2f;


			nextPosition.x = this.transform.position.x + olVelocityAdd.x;
			nextPosition.y = this.transform.position.y + olVelocityAdd.y;

			wall = false;		

			wall = Physics2D.OverlapCircle(nextPosition,wallRadius,whatIsWall);	


			// Only x is blocked, so vertical motion continues against a wall.
			if(wall)
				velocityAdd.x = 0;


			rb2D.velocity = velocityAdd;

			movePower = velocityAdd.magnitude;

			// Footsteps are audible (volume 0.2) only while grounded with horizontal velocity.
			if(grounded){	
				if(Math.Abs(rb2D.velocity.x)>0){
					isWalk = true;
					countWalk++;
					footstep.GetComponent<AudioSource>().volume = 0.2f; 	


				}else{
					isWalk = false;
					footstep.GetComponent<AudioSource>().volume = 0f; 	

				}
			}else{
				isWalk = false;
				footstep.GetComponent<AudioSource>().volume = 0f; 	

			}





			#endregion


		}

		if (moveH > 0 && fasingLeft)
			flipFace();
		else if (moveH < 0 && !fasingLeft)
			flipFace ();

		if (animator != null) {
			animator.SetFloat ("vel", movePower);

			// prevLaddered still holds the last step's value, so isGround also stays true for one
			// step after leaving a ladder.
			if (grounded || prevLaddered) {
				animator.SetBool ("isGround", true);
			} else {
				animator.SetBool ("isGround", false);
			}


		}

		// Entering a ladder cancels all momentum.
		if(laddered && !prevLaddered){
			rb2D.velocity = new Vector2();
		}

		// Gravity is off only while on a ladder and not jumping, so a jump from a ladder falls
		// normally.
		if(laddered && !isJump){
			if(!animator.GetBool("isClimb")){
				animator.SetBool("isClimb",true);
			}	

			rb2D.gravityScale = 0;

		}else{
			rb2D.gravityScale = 1;

		}

		if(grounded || prevLaddered)
			isJump = false;

		// This must stay last so the next step compares against this step's ladder state.
		prevLaddered = laddered;

	}

	void Update () {


		if(isArher){
			if(countStrels<=0)
			{
				countStrels = 0;
				setWarController();
			}

			if(Input.touchCount>0){


				if(!animator.GetBool("isShoot"))
				{
					animator.SetBool("isShoot",true);
				}
			}

			if(Input.GetMouseButtonDown(0))
			{
				// The return skips the rest of Update for clicks on UI.
				if(Utils.isMousInUI())
					return;
				
				if(!animator.GetBool("isShoot"))
				{
					// An angle above 90 points left of the hero, so the hero turns to face the aim
					// before the shot.
					if(angleStrela>90 && !fasingLeft)
						flipFace();

					if(angleStrela<90 && fasingLeft)
						flipFace();

					animator.SetBool("isShoot",true);
					naprObject.SetActive(false);
				}
			}

			if(Input.GetMouseButtonDown(0))
			{

				if(Utils.isMousInUI())
					return;

				Vector3 mousPosScreen = GameUtils.getCamera().ScreenToWorldPoint( Input.mousePosition );
				mousPosScreen.z = 0;

				Vector2 vecOA = new Vector2(mousPosScreen.x - gameObject.transform.position.x,mousPosScreen.y - gameObject.transform.position.y);
				// Vector2.Angle is unsigned (0 to 180), so it is negated when the cursor is below
				// the hero. For example, a cursor at (-1,-1) gives -135.
				float angleOA = Vector2.Angle(vecOA, Vector2.right);

				angleStrela = angleOA;

				if(mousPosScreen.y < gameObject.transform.position.y)
					angleStrela = -angleStrela;

			}

		}

	}

	public  bool isDamageState()
	{
		return _isDamageState;
	} 
	public override bool onIsDisableDamage(){
		if(isDamageState()){
			return false;
		}
	
		return true;
	}

	public override void onDamage(int val){

		// Heals get a "+" prefix. Negative values already print their "-".
		String prefix = "+";
		if(val<0)
		{
			prefix = string.Empty; 
			playSound(damageClip, false);
		}

		Effect_ImageUp.Create(transform.position, prefix + val.ToString(), "health_1", Constans.TIME_IMAGE_UP);

		if(val<0 && !isDamageState()){

			// Each tick toggles alpha between 0.5 and 1, making the hero blink. The final callback
			// ends the damage state and restores full alpha.
			GameUtils.getTimeManager().createTimerMulty(0, 20, 50,null,
				delegate() {

				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if(sr.color.a == 1)
						Utils.SetAlpha(transform, 0.5f);
					else
						Utils.SetAlpha(transform, 1f);

				},delegate() {
					
					_isDamageState =false;
				
					Utils.SetAlpha(transform, 1f);
				
				});

			// Hits during the blink start no second timer, because the guard above checks this
			// flag.
			_isDamageState =true;
		}
		updateUIHealth();
	}


	void updateUIHealth(){
		// The first loop shows one heart per point of maximum health. The second loop marks hearts
		// up to hp as full. For example, max 5 and hp 3 shows five hearts: three "health" and two
		// "healthOff".
		int countHead = getMaxHealth();
		for(int i=1;i<=10;i++){
			GameObject heart = _mass_heart[i-1];
			if(heart==null) continue;

			heart.SetActive(false);
			if(countHead >= i){
				heart.SetActive(true);
			}

		}

		int hp = getHealth();

		for(int i=1;i<=countHead;i++){
			GameObject sp = _mass_heart[i-1];
			if(sp==null) continue;

			Image img = sp.GetComponent<Image>();

			if(hp>=i){
				var sprite = Resources.Load<Sprite>("health");
				img.sprite = sprite;
			}else{
				var sprite = Resources.Load<Sprite>("healthOff");
				img.sprite = sprite;
			}

		}
	}

	override public void init(){
		base.init();

		_mass_heart = new GameObject[10];
		for(int i=1;i<=10;i++){
			GameObject heart = Utils.GameObjectFindByName("health_" + i.ToString());
			_mass_heart[i-1] = heart;

		}


		// Maximum health is set after base.init and before the UI refresh, so the hearts match it.
		setMaxHealth(Constans.HR_HERO);
		updateUIHealth();
		updateUIMoney();
		updateUIStrels();

	}

	void flipFace(){
		fasingLeft = !fasingLeft;
		Vector2 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;

		// The camera follow script is told which way the hero now faces.
		GameUtils.getCamera().GetComponent<CameraFollow2D>().faceLeft = fasingLeft;
		return;
	}

	public void addMoney(int c){
		
		playSound(moneyClip, false);
		Effect_ImageUp.Create(transform.position, "+" + c.ToString(), "money", Constans.TIME_IMAGE_UP);
		
		countMoney+=c;
		updateUIMoney();
	}

	void updateUIMoney(){
		GameObject go_text = Utils.GameObjectFindByName("tCountMoney");
		go_text.GetComponent<Text>().text = "- " + countMoney;

	}

	public int getMoney(){
		return countMoney;
	}


	public void addStrels(int c){
		// Only gains show a floating number. The -1 spent per shot does not.
		if(c>0)
			Effect_ImageUp.Create(transform.position,"+" + c.ToString(),"strels",Constans.TIME_IMAGE_UP);

		countStrels+=c;

		if(countStrels<=0)
		{
			countStrels = 0;
			setWarController();
		}

		updateUIStrels();	
	}

	void updateUIStrels(){
		GameObject go_text = Utils.GameObjectFindByName("tCountStrels");
		go_text.GetComponent<Text>().text = "- " + countStrels;
	}

	public int getStrels(){
		return countStrels;
	}

	public void removeTarget(healthObject ho){
		attackTrigger.targets.Remove(ho);
	}
	public void setWarController(){
		isArher = false;
		naprObject.SetActive(false);
	}

	/// <summary>
	/// The collided objects are checked in order. The first ladder starts a climb up, and the first
	/// OpenObject gets its action; either one ends the call. Only when neither is found does the
	/// hero attack.
	/// </summary>
	public void action(){
		
		ggColide col = collideTrigger.GetComponent<ggColide>();
		for(int i=0;i<col.collidedObject.Count;i++){

			GameObject obj = (GameObject)col.collidedObject[i];

			if(Utils.IsInLayerMask(obj.layer,whatIsLadder.value)){
				moveHUp = 1;
				return;
			}

			OpenObject oo = obj.GetComponent<OpenObject>();
			if(oo!=null){
				oo.action();

				return;
			}

		}

		attack();
	}

	public void actionStop(){
		moveHUp = 0;
	}


	public void attack(){
		
		// Melee happens only once shooting mode is off.
		if(!isArher){
			playSound(meleClip, false);
			animator.SetBool("isAttack",true);	
		}
	}
	public void jump(){
		if(!laddered && !grounded)
			return;

		rb2D.AddForce(new Vector2(0, jumpForce));
		
		playSound(jumpClip, false);
		
		isJump = true;
		
	}

	public void onAttackEndAnimation(){
		
		animator.SetBool("isAttack",false);

		// Only the first target that is not dead is hit, once per swing.
		if(attackTrigger.targets.Count>0){
			
			for(int i=0;i<attackTrigger.targets.Count;i++){
				healthObject ho  =(healthObject) attackTrigger.targets[i];
				
				if(ho.isDead()) continue;
				
				ho.addHealth(Constans.DAMAGE_HERO_1.getVal());
					
				break;
			}

		}

	}

	public void setArherController(){
		
		if(countStrels<=0)
		{
			countStrels = 0;
			setWarController();
			return;
		}

		isArher = true;
	}



	public void onShootEndAnimation(){

		playSound(shootClip, false);
		addStrels(-1);

		// Angles near vertical are pushed outward: 80 becomes 70, 100 becomes 120, -45 becomes
		// -10, and -120 becomes -170. Exactly 90 or -90 is left unchanged.
		float Xleft = 70;
		float Xright = 120;

		float Yup = -10;
		float Ydown = -170;

		if(angleStrela>Xleft && angleStrela<90)
			angleStrela = Xleft;

		if(angleStrela>90 && angleStrela<Xright)
			angleStrela = Xright;

		if(angleStrela >-90 && angleStrela<Yup)
			angleStrela = Yup;

		if(angleStrela >Ydown && angleStrela< -90 )
			angleStrela = Ydown;
		
		 
		// The sin/cos of 90-angleStrela give (cos, sin) of angleStrela. For example, 45 gives
		// (0.707, 0.707), and 120 gives angle -30, which yields (-0.5, 0.866).
		float angle =  -angleStrela + 90;
		Vector2 vecD = new Vector2( (float)Math.Sin(angle * Mathf.Deg2Rad), (float)Math.Cos(angle * Mathf.Deg2Rad) );

		vecD.Normalize();
		float force = Constans.FORCE_STRELA + Constans.FORCE_DELTA.getVal();
		
		vecD.x *= force;
		vecD.y *= force;


		Quaternion play_rotation = transform.rotation;

		GameObject go_eventStrela = StrelaEvent.Create(transform.position,play_rotation);
		Rigidbody2D rb2D = go_eventStrela.GetComponent<Rigidbody2D>();
		// The impulse is applied in the projectile's local frame, which starts with the hero's
		// rotation.
		rb2D.AddRelativeForce(new Vector2(vecD.x,vecD.y),ForceMode2D.Impulse);




		// Clearing isShoot lets the next click start another shot.
		animator.SetBool("isShoot", false);

	}
}
