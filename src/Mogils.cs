using game_utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;

// могильник
public class Mogils : MonoBehaviour
{

    // дверь откроется когда пройден
    public GameObject dor;
    // лейбла сколько мобов осталось
    public GameObject textCount;

    // враги
    public GameObject[] enemys;

    // сколько надо убить всего
    public int count = 100;
    // сколько одновременно в бой
    public int countEnemyByOneTime = 10;
    // период спауна
    public float timeEnemyByOneTime = 1.0f;
    // текущий счетчик
    public int currCount;
    public float currTimeEnemyByOneTime = 1.0f;


    private int currCountEnemyByOneTime;
    public List<healthObject> enemyByTime;

    // Use this for initialization
    void Start()
    {
        dor.SetActive(false);
        currCount = count;
        currTimeEnemyByOneTime = timeEnemyByOneTime;
        currCountEnemyByOneTime = 0;
        enemyByTime = new List<healthObject>();
    }

    // Update is called once per frame
    void Update()
    {
        // текущий счетчик мобов
        int currKillmobsCount = count - currCount;
        // currCount drops at spawn, so the label counts spawned enemies: 10 spawned of 100 shows
        // "10/100".
        textCount.GetComponent<Text>().text = currKillmobsCount.ToString() + "/" + count;

        // ночинаем спаун
        // The door waits until every spawned enemy is dead, not only until the last one is spawned.
        if (currCount <= 0 && enemyByTime.Count == 0)
        {
            // показываем дверь
            dor.SetActive(true);
        }
        else
        {
            // очичаем мертыве препятствия
            List<healthObject> delenabled = new List<healthObject>();
            // Dead entries are collected first and removed after, so the list is not changed while
            // it is scanned.
            for (int i = 0; i < enemyByTime.Count; i++)
            {
                if (enemyByTime[i].isDead())
                {
                    delenabled.Add(enemyByTime[i]);
                }
            }
            for (int i = 0; i < delenabled.Count; i++)
            {
                enemyByTime.Remove(delenabled[i]);
            }

            // к.в враего в пуле
            currCountEnemyByOneTime = enemyByTime.Count;
            // сколько врагов активных
            if (currCount > 0 && currCountEnemyByOneTime < countEnemyByOneTime)
            {
                // The timer runs only under the cap; with period 1.0, at most one spawn per
                // second.
                currTimeEnemyByOneTime -= Time.deltaTime;

                if (currTimeEnemyByOneTime <= 0)
                {
                    currCount--;
                    currTimeEnemyByOneTime = timeEnemyByOneTime;

                    // Выдаём случайного врага
                    var rnd = Random.Range(0, transform.childCount);
                    var trans = transform.GetChild(rnd).gameObject;

                    // дочерний в случайном порядке
                    GameObject newGO = GameObject.Instantiate(
                           enemys[Random.Range(0, enemys.Length)],
                           trans.transform.position,
                           trans.transform.rotation
                       );

                    // The prefab must carry healthObject, because every entry is asked isDead()
                    // the next frame.
                    enemyByTime.Add(newGO.GetComponent<healthObject>());
                    currCountEnemyByOneTime = enemyByTime.Count;

                }
            }
        }

    }
}
