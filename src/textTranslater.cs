using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates the Text component on the same object through TextManager.
/// </summary>
public class textTranslater : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        // Assumes the label was authored in column 0 (Russian). An English label typed into the
        // scene would not match.
        translate(0);
    }

    public void translate(int langSource = 0)
    {
        Text txt = GetComponent<Text>();
        txt.text = TextManager.getText(txt.text, langSource);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
