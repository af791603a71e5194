using UnityEngine;

public class SoundSEObj : MonoBehaviour {
	public AudioClip[] ses;
	string[] seStrs;

	float lapTime;

	// Use this for initialization
	void Start () {
		seStrs = new string[]{ "s9_0", "s9_1", "s9_2" };//小中大
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//se
	public void set_se(string str, float vol = 1.0f){
		if(!Index.isSound){
			return;
		}
		if (Time.time - lapTime > 0.04f) { //0.02f だめ
			int seStrsLen = seStrs.Length;
			for(int i = 0; i < seStrsLen; i++){
				if(seStrs[i] == str){
					audio.volume = vol;
					audio.PlayOneShot (ses[i]);
					lapTime = Time.time;
					break;
				}
			}
		}
	}
}
