/*
 * Handles a trigger collider on a child of the player character and applies pickups, enemy contact
 * and hints to the parent. Each entering object is recorded in collidedObject. Its components are
 * then checked in a fixed order (coin, arrows, health, enemies, help, key), and the first match is
 * handled before returning. Coins and arrows are credited either to the PlayerController on the
 * object named Player or to an archer component on the parent, then destroyed, with a floating UI
 * marker shown. Leaving the trigger ends a help hint or removes the object from collidedObject.
 */
using plarformerbillder.controllers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using utils;

public class ggColide : MonoBehaviour
{

    /// <summary>
    /// The character that owns this collider; it is set in Start and used for health changes and
    /// for the fallback archer components.
    /// </summary>
    private GameObject parent;
    public ArrayList collidedObject = new ArrayList();

    // Use this for initialization
    void Start()
    {
        parent = transform.parent.gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A help object is closed with Ok and returns early; every other object is dropped from
    /// collidedObject.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        GameObject go = other.gameObject;
        HelpScript helpScript = go.GetComponent<HelpScript>();
        if (helpScript != null)
        {
            helpScript.Ok();
            return;
        }
        collidedObject.Remove(go);

    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        GameObject go = other.gameObject;

        // Added before any type check, so every entering object is listed.
        collidedObject.Add(go);

        // monety
        money m = go.GetComponent<money>();
        if (m != null)
        {
            // Coins go to the PlayerController on the object named "Player" when it has one;
            // otherwise they go to ggArher or ggArher_2 on the parent.
            PlayerController pc = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
            if (pc != null)
            {
                pc.addMoney(m.count);
            }
            else
            {
                ggArher f = parent.GetComponent<ggArher>();
                if (f != null)
                {
                    f.addMoney(m.count);
                }
                else
                {
                    parent.GetComponent<ggArher_2>().addMoney(m.count);
                }
            }
            ObjectGenerator.createMoneyUI(m.transform.position);
            Destroy(go);
            return;
        }


        // strels
        Strels s = go.GetComponent<Strels>();
        // An arrow chest gives the fixed amount from Constans.COUNT_STRELS_CHEST, credited the
        // same way as coins.
        if (s != null)
        {
            PlayerController pc = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
            if (pc != null)
            {
                pc.addStrels(Constans.COUNT_STRELS_CHEST.getVal());
            }
            else
            {
                ggArher f = parent.GetComponent<ggArher>();
                if (f != null)
                    f.addStrels(Constans.COUNT_STRELS_CHEST.getVal());
                else
                    parent.GetComponent<ggArher_2>().addStrels(Constans.COUNT_STRELS_CHEST.getVal());
            }
            ObjectGenerator.createStrelsUI(s.transform.position);
            Destroy(go);
            return;
        }

        // heals
        Health h = go.GetComponent<Health>();
        // A health pickup adds one health to the parent's healthObject, and the marker appears at
        // the player rather than at the pickup.
        if (h != null)
        {
            game_utils.healthObject o = parent.GetComponent<game_utils.healthObject>();
            o.addHealth(1);
            ObjectGenerator.createHealthUI(o.transform.position);
            Destroy(go);
            return;
        }
        // Bat
        Bat bat = go.GetComponent<Bat>();
        // Enemies change the parent's health by their type's Constans damage value only while
        // alive, so a dead enemy's body does nothing. Enemy objects are not destroyed here.
        if (bat != null && !bat.isDead())
        {
            game_utils.healthObject o = parent.GetComponent<game_utils.healthObject>();
            o.addHealth(Constans.DAMAGE_BAT.getVal());
            return;
        }

        // BatEye
        BatEye batEye = go.GetComponent<BatEye>();
        if (batEye != null && !batEye.isDead())
        {
            game_utils.healthObject o = parent.GetComponent<game_utils.healthObject>();
            o.addHealth(Constans.DAMAGE_BAT_EYE.getVal());
            return;
        }

        // BatBoss
        BatBoss batBoss = go.GetComponent<BatBoss>();
        if (batBoss != null && !batBoss.isDead())
        {
            game_utils.healthObject o = parent.GetComponent<game_utils.healthObject>();
            o.addHealth(Constans.DAMAGE_BAT_BOSS.getVal());
            return;
        }
        // Smile_1
        Smile_1 smile_1 = go.GetComponent<Smile_1>();
        if (smile_1 != null && !smile_1.isDead())
        {
            game_utils.healthObject o = parent.GetComponent<game_utils.healthObject>();
            o.addHealth(Constans.DAMAGE_SMILE_1.getVal());
            return;
        }
        // Smile_2
        Smile_2 smile_2 = go.GetComponent<Smile_2>();
        if (smile_2 != null && !smile_2.isDead())
        {
            game_utils.healthObject o = parent.GetComponent<game_utils.healthObject>();
            o.addHealth(Constans.DAMAGE_SMILE_2.getVal());
            return;
        }

        // помощьь
        HelpScript helpScript = go.GetComponent<HelpScript>();
        if (helpScript != null)
        {
            helpScript.show();
            return;
        }

        // карта
        KeyEvent keyEvent = go.GetComponent<KeyEvent>();
        // A key is taken only when it is enabled and the Player object has a PlayerController;
        // otherwise it stays in the scene.
        if (keyEvent != null && keyEvent.isEnabled)
        {
            PlayerController pc = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
            if (pc != null)
            {
                pc.isKey = true;
                Destroy(go);
            }
            return;
        }

    }
}
