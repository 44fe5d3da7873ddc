/*
 * A chest using the OpenObject flow. It plays openClip when opening begins and, on the open
 * action, drops health, money and strels at its position.
 */
using UnityEngine;

using game_utils;

public class chest : OpenObject
{

    // Use this for initialization
    void Start()
    {
        _Start();
    }

    // Update is called once per frame
    void Update()
    {
        _Update();
    }


    override public void OnOpenBegin()
    {
        playSound(openClip);
    }

    override public void OnOpenAction()
    {
		ObjectGenerator.createHealth(transform.position, Constans.HEALTH_CHEST);
		ObjectGenerator.createMoney(transform.position, Constans.MONEY_CHEST);
		ObjectGenerator.createStrels(transform.position, Constans.STRELS_CHEST);
    }

    public AudioClip openClip;
}
