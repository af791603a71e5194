/*
 * Checks the stage props: lift, bouncer, swinger, car, snowball, stage-specific retry and sound
 * triggers, and how objects and sound sources pick their clips. Each test starts a stage through
 * Play, runs actions and reads sprites, bodies, animator triggers and the sound lines in Host.log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GimmickTests
{
	[Fact]
	public void The_lift_rises_to_its_top_waits_there_then_goes_down ()
	{
		Play.Stage (1, "wait 0.5");
		Transform beta = Play.Obj ("box/beta").transform;
		SpriteRenderer sr = Play.Get<SpriteRenderer> ("box/beta");
		Assert.Equal ("beta_stop", sr.sprite.name);
		// After 0.5 s the lift is at its top, between y 1 and 1.1, with the stop sprite; 0.6 s
		// later it shows the bottom sprite and has gone down without moving sideways.
		Assert.InRange (beta.position.y, 1f, 1.1f);
		Actions.Run ("wait 0.6");
		Assert.Equal ("beta_btm", sr.sprite.name);
		Assert.InRange (beta.position.y, -1f, 0.9f);
		Assert.Equal (-10f, beta.position.x);
	}

	[Fact]
	public void The_bouncer_throws_what_hits_it_up_once_per_tenth_of_a_second ()
	{
		Play.Stage (1);
		// Two hits in one step play s5 once, fire one evtUp and give an upward speed of 8; a hit
		// 0.1 s later plays again.
		Assert.Equal ("s5 at volume 1.00", Play.Played ("se", "hit box/boyonbo box/corocco 5", "hit box/boyonbo box/corocco 5", "wait 0.05"));
		Assert.Equal (8f, Play.Get<Rigidbody2D> ("box/corocco").velocity.y, 2);
		Assert.Equal (new[] { "evtUp" }, Play.Get<Animator> ("box/boyonbo").triggers);
		Assert.Equal ("s5 at volume 1.00", Play.Played ("se", "wait 0.1", "hit box/boyonbo box/corocco 5"));
	}

	[Fact]
	public void The_swinger_winds_up_swings_back_settles_and_starts_again ()
	{
		Play.Stage (1, "wait 8");
		Assert.Equal (new[] { "evt1", "evt2", "evt0", "evt1" }, Play.Get<Animator> ("box/burunpa").triggers);
		Assert.Equal (1, Play.Count ("sound: burunpa plays burunpa"));
	}

	[Fact]
	public void The_car_closes_over_Crocco_and_takes_the_steering ()
	{
		Play.Stage (1);
		Assert.False (GameObject.Find ("box/machine/glass"));
		// Entering the car's inner trigger plays s8 and shows the glass; after that, tilt drives
		// the car while Crocco's own x speed stays 0.
		Assert.Equal ("s8 at volume 1.00", Play.Played ("se", "enter box/machine/machine_in box/corocco", "wait 0.4"));
		Assert.True (Play.Obj ("box/machine/glass").activeSelf);
		Assert.Contains ("evtJump", Play.Get<Animator> ("box/corocco/corocco").triggers);
		Assert.True (Play.Logged ("sound: machine plays machine"));
		Actions.Run ("tilt 0.5 0", "wait 0.2");
		Assert.True (Play.Get<Rigidbody2D> ("box/machine").velocity.x > 1f);
		Assert.Equal (0f, Play.Get<Rigidbody2D> ("box/corocco").velocity.x);
	}

	[Fact]
	public void The_snowball_sticks_to_Crocco_adds_force_and_changes_its_voice ()
	{
		Play.Stage (1);
		Assert.Equal ("s10 at volume 1.00", Play.Played ("se", "hit box/snow box/corocco 3", "wait 1.1"));
		Actions.Run ("hit box/snow box/corocco 0 Stay");
		Assert.Equal ("corocco", Play.Obj ("box/corocco/snow").transform.parent.name);
		// The expected force is 42 + 10/30, about 42.3333, compared to four decimals; with the
		// snowball stuck, the speed-5 wood hit that gives v0_0_1 in CharacterTests gives v0_0_0.
		Assert.Equal (42f + 10f / 30f, Play.Get<CharaController> ("box/corocco").plusForce, 4);
		Assert.Equal ("v0_0_0 at volume 0.50", Play.Played ("seCorocco", "hit box/corocco box/wood 5"));
	}

	[Fact]
	public void Stage_events_show_retry_play_a_sound_and_widen_the_camera_area ()
	{
		bool Retry () => GameObject.Find ("canvasRoot/btnRetry") != null;
		// On stage 9 a Norio hit right after the ball hit shows no retry button, but one 0.4 s
		// later does; two Exit contacts play s7 only once.
		Play.Stage (9, "hit box/ball30 box/kata_norio 1", "hit box/norio/norio_head box/kata_norio 1");
		Assert.False (Retry ());
		Actions.Run ("wait 0.4", "hit box/norio/norio_head box/kata_norio 1");
		Assert.True (Retry ());
		Assert.Equal ("s7 at volume 1.00", Play.Played ("se", "hit box/norio/norio_arm2_L box/kata_norio 0 Exit", "hit box/norio/norio_arm2_L box/kata_norio 0 Exit"));
		Play.Stage (11, "hit box/block1 box/polygon4 1");
		Assert.True (Retry ());
		Play.Stage (13, "enter box/ball28 box/hitArea1");
		Assert.True (Retry ());
		Play.Stage (17, "hit box/block1 box/corocco 5");
		Assert.Equal (2, Play.Count ("カメラ移動領域設定"));
	}

	[Fact]
	public void Objects_sound_by_speed_when_hit_by_anything_but_Crocco ()
	{
		Play.Stage (1);
		// Crocco's hit on the wood plays nothing; the truck's hit at speed 4.6 plays at 0.50, and
		// one at speed 20 plays at 1.00.
		Assert.Equal ("s9_1 at volume 0.50", Play.Played ("seObj", "hit box/wood box/corocco 9", "hit box/wood box/torocco 4.6"));
		Assert.Equal ("s9_1 at volume 1.00", Play.Played ("seObj", "wait 0.1", "hit box/wood box/torocco 20"));
	}

	[Fact]
	public void Object_sounds_keep_a_gap_of_0_04_seconds ()
	{
		Play.Stage (1);
		// The second hit comes 0.03 s after the first and is dropped; the third comes 0.05 s after
		// the first and plays, at 0.25 for speed 3.4 against 0.50 for 4.6.
		Assert.Equal ("s9_1 at volume 0.50|s9_1 at volume 0.25", Play.Played ("seObj", "hit box/wood box/torocco 4.6", "wait 0.03", "hit box/wood box/torocco 7", "wait 0.02", "hit box/wood box/torocco 3.4"));
	}

	[Fact]
	public void Effects_play_the_clip_of_their_name_and_an_unknown_name_plays_nothing ()
	{
		Play.Stage (1);
		foreach (string source in new[] { "se", "seCorocco" }) {
			SoundSE se = Play.Get<SoundSE> ("sound/" + source);
			string[] names = se.ses.Select (c => c.name).ToArray ();
			int n = Host.log.Count;
			// Every clip in the source's own list must play at 0.5, in list order, while the
			// appended names, each heard from another source elsewhere, add no line.
			foreach (string name in names.Append ("s9_1").Append (source == "se" ? "v0_1" : "v1_0")) {
				se.set_se (name, 0.5f);
			}
			Assert.Equal (names.Select (c => "sound: " + source + " plays " + c + " at volume 0.50"), Host.log.Skip (n));
		}
	}
}
