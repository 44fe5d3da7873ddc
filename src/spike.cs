using UnityEngine;
using game_utils;

public class spike : MonoBehaviour
{

    // Use this for initialization
    void Start()
     {
     }
     
         // Update is called once per frame
         void Update()
     {

     }

     /// <summary>
     /// Any object with a healthObject receives DAMAGE_SPIKE once per entry; staying on the spike
     /// does not repeat the damage.
     /// </summary>
     public void OnTriggerEnter2D(Collider2D other)
     {
         GameObject player = other.gameObject;
         healthObject ho = player.GetComponent<healthObject>();
         if (ho == null)
         {
             return;
         }

         ho.addHealth(Constans.DAMAGE_SPIKE.getVal());
     }

}
