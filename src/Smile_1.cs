/*
 * Sets up a slime enemy's money reward, health and components before init(). On death it turns off
 * the animator, removes itself from the player's target list and destroys its object when a timer
 * fires.
 */
using UnityEngine;
using game_utils;


public class Smile_1 : UI_HeadlthObject
{
     void Start()
     {
         // Reward and health come from Constans and are set before init() runs.
         countMoney = Constans.MONEY_SMILE_1.getVal();
          animator = GetComponent<Animator>();
          rb2D = GetComponent<Rigidbody2D>();

          translatedKinematik = GetComponent<TranslatedKinematik>();
          setMaxHealth(Constans.HP_SMILE_1);
          init();

     }

     // Update is called once per frame
     void Update()
     {

     }

     public void onDeadEndAnimation()
     {
         animator.enabled = false;
         // The player carries PlayerController, ggArher or ggArher_2; the dead slime is removed from
         // whichever one has it.
         PlayerController pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
         if (pc)
             pc.removeTarget(GetComponent<healthObject>());
         else
         {
             ggArher pca = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();
             if (pca != null) pca.removeTarget(GetComponent<healthObject>());
             else utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher_2>().removeTarget(GetComponent<healthObject>());
         }

         // Destruction is deferred through the game's time manager with a delay of 1000, so the
         // object stays in the scene until the timer fires.
         GameUtils.getTimeManager().createTimer(1000, () =>
         {
             Destroy(gameObject);
         });
     }
}
