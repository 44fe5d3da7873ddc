/*
 * Hides actionObject at Start and shows it when a 2D trigger is entered by a collider whose object
 * has a game_utils.healthObject component; all other colliders, and a missing actionObject, are
 * ignored.
 */
using UnityEngine;

public class StatToDinam : MonoBehaviour {
    public GameObject actionObject;

    // Use this for initialization
    private void Start () {
        actionObject.SetActive(false);
    }


    // Update is called once per frame
    private void Update () {
		
	}

    public void OnTriggerEnter2D(Collider2D other)
    {

        if (actionObject == null)
        {
            return;
        }

        GameObject go = other.gameObject;
        game_utils.healthObject hr = go.GetComponent<game_utils.healthObject>();
        if (hr == null)
        {
            return;
        }

        actionObject.SetActive(true);
    }
}
