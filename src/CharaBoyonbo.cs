/*
 * Bouncer: a collision pushes the other body up with upForce, plays evtUp and sound "s5", and
 * ignores further hits for 0.1 seconds. It also blinks at random 2 to 4 second intervals, but only
 * while in the idle state.
 */
using UnityEngine;
using System.Collections;

public class CharaBoyonbo : MonoBehaviour {
	public
		float upForce = 400f;

	Animator animator;
	private bool isReady = true;


	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		StartCoroutine("set_blink");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if(isReady == false) return;
		isReady = false;

		// The colliding object must have a Rigidbody2D.
		collision.gameObject.rigidbody2D.AddForce(Vector2.up * upForce);


		StartCoroutine("HitChara");
	}

	IEnumerator HitChara() {
		animator.SetTrigger("evtUp");
		GameObject.Find("sound/se").gameObject.GetComponent<SoundSE>().set_se("s5", 1f);

		yield return new WaitForSeconds(0.1f);
		isReady = true;
	}

	IEnumerator set_blink() {

		// Random.value is between 0 and 1, so the wait is 2 to 4 seconds.
		float rN = Random.value * 2 + 2;
		yield return new WaitForSeconds(rN);
		
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("boyonbo_idle")) {
			animator.SetTrigger("evtBlink");
		}
		
		reSet_blink();
	}
	
	void reSet_blink() {
		StartCoroutine("set_blink");
	}
}
