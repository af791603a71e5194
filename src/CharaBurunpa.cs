/*
 * Runs a hinge motor through a repeating swing cycle. Mode 1 raises the motor speed by 0.2 each
 * frame until rotation z drops below -0.7. Mode 2 spins at -800 and plays audio until z passes
 * 0.3. Mode 3 turns at 300 until z goes negative. set_loop4 then stops the motor, fires animations
 * over one second and restarts. A restart happens only if GameCamera.isGaming1 is true when
 * set_loop1 runs; otherwise the cycle stops.
 */
using UnityEngine;
using System.Collections;

public class CharaBurunpa : MonoBehaviour {
	private int loopModeN = 0;

	HingeJoint2D hingeObj;
	/// <summary>
	/// JointMotor2D is a struct, so changes to motor take effect only once it is assigned back to
	/// hingeObj.motor.
	/// </summary>
	JointMotor2D motor;
	


	// Use this for initialization
	void Start () {

		hingeObj = GetComponent<HingeJoint2D>();
		motor = hingeObj.motor;


		StartCoroutine("set_loop1");

	}
	
	// Update is called once per frame
	void Update () {
		switch(loopModeN) {
		case 1:
			motor.motorSpeed += 0.2f;
			hingeObj.motor = motor;

			// rotation.z is the quaternion component, sin(angle/2) for a z turn, so -0.7 is about
			// -89 degrees.
			if(transform.rotation.z < -0.7f) {
				set_loop2();
			}

			break;
		
		case 2:
			if(transform.rotation.z > 0.3f) {
				set_loop3();
			}
			break;
			
		case 3:
			if(transform.rotation.z < -0.0f) {
				// set_loop4 sets the mode to 0 before its first yield, so this starts only once.
				StartCoroutine("set_loop4");
			}
			break;
			
		}
	}

	IEnumerator set_loop1() {
		if(GameCamera.isGaming1) {
			loopModeN = 1;
			
			motor.motorSpeed = 0f;
			
			hingeObj.motor = motor;
			hingeObj.useMotor = true;

			yield return new WaitForSeconds(2.2f);
			GetComponent<Animator>().SetTrigger("evt1");
		}
	}
	
	void set_loop2() {
		loopModeN = 2;
		motor.motorSpeed = -800f;
		hingeObj.motor = motor;

		audio.Play();
	}

	void set_loop3() {

		loopModeN = 3;
		motor.motorSpeed = 300f;
		hingeObj.motor = motor;

		GetComponent<Animator>().SetTrigger("evt2");
	}

	IEnumerator set_loop4() {

		loopModeN = 0;

		motor.motorSpeed = 0f;
		hingeObj.motor = motor;
		hingeObj.useMotor = true;

		yield return new WaitForSeconds(0.3f);
		GetComponent<Animator>().SetTrigger("evt0");
		yield return new WaitForSeconds(0.7f);
		
		StartCoroutine("set_loop1");

	}
}
