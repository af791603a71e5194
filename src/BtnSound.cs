/*
 * Sound on/off button. set_view reads the "isSoundN" preference (1 means on, which is also the
 * default) into Index.isSound and shows the matching sprite. touchHandler flips the flag, saves it
 * as 1 or 0 and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <script a="BtnSound" s="btnSound">
/// <description>
/// サウンドON/OFFボタンのスプライト表示切替
/// </description>
/// </script>

/// <utlity a="BtnSound" s="btnSound">
/// <description>
/// サウンドON/OFFボタンのスプライト表示切替
/// </description>
/// </utlity>
public class BtnSound : MonoBehaviour {
	public
		Sprite imgOn;
	public
		Sprite imgOff;

	private
		Image spImg;


	// Use this for initialization
	void Start () {
	
	}

	public void set_view() {
		int flag = PlayerPrefs.GetInt(("isSoundN"), 1);
		Index.isSound = flag == 1;
		spImg = gameObject.GetComponent<Image>();
		
		if(Index.isSound) {
			spImg.sprite = imgOn;
		} else {
			spImg.sprite = imgOff;
		}
	}

	/// <summary>
	/// spImg is cached only in set_view, so set_view must run before the first touch.
	/// </summary>
	public void touchHandler() {
		Index.isSound = !Index.isSound;

		int flag = Index.isSound ? 1 : 0;

		PlayerPrefs.SetInt("isSoundN", flag);

		Debug.Log("Index.isSound " + Index.isSound  + " " + flag);


		if(Index.isSound) {
			spImg.sprite = imgOn;
		} else {
			spImg.sprite = imgOff;
		}
	}
	
}
