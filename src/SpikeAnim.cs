/*
 * Cycles a spike animation: the animator's next flag stays false for timeChange seconds, then is
 * set true. onEndAnim clears it and restarts the wait, and startPositionUp false skips the first
 * wait.
 */
using UnityEngine;

public class SpikeAnim : MonoBehaviour
{
    public bool startPositionUp;
    private Animator animator;
    public float timeChange = 1.0f;
    public float currTimeChange = 1.0f;

    // Use this for initialization
    void Start()
    {
        currTimeChange = timeChange;
        
        animator = GetComponent<Animator>();
        if (!startPositionUp)
        {
            animator.SetBool("next", true);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (!animator.GetBool("next"))
        {
            currTimeChange -= Time.deltaTime;
            if (currTimeChange <= 0.0f)
            {
                animator.SetBool("next", true);
            }
        }
    }

    public void onEndAnim()
    {
        animator.SetBool("next",false);
        currTimeChange = timeChange;
    }
}
