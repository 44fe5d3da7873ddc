using UnityEngine;

/// <summary>
/// Remembers the position the object had at Start so restart can put it back and hide it.
/// </summary>
public class SaveStateObject : MonoBehaviour {
    private Vector3 posStart;


    // Use this for initialization
    private void Start () {
        posStart = transform.position;
    }


    public void restart() {
        transform.position = posStart;
        gameObject.SetActive(false);
    }


    // Update is called once per frame
    private void Update () {
	
	}
}
