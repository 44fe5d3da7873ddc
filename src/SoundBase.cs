/*
 * Keeps this object's AudioSource volume equal to the saved "sSound" preference by setting it on
 * Start and reading it again every frame, so a changed setting takes effect at once.
 */
using UnityEngine;

public class SoundBase : MonoBehaviour {

    
	void Start () {

        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sSound", 0.8f);
        }
	}

    // Update is called once per frame
    void Update ()
    {
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sSound", 0.8f);
        }
    }
}
