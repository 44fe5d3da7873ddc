/*
 * A minion spawned by Create, for example by the ghost boss. In Start it records the hero position
 * once and then flies straight toward that fixed point at half the boss speed, flipping to face
 * it. It is destroyed when it gets within 0.1 of the point, when it touches a PlayerController
 * after dealing DAMAGE_BOSS_CHOST_CHILD, or when its white countdown runs out.
 */
using UnityEngine;
using game_utils;
using utils;

public class ChostChildEvent : MonoBehaviour
{

	public static string PERFAB_NAME = "bolts\\chostChild";

	// create static object of this class
	public static GameObject Create(Vector3 pos, Quaternion roat)
	{
		Object prefab = Resources.Load(PERFAB_NAME);
		if (prefab == null)
		{
			Debug.LogError("Resource \"" + PERFAB_NAME + "\" not loaded");
			return null;
		}
		return (Instantiate(prefab, pos, roat) as GameObject);
	}


	void OnTriggerStay2D(Collider2D col)
    {
        PlayerController hero = col.gameObject.GetComponent<PlayerController>();
        if (hero == null)
        {
            return;
        }
        hero.addHealth(Constans.DAMAGE_BOSS_CHOST_CHILD.getVal());
		Destroy(gameObject);
    }


	Rigidbody2D rb2D;
	public Vector3 targetPoint;

	// Use this for initialization
	void Start()
	{
		this.rb2D = this.GetComponent<Rigidbody2D>();
		this.white.toWhite(Constans.TIME_LIVE_BOSS_CHOST_CHILD);

		// The target is not updated later, so a hero who moves away is missed.
		targetPoint = GameUtils.getHero().transform.position;
	}

	white white = new white();
	// Update is called once per frame
	void Update()
	{
		Vector3 scale = transform.localScale;
		if (targetPoint.x < transform.position.x)
		{
			// The size magnitude stays fixed at 0.2, and only the sign changes to face the target.
			scale.x = -0.2f;
		}
		else
		{
			scale.x = 0.2f;
		}
		transform.localScale = scale;

		float distanseStart = Vector3.Distance(transform.position, targetPoint);
		if (distanseStart < 0.1)
		{
			Destroy(gameObject);
			return;
		}
		
		Vector3 direction = (transform.position - targetPoint);
		
		direction.Normalize();
		// Example: with SPEED_BOSS_CHOST 4 and deltaTime 0.02, each step is 0.04 units toward the
		// target.
		direction.x *= -Constans.SPEED_BOSS_CHOST * Time.deltaTime / 2;
		direction.y *= -Constans.SPEED_BOSS_CHOST * Time.deltaTime / 2;
		
		
		Vector3 v = transform.position;
		v.x += direction.x;
		v.y += direction.y;
		transform.position = v;

		white.updateWhite();
		if (white.isWhite()) return;

		Destroy(gameObject);
	}



}
