/*
 * Plays one stage music loop and fades its volume. Update moves the volume by fadeN each frame
 * toward nextVol, and ScGame sets that target through SendMessage to set_stop, set_fadeIn or
 * set_fadeOut.
 */
using UnityEngine;

public class SoundBGM : MonoBehaviour {

	public AudioClip[] bgms;
	float fadeN;
	float nextVol;
	float maxVol = 1.0f;

	// Use this for initialization
	void Start () {
		// Music starts on its own only in scenes whose name begins with "game".
		if (Application.loadedLevelName.Substring (0, 4) == "game") {
			set_play ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (nextVol > audio.volume) {
			audio.volume += fadeN;
		} else if (nextVol < audio.volume) {
			audio.volume -= fadeN;
		}
	}
	void set_play(){
		float vol = Index.isSound ? maxVol : 0;
		nextVol = vol;
		// Odd stages use the first clip and even stages the second.
		audio.clip = (Index.nowGameStageN % 2 == 1) ? bgms [0] : bgms [1];
		audio.volume = vol;
		audio.Play ();
	}
	void set_stop(){
		fadeN = 0.1f;
		nextVol = 0;
	}
	void set_fadeIn(){
		float vol = Index.isSound ? maxVol : 0;
		fadeN = 0.02f;
		nextVol = vol;
	}
	void set_fadeOut(){
		fadeN = 0.02f;
		nextVol = 0;
	}
}
