/*
 * Runs one stage scene: Awake parses the stage number from the scene name, and Start caches the
 * scene's start values, resets the UI through start_stage and decides on an interstitial. The
 * paired start_/end_ methods toggle the menu (which pauses time and fades the music), the help
 * page and the retry button. Reaching the goal runs either the startCt_result or the
 * startCt_ending coroutine: each raises evtGoal, saves progress to PlayerPrefs, then steps a timed
 * sequence of tweens and awarded stars based on Index.nowGameStarN. end_stage destroys the star
 * and result tweens and flags the next load as a retry. State shared with other scripts lives in
 * the static fields of Index and GameCamera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScGame : MonoBehaviour {
	public GameObject canvasRoot;
	public GameObject gameBg;
	public GameObject btnMenu;
	public GameObject btnRetry;
	public GameObject menuBase;
	Vector3 menuBasePos;
	public GameObject menuBg;
	public GameObject helpBase;

	public GameObject cvRsCenter;
	public GameObject btnRsSelect;
	public GameObject btnRsRetry;
	public GameObject btnRsNext;
	public GameObject cvRsLeft;
	public GameObject btnSNS1;
	public GameObject btnSNS2;
	public GameObject result;
	public GameObject starPt;
	/// <summary>
	/// One chain per big star slot 0–2. view_star fills a slot and end_stage destroys any that are
	/// set.
	/// </summary>
	GoTweenChain[] starTween = new GoTweenChain[3];

	public bool isLastStage;
	Vector3 startCroccoPos;
	/// <summary>
	/// The authored x scale of the result buttons, read once in Start. Buttons and awarded stars
	/// tween back to this value rather than to 1, so they return to their designed size after
	/// popping in from 0.1.
	/// </summary>
	float uiScale;
	/// <summary>
	/// Static, so other scripts can read whether the retry button is showing; view_retryBtn and
	/// end_retryBtn keep it equal to btnRetry's active state.
	/// </summary>
	public static bool isRetryBtnView = false;
	public event EventHandler evtGoal;

	void Awake(){
		Index.prevGameStageN = Index.nowGameStageN;
		// The stage number is the scene name after its first four characters, e.g. "game12" gives
		// 12. A name whose remainder is not an integer makes int.Parse throw.
		Index.nowGameStageN = int.Parse(Application.loadedLevelName.Substring(4));
	}

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<BannerController>().hide_banner ();

		// Cached so back_startPos can put the object back here.
		startCroccoPos = GameObject.Find ("box/corocco").transform.position;

		uiScale = btnRsSelect.transform.localScale.x;
		menuBasePos = menuBase.transform.position;

		canvasRoot.SetActive (true);
		gameBg.SetActive (true);

		start_stage ();
		// Must follow start_stage and read Index.isRetry before it is cleared; that flag was set
		// by end_stage when the previous attempt ended.
		check_interstitial ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void start_stage(){
		// view_retryBtn only shows the button while isGaming1 is true.
		GameCamera.isGaming1 = true;
		GameCamera.isGaming2 = true;
		// The attempt starts with zero stars; the result sequences and save_result read this
		// count.
		Index.nowGameStarN = 0;

		isRetryBtnView = false;
		btnRetry.SetActive (false);
		btnMenu.SetActive (true);
		menuBase.SetActive (false);
		cvRsCenter.SetActive (false);
		cvRsLeft.SetActive (false);
		result.SetActive (false);
		helpBase.SetActive (false);
		CGoogleAnalytics ga = GameObject.FindObjectOfType<CGoogleAnalytics> ();
		ga.analytics.TrackAppview ("Stage "+Index.nowGameStageN);
	}
	public void end_stage(){
		// Read by check_interstitial in the next Start, which then clears it.
		Index.isRetry = true;
		for (int i = 0; i < 3; i++) {
			if(starTween[i] != null){
				starTween[i].destroy ();
			}
		}
		if(result.GetComponent<BgResult>().tween != null){
			result.GetComponent<BgResult>().tween.destroy ();
		}
	}
	public void start_menu(){
		menuBase.SetActive (true);
		menuBase.transform.FindChild("btnRsSound").gameObject.GetComponent<BtnSound>().set_view ();
		menuBg.SetActive (true);
		Image menuBgImg = menuBg.GetComponent<Image>();
		menuBgImg.color = new Color(0,0,0, 0.5f);
		// A timeScale of 0 freezes physics and scaled time, so any WaitForSeconds in the result
		// coroutines also waits until end_menu sets it back to 1.
		Time.timeScale = 0;
		gameObject.GetComponent<BannerController>().show_banner ();
		GameObject.Find ("sound/bgm").gameObject.SendMessage ("set_fadeOut");
	}
	public void end_menu(){
		menuBase.SetActive (false);
		menuBg.SetActive (false);
		Time.timeScale = 1;
		gameObject.GetComponent<BannerController>().hide_banner ();
		GameObject.Find ("sound/bgm").gameObject.SendMessage ("set_fadeIn");
	}
	public void start_help(){
		// The banner is hidden here and shown again by end_help.
		helpBase.SetActive (true);
		gameObject.GetComponent<BannerController>().hide_banner ();
		CGoogleAnalytics ga = GameObject.FindObjectOfType<CGoogleAnalytics> ();
		ga.analytics.TrackAppview ("Help");
	}
	public void end_help(){
		helpBase.SetActive (false);
		gameObject.GetComponent<BannerController>().show_banner ();
	}

	public void view_retryBtn(){
		// The retry button only appears while GameCamera.isGaming1 is true.
		if (GameCamera.isGaming1) {
			isRetryBtnView = true;
			btnRetry.SetActive (true);
		}
	}
	public void end_retryBtn(){
		isRetryBtnView = false;
		btnRetry.SetActive (false);
	}

	public void start_result(){
		// Started by name, so StopCoroutine("startCt_result") can stop it.
		StartCoroutine ("startCt_result");
	}
	/// <summary>
	/// Timeline from start: the clear text drops in at 0.7 s, stars pop at 1.0 s, centre buttons at
	/// 1.05 s, share buttons at 1.1 s, input and banner at 1.3 s, earned stars at 1.3, 1.6 and 1.9
	/// s, and the final animation and voice at 3.7 s.
	/// </summary>
	IEnumerator startCt_result(){
		GameObject.Find ("Main Camera").GetComponent<KeyController>().start_result ();
		end_retryBtn ();
		btnMenu.SetActive (false);
		if(evtGoal != null){
			evtGoal (this, EventArgs.Empty);
		}
		GameObject mainCamera = GameObject.Find("Main Camera");
		mainCamera.SendMessage ("set_goal");
		result.SetActive (true);
		result.SendMessage ("start_result");

		GameObject.Find ("box/corocco/corocco").GetComponent<Animator> ().SetTrigger ("evtJump");
		// Progress is saved before any waiting, so leaving the scene mid-animation still keeps the
		// clear and star count.
		save_result ();

		GameObject.Find ("sound/bgm").gameObject.SendMessage ("set_stop");
		GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s1_0");

		//UI
		GameObject tx1 = result.transform.FindChild("tx_clear").gameObject;
		Vector3 tx1Pos = tx1.transform.localPosition;
		// The text starts 4 units higher and turned almost upside down. The tiny x part of diff
		// keeps it from pointing exactly opposite to up, which gives FromToRotation a definite
		// axis; tweening to identity then swings the text upright.
		tx1.transform.localPosition += Vector3.up * 4;
		Vector3 diff = (Vector3.up * -1 + Vector3.right * -0.01f).normalized;
		tx1.transform.localRotation = Quaternion.FromToRotation (Vector3.up, diff);

		GameObject star1 = result.transform.FindChild("starBig1").gameObject;
		GameObject star2 = result.transform.FindChild("starBig2").gameObject;
		GameObject star3 = result.transform.FindChild("starBig3").gameObject;
		// The stars stay hidden until the text has started falling.
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);
		yield return new WaitForSeconds (0.7f);

		Go.to (tx1.transform, 0.6f, new GoTweenConfig ().localPosition(tx1Pos, false).localRotation(Quaternion.identity, false).setEaseType(GoEaseType.BackOut));
		yield return new WaitForSeconds (0.3f);

		star1.SetActive (true);
		star2.SetActive (true);
		star3.SetActive (true);
		// Resets each star to its unearned look; view_star2 later sets isGet for the earned ones.
		star1.GetComponent<Animator>().SetBool ("isGet", false);
		star2.GetComponent<Animator>().SetBool ("isGet", false);
		star3.GetComponent<Animator>().SetBool ("isGet", false);
		star1.transform.localScale = Vector3.one*0.1f;
		star2.transform.localScale = Vector3.one*0.1f;
		star3.transform.localScale = Vector3.one*0.1f;
		Go.to (star1.transform, 0.3f, new GoTweenConfig ().scale(1, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (star2.transform, 0.3f, new GoTweenConfig ().scale(1, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (star3.transform, 0.3f, new GoTweenConfig ().scale(1, false).setEaseType(GoEaseType.ElasticOut));
		yield return new WaitForSeconds (0.05f);
		
		cvRsCenter.SetActive (true);
		btnRsSelect.transform.localScale = Vector3.one*0.1f;
		btnRsRetry.transform.localScale = Vector3.one*0.1f;
		btnRsNext.transform.localScale = Vector3.one*0.1f;
		Go.to (btnRsSelect.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (btnRsRetry.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (btnRsNext.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		yield return new WaitForSeconds (0.05f);
		
		cvRsLeft.SetActive (true);
		btnSNS1.transform.localScale = Vector3.one*0.1f;
		Go.to (btnSNS1.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		btnSNS2.transform.localScale = Vector3.one*0.1f;
		Go.to (btnSNS2.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		yield return new WaitForSeconds (0.2f);

		GameObject.Find ("Main Camera").GetComponent<KeyController>().set_result_btn ();
		gameObject.GetComponent<BannerController>().show_banner ();

		// Stars are awarded by threshold, e.g. a count of 2 animates star1 and star2 and leaves
		// star3 empty.
		if (Index.nowGameStarN >= 1) {
			view_star (star1, 0);
		}
		yield return new WaitForSeconds (0.3f);
		if (Index.nowGameStarN >= 2) {
			view_star (star2, 1);
		}
		yield return new WaitForSeconds (0.3f);
		if (Index.nowGameStarN >= 3) {
			view_star (star3, 2);
		}
		yield return new WaitForSeconds (1.8f);
		
		GameObject.Find ("box/norio/norio_head").gameObject.GetComponent<Animator> ().SetTrigger ("evtTalk");
		GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("v1_3");
	}
	public void start_ending(){
		StartCoroutine ("startCt_ending");
	}
	/// <summary>
	/// Same opening as startCt_result, plus office sprites that slide in from 16 units right over 9
	/// s and a thanks text. Next is not animated here. Timeline: text and offices at 0.7 s, stars
	/// at 1.0 s, share buttons at 1.1 s, earned stars at 1.3, 1.6 and 1.9 s, scroll stop at 9.7 s,
	/// thanks at 11.6 s, buttons at 13.2 s, input at 13.5 s.
	/// </summary>
	IEnumerator startCt_ending(){
		GameObject.Find ("Main Camera").GetComponent<KeyController>().start_ending ();
		end_retryBtn ();
		btnMenu.SetActive (false);
		if(evtGoal != null){
			evtGoal (this, EventArgs.Empty);
		}
		GameObject mainCamera = GameObject.Find("Main Camera");
		mainCamera.SendMessage ("set_goal");
		result.SetActive (true);
		result.SendMessage ("start_result");
	
		GameObject.Find ("box/corocco/corocco").GetComponent<Animator> ().SetTrigger ("evtJump");
		save_result ();

		GameObject.Find ("sound/bgm").gameObject.SendMessage ("set_stop");
		GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s1_1");

		//UI
		GameObject office0 = result.transform.Find("result_office0").gameObject;
		GameObject office1 = result.transform.Find("result_office1").gameObject;
		Vector3 officePos0 = office0.transform.localPosition;
		Vector3 officePos1 = office1.transform.localPosition;
		office0.transform.localPosition += Vector3.right * 16;
		office1.transform.localPosition += Vector3.right * 16;

		GameObject tx1 = result.transform.FindChild("tx_clear").gameObject;
		Vector3 tx1Pos = tx1.transform.localPosition;
		tx1.transform.localPosition += Vector3.up * 4;
		Vector3 diff = (Vector3.up * -1 + Vector3.right * -0.01f).normalized;
		tx1.transform.localRotation = Quaternion.FromToRotation (Vector3.up, diff);

		GameObject tx2 = result.transform.FindChild("tx_thsnks").gameObject;
		tx2.SetActive (false);

		GameObject star1 = result.transform.FindChild("starBig1").gameObject;
		GameObject star2 = result.transform.FindChild("starBig2").gameObject;
		GameObject star3 = result.transform.FindChild("starBig3").gameObject;
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);

		yield return new WaitForSeconds (0.7f);

		Go.to (tx1.transform, 0.6f, new GoTweenConfig ().localPosition(tx1Pos, false).localRotation(Quaternion.identity, false).setEaseType(GoEaseType.BackOut));
		// Linear 9 s slides that end at 9.7 s, the same moment isScroll is cleared below.
		Go.to (office0.transform, 9, new GoTweenConfig ().localPosition(officePos0, false).setEaseType(GoEaseType.Linear));
		Go.to (office1.transform, 9, new GoTweenConfig ().localPosition(officePos1, false).setEaseType(GoEaseType.Linear));

		yield return new WaitForSeconds (0.3f);

		star1.SetActive (true);
		star2.SetActive (true);
		star3.SetActive (true);
		star1.GetComponent<Animator>().SetBool ("isGet", false);
		star2.GetComponent<Animator>().SetBool ("isGet", false);
		star3.GetComponent<Animator>().SetBool ("isGet", false);
		star1.transform.localScale = Vector3.one*0.1f;
		star2.transform.localScale = Vector3.one*0.1f;
		star3.transform.localScale = Vector3.one*0.1f;
		Go.to (star1.transform, 0.3f, new GoTweenConfig ().scale(1, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (star2.transform, 0.3f, new GoTweenConfig ().scale(1, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (star3.transform, 0.3f, new GoTweenConfig ().scale(1, false).setEaseType(GoEaseType.ElasticOut));
		yield return new WaitForSeconds (0.05f);

		yield return new WaitForSeconds (0.05f);

		cvRsLeft.SetActive (true);
		btnSNS1.transform.localScale = Vector3.one*0.1f;
		Go.to (btnSNS1.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		btnSNS2.transform.localScale = Vector3.one*0.1f;
		Go.to (btnSNS2.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		yield return new WaitForSeconds (0.2f);

		if (Index.nowGameStarN >= 1) {
			view_star(star1, 0);
		}
		yield return new WaitForSeconds (0.3f);
		if (Index.nowGameStarN >= 2) {
			view_star(star2, 1);
		}
		yield return new WaitForSeconds (0.3f);
		if (Index.nowGameStarN >= 3) {
			view_star(star3, 2);
		}
		yield return new WaitForSeconds (7.8f);
		
	
		result.GetComponent<BgResult>().isScroll = false;
		// Switches GameCamera into result mode 2 for the closing part of the ending.
		GameCamera.resultModeN = 2;

		yield return new WaitForSeconds (1.9f);
		tx2.SetActive (true);
		tx2.transform.localScale = Vector3.one*0.1f;
		Go.to (tx2.transform, 0.3f, new GoTweenConfig ().scale(1.0f, false).setEaseType(GoEaseType.Spring));

		yield return new WaitForSeconds (1.6f);

		cvRsCenter.SetActive (true);
		btnRsSelect.transform.localScale = Vector3.one*0.1f;
		btnRsRetry.transform.localScale = Vector3.one*0.1f;
		Go.to (btnRsSelect.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		Go.to (btnRsRetry.transform, 0.3f, new GoTweenConfig ().scale(uiScale, false).setEaseType(GoEaseType.ElasticOut));
		yield return new WaitForSeconds (0.3f);

		GameObject.Find ("Main Camera").GetComponent<KeyController>().set_result_btn ();
		// Result buttons get input only after they have finished scaling in.
		gameObject.GetComponent<BannerController>().show_banner ();
	}
	
	void view_star(GameObject star, int i){
		// The chain shrinks the star to 0.01 over 0.1 s, swaps its look at the smallest point
		// through onComplete, then springs it to uiScale over 0.35 s. It is stored in starTween[i]
		// so end_stage can destroy it.
		starTween [i] = new GoTweenChain ()
			.append (Go.to (star.transform, 0.1f, new GoTweenConfig ().scale(0.01f, false).setEaseType(GoEaseType.BackIn)
				.onComplete((c)=>{
				view_star2(star);
			})))
				.append (Go.to (star.transform, 0.35f, new GoTweenConfig().scale(uiScale, false).setEaseType (GoEaseType.ElasticOut)));
		starTween [i].play ();

		GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s4_1");
	}
	void view_star2(GameObject star){
		star.GetComponent<Animator>().SetBool ("isGet", true);
		// Placed 2 units along negative z from the star and drawn on the "ui" sorting layer. It is
		// parented to result and removed after 0.5 s.
		GameObject obj = (GameObject)Instantiate (starPt, star.transform.position+Vector3.forward*-2, starPt.transform.rotation);
		obj.renderer.sortingLayerName = "ui";
		obj.transform.parent = result.transform;
		Destroy (obj, 0.5f);
	}
	void save_result(){
		int clearN = PlayerPrefs.GetInt ("clearN", 0);
		// Only raises the best cleared stage: with clearN 7, clearing stage 3 leaves it at 7,
		// while clearing stage 8 sets 8.
		if (clearN < Index.nowGameStageN) {
			PlayerPrefs.SetInt ("clearN", Index.nowGameStageN);
		}
		string starStr = "star"+Index.nowGameStageN;
		int starIntN = PlayerPrefs.GetInt (starStr, 0);
		// The best star count is kept per stage under the key "star" plus the stage number, so a
		// worse replay never lowers it.
		if (starIntN < Index.nowGameStarN) {
			PlayerPrefs.SetInt (starStr, Index.nowGameStarN);
		}
	}
	void check_interstitial(){
		if (Index.isRetry) {
			// Retries cycle the counter 0, 1, 2, 0…, so only every third retry reaches
			// set_interstitial. A normal entry always reaches it.
			Index.retryCntN = (Index.retryCntN + 1) % 3;
			if(Index.retryCntN == 2){
				set_interstitial();
			}
		} else {
			set_interstitial();
		}
		Index.isRetry = false;
	}
	void set_interstitial(){
		Index.stageCntN = PlayerPrefs.GetInt ("stageCntN", 0);
		// A persistent counter modulo Index.stageCntMaxN; the ad is prepared only when the counter
		// equals 2, so at most once per full cycle.
		Index.stageCntN = (Index.stageCntN + 1) % Index.stageCntMaxN;
		PlayerPrefs.SetInt ("stageCntN", Index.stageCntN);
		if(Index.stageCntN == 2){
			Debug.Log ("インタースティシャル広告:準備");
			gameObject.GetComponent<BannerController>().set_interstitial();
		}
	}

	public void back_startPos(){
		GameObject corocco = GameObject.Find ("box/corocco");
		corocco.transform.position = startCroccoPos;
		// Velocity is zeroed too, so the object doesn't carry its old motion from the start point.
		corocco.rigidbody2D.velocity = Vector2.zero;
	}
}
