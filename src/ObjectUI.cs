/*
 * Moves a UI effect diagonally toward the upper right at SPEED units per second on both axes. It
 * destroys the effect once its x or y reaches the Canvas size read in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using utils;

public class ObjectUI : MonoBehaviour
{

    // скоросьб дрижения
    public float SPEED = 500f;

    // цель сдвигаемая всредину игрока
    private Vector2 target;

    void Start()
    {
        GameObject can = Utils.GameObjectFindByName("Canvas");
        RectTransform cc = can.GetComponent<RectTransform>();
        target = new Vector2(cc.sizeDelta.x, cc.sizeDelta.y);
    }

    void Update()
    {
        float curX = gameObject.transform.position.x;
        float curY = gameObject.transform.position.y;
        // Either coordinate reaching its limit ends the effect, so the object is removed at the
        // first edge it crosses.
        if (curX >= target.x || curY >= target.y)
        {
            Destroy(gameObject);
            return;
        }

        // двигаем в центр сразу
        Vector2 newpos = new Vector2(gameObject.transform.position.x + SPEED * Time.deltaTime,
                                     gameObject.transform.position.y + SPEED * Time.deltaTime);

        gameObject.transform.position = newpos;
    }
}
