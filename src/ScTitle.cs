/*
 * Drives the title and stage-select scene. Start loads the sound setting into Index.isSound, keeps
 * the screen awake, builds the selector, hides the menu and help pages and logs a page view.
 * start_select reads the saved progress to set each of the 20 stage buttons as cleared, current or
 * locked. It then scrolls the list toward the stage played last.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScTitle : MonoBehaviour {
	/// <summary>
	/// Indexed by stage number 1–20, so slot 0 is never used here.
	/// </summary>
	public Sprite[] btnNos;
	/// <summary>
	/// Indexed by the saved star count for a stage.
	/// </summary>
	public Sprite[] stars;
	public GameObject btnGame;
	public GameObject btnReview;
	public GameObject canvasRoot;
	public GameObject btnBox;
	public GameObject menuBase;
	public GameObject menuBg;
	public GameObject helpBase;

	public static int prevN;

	private string btnStr;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<BannerController>().show_banner ();
		canvasRoot.SetActive (true);

		//音
		int isSoundN = PlayerPrefs.GetInt ("isSoundN", 1);
		Index.isSound = isSoundN == 1;

		//スリープ
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		start_select ();
		Debug.Log ("start_select");

		menuBase.SetActive (false);
		helpBase.SetActive (false);

		//解析
		CGoogleAnalytics ga = GameObject.FindObjectOfType<CGoogleAnalytics> ();
		ga.analytics.TrackAppview ("Title");
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void start_select(){
		//ボタンの状態確認・セット
		int clearN = PlayerPrefs.GetInt ("clearN", 0);
		Debug.Log ("clearN: "+clearN);
		for (int i = 1; i <= 20; i++) {
			GameObject btn = btnBox.transform.FindChild("btnTtlNo"+i).gameObject;
			// With clearN 5, stages 1–5 show their stars, stage 6 is playable without stars and
			// stages 7–20 are disabled.
			if(i - 1 < clearN){
				btn.GetComponent<Image>().sprite = btnNos[i];
				string starKeyStr = "star"+i;
				int starKeyIntN = PlayerPrefs.GetInt (starKeyStr, 0);
				btn.transform.FindChild("star").GetComponent<Image> ().sprite = stars[starKeyIntN];
			} else if(i - 1 <= clearN){ //現在のステージ
				btn.GetComponent<Image>().sprite = btnNos[i];
				btn.transform.FindChild("star").gameObject.SetActive (false);
			} else {
				btn.GetComponent<Button>().interactable = false;
				btn.transform.FindChild("star").gameObject.SetActive (false);
			}
		}

		//前回の位置
		if (Index.nowGameStageN == 0) {
			prevN = clearN;
		} else {
			prevN = Index.nowGameStageN;
		}
		//スクロールの移動幅に対して
		int itemW = 3; //1つのアイテム数で
		int itemN = 20 - itemW * 2; //20個全部
		// Keeps the chosen stage three items from the left edge, clamped to 0–14. For example,
		// prevN 10 gives 7/14 = 0.5, prevN 2 gives 0 and prevN 19 gives 1.0.
		int position = prevN - itemW;
		if(position < 0){
			position = 0;
		}
		if(position > itemN){
			position = itemN;
		}
		canvasRoot.transform.FindChild("scrollPanel").GetComponent<ScrollRect>().horizontalNormalizedPosition = position/(float)itemN; //スクロールポジションを0~1.0の中でセットする。

		//ゲームスタート
		if(clearN < 8){
			btnGame.SetActive (false);
			btnReview.SetActive (false);
		}
	}
	public void start_menu(){
		menuBase.SetActive (true);
		menuBase.transform.FindChild("btnRsSound").gameObject.GetComponent<BtnSound>().set_view ();
		menuBg.SetActive (true);
		Image menuBgImg = menuBg.GetComponent<Image>();
		menuBgImg.color = new Color(0,0,0, 0.5f);
		Time.timeScale = 0;
	}
	public void end_menu(){
		menuBase.SetActive (false);
		menuBg.SetActive (false);
		Time.timeScale = 1;
	}
	public void start_help(){
		gameObject.GetComponent<BannerController>().hide_banner ();
		helpBase.SetActive (true);
		CGoogleAnalytics ga = GameObject.FindObjectOfType<CGoogleAnalytics> ();
		ga.analytics.TrackAppview ("Help");
	}
	public void end_help(){
		gameObject.GetComponent<BannerController>().show_banner ();
		helpBase.SetActive (false);
	}
}
