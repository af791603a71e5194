/*
 * Checks the title screen and the in-stage menus: which stage buttons show, what the buttons open,
 * how help and the sound setting work, how stages start, and how the bgm fades. Shown reads the
 * screen from the latest "screen: " log line, and Banner counts banner steps. Title writes saved
 * progress right after the title loads, before the wait in which the expected screen is logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	static string M (string m) => "send \"Main Camera\" " + m;

	/// <summary>
	/// Counts banner lines ending in the given step word, such as shown or hidden.
	/// </summary>
	static int Banner (string step) => Host.log.Count (l => l.StartsWith ("ad: banner ") && l.EndsWith (" " + step));

	static float Bgm () => Play.Get<AudioSource> ("sound/bgm").volume;

	/// <summary>
	/// Substring(8) drops "screen: "; Last throws if no screen line has been logged.
	/// </summary>
	static string Shown () => Host.log.Last (l => l.StartsWith ("screen: ")).Substring (8);

	/// Help hides the banner until OK, and the sound button turns the sound off and saves it.
	static void HelpThenSoundOff ()
	{
		Actions.Run (M ("touch_menuHelp"));
		Assert.True (Banner ("hidden") > 0);
		Assert.True (Play.Logged ("appview Help"));
		Assert.Contains ("helpBase", Shown ());
		Actions.Run (M ("touch_helpOk"));
		// Expects two banner shows after OK, so each caller must have logged exactly one before
		// calling.
		Assert.Equal (2, Banner ("shown"));
		Assert.DoesNotContain ("helpBase", Shown ());
		Actions.Run (M ("touch_menuSound"));
		Assert.True (Play.Logged ("prefs: isSoundN = 0"));
		Assert.Contains ("menuBase[btnRsSound(sound_off)]", Shown ());
	}

	/// <summary>
	/// prefs[0] is clearN and prefs[i] is star i, so Title(8, 3, 1) saves clearN 8, star1 3 and
	/// star2 1.
	/// </summary>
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
		// Range(4, 5) gives stages 4 to 8 and Range(10, 11) gives 10 to 20: with clearN 8, stages
		// 1 to 8 show stars (star0 when unset), stage 9 shows none and the rest are locked.
		Assert.Equal ("scrollPanel(0.36)[btnBox[btnTtlNo1(btn_no1)[star(star3)] btnTtlNo2(btn_no2)[star(star1)] btnTtlNo3(btn_no3)[star(star0)] "
			+ string.Join (" ", Enumerable.Range (4, 5).Select (i => "btnTtlNo" + i + "(btn_no" + i + ")[star(star0)]")) + " btnTtlNo9(btn_no9) "
			+ string.Join (" ", Enumerable.Range (10, 11).Select (i => "btnTtlNo" + i + "(locked)")) + "]] btnGame btnReview", Shown ());
		Assert.True (Banner ("shown") > 0);
		Assert.True (Play.Logged ("appview Title"));
		Title (7);
		Assert.EndsWith ("btnTtlNo20(locked)]]", Shown ());
	}

	[Fact]
	public void Title_buttons_open_store_pages_menu_help_sound_and_the_chosen_stage ()
	{
		Title (8);
		Actions.Run (M ("touch_game"), M ("touch_review"));
		Assert.Equal (2, Host.log.Where (l => l.StartsWith ("application: open market://details?id=")).Distinct ().Count ());
		Actions.Run (M ("touch_menu"));
		Assert.Equal (0, Time.timeScale);
		Assert.EndsWith ("]] menuBase[btnRsSound(sound_on)] menuBg btnGame btnReview", Shown ());
		HelpThenSoundOff ();
		// Sound is off by now, so choosing stage 3 must play no se clip.
		int beeps = Play.Count ("sound: se plays");
		Actions.Run (M ("touch_menuClose"));
		Assert.Equal (1, Time.timeScale);
		Assert.EndsWith ("]] btnGame btnReview", Shown ());
		Actions.Run (M ("touch_stg 3"), "wait 0.1");
		Assert.Equal (beeps, Play.Count ("sound: se plays"));
		Assert.Equal ("game3", Application.loadedLevelName);
	}

	[Fact]
	public void Stage_starts_by_its_scene_name_with_its_bgm_and_start_window_until_ok ()
	{
		// Play.Start leaves the start window open; the language picks its image, and game8 plays
		// bgm2 while game7 plays bgm1.
		Play.Start ("game8", "lang Chinese", "wait 0.1");
		Assert.True (Play.Logged ("sound: bgm plays bgm2 at volume 1.00"));
		Assert.Equal ("startWin[start_win(start_win_ch)] btnMenu", Shown ());
		Play.Start ("game9", "lang Japanese", "wait 0.1");
		Assert.Equal ("startWin[start_win(start_win_jp)] btnMenu", Shown ());
		Play.Start ("game7", "lang English", "wait 0.1");
		Assert.Equal (7, Index.nowGameStageN);
		Assert.True (Play.Logged ("appview Stage 7"));
		Assert.True (Play.Logged ("sound: bgm plays bgm1 at volume 1.00"));
		Assert.Equal ("startWin[start_win(start_win_en)] btnMenu", Shown ());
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
		Assert.Equal ("btnMenu menuBase[btnRsSound(sound_on)] menuBg", Shown ());
		Assert.True (Banner ("shown") > 0);
		// A second after the menu opens the bgm has faded to 0; after closing it is back at 1 and
		// the banner has been hidden twice.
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
		// Retrying after a star hit reloads the stage, logs stageCntN once and resets the star
		// count.
		Play.Stage (5, "hit box/star2 box/corocco 1", M ("touch_menu"), M ("touch_menuRetry"), "wait 0.1");
		Assert.Equal (2, Play.Count ("appview Stage 5"));
		Assert.Equal (1, Play.Count ("prefs: stageCntN"));
		Assert.Equal (0, Index.nowGameStarN);
		Assert.Equal ("startWin[start_win(start_win_en)] btnMenu", Shown ());
		Actions.Run ("send sceneManager touch_startWin_ok", M ("touch_menu"), M ("touch_menuSelect"), "wait 0.1");
		Assert.Equal ("title", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Title_scroll_is_clamped_at_both_ends ()
	{
		Title (1);
		// clearN 1 puts the scroll at 0, and returning from stage 20 puts it at 1.
		Assert.StartsWith ("scrollPanel(0.00)", Shown ());
		Play.Stage (20, M ("touch_menu"), M ("touch_menuSelect"), "wait 0.1");
		Assert.StartsWith ("scrollPanel(1.00)", Shown ());
	}

	[Fact]
	public void Sound_off_is_saved_read_back_on_the_title_and_keeps_the_bgm_silent ()
	{
		Play.Stage (2, M ("touch_menu"), M ("touch_menuSound"), M ("touch_menuClose"), "wait 1");
		Assert.Equal (0, Bgm ());
		Actions.Run (M ("touch_menu"), M ("touch_menuRetry"), "wait 0.1");
		// Sound off survives a retry, so the bgm starts at volume 0, and the title menu reads it
		// back.
		Assert.True (Play.Logged ("sound: bgm plays bgm2 at volume 0.00"));
		Actions.Run ("send sceneManager touch_startWin_ok", M ("touch_menu"), M ("touch_menuSelect"), "wait 0.1", M ("touch_menu"));
		Assert.Contains ("menuBase[btnRsSound(sound_off)]", Shown ());
		Actions.Run (M ("touch_menuSound"));
		Assert.Contains ("menuBase[btnRsSound(sound_on)]", Shown ());
		Assert.Equal (1, PlayerPrefs.GetInt ("isSoundN"));
	}

	[Fact]
	public void Bgm_fades_reach_their_volumes ()
	{
		// fadeOut and fadeIn reach 0 and 1 within 1.5 s, and set_stop reaches 0 within 0.5 s.
		Play.Stage (1, "send sound/bgm set_fadeOut", "wait 1.5");
		Assert.Equal (0, Bgm ());
		Actions.Run ("send sound/bgm set_fadeIn", "wait 1.5");
		Assert.Equal (1, Bgm ());
		Actions.Run ("send sound/bgm set_stop", "wait 0.5");
		Assert.Equal (0, Bgm ());
	}
}
