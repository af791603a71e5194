/*
 * Plays an impact sound when this object hits anything but "corocco". Speeds from 2.2 to 7.0 map
 * to volume 0–1, e.g. 4.6 gives (4.6−2.2)/4.8 = 0.5, and faster hits stay at 1.
 */
using UnityEngine;

public class SoundObj : MonoBehaviour {

	public string soundStr = "0";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.name != "corocco") {
			float min = 2.2f;
			float max = 7.0f;
			if(collision.relativeVelocity.magnitude > min){
				float vol = (collision.relativeVelocity.magnitude - min) / (max - min); //0~1.0 
				if(vol > 1.0f){
					vol = 1.0f;
				}
				GameObject.Find("sound/seObj").gameObject.GetComponent<SoundSEObj>().set_se ("s9_"+soundStr, vol);
			}
		}
	}
}
