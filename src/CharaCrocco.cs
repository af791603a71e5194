/*
 * Drives the player's reactions through the child "corocco" animator. Update tests for ground with
 * a 0.7 radius circle; leaving the ground while waiting triggers a jump, plus a voice except on
 * the first jump, within one second of the last voice, or after a bouncer hit. Collisions give a
 * hit animation, a voice whose volume grows with impact speed, a retry button on tagged objects
 * and a one-second particle. Falling below fallY fades the music, plays a sound, and after 3.2
 * seconds sends touch_menuRetry2 to the main camera. Other objects call hit_star and the sirome
 * methods by message.
 */
using UnityEngine;
using System.Collections;

public class CharaCrocco : MonoBehaviour {
	public
		LayerMask groundLayer;


	public
		int fallY = -30;

	public
		GameObject particle;

	private
		GameObject crocco;

	Animator animator;
	
	private bool isFirstJump = true;
	private bool isGround = true;

	private	float lapTime;
	private float lapVoiceTime;

	/// <summary>
	/// Static and reset in Start; while true, every impact voice uses the "v0_0_0" clip.
	/// </summary>
	public
		static bool isSnow = false;

	private
		bool isBoyonboJump = false;
	private
		bool isSirome = false;
	private
		bool isFall = false;

	// Use this for initialization
	void Start () {
		isSnow = false;

		crocco = transform.FindChild("corocco").gameObject;
		animator = crocco.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

		// 接地判定
		bool grounded = Physics2D.OverlapCircle(transform.position, 0.7f, groundLayer);



		// isGround holds the previous frame's result, so this catches only the step from grounded
		// to airborne.
		if(isGround) {
			if( ! grounded) {

				if(animator.GetCurrentAnimatorStateInfo(0).IsName("corocco_wait")) {
					animator.SetTrigger("evtJump");
					if(isFirstJump == false) {
						if(Time.time - lapVoiceTime > 1f && isBoyonboJump == false) {
							GameObject.Find("sound/seCorocco").gameObject.GetComponent<SoundSE>().set_se("v0_1", 1f);
						}
						lapVoiceTime = Time.time;
					} else {
						isFirstJump = false;
					}
				}
			}
		}

		// isFall makes the fall sequence start once.
		if(transform.localPosition.y < fallY && isFall == false) {

			isFall = true;
			StartCoroutine("ie_fall");
		}

		isGround = grounded;
	}

	void OnCollisionEnter2D(Collision2D collision) {

			// The hit animation needs an impact speed above 3 and at least 0.5 seconds since the
			// last one.
			if(collision.relativeVelocity.magnitude > 3f && Time.time - lapTime > 0.5) {


				if(animator.GetCurrentAnimatorStateInfo(0).IsName("corocco_wait") ||
				   animator.GetCurrentAnimatorStateInfo(0).IsName("corocco_hit")) {
					animator.SetTrigger("evtHit");

					lapTime = Time.time;

				}
			}

		if(GameCamera.isGaming1) {


			float minVoiceV = 2f;
			float maxVoiceV = 8f;

			if(collision.relativeVelocity.magnitude > minVoiceV) {
				// Volume grows linearly from speed 2 to 8: speed 5 gives (5 - 2) / 6 = 0.5, and 8
				// or more gives 1. Speeds of 2 or less make no voice.
				float volN = (collision.relativeVelocity.magnitude - minVoiceV) / (maxVoiceV - minVoiceV);

				if(volN > 1f) volN = 1f;

				if(collision.gameObject.tag == "norio" ||
				   collision.gameObject.tag == "torocco" || 
				   isSnow) {
					GameObject.Find("sound/seCorocco").gameObject.GetComponent<SoundSE>().set_se("v0_0_0", volN);
				} else if(collision.gameObject.name == "boyonbo" || collision.gameObject.name == "b_hitSp") {

				} else if(collision.gameObject.name == "burunpa") {
					// Only a "burunpa" hit faster than 30 uses the "v0_3" clip.
					if(collision.relativeVelocity.magnitude > 30f) {
						GameObject.Find("sound/seCorocco").gameObject.GetComponent<SoundSE>().set_se("v0_3", volN);
					} else {
						GameObject.Find("sound/seCorocco").gameObject.GetComponent<SoundSE>().set_se("v0_0_1", volN);
					}

				} else {
					GameObject.Find("sound/seCorocco").gameObject.GetComponent<SoundSE>().set_se("v0_0_1", volN);
				}
			}

			// This remembers whether the latest hit was the bouncer, which mutes the jump voice
			// when leaving the ground.
			if(collision.gameObject.name == "boyonbo") {
				isBoyonboJump = true;
			} else {
				isBoyonboJump = false;
			}

			if(collision.gameObject.tag == "coroccoRetry" || collision.gameObject.tag == "coroccoRetrySe") {

				// This runs only while the retry button is not yet shown, so the sound plays once
				// per showing.
				if(ScGame.isRetryBtnView == false) {
					
					GameObject obj = GameObject.Find("sceneManager");
					obj.SendMessage("view_retryBtn");

					if(collision.gameObject.tag == "coroccoRetrySe") {
						GameObject.Find("sound/se").gameObject.GetComponent<SoundSE>().set_se("s11_1", 1f);
					}
				}
			}



			if(collision.gameObject.tag != "snow") {
				// The particle appears at the first contact point and is destroyed after one
				// second.
				Vector3 pos = collision.contacts[0].point;
				GameObject obj = (GameObject)Instantiate(particle, pos, particle.transform.rotation);
				
				obj.renderer.sortingLayerName = "particle";
				Destroy(obj, 1);
			}
		}
	}

	public void hit_star() {
		animator.SetTrigger("evtGlad");
	}

	public void set_in_sirome() {


		Debug.Log("白目をむく");

		if(isSirome == false) {
			isSirome = true;

			animator.SetTrigger("evtSiromeIn");
			// Updating lapVoiceTime skips a jump voice within the next second, so the two voices
			// don't overlap.
			lapVoiceTime = Time.time;
			// ここに声
			GameObject.Find("sound/seCorocco").gameObject.GetComponent<SoundSE>().set_se("v0_2", 1f);
			
		}
	}


	public void set_out_sirome() {

		if(isSirome) {
			isSirome = false;

			animator.SetTrigger("evtSiromeOut");
		}
	}



	IEnumerator ie_fall() {
		GameObject.Find("sound/bgm").gameObject.SendMessage("set_fadeOut");
		GameObject.Find("sound/se").gameObject.GetComponent<SoundSE>().set_se("s11", 1f);
	
		yield return new WaitForSeconds(3.2f);

		GameObject.Find("Main Camera").SendMessage("touch_menuRetry2");
	}

}
