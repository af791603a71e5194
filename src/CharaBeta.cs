/*
 * Moves a physics body up and down between the local heights topY and btmY, pausing waitTime at
 * each end. FixedUpdate sets the velocity to maxSpeed in the current direction, plus a small
 * sideways pull back to the starting x. Reaching the limit, or moving slower than a tenth of
 * maxSpeed for more than three steps, starts set_arrive, which freezes the body, shows spStop,
 * waits and then reverses. Blocked while touching "corocco", it sends set_in_sirome to
 * box/corocco; losing that contact sends set_out_sirome.
 */
using UnityEngine;
using System.Collections;


public class CharaBeta : MonoBehaviour {
	private bool isMoving = true;
	private string hitName = string.Empty;

	private int slowCnt = 0;

	private float posX;

	public
		Sprite spTop;
	public
		Sprite spBtm;
	public
		Sprite spStop;


	public
		float topY = 1f;
	public
		float btmY = -1f;
	public
		bool isForTop = true;

	public
		float maxSpeed = 2f;

	public
		float waitTime = 0.5f;

	// Use this for initialization
	void Start () {
		posX = transform.position.x;

	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate () {
		if(isMoving == false) return;

		float velX = 0f;

		// There is a 0.01 dead band; the pull speed is maxSpeed * 0.1, so 0.2 at the default
		// maxSpeed of 2.
		if(transform.position.x > posX + 0.01) {
			velX = -maxSpeed * 0.1f;
		} else if(transform.position.x < posX - 0.01) {
			velX = maxSpeed * 0.1f;
		} 


		if(isForTop) {
			// This checks the velocity left from the previous steps; with maxSpeed 2, anything
			// under 0.2 counts as blocked.
			if(rigidbody2D.velocity.y < maxSpeed / 10) {
				slowCnt++;
				if(slowCnt > 3) {

				if(hitName == "corocco") {
						GameObject.Find("box/corocco").SendMessage("set_in_sirome");
					}
					StartCoroutine("set_arrive");
					return;
				}
			} else {
				slowCnt = 0;
			}

			if(transform.localPosition.y >=  topY) {
				// set_arrive sets isMoving false before its first yield, so later steps return
				// early and it is not started twice.
				StartCoroutine("set_arrive");
			} else {
				rigidbody2D.velocity = Vector2.up * maxSpeed + Vector2.right * velX;
			}
		} else {
			if(rigidbody2D.velocity.y > -maxSpeed / 10) {
				slowCnt++;
				if(slowCnt > 3) {

					if(hitName == "corocco") {
						GameObject.Find("box/corocco").SendMessage("set_in_sirome");
					}

					StartCoroutine("set_arrive");
					return;
				}
			} else {
				slowCnt = 0;
			}

			if(transform.localPosition.y <=  btmY) {
				StartCoroutine("set_arrive");
			} else {
				rigidbody2D.velocity = Vector2.up * -maxSpeed + Vector2.right * velX;
			}
		}
	}

	IEnumerator set_arrive() {
		isMoving = false;
		rigidbody2D.isKinematic = true;

		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = spStop;

		yield return new WaitForSeconds(waitTime);
		isForTop = !isForTop;

		rigidbody2D.isKinematic = false;
		isMoving = true;
		sr.sprite = isForTop ? spTop : spBtm;

		// The counter is reset so the new direction gets a fresh count.
		slowCnt = 0;
	}


	void OnCollisionEnter2D(Collision2D collision) {

		if(collision.gameObject.name == "corocco") {
			hitName = "corocco";
		}

	}


	void OnCollisionExit2D(Collision2D collision) {
		if(collision.gameObject.name != "corocco") return;

		if(hitName == "corocco") {
			GameObject.Find("box/corocco").SendMessage("set_out_sirome");
		}
	
		hitName = string.Empty;
	}

}
