/*
 * Pushes the player body sideways from device tilt on mobile, or from the Horizontal axis
 * elsewhere, with either input clamped to plus or minus maxInclination (0.5). The push happens
 * only while GameCamera.isGaming1 and isControll are true. aX and aY are static, so other code can
 * read the latest input. Start picks the input source from the OS string and
 * KeyController.isViewSelect.
 */
using UnityEngine;


/// <utlity a="CharaController" s="charaController">
/// <description>
/// コロッコのコントローラ
/// </description>
/// </utlity>
public class CharaController : MonoBehaviour {


	public
		float plusForce = 42f;

	public
		float maxSpeed = 3f;
	public
		static bool	isMobile = true;

	private
		float maxInclination = 0.5f;

	public static
		float aX;

	public static
		float aY;

	private	GUIStyle	style;



	[HideInInspector]
		public
		bool isControll = true;

	// Use this for initialization
	void Start () {

		// An unrecognised OS keeps the current isMobile; it is static, so the value persists
		// between scenes.
		if(SystemInfo.operatingSystem.Contains("Android")) {
		} else if(SystemInfo.operatingSystem.Contains("iPhone")) {
		} else if(SystemInfo.operatingSystem.Contains("Windows")) {
			isMobile = false;
		} else if(SystemInfo.operatingSystem.Contains("Mac")) {
			isMobile = false;
		}


		if(KeyController.isViewSelect) {
			isMobile = false;
		}
		
		style = new GUIStyle();

	}
	
	// Update is called once per frame
	void Update () {


	}


	void FixedUpdate () {
		if(GameCamera.isGaming1) {
			if(isMobile) {
				aX = Input.acceleration.x;
				aY = Input.acceleration.y;

				// With aY above 0.2, aX is forced to the full +0.5 or -0.5 by its sign, and
				// exactly zero counts as left.
				if(aY > 0.2) {
					if(aX > 0f) {
						aX = maxInclination;
					} 
					
					if(aX <= 0f) {
						aX = -maxInclination;
					}
				}

				if(aX > maxInclination) {
					aX = maxInclination;
				}
				
				if(aX < -maxInclination) {
					aX = -maxInclination;
				}

			} else {
				aX = Input.GetAxis("Horizontal");

				if(aX > maxInclination) {
					aX = maxInclination;
				}
				
				if(aX < -maxInclination) {
					aX = -maxInclination;
				}

			}
			
			if(isControll) {
				
				// Force is skipped only when already at maxSpeed and pushing the same way: at
				// velocity 3.5, aX 0.3 adds nothing, while aX -0.3 still brakes. The force is aX *
				// plusForce, for example 0.5 * 42 = 21.
				if(rigidbody2D.velocity.x > -maxSpeed || aX > 0f) {
					
					if(rigidbody2D.velocity.x <  maxSpeed || aX < 0f) {

						rigidbody2D.AddForce(Vector2.right * aX * plusForce);
					}
				} 
			}
		}
	}
}
