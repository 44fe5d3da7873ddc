/*
 * Runs a player hero whose movement and aiming are both handled in Update. Holding the mouse
 * sweeps angleStrela back and forth and turns the naprObject indicator to match. Release starts
 * the shoot animation, and onShootEndAnimation launches a projectile mirrored to the facing side.
 * Walking is stopped by two wall probes; climbing uses the vertical axis on ladders. Strels, money
 * and hearts update the UI as in the shooting/melee switch: at zero Strels, attack becomes melee.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;
using game_utils;

public class ggArher_2 : healthObject {

	private AttackTrigger attackTrigger;

	private int countStrels;
	private int countMoney;

	private Rigidbody2D rb2D;
	private Animator animator; 

	private bool fasingLeft;
	/// <summary>
	/// left and right set this. Once it is nonzero, it overrides the keyboard axis in Update.
	/// </summary>
	private float moveH;

	private bool grounded = false;
	private bool laddered = false;
	public  Transform groundCheck;
	
	private float groundRadius = 0.02f;
	public  LayerMask whatIsGround;
	public  LayerMask whatIsLadder;
	public  LayerMask whatIsWall;
	public  Transform downWallTrigger;
	public  Transform upWallTrigger;

	public  RuntimeAnimatorController arherController;
	public  RuntimeAnimatorController mageController;
	public  RuntimeAnimatorController warController;
	public  GameObject naprObject;
	public  Camera camera;


	public  float angleStrela = 45f;
	/// <summary>
	/// This is the sweep direction of angleStrela while the button is held: +1 or -1.
	/// </summary>
	public	 float naprStrela = 1;

	private bool isArher = true;

	public  float maxSpeed = 1f;
	public  float jumpForce = 200f;

	private bool _isDamageState = false;

	private GameObject[] _mass_heart;
	
	internal void attack()
	{
		if(!isArher)
			animator.SetBool("isAttack",true);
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
	
	public void setMageController(){
	}

	public void setWarController(){
		isArher = false;
		naprObject.SetActive(false);
	}
	// Use this for initialization
	void Start () {

		countMoney = 0;
		// init shows these counts, so they are set before it.
		countStrels = 30;

		naprObject.SetActive(false);
		rb2D= GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		attackTrigger =  gameObject.transform.Find("attackTrigger").GetComponent<AttackTrigger>();

		setArherController();
		init();	
	}


	public void left(){ moveH = -1;}
	public void right(){moveH = 1;}



	// Update is called once per frame
	void Update () {
		
		grounded = Physics2D.OverlapCircle(groundCheck.position,groundRadius,whatIsGround);
		laddered = Physics2D.OverlapCircle(groundCheck.position,groundRadius,whatIsLadder);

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
				// A press restarts the sweep at 90, moving downward, and shows the indicator.
				angleStrela = 90;
				naprStrela = -1;

				naprObject.SetActive(true);
			}

			if(Input.GetMouseButtonUp(0))
			{
				if(!animator.GetBool("isShoot"))
				{
					animator.SetBool("isShoot",true);
					naprObject.SetActive(false);
				}
			}

			if(Input.GetMouseButton(0))
			{
				// The sweep reverses only after crossing a bound, so angleStrela can overshoot
				// slightly. For example, 89 plus a step of 3 reaches 92, and the next frame turns
				// it back.
				if(angleStrela>90){
					naprStrela = -1;
				}
				
				if(angleStrela<0){
					naprStrela = 1;
				}
				
				// The indicator is mirrored with facing. Facing right, an angle of 90 gives z
				// rotation 0.
				if(transform.localScale.x>0)
				{	
					naprObject.transform.eulerAngles = new Vector3(0,0, 90 - angleStrela );
				}else{	
					naprObject.transform.eulerAngles = new Vector3(0,0, angleStrela - 90 );
				}
				
				
				// angleStrela moves SPEED_STRELA_NAPR degrees per second in the current direction,
				// independent of frame rate.
				angleStrela += naprStrela * Time.deltaTime * Constans.SPEED_STRELA_NAPR;
				
			}

		}

		float moveH = Input.GetAxis ("Horizontal");
		if (this.moveH != 0)
			moveH = this.moveH;


		float moveHUp = Input.GetAxis ("Vertical");
		// Vertical input counts only on a ladder.
		if(!laddered)
			moveHUp = 0;

		float movePower = 0;

		if(rb2D!=null){
			
			Vector2 addVelocity = new Vector2(rb2D.velocity.x,rb2D.velocity.y);




			if(moveHUp==0)
			{			
				
				addVelocity.x = moveH * maxSpeed;
				
				
				if(animator.GetBool("isClimb")){
					animator.SetBool("isClimb",false);
				}
				
			}else{
				
				
				
				// Climbing cancels horizontal motion.
				addVelocity.x = 0 ;
				addVelocity.y =  moveHUp * maxSpeed;
				
				
				
				if(!animator.GetBool("isClimb")){
					animator.SetBool("isClimb",true);
				}
			}
			
			
			
			// The probes run only while moving sideways. A hit at either the lower or the upper
			// point stops x.
			if(addVelocity.x!=0)
			{
				
				bool wall = Physics2D.OverlapCircle(downWallTrigger.position,groundRadius,whatIsWall);
				if(wall)
				{
					addVelocity.x = 0;
				}else {
					bool upwall = Physics2D.OverlapCircle(upWallTrigger.position,groundRadius,whatIsWall);
					if(upwall)
					{
						addVelocity.x = 0;
					}
				}
				
			}
			
			
			
			rb2D.velocity = addVelocity;
			movePower = rb2D.velocity.magnitude;

			// A jump needs a fresh Space press while grounded.
			if(grounded && Input.GetKeyDown(KeyCode.Space))
			{
				rb2D.AddForce(new Vector2(0,jumpForce));
			}
			
		}
		
		if (moveH > 0 && fasingLeft)
			flipFace();
		else if (moveH < 0 && !fasingLeft)
			flipFace ();
	
		if (animator != null) {
			animator.SetFloat ("vel", movePower);
			animator.SetBool ("isGround", grounded);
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

		String prefix = "+";
		if(val<0)
		{
			prefix = string.Empty; 
		}

		Effect_ImageUp.Create(transform.position, prefix + val.ToString(), "health_1",5);

		// One blink timer runs per hit. Each tick toggles alpha between 0.5 and 1, and the end
		// callback clears the damage state.
		if(val<0 && !isDamageState()){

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

			_isDamageState =true;
		}
		update_gui();
	}


	/// <summary>
	/// Shows one heart per maximum health point, full up to the current health and "healthOff"
	/// beyond it.
	/// </summary>
	void update_gui(){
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

		setMaxHealth(Constans.HR_HERO);
		update_gui();
		updateUIMoney();
		updateUIStrels();


	}

	void flipFace(){
		fasingLeft = !fasingLeft;
		Vector2 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		return;
	}

	public void addMoney(int c){
		Effect_ImageUp.Create(transform.position, "+" + c.ToString(), "money", 5);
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
		// Only gains show a floating number.
		if(c>0)
		Effect_ImageUp.Create(transform.position,"+" + c.ToString(),"strels",5);

		countStrels+=c;

		// Running out clamps the count to zero and switches to melee.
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


	public void onAttackEndAnimation(){
		
		animator.SetBool("isAttack",false);

		if(attackTrigger.targets.Count>0){
			
			// Only the first target that is not dead is damaged per swing.
			for(int i=0;i<attackTrigger.targets.Count;i++){
				healthObject ho  =(healthObject) attackTrigger.targets[i];
				
				if(ho.isDead()) continue;
				
				ho.addHealth(Constans.DAMAGE_HERO_1.getVal());
					
				break;
			}

		}
	
	}



	public void onShootEndAnimation(){

		addStrels(-1);
		float angle = angleStrela;
		
		// Sine feeds x and cosine feeds y. An angle of 0 fires straight up, and 90 fires
		// horizontally forward.
		Vector2 vecD = new Vector2( (float)Math.Sin(angle * Mathf.Deg2Rad), (float)Math.Cos(angle * Mathf.Deg2Rad) );
		vecD.Normalize();
		float force = Constans.FORCE_STRELA + Constans.FORCE_DELTA.getVal();
		
		vecD.x *= force;
		vecD.y *= force;
		
		
		Quaternion play_rotation = transform.rotation;

		GameObject go_eventStrela = StrelaEvent.Create(transform.position,play_rotation);
		Rigidbody2D rb2D = go_eventStrela.GetComponent<Rigidbody2D>();


		// Facing right, the impulse is used as is. Facing left, the projectile is turned 180
		// degrees about y and x is negated so it flies left.
		if(transform.localScale.x>0)
		{
			
			rb2D.AddRelativeForce(new Vector2(vecD.x,vecD.y),ForceMode2D.Impulse);
			
		}else{
			
			go_eventStrela.transform.Rotate(Vector3.up * 180);
			
			rb2D.AddRelativeForce(new Vector2(-vecD.x,vecD.y),ForceMode2D.Impulse);
			
		}



		// Clearing isShoot allows the next release to fire.
		animator.SetBool("isShoot",false);
	}
}
