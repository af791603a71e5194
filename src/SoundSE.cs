/*
 * Maps sound keys to clips. Start picks a key list from the object's name, and each key's position
 * must match the clip at the same index in ses. set_se does nothing when sound is off; otherwise
 * it finds the first matching key and plays its clip once at the given volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundSE : MonoBehaviour {
	
	public AudioClip[] ses;
	string[] seStrs;
	
	//SE一覧
	static Dictionary<string, int> gg;

	// Use this for initialization
	void Start () {
		switch(name){
		case "seCorocco":
			seStrs = new string[]{"v0_0_0", "v0_0_1", "v0_1", "v0_2", "v0_3"};
			break;
		case "se":
			seStrs = new string[]{"v1_0", "v1_1", "v1_3", "s0_1", "s1_0", "s1_1", "s2", "s4_0", "s4_1", "s5", "s7", "s8", "s10", "s11", "s11_1", "s13"};
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//se
	public void set_se(string str, float vol = 1.0f){
		if(!Index.isSound){
			return;
		}
		int seStrsLen = seStrs.Length;
		for(int i = 0; i < seStrsLen; i++){
			if(seStrs[i] != null && seStrs[i] == str){
				audio.volume = vol;
				audio.PlayOneShot (ses[i]);
				break;
			}
		}
	}
}
