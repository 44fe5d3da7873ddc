using UnityEngine;

/// <summary>
/// Empty behaviour with no fields or logic.
/// </summary>
public class Strels : MonoBehaviour {


	// Use this for initialization
	private void Start () {
		
	}


	// Update is called once per frame
	private void Update () {
		
	}
}
