/*
 * Plays hit or jump reactions on the head's Animator, with a sound effect, and rate-limits them
 * through one shared timestamp. A hit needs a relative speed over 3 against corocco, or over 5
 * against anything else.
 */
using UnityEngine;

public class CharaNorioHead : MonoBehaviour {
	
	public GameObject particle;
	
	private Animator animator;
	/// <summary>
	/// Time of the last reaction; it starts at 0, so nothing fires in the first half second. Hits
	/// and jumps share it, so a jump 0.3 s after a hit is skipped.
	/// </summary>
	private float lapTime;
	
	void Start ()
	{
		animator = gameObject.GetComponent<Animator> ();
	}
	
	void Update ()
	{
	
	}
	
	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.gameObject.tag == "corocco") {
			if (collision.relativeVelocity.magnitude > 3f && Time.time - lapTime > 0.5) {
				animator.SetTrigger ("evtHit");
				GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("v1_1", 1f);
				lapTime = Time.time;
			}
		}
		else {
			if (collision.relativeVelocity.magnitude > 5f && Time.time - lapTime > 0.5) {
				animator.SetTrigger ("evtHit");
				GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("v1_1", 1f);			
				lapTime = Time.time;
			}

			if (GameCamera.isGaming1) {
				// During play, every collision with a non-corocco object spawns a particle at the
				// first contact point, removed after one second.
				Vector3 v3 = collision.contacts [0].point;
				GameObject go = (GameObject)Instantiate (particle, v3, particle.transform.rotation);
				go.renderer.sortingLayerName = "particle";
				Destroy (go, 1f);
			}
		}
	}

	public void set_jump ()
	{
		if (Time.time - lapTime > 0.5) {
			animator.SetTrigger ("evtJump");
			GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("v1_0", 1f);
			lapTime = Time.time;
		}
	}

}
