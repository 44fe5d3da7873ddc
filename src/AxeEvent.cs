/*
 * A projectile spawned from a Resources prefab by Create. While its Rigidbody2D is dynamic it
 * turns each frame to face its velocity, and it becomes kinematic and stops once the ground probe
 * touches ground. While still dynamic, touching a healthObject whose command is 2 passes
 * DAMAGE_STRELA to addHealth and destroys it. A white countdown started in Start destroys it on
 * expiry, flying or stuck.
 */
using UnityEngine;
using game_utils;
using utils;

public class AxeEvent : MonoBehaviour
{

    public static string PERFAB_NAME = "bolts\\axe";

    // create static object of this class
    public static GameObject Create(Vector3 pos, Quaternion roat)
    {
        // Create returns null when the prefab cannot be loaded, so callers must check the result.
        Object prefab = Resources.Load(PERFAB_NAME);
        if (prefab == null)
        {
            Debug.LogError("Resource \"" + PERFAB_NAME + "\" not loaded");
            return null;
        }
        return (Instantiate(prefab, pos, roat) as GameObject);
    }


    Rigidbody2D rb2D;

    void OnTriggerStay2D(Collider2D col)
    {
        // A landed projectile is kinematic, so it deals no damage.
        if (rb2D.bodyType == RigidbodyType2D.Kinematic)
        {
            return;
        }
        healthObject hp = col.gameObject.GetComponent<healthObject>();

        if (hp == null)
        {
            return;
        }

        if (hp.command != 2)
        {
            return;
        }

        hp.addHealth(Constans.DAMAGE_STRELA.getVal());


        Destroy(gameObject);
    }


    // Use this for initialization
    void Start()
    {
        this.rb2D = this.GetComponent<Rigidbody2D>();
        this.white.toWhite(Constans.TIME_LIVE_STRELA);
    }

    public Transform groundCheck;
    public LayerMask whatIsGround;

    white white = new white();
    // Update is called once per frame
    void Update()
    {
        if (rb2D.bodyType != RigidbodyType2D.Kinematic)
        {
            bool grounded = Physics2D.OverlapCircle(groundCheck.position, .02f, whatIsGround);
            if (grounded)
            {
                rb2D.bodyType = RigidbodyType2D.Kinematic;
                rb2D.velocity = new Vector2(0, 0);
                // Returning here skips updateWhite on the landing frame only.
                return;
            }
            else
            {
                Vector2 v = rb2D.velocity;
                Vector2 p = transform.position;
                v.Normalize();
                // Example: velocity (0, -3) normalizes to (0, -1) and Atan2 gives -90 degrees, so
                // the sprite points straight down.
                float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

                transform.eulerAngles = new Vector3(0, 0, angle);
            }

        }

        white.updateWhite();
        if (white.isWhite()) return;

        Destroy(gameObject);
    }
}
