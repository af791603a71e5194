/*
 * Detects when the norio character leaves the ground and then has its head play a jump reaction.
 * Ground contact is tested with overlap circles around the feet, body and head against
 * groundLayer. Collisions forwarded by ChildCollision either move the camera to norio (tag
 * corocco) or ask the scene manager for the retry button (tag norioRetry).
 */
using UnityEngine;
using System.Collections;

public class CharaNorio : MonoBehaviour {
	
	GameObject mainCamera;
	public LayerMask groundLayer;
	GameObject norioBody;
	GameObject norioHead;
	GameObject norioFoot2R;
	GameObject norioFoot2L;
	/// <summary>
	/// Starts false, so a landing must be seen before a take-off can start a jump.
	/// </summary>
	bool isGround;
	bool isCheck = true;
		
	void Start () {
		mainCamera = GameObject.Find ("Main Camera");
		norioBody = transform.Find ("norio_body").gameObject;
		norioHead = transform.Find ("norio_head").gameObject;
		norioFoot2R = transform.Find ("norio_foot2_R").gameObject;
		norioFoot2L = transform.Find ("norio_foot2_L").gameObject;
		}
	
	void Update () {
		if (isCheck && GameCamera.isGaming1) {
			if (isGround) {
				//離れた
				if (!get_isGround ()) {
					isCheck = false;
					isGround = false;
					StartCoroutine ("ct_jump");
				}
			} else {
				//着地した
				if (get_isGround ()) {
					isGround = true;
				}
			}
		}
	}
			
	IEnumerator ct_jump ()
	{
		norioHead.SendMessage ("set_jump");
		// Ground checks pause for 3.5 s after each take-off, so one jump sends set_jump only once.
		yield return new WaitForSeconds (3.5f);
		isCheck = true;
	}

	void RedirectedOnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.tag == "corocco") {
			mainCamera.SendMessage ("CameraPointChange", "norio");
		}
		else if (collision.gameObject.tag == "norioRetry") {
			if (!ScGame.isRetryBtnView) {
				GameObject mng = GameObject.Find ("sceneManager");
				mng.SendMessage ("view_retryBtn");
			}
		}
	}

	bool get_isGround ()
	{
		// Circles are tested left foot, right foot, body, then head, stopping at the first
		// overlap; any part touching groundLayer counts as grounded.
		bool a = Physics2D.OverlapCircle (norioFoot2L.transform.position, 0.7f, groundLayer);
		if (!a) {
			a = Physics2D.OverlapCircle (norioFoot2R.transform.position, 0.7f, groundLayer);					
		}
		if (!a) {
			a = Physics2D.OverlapCircle (norioBody.transform.position, 0.8f, groundLayer);					
		}
		if (!a) {
			a = Physics2D.OverlapCircle (norioHead.transform.position, 0.55f, groundLayer);					
		}
		return a;
	}
	
}
