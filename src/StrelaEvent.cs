/*
 * Runs a fired arrow. Create instantiates the prefab from Resources, and Update turns the arrow
 * along its velocity until the ground check hits ground, then freezes it as a static body.
 * OnTriggerStay2D damages a healthObject it touches and destroys the arrow. The lifetime started
 * in Start is checked every frame, and the arrow is destroyed once it has run out.
 */
using System;
using UnityEngine;
using game_utils;
using utils;

public class StrelaEvent : MonoBehaviour
{
    public static string PERFAB_NAME = "bolts\\strela";


    private Rigidbody2D rb2D;
    public Transform groundCheck;
    public LayerMask whatIsGround;

    private white white = new white();
    public static GameObject Create(Vector3 pos, Quaternion roat)
    {
        UnityEngine.Object prefab = Resources.Load(PERFAB_NAME);
        if (prefab == null)
        {
            Debug.LogError("Resource \"" + PERFAB_NAME + "\" not loaded");
            return null;
        }
        return Instantiate(prefab, pos, roat) as GameObject;
    }
    void OnTriggerStay2D(Collider2D col)
    {

        // A stuck arrow deals no damage.
        if (rb2D.bodyType == RigidbodyType2D.Static)
        {
            return;
        }
       healthObject hp =  col.gameObject.GetComponent<healthObject>();
        if (hp == null)
        {
           // Objects without health are passed through, except ones carrying ChostChildEvent,
           // which are destroyed together with the arrow.
           ChostChildEvent c = col.gameObject.GetComponent<ChostChildEvent>();
            if (c)
            {
                GameObject.Destroy(c.gameObject);
                Destroy(this.gameObject);
            }
            return;
        }
        //Наносим урон
        bool alive = !hp.isDead();
        hp.addHealth(Constans.DAMAGE_STRELA.getVal());

        if (alive && hp.getHealth() <= 0)
        {
            GameData.killEnemy(1);
        }
        Destroy(this.gameObject);

    }
    // Use this for initialization
    void Start()
    {
        this.rb2D = GetComponent<Rigidbody2D>();
        this.white.toWhite(Constans.TIME_LIVE_STRELA);
    }

    // Update is called once per frame
    void Update()
    {
        if (rb2D.bodyType != RigidbodyType2D.Static)
        {
            //Если имеется твердая поверхность под ногами, то двигаться нельзя
            bool grounded = Physics2D.OverlapCircle(groundCheck.position, 0.02f, whatIsGround);
            if (grounded)
            {
                rb2D.bodyType = RigidbodyType2D.Static;
                rb2D.velocity = new Vector2( 0, 0);
                // Returning skips the lifetime check only for this frame; a stuck arrow still
                // expires later.
                return;
            }


            Vector2 vel2 = rb2D.velocity;
            vel2.Normalize();
            float angle = Mathf.Atan2(vel2.y, vel2.x) * Mathf.Rad2Deg;
        
            transform.eulerAngles = new Vector3(0, 0, angle);
        }

        white.updateWhite();
        if (white.isWhite())
        {
            return;
        }
        Destroy(this.gameObject);
    }
}
