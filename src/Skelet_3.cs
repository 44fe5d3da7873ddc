/*
 * Drives a ranged skeleton enemy that walks, turns toward the player inside attack range and fires
 * arrows when a countdown expires. Start copies its tuning from Constans before calling
 * base.init(). Each frame onUpdateActionTarget runs the countdown. When it expires, it saves the
 * walking direction in oldNapr, faces the target and calls attack(). When the attack animation
 * ends, onAttackEndAnimation aims and launches a StrelaEvent arrow, then restores oldNapr and
 * resumes walking through goMove, which also reloads the countdown.
 */
using System;
using UnityEngine;
using game_utils;
using utils;

public class Skelet_3 : EnemyII
{
    /// <summary>
    /// Seconds left before the next shot; it only counts down while the player is in attack range
    /// and is reset to TIME_ATTACK_SKELET_3 by every goMove.
    /// </summary>
    private float timeAttack;
    public AudioClip shootClip;
    public bool _isHeroAttack;
    public bool _isHeroVisible;
    private int oldNapr;

     void Start()
     {
         KILL_PERFAB_NAME = "perfabs\\enemyKill\\skelet_3Kill";
         this.timeTargetLoose = Constans.TIME_TARGET_LOOSE_SKELET_3;
         this.timeAttack = Constans.TIME_ATTACK_SKELET_3;
         this.countMoney = Constans.MONEY_SKELET_3.getVal();
         this.countStrels = Constans.STRELS_SKELET_3.getVal();
         this.ttl = Constans.TIME_TARGET_LOOSE_SKELET_3;
         this.distVizible = Constans.DIST_VISIBLE_SKELET_3;
         this.distAttack = Constans.DIST_ATTACK_SKELET_3;
         this.speedAgro = Constans.SPEED_AGRO_SKELET_3;
         this.damage = Constans.DAMAGE_SKELET_3;
         setMaxHealth(Constans.HP_SKELET_3);
         base.init();
     }
     protected override void onUpdateActionTarget()
     {

         // Once the target-loss timer is below zero and the hero is seen, napr becomes the
         // negation of getNaprByTarget().
         if (timeTargetLoose < 0 && isHeroVisible())
         {
             napr = getNaprByTarget() * -1;
         }

         _isHeroAttack = isHeroAttackDist();
         _isHeroVisible = isHeroVisible();
         if (isHeroAttackDist())
         {
             this.targetGO = this.player;
             timeAttack -= Time.deltaTime;
             if (timeAttack < 0)
             {
                 stop();

                 //Востановление направления передвижения, для того, что бы не пересчитывать направление в онРазворотТаб
                 oldNapr = napr;
                 napr = getNaprByTarget();
                 attack();
             }
         }

         // napr doubles as the horizontal scale, so -1 both mirrors the sprite and marks it as
         // facing left.
         fasingLeft = napr == -1;


         Vector2 localScale = transform.localScale;
         localScale.x = napr;
         transform.localScale = localScale;

     }


     public override void goMove()
     {
         // DELTA_SPEED_SKELET_3 acts as a percentage: a value of 150 gives 1.5 times
         // SPEED_SKELET_3.
         SPEED = Constans.SPEED_SKELET_3 * Constans.DELTA_SPEED_SKELET_3.getVal() / 100;
         fasingLeft = napr == -1;

         Vector2 localScale = transform.localScale;
         localScale.x = napr;
         transform.localScale = localScale;
         timeAttack = Constans.TIME_ATTACK_SKELET_3;
     }
     public override void onAttackEndAnimation()
     {
         animator.SetBool("isAttack", false);
         //Если утерял цель, то быстро возобновить передижения (что бы он не стоял как дурак пол секунды)
         if (targetGO == null)
         {
             //Перезарядка
             timeAttack = Constans.TIME_ATTACK_SKELET_3;
             napr = oldNapr;
             goMove();
             return;
         }
         Vector3 targetPos = this.targetGO.transform.position;
         targetPos.z = 0;

         Vector2 vect = new Vector2(targetPos.x - this.gameObject.transform.position.x,
             targetPos.y - this.gameObject.transform.position.y);
         // Vector2.Angle is unsigned (0 to 180), so the sign is added when the target is lower,
         // giving angle2 from -180 to 180 measured from the right.
         float angle = Vector2.Angle(vect, Vector2.right);
         float angle2 = angle;
         if (targetPos.y < this.gameObject.transform.position.y)
         {
             angle2 = -angle2;
         }

         float A1 = 80f;
         float A2 = 100f;
         float A3 = -30f;
         float A4 = -150f;
         //Проверка углов, что бы не стрелял по масштабной сетке
         if (angle2 > A1 && angle2 < 90)
         {
             angle2 = A1;
         }
         if (angle2 > 90 && angle2 < A2)
         {
             angle2 = A2;
         }
         if (angle2 > A4 && angle2 < -90)
         {
             angle2 = A4;
         }
         if (angle2 > -90 && angle2 < A3)
         {
             angle2 = A3;
         }

         // Converts to degrees clockwise from up so sin gives x and cos gives y: angle2 80 becomes
         // 10, direction about (0.17, 0.98); angle2 0 gives (1, 0).
         angle = -angle2 + 90;

         Vector2 vectForce = new Vector2((float)Math.Sin(angle * Mathf.Deg2Rad), (float)Math.Cos(angle * Mathf.Deg2Rad));
         vectForce.Normalize();
         //Сила стрелы
         float forceStrela = (Constans.FORCE_STRELA+Constans.FORCE_DELTA.getVal()) /3;
         vectForce.x = vectForce.x * forceStrela;
         vectForce.y = vectForce.y * forceStrela;

         playSound(shootClip);
         Quaternion orient = this.wall.rotation;
         GameObject strela = StrelaEvent.Create(this.wall.position, orient);
         Rigidbody2D rb2D = strela.GetComponent<Rigidbody2D>();
         // The impulse is relative to the arrow's rotation, copied from wall, so the aim vector is
         // taken in that local frame.
         rb2D.AddRelativeForce(new Vector2(vectForce.x, vectForce.y), ForceMode2D.Impulse);
         timeAttack = Constans.TIME_ATTACK_SKELET_3;
         napr = oldNapr;
         goMove();

     }
}
