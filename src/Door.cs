/*
 * A door built on OpenObject. When treeLever is set it stays hidden and skips the base _Update. It
 * appears and opens only once levers 1 and 3 are open and lever 2 is closed. Without treeLever it
 * behaves like a plain OpenObject.
 */
using UnityEngine;
using game_utils;

public class Door : OpenObject
{
    public Door()
    {
        
    }

	// Use this for initialization
	void Start()
    {
        _Start();

		if (treeLever)
		{
		SpriteRenderer rend = GetComponent<SpriteRenderer>();
			rend.enabled = false;
            
		}
	}
	
	// Update is called once per frame
	void Update()
    {
        if (treeLever)
        {
            // Передвижная двигь
            if (leve_1.GetComponent<Lever>().isOpen() && !leve_2.GetComponent<Lever>().isOpen() && leve_3.GetComponent<Lever>().isOpen())
            {
                SpriteRenderer rend = GetComponent<SpriteRenderer>();
                rend.enabled = true;
                // Until this combination holds, the early return keeps _Update from running.
                open();
            }
            else
            {
                return;
            }
            
		}

        _Update();
	}




    override public void OnOpenAction()
    {

    }


	public bool treeLever;
	public GameObject leve_1;
	public GameObject leve_2;
	public GameObject leve_3;

}
