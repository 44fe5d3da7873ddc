/*
 * Moves the object back and forth between startPoint and targetPoint, whose positions are captured
 * once at Start, at SPEED units per second. It waits timePause seconds at each end, plus
 * startTimePause before the first move. With isStartByLever it stays still until action() is
 * called. It can add a small vertical sine offset and mirror its scale to match the direction of
 * travel.
 */
using UnityEngine;

public class TranslatedKinematik : MonoBehaviour {
    public float SPEED = 1.0f;
    public float timePause = 0.0f;
    public float currTimePause = 0.0f;
    public float startTimePause = 0.0f;

    public float hSin = 0.3f;

    public Transform targetPoint;
    public Transform startPoint;

    public float deltaSpeed = 0.0f;

    public bool isFlip = false;
    public bool isFlipY = false;
    public bool isSinY = false;

    private float DISTANSE = 0.2f;

    private Vector3 targetPos;
    private Vector3 startPos;

    private bool toTarget = true;

    public bool isStartByLever = false;
    private bool pause = false;

    // Use this for initialization
    void Start () {
        pause = isStartByLever;

        targetPos = targetPoint.position;
        startPos = startPoint.position;

        // Float overload: each object gets a random extra speed between 0 and deltaSpeed, so
        // copies with the same settings move out of step.
        SPEED += Random.Range(0, deltaSpeed);
        // The first wait is both delays added together; later waits use timePause alone.
        currTimePause = timePause + startTimePause;
    }

    public void action()
    {
        pause = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (pause)
        {
            return;
        }

        // Counts the pause down; movement resumes only in the frame where it reaches zero or
        // below.
        currTimePause -= Time.deltaTime;
        if (currTimePause > 0)
        {
            return;
        }

        Vector3 pos = transform.position;
        Vector3 tergetPos2;
        if (toTarget) {
            tergetPos2 = targetPos;
        } else {
            tergetPos2 = startPos;
        }

        Vector3 delta = new Vector3(tergetPos2.x - pos.x, tergetPos2.y - pos.y, tergetPos2.z - pos.z);
        // A unit direction makes each step SPEED * deltaTime long, whatever the distance left.
        delta.Normalize();

        if (isSinY)
        {
            // The offset comes from the sine of the direction's x part, in -1..1, and is not
            // scaled by deltaTime. Example: delta.x = 1 and hSin = 0.3 give sin(1) * 0.003, about
            // 0.0025 per frame.
            float plusy = Mathf.Sin(delta.x) * hSin / 100;
            delta = new Vector3(
                delta.x * SPEED * Time.deltaTime,
                delta.y * SPEED * Time.deltaTime + plusy,
                delta.z * SPEED * Time.deltaTime);
        }
        else
        {
            delta = new Vector3(
                delta.x * SPEED * Time.deltaTime,
                delta.y * SPEED * Time.deltaTime,
                delta.z * SPEED * Time.deltaTime);
        }

        // Only x and y are applied, so z keeps its original value.
        pos.x += delta.x;
        pos.y += delta.y;

        transform.position = pos;
        // Arriving within 0.2 units turns the object around and restarts the end pause.
        if (Vector3.Distance(transform.position, tergetPos2) < DISTANSE)
        {
            toTarget = !toTarget;
            currTimePause = timePause;
        }

        if (isFlip)
        {
            // Sets the x scale to exactly ±1, so any other x scale on a flipped object is lost.
            if (delta.x < 0.0f)
            {
                Vector3 scale = transform.localScale;
                scale.x = -1;
                transform.localScale = scale;
            }
            else
            {
                Vector3 scale = transform.localScale;
                scale.x = +1;
                transform.localScale = scale;
            }
        }

        // Same as the x flip, but for vertical direction; y scale becomes exactly ±1.
        if (isFlipY)
        {
            if (delta.y < 0.0f)
            {
                Vector3 scale = transform.localScale;
                scale.y = -1;
                transform.localScale = scale;
            }
            else
            {
                Vector3 scale = transform.localScale;
                scale.y = +1;
                transform.localScale = scale;
            }
        }
    }
}
