/*
 * A checkpoint that keeps its active flag in the Animator bool "Active". The first
 * PlayerController to enter it while inactive switches it on, switches off the player's previous
 * checkpoint and stores this one as currentCheckPoint, so the marker follows the latest checkpoint
 * entered.
 */
using UnityEngine;
using utils;
using game_utils;

public class ChekPoint : ChekPointBase
{

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Active", false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool isActive()
    {
        return animator.GetBool("Active");
    }

    public void active(bool flag)
    {
        if (flag)
        {
            animator.SetBool("Active", true);
        }
        else
        {
            animator.SetBool("Active", false);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {

        PlayerController pc = collision.gameObject.GetComponent<PlayerController>();
        // An active checkpoint ignores re-entry, which leaves the player's reference unchanged.
        if (pc != null && !isActive())
        {
            active(true);

            if (pc.currentCheckPoint != null)
            {
                pc.currentCheckPoint.active(false);
            }
            pc.currentCheckPoint = this;
        }
    }

    private Animator animator;

}
