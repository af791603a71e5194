using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	static string M (string m) => "send \"Main Camera\" " + m;

	static GameObject Btn (int i) => Play.Obj ("btnTtlNo" + i);

	static GameObject Star (int i) => Btn (i).transform.FindChild ("star").gameObject;

	static string Sprite (string path) => Sprite (Play.Obj (path));

	static string Sprite (GameObject g) => g.GetComponent<Image> ().sprite?.name;

	static float Scroll () => Play.Get<ScrollRect> ("scrollPanel").horizontalNormalizedPosition;

	static int Banner (string step) => Host.log.Count (l => l.StartsWith ("ad: banner ") && l.EndsWith (" " + step));

	static float Bgm () => Play.Get<AudioSource> ("sound/bgm").volume;

	static string Shown () => Host.log.Last (l => l.StartsWith ("screen: ")).Substring (8);

	/// Help hides the banner until OK, and the sound button turns the sound off and saves it.
	static void HelpThenSoundOff ()
	{
		Actions.Run (M ("touch_menuHelp"));
		Assert.True (Banner ("hidden") > 0);
		Assert.True (Play.Logged ("appview Help"));
		Assert.Contains ("helpBase", Shown ());
		Actions.Run (M ("touch_helpOk"));
		Assert.Equal (2, Banner ("shown"));
		Assert.DoesNotContain ("helpBase", Shown ());
		Actions.Run (M ("touch_menuSound"));
		Assert.True (Play.Logged ("prefs: isSoundN = 0"));
		Assert.Equal ("sound_off", Sprite ("btnRsSound"));
	}

	static void Title (params int[] prefs)
	{
		Play.Start ("title");
		PlayerPrefs.SetInt ("clearN", prefs[0]);
		for (int i = 1; i < prefs.Length; i++) {
			PlayerPrefs.SetInt ("star" + i, prefs[i]);
		}
		Actions.Run ("wait 0.1");
	}

	[Fact]
	public void Title_shows_cleared_stages_with_stars_the_current_one_and_locks_the_rest ()
	{
		Title (8, 3, 1);
		Assert.Equal (new[] { "btn_no1", "star3", "btn_no2", "star1", "btn_no8", "star0" }, new[] { Sprite (Btn (1)), Sprite (Star (1)), Sprite (Btn (2)), Sprite (Star (2)), Sprite (Btn (8)), Sprite (Star (8)) });
		Assert.Equal ("btn_no9", Sprite (Btn (9)));
		Assert.False (Star (9).activeSelf);
		Assert.True (Btn (9).GetComponent<Button> ().interactable);
		Assert.All (Enumerable.Range (10, 11), i => Assert.False (Btn (i).GetComponent<Button> ().interactable || Star (i).activeSelf));
		Assert.Equal (5 / 14f, Scroll ());
		Assert.Equal ("scrollPanel[btnBox] btnGame btnReview", Shown ());
		Assert.True (Banner ("shown") > 0);
		Assert.True (Play.Logged ("appview Title"));
		Title (7);
		Assert.Equal ("scrollPanel[btnBox]", Shown ());
	}

	[Fact]
	public void Title_buttons_open_store_pages_menu_help_sound_and_the_chosen_stage ()
	{
		Title (8);
		Actions.Run (M ("touch_game"), M ("touch_review"));
		Assert.Equal (2, Host.log.Where (l => l.StartsWith ("application: open market://details?id=")).Distinct ().Count ());
		Actions.Run (M ("touch_menu"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("scrollPanel[btnBox] menuBase[btnRsSound] menuBg btnGame btnReview", Shown ());
		HelpThenSoundOff ();
		int beeps = Play.Count ("sound: se plays");
		Actions.Run (M ("touch_menuClose"));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("scrollPanel[btnBox] btnGame btnReview", Shown ());
		Actions.Run (M ("touch_stg 3"), "wait 0.1");
		Assert.Equal (beeps, Play.Count ("sound: se plays"));
		Assert.Equal ("game3", Application.loadedLevelName);
	}

	[Fact]
	public void Stage_starts_by_its_scene_name_with_its_bgm_and_start_window_until_ok ()
	{
		Play.Start ("game8", "lang Chinese", "wait 0.1");
		Assert.True (Play.Logged ("sound: bgm plays bgm2 at volume 1.00"));
		Assert.Equal ("start_win_ch", Sprite ("start_win"));
		Play.Start ("game9", "lang Japanese", "wait 0.1");
		Assert.Equal ("start_win_jp", Sprite ("start_win"));
		Play.Start ("game7", "lang English", "wait 0.1");
		Assert.Equal (7, Index.nowGameStageN);
		Assert.True (Play.Logged ("appview Stage 7"));
		Assert.True (Play.Logged ("sound: bgm plays bgm1 at volume 1.00"));
		Assert.Equal ("start_win_en", Sprite ("start_win"));
		Assert.Equal ("startWin[start_win] btnMenu", Shown ());
		Assert.Equal (0, Time.timeScale);
		Actions.Run ("send sceneManager touch_startWin_ok", "wait 0.1");
		Assert.Equal ("btnMenu", Shown ());
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Game_menu_stops_time_shows_the_banner_and_fades_the_bgm_until_closed ()
	{
		Play.Stage (5, M ("touch_menu"), "wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("btnMenu menuBase[btnRsSound] menuBg", Shown ());
		Assert.True (Banner ("shown") > 0);
		Assert.Equal (0, Bgm ());
		HelpThenSoundOff ();
		Actions.Run (M ("touch_menuSound"), M ("touch_menuClose"), "wait 1");
		Assert.True (Play.Logged ("prefs: isSoundN = 1"));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("btnMenu", Shown ());
		Assert.Equal (2, Banner ("hidden"));
		Assert.Equal (1, Bgm ());
	}

	[Fact]
	public void Game_menu_select_goes_to_the_title_and_retry_replays_the_stage ()
	{
		Play.Stage (5, "hit box/star2 box/corocco 1", M ("touch_menu"), M ("touch_menuRetry"), "wait 0.1");
		Assert.Equal (2, Play.Count ("appview Stage 5"));
		Assert.Equal (1, Play.Count ("prefs: stageCntN"));
		Assert.Equal (0, Index.nowGameStarN);
		Assert.Equal ("startWin[start_win] btnMenu", Shown ());
		Actions.Run ("send sceneManager touch_startWin_ok", M ("touch_menu"), M ("touch_menuSelect"), "wait 0.1");
		Assert.Equal ("title", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Title_scroll_is_clamped_at_both_ends ()
	{
		Title (1);
		Assert.Equal (0, Scroll ());
		Play.Stage (20, M ("touch_menu"), M ("touch_menuSelect"), "wait 0.1");
		Assert.Equal (1, Scroll ());
	}

	[Fact]
	public void Sound_off_is_saved_read_back_on_the_title_and_keeps_the_bgm_silent ()
	{
		Play.Stage (2, M ("touch_menu"), M ("touch_menuSound"), M ("touch_menuClose"), "wait 1");
		Assert.Equal (0, Bgm ());
		Actions.Run (M ("touch_menu"), M ("touch_menuRetry"), "wait 0.1");
		Assert.True (Play.Logged ("sound: bgm plays bgm2 at volume 0.00"));
		Actions.Run ("send sceneManager touch_startWin_ok", M ("touch_menu"), M ("touch_menuSelect"), "wait 0.1", M ("touch_menu"));
		Assert.Equal ("sound_off", Sprite ("btnRsSound"));
		Actions.Run (M ("touch_menuSound"));
		Assert.Equal ("sound_on", Sprite ("btnRsSound"));
		Assert.Equal (1, PlayerPrefs.GetInt ("isSoundN"));
	}

	[Fact]
	public void Bgm_fades_reach_their_volumes ()
	{
		Play.Stage (1, "send sound/bgm set_fadeOut", "wait 1.5");
		Assert.Equal (0, Bgm ());
		Actions.Run ("send sound/bgm set_fadeIn", "wait 1.5");
		Assert.Equal (1, Bgm ());
		Actions.Run ("send sound/bgm set_stop", "wait 0.5");
		Assert.Equal (0, Bgm ());
	}
}
