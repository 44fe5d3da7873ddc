/*
 * Drives a sound and music settings panel. Start reads the saved "sSound" and "sMuzik" volumes
 * from PlayerPrefs (defaults 0.8 and 0.4) and puts them on the sliders found by those names. The
 * change handlers copy slider values into the "sound_p" and "muzik_p" audio sources. OnCancel
 * writes both slider values back to PlayerPrefs and destroys the panel. setEn toggles the
 * TextManager language and retranslates every found textTranslater.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PrMenuEvent : MonoBehaviour {
	GameObject sSound;
	float fSound;

	GameObject sMuzik;
	float fMuzik;

	public void setEn() {
		// RevertLang returns the column the texts are in now and switches to the other one, so
		// translatePage looks each text up in its current language.
		TextManager.translatePage(TextManager.RevertLang());
	}

	void Start () {
		fSound = PlayerPrefs.GetFloat("sSound", 0.8f);
		sSound = GameObject.Find("sSound");
		updateVal(fSound, null, sSound);
	
		fMuzik = PlayerPrefs.GetFloat("sMuzik", 0.4f);
		sMuzik = GameObject.Find("sMuzik");
		updateVal(fMuzik, null, sMuzik);

		GameObject s = GameObject.Find("sound_p");
		// Gives the preview source the loaded volume, then stops it so it stays silent until
		// onChangeGroundSound plays it.
		s.GetComponent<AudioSource>().volume = getVal(sSound);
		s.GetComponent<AudioSource>().Stop();

		transform.localScale = new Vector3(1, 1, 1);
	}

	void updateVal(float val, GameObject tObject, GameObject sObject) {
		Slider slid = sObject.GetComponent<Slider>();
		// Divides by the slider span to get a 0..1 position; with a 0..1 slider, 0.8 stays 0.8.
		slid.normalizedValue = val / (slid.maxValue - slid.minValue);
	}

	void updateText(float val, string text, GameObject tObject) {
		Text txt = tObject.GetComponent<Text>();
		txt.text = string.Empty + text + " (" + val.ToString() + ")";
	}

	float getVal(GameObject sObject) {
		Slider slid = sObject.GetComponent<Slider>();
		return slid.value;
	}

	// Update is called once per frame
	void Update () {
	}

	public void onChangeGroundSound() {
		GameObject s = GameObject.Find("sound_p");
		s.GetComponent<AudioSource>().volume = getVal(sSound);
		s.GetComponent<AudioSource>().Play();
	}

	public void onChangeGroundMuzik() {
		GameObject s = GameObject.Find("muzik_p");
		s.GetComponent<AudioSource>().volume = getVal(sMuzik);
	}

	public void OnApply() {
		
	}

	public void OnCancel() {
		// Saving here is what persists the settings; SoundBase reads "sSound" every frame, so
		// other sources follow the new value.
		PlayerPrefs.SetFloat("sSound", getVal(sSound));
		PlayerPrefs.SetFloat("sMuzik", getVal(sMuzik));

		UnityEngine.Object.Destroy(gameObject);
	}

	public void OnSetDefault() {
	}
}
