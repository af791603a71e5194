/*
 * Key and remote control of the buttons, on the "Main Camera". isViewSelect is the build driven by
 * keys or a remote, with a visible selection; this touch build leaves it false. The goal notes which
 * screen follows, and set_result_btn selects the result button that keys land on first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class KeyController : MonoBehaviour {
	public static bool isViewSelect = false;

	bool isEnding;

	public void start_result(){
		EventSystem.current.SetSelectedGameObject (null);
		isEnding = false;
	}
	public void start_ending(){
		EventSystem.current.SetSelectedGameObject (null);
		isEnding = true;
	}
	public void set_result_btn(){
		if (isViewSelect) {
			ScGame sc = GameObject.Find ("sceneManager").GetComponent<ScGame> ();
			EventSystem.current.SetSelectedGameObject (isEnding ? sc.btnRsSelect : sc.btnRsNext); //エンディングにNextはない
		}
	}
}
