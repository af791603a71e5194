using UnityEngine;
using System.Collections;

public class ScSplash : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("task");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator task(){
		CGoogleAnalytics ga = GameObject.FindObjectOfType<CGoogleAnalytics>();
		ga.analytics.TrackSession (true);
		yield return new WaitForSeconds (1.2f);
		Application.LoadLevel ("title");
	}
}
