/*
 * Drives stages to the goal and checks the result screen, saved progress and stars, the stage-20
 * ending, the result buttons, share text, interstitial ads, key selection, the memory overlay and
 * the back key. Goal puts Norio in the truck and enters the goal. Cam prefixes a message sent to
 * the main camera. Offset reads how far a result background layer's texture has moved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ResultTests
{
	const string Cam = "send \"Main Camera\" ";

	/// <summary>
	/// Moves Norio to (8, 1.5), the spot the truck test uses to get him in, before entering the
	/// goal.
	/// </summary>
	static void Goal (int n, params string[] actions)
	{
		Play.Stage (n, "move box/norio 8 1.5", "enter box/goal box/torocco");
		Actions.Run (actions);
	}

	static float Offset (string layer) => Play.Get<Renderer> ("result/" + layer).sharedMaterial.GetTextureOffset ("_MainTex").x;

	[Fact]
	public void Goal_with_Norio_in_the_truck_shows_the_result_once_and_saves_progress_and_stars ()
	{
		// Entering the goal before Norio is in the truck must not show the result.
		Play.Stage (1, "hit box/star2 box/corocco 5", "enter box/goal box/torocco", "wait 0.1");
		ScGame sc = Play.Get<ScGame> ("sceneManager");
		Assert.False (sc.result.activeSelf);
		// Two goal entries play s1_0 once and save clearN once; the one star from star2 is saved
		// as star1, the key being star plus the stage number.
		Actions.Run ("move box/norio 8 1.5", "enter box/goal box/torocco", "wait 0.1", "enter box/goal box/torocco", "wait 5");
		Assert.Equal (1, Play.Count ("plays s1_0"));
		Assert.Equal (1, Play.Count ("prefs: clearN = 1"));
		Assert.True (Play.Logged ("prefs: star1 = 1"));
		Assert.True (Play.Logged ("screen: cvRsCenter[btnRsSelect btnRsRetry btnRsNext] cvRsLeft[btnSNS1 btnSNS2]"));
		Assert.True (Play.Logged ("ad: banner YOUR_ADMOB_BANNER_AD_UNIT_ID shown"));
		Assert.Contains ("evtJump", Play.Get<Animator> ("box/corocco/corocco").triggers);
		Assert.True (Play.Get<Animator> ("result/starBig1").bools["isGet"]);
		Assert.False (Play.Get<Animator> ("result/starBig2").bools["isGet"]);
		Assert.Equal (Vector3.zero, Play.Obj ("result/tx_clear").transform.localPosition);
		// bg1_2 has moved while bg1_1 has not, and bg2 has moved twice as far as bg1_3.
		Assert.True (Offset ("bg1_2") > 0 && Offset ("bg1_1") == 0);
		Assert.Equal (2 * Offset ("bg1_3"), Offset ("bg2"), 4);
	}

	[Fact]
	public void Goal_on_stage_20_plays_the_ending_without_a_next_button ()
	{
		Goal (20, "wait 9");
		Assert.True (Play.Logged ("plays s1_1"));
		// On the ending bg2 has moved six times as far as bg1_3; after 5 s more, bg3 no longer
		// moves.
		Assert.Equal (6 * Offset ("bg1_3"), Offset ("bg2"), 4);
		Actions.Run ("wait 5");
		float stopped = Offset ("bg3");
		Actions.Run ("wait 0.5");
		Assert.Equal (stopped, Offset ("bg3"));
		Assert.Equal (2, GameCamera.resultModeN);
		Assert.True (Play.Obj ("result/tx_thsnks").activeSelf);
		Assert.Equal ("screen: cvRsCenter[btnRsSelect btnRsRetry] cvRsLeft[btnSNS1 btnSNS2]", Host.log.Last (l => l.StartsWith ("screen:")));
	}

	[Fact]
	public void Result_buttons_share_retry_go_next_and_select_through_the_interstitial ()
	{
		Goal (1, "wait 5", Cam + "touch_resultSNS1", Cam + "touch_resultSNS2", Cam + "touch_resultRetry", "wait 0.1");
		Assert.Contains (Host.log, l => l.StartsWith ("share: text=") && l.EndsWith (" \n[Android] http://links.example/and_us \n[iPhone] http://links.example/ios_us url= image="));
		Assert.Contains (Host.log, l => l.StartsWith ("share: text=") && l.Contains (" url=https://play.google.com/store/apps/details?id=") && l.EndsWith (" image="));
		Assert.Equal (2, Play.Count ("scene: game1"));
		// Next loads game2 without showing the interstitial, while select logs a closed
		// interstitial before the title loads.
		Actions.Run (Cam + "touch_resultNext", "wait 0.1");
		Assert.Equal ("game2", Application.loadedLevelName);
		Assert.False (Play.Logged ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID shown"));
		Actions.Run (Cam + "touch_resultSelect", "wait 0.1");
		Assert.True (Play.Logged ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID closed"));
		Assert.Equal ("title", Application.loadedLevelName);
	}

	[Fact]
	public void Memory_overlay_draws_once_shown_and_the_back_key_quits_only_on_Android ()
	{
		Play.Stage (1);
		// On iPhone the back key quits nothing and nothing is drawn while show is off; once show
		// is on and the OS is Android, the overlay is drawn and a quit is logged with no new key
		// action.
		Actions.Run ("os iPhone", "key Escape", "wait 0.1");
		Assert.False (Play.Logged ("application: quit"));
		Assert.Empty (GUI.drawn);
		Play.Get<AllocMem> ("sceneManager").show = true;
		Actions.Run ("os Android", "wait 0.1");
		Assert.Contains (GUI.drawn, d => d.StartsWith ("Currently allocated: ") && d.Contains ("Peak allocated: ") && d.EndsWith (" fps"));
		Assert.True (Play.Logged ("application: quit"));
	}

	[Fact]
	public void Key_build_selects_next_after_the_result_and_select_after_the_ending ()
	{
		Goal (1);
		// Play.Stage inside Goal resets static fields, so isViewSelect is set after it; ?.name
		// yields null instead of throwing when nothing is selected.
		KeyController.isViewSelect = true;
		Actions.Run ("wait 5");
		Assert.Equal ("btnRsNext", EventSystem.current.currentSelectedGameObject?.name);
		Goal (20);
		KeyController.isViewSelect = true;
		Actions.Run ("wait 14");
		Assert.Equal ("btnRsSelect", EventSystem.current.currentSelectedGameObject?.name);
	}

	[Fact]
	public void Back_to_start_puts_Crocco_at_its_start_at_rest ()
	{
		Play.Stage (1, "tilt 0.5 0", "wait 0.5", "move box/corocco 5 3", "send sceneManager back_startPos");
		Assert.Equal (new Vector3 (0, 0.5f, 0), Play.Obj ("box/corocco").transform.position);
		Assert.Equal (Vector2.zero, Play.Obj ("box/corocco").rigidbody2D.velocity);
	}

	[Fact]
	public void Interstitial_is_asked_on_every_stage_and_every_third_retry_and_requested_when_the_count_reaches_2 ()
	{
		Play.Stage (1);
		for (int i = 0; i < 5; i++) {
			Actions.Run (Cam + "touch_menuRetry", "wait 0.1");
		}
		Actions.Run (Cam + "touch_resultNext", "wait 0.1", Cam + "touch_resultNext", "wait 0.1");
		// Substring(19) drops "prefs: stageCntN = "; five retries and two nexts log five values
		// that wrap from 2 to 0, and the interstitial loads twice.
		Assert.Equal ("1 2 0 1 2", string.Join (" ", Host.log.Where (l => l.StartsWith ("prefs: stageCntN = ")).Select (l => l.Substring (19))));
		Assert.Equal (2, Play.Count ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID loaded"));
	}

	[Fact]
	public void Result_keeps_the_best_clear_and_star_counts ()
	{
		Play.Stage (4, "move box/norio 8 1.5", "hit box/star2 box/corocco 5");
		// The saved bests 5 and 2 are written after the stage starts and must survive a goal with
		// fewer stars on a lower stage.
		PlayerPrefs.SetInt ("clearN", 5);
		PlayerPrefs.SetInt ("star4", 2);
		Actions.Run ("enter box/goal box/torocco", "wait 0.1");
		Assert.Equal (5, PlayerPrefs.GetInt ("clearN"));
		Assert.Equal (2, PlayerPrefs.GetInt ("star4"));
		Actions.Run (Cam + "touch_resultRetry", "wait 0.1", "send sceneManager touch_startWin_ok", "move box/norio 8 1.5");
		// star1 takes two hits, the first breaking its capsule, so three stars raise star4 to 3
		// while clearN stays 5.
		Actions.Run ("hit box/star1 box/corocco 5", "wait 0.1", "hit box/star1 box/corocco 5", "hit box/star2 box/corocco 5", "hit box/star3 box/corocco 5", "enter box/goal box/torocco", "wait 0.1");
		Assert.Equal (3, PlayerPrefs.GetInt ("star4"));
		Assert.Equal (5, PlayerPrefs.GetInt ("clearN"));
	}

	[Fact]
	public void Share_text_follows_language_and_OS ()
	{
		Play.Stage (5, "lang Japanese", "os Android", Cam + "touch_resultSNS1", Cam + "touch_resultSNS2", "os iPhone", Cam + "touch_resultSNS1", Cam + "touch_resultSNS2",
			"lang English", Cam + "touch_resultSNS1", "os Windows", Cam + "touch_resultSNS1", Cam + "touch_resultSNS2");
		string and = " \n[Android] http://links.example/and_", ios = " \n[iPhone] http://links.example/ios_";
		// Substring(12) drops "share: text="; seven share touches must give six lines.
		string[] shares = Host.log.Where (l => l.StartsWith ("share: text=")).Select (l => l.Substring (12)).ToArray ();
		Assert.Equal (6, shares.Length);
		Assert.StartsWith ("ステージ5クリア！", shares[0]);
		// In Japanese on Android the Android link comes first; on iPhone the iPhone link comes
		// first and both buttons give the same text, and on Windows there are no link lines.
		Assert.EndsWith (and + "jp" + ios + "jp url= image=", shares[0]);
		Assert.EndsWith ("&hl=ja image=", shares[1]);
		Assert.EndsWith (ios + "jp" + and + "jp url= image=", shares[2]);
		Assert.Equal (shares[2], shares[3]);
		Assert.EndsWith (ios + "us" + and + "us url= image=", shares[4]);
		Assert.DoesNotContain ("\n", shares[5]);
		Assert.EndsWith (" url= image=", shares[5]);
	}

	[Fact]
	public void Interstitial_continuation_runs_at_once_without_an_ad_and_once_after_a_shown_ad_closes ()
	{
		Play.Stage (1);
		BannerController bc = Play.Get<BannerController> ("sceneManager");
		// Without a shown ad the continuation, here a share, runs at once.
		bc.show_interstitial (Play.Obj ("Main Camera"), "touch_resultSNS1");
		Assert.Equal (1, Play.Count ("share:"));
		Actions.Run (Cam + "touch_resultNext", "wait 0.1");
		// The next stage is a new scene, so the BannerController is fetched again.
		bc = Play.Get<BannerController> ("sceneManager");
		Index.isBannerView = false;
		bc.show_interstitial (Play.Obj ("Main Camera"), "touch_resultSNS1");
		Assert.Equal (2, Play.Count ("share:"));
		Assert.False (Play.Logged ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID shown"));
		Index.isBannerView = true;
		// With isBannerView on, the ad shows and closes before the share; the next call finds no
		// ad and shares at once.
		bc.show_interstitial (Play.Obj ("Main Camera"), "touch_resultSNS1");
		Assert.Equal (3, Play.Count ("share:"));
		Assert.True (Host.log.FindIndex (l => l.Contains ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID closed")) < Host.log.FindLastIndex (l => l.StartsWith ("share:")));
		bc.show_interstitial (Play.Obj ("Main Camera"), "touch_resultSNS1");
		Assert.Equal (4, Play.Count ("share:"));
		Assert.Equal (1, Play.Count ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID shown"));
		// With noAdFill the first request loads nothing; the second loads an ad, so a second one
		// is shown.
		Host.noAdFill = true;
		bc.set_interstitial ();
		Host.noAdFill = false;
		bc.set_interstitial ();
		bc.show_interstitial (Play.Obj ("Main Camera"), "touch_resultSNS1");
		Assert.Equal (2, Play.Count ("interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID shown"));
	}
}
