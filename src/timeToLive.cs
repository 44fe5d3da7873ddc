using UnityEngine;

/// <summary>
/// Removes its object when an animation event calls OnAnimationEnd.
/// </summary>
public class timeToLive : MonoBehaviour {


    public void OnAnimationEnd()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
