/*
 * Checks how Crocco, Norio, the truck and the camera behave on stage scenes. Each test starts a
 * stage with Play.Stage, drives it with action strings, then reads component fields, animator
 * triggers and the sound lines that Play.Played cuts from Host.log. Recorder collects the tap
 * messages the camera gets, and Near lets vectors match within a tolerance. Retry reloads the
 * stage from the menu without going through Play.Start, so static fields set before it keep their
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests
{
	/// <summary>
	/// Its handlers are private and never called here, so they are reached only by name; renaming
	/// either one leaves Taps returning an empty list.
	/// </summary>
	class Recorder : MonoBehaviour
	{
		public List<string> got = new List<string> ();

		void downHandler (GameObject g) => got.Add ("down " + g.name);

		void upHandler (GameObject g) => got.Add ("up " + g.name);
	}

	/// <summary>
	/// Vectors less than 0.05 apart are equal, so (2, 0.57, -10) matches (2, 0.55, -10);
	/// GetHashCode returns 0 for every vector so that hashing never splits vectors that Equals
	/// joins.
	/// </summary>
	class Near : IEqualityComparer<Vector3>
	{
		public bool Equals (Vector3 a, Vector3 b) => (a - b).magnitude < 0.05f;

		public int GetHashCode (Vector3 v) => 0;
	}

	static Vector3 Pos (string path) => Play.Obj (path).transform.position;

	static Vector2 Vel (string path) => Play.Get<Rigidbody2D> (path).velocity;

	/// <summary>
	/// A new Recorder is added on each call, so the list it returns holds only the messages of this
	/// one touch.
	/// </summary>
	static List<string> Taps ()
	{
		Recorder t = Play.Obj ("Main Camera").AddComponent<Recorder> ();
		Actions.Run ("wait 0.1", "touch 640 360");
		return t.got;
	}

	/// <summary>
	/// Restarts the stage through the menu, closes its start window, then runs the given actions;
	/// static fields set earlier carry over.
	/// </summary>
	static void Retry (params string[] actions)
	{
		Actions.Run ("send \"Main Camera\" touch_menuRetry2", "wait 0.1", "send sceneManager touch_startWin_ok");
		Actions.Run (actions);
	}

	[Fact]
	public void Tilt_steers_on_a_phone_the_arrow_keys_elsewhere_and_taps_reach_the_camera ()
	{
		// A 0.3 tilt reaches aX unchanged and pushes Crocco right at more than 1 unit per second
		// within 0.1 s.
		Play.Stage (1, "tilt 0.3 0", "wait 0.1");
		Assert.Equal (0.3f, CharaController.aX);
		Assert.True (Vel ("box/corocco").x > 1f);
		Assert.Equal (new[] { "down corocco", "up corocco" }, Taps ());
		// After switching to Windows and reloading, a full left tilt is ignored and the right key
		// sets aX to 0.5.
		Actions.Run ("os Windows");
		Retry ("tilt -1 0", "key RightArrow", "wait 0.1");
		Assert.Equal (0.5f, CharaController.aX);
		Assert.Equal (new[] { "down corocco", "up corocco" }, Taps ());
		// Play.Stage resets static fields, so isViewSelect is set after it; Retry keeps it, and
		// the left key then wins over a full right tilt.
		Play.Stage (1);
		KeyController.isViewSelect = true;
		Retry ("tilt 1 0", "key LeftArrow", "wait 0.1");
		Assert.Equal (-0.5f, CharaController.aX);
		Assert.True (Vel ("box/corocco").x < 0f);
	}

	[Fact]
	public void Camera_follows_shows_Norio_too_after_the_contact_zooms_out_and_returns_to_one_when_they_part ()
	{
		Play.Stage (5, "move box/corocco 6 2", "wait 3");
		Camera cam = Play.Get<Camera> ("Main Camera");
		// Precision 1 compares after rounding to one decimal place, so a camera x of 6.04 still
		// passes against 6.
		Assert.Equal (6f, cam.transform.position.x, 1);
		Assert.Equal (5f, cam.orthographicSize);
		Actions.Run ("move box/corocco 0 0.5", "hit box/corocco box/block1_a 5", "wait 3");
		// After the contact the camera centres on (2, 0.55) and widens from size 5 to 8; moving
		// Crocco to x 12 makes it follow him again.
		Assert.Equal (new Vector3 (2, 0.55f, -10), cam.transform.position, new Near ());
		Assert.Equal (8f, cam.orthographicSize);
		Actions.Run ("move box/corocco 12 0.5", "wait 3");
		Assert.Equal (12f, cam.transform.position.x, 1);
	}

	[Fact]
	public void Camera_stays_in_the_game_area ()
	{
		// Crocco far past both edges must leave the camera at the corners (-20, -10) and (40, 20).
		Play.Stage (1, "move box/corocco -100 -25", "wait 3");
		Assert.Equal (new Vector3 (-20, -10, -10), Pos ("Main Camera"), new Near ());
		Actions.Run ("move box/corocco 100 100", "wait 4");
		Assert.Equal (new Vector3 (40, 20, -10), Pos ("Main Camera"), new Near ());
	}

	[Fact]
	public void Crocco_jumps_with_a_voice_cries_by_speed_shows_retry_on_tagged_objects_and_restarts_after_a_fall ()
	{
		Play.Stage (1);
		Animator a = Play.Get<Animator> ("box/corocco/corocco");
		// Each of the three lifts from y 0.5 to 3 fires evtJump, but only the second plays a
		// voice; the first, and the third that comes 0.5 s after a landing, stay silent.
		Assert.Equal ("", Play.Played ("seCorocco", "move box/corocco 0 3", "wait 0.1", "move box/corocco 0 0.5", "wait 1.1"));
		Assert.Equal ("v0_1 at volume 1.00", Play.Played ("seCorocco", "move box/corocco 0 3", "wait 0.1"));
		Assert.Equal ("", Play.Played ("seCorocco", "move box/corocco 0 0.5", "wait 0.5", "move box/corocco 0 3", "wait 0.1"));
		Assert.Equal (new[] { "evtJump", "evtJump", "evtJump" }, a.triggers);
		Assert.Equal ("v0_0_1 at volume 0.50", Play.Played ("seCorocco", "hit box/corocco box/wood 5"));
		Assert.Contains ("evtHit", a.triggers);
		// A retry-tagged object plays no se clip but still shows the retry button.
		Assert.Equal ("", Play.Played ("se", "hit box/corocco box/coroccoRetry 1"));
		Assert.True (Play.Obj ("canvasRoot/btnRetry").activeSelf);
		// A fall to y -31 plays s11 within 3.1 s, and the stage reloads in the next 0.2 s, giving
		// the second game1 scene line.
		Assert.Equal ("s11 at volume 1.00", Play.Played ("se", "move box/corocco 0 -31", "wait 3.1"));
		Assert.Equal (1, Play.Count ("scene: game1"));
		Actions.Run ("wait 0.2", "send sceneManager touch_startWin_ok");
		Assert.Equal (2, Play.Count ("scene: game1"));
		Assert.Equal ("s11_1 at volume 1.00", Play.Played ("se", "hit box/corocco box/coroccoRetrySe 1", "hit box/corocco box/coroccoRetrySe 1"));
		Assert.True (Play.Obj ("canvasRoot/btnRetry").activeSelf);
	}

	[Fact]
	public void A_capsuled_star_breaks_first_then_counts_and_makes_Crocco_glad ()
	{
		Play.Stage (1);
		Assert.False (Play.Get<Collider2D> ("box/star1").enabled);
		// The star's collider starts disabled: the first hit plays s4_0, removes the ball child
		// and enables the collider without counting; only the second hit counts and removes the
		// star.
		Assert.Equal ("s4_0 at volume 1.00", Play.Played ("se", "hit box/star1 box/corocco 5", "wait 0.1"));
		Assert.Null (GameObject.Find ("box/star1/ball"));
		Assert.True (Play.Get<Collider2D> ("box/star1").enabled);
		Assert.Equal (0, Index.nowGameStarN);
		Assert.Equal ("s4_1 at volume 1.00", Play.Played ("se", "hit box/star1 box/corocco 5", "wait 0.1"));
		Assert.Equal (1, Index.nowGameStarN);
		Assert.Null (GameObject.Find ("box/star1"));
		Assert.Contains ("evtGlad", Play.Get<Animator> ("box/corocco/corocco").triggers);
	}

	[Fact]
	public void The_truck_stays_locked_until_Norio_gets_in_then_drops_its_rocks ()
	{
		Play.Stage (1, "wait 0.5");
		Rigidbody2D body = Play.Get<Rigidbody2D> ("box/torocco");
		Renderer tire = Play.Get<Renderer> ("box/torocco/torocco_tire");
		Assert.True (body.isKinematic);
		Assert.Equal (0.8f, tire.material.color.r);
		Actions.Run ("move box/norio 8 1.5", "wait 0.5");
		// The trailing space matches s2 alone, so s2_1 or s20 lines are not counted.
		Assert.Equal (2, Play.Count ("sound: se plays s2 "));
		Assert.Equal ("particle", Play.Get<Renderer> ("particle(Clone)").sortingLayerName);
		Assert.False (body.isKinematic);
		Assert.Equal (Color.white, tire.material.color);
		Assert.Equal (new[] { "evtOpen" }, Play.Get<Animator> ("rock(Clone)").triggers);
		Actions.Run ("wait 1.1");
		Assert.Null (GameObject.Find ("rock(Clone)"));
	}

	[Fact]
	public void Norio_cries_when_he_jumps_and_when_hit_and_brings_the_truck_into_view_on_Croccos_contact ()
	{
		Play.Stage (1, "wait 0.5");
		// Lifting Norio to y 5 and setting him down plays v1_0; a speed-4 hit from Crocco on his
		// head plays v1_1 and, 3 s later, has the camera centred on (4, 0.5).
		Assert.Equal ("v1_0 at volume 1.00", Play.Played ("se", "move box/norio 4 5", "wait 0.1", "move box/norio 4 0.6", "wait 0.5"));
		Assert.Equal ("v1_1 at volume 1.00", Play.Played ("se", "hit box/norio/norio_head box/corocco 4", "wait 3"));
		Assert.Equal (new[] { "evtJump", "evtHit" }, Play.Get<Animator> ("box/norio/norio_head").triggers);
		Assert.Equal (new Vector3 (4, 0.5f, -10), Pos ("Main Camera"), new Near ());
	}

	[Fact]
	public void Steering_is_clamped_to_half_a_tilt_and_stops_pushing_past_max_speed_but_still_brakes ()
	{
		Play.Stage (1);
		// Each tilt is applied for 0.05 s before aX is read back: ±2 is clamped to ±0.5, and the
		// two tilts with a y part give 0.5 and -0.5.
		float[] aX = new[] { "2 0", "-2 0", "0.1 0.5", "0 0.5" }.Select (t => { Actions.Run ("tilt " + t, "wait 0.05"); return CharaController.aX; }).ToArray ();
		Assert.Equal (new[] { 0.5f, -0.5f, 0.5f, -0.5f }, aX);
		Rigidbody2D body = Play.Get<Rigidbody2D> ("box/corocco");
		// At ±3.5 a tilt the same way must leave the velocity exactly as it was, while the
		// opposite tilt must bring its size under 3.4 within 0.05 s.
		foreach (var (v, same, back) in new[] { (3.5f, "0.3", "-0.3"), (-3.5f, "-0.3", "0.3") }) {
			body.velocity = new Vector2 (v, 0);
			Actions.Run ("tilt " + same + " 0", "wait 0.05");
			Assert.Equal (v, body.velocity.x);
			Actions.Run ("tilt " + back + " 0", "wait 0.05");
			Assert.True (Mathf.Abs (body.velocity.x) < 3.4f);
		}
	}

	[Fact]
	public void Crocco_s_voice_depends_on_what_it_hits ()
	{
		Play.Stage (1);
		// Each call returns only the seCorocco lines of one hit; burunpa at speed 31 gives v0_3
		// but at 30 gives v0_0_1, and a speed-2 wood hit is silent.
		string Voice (string other, float speed) => Play.Played ("seCorocco", "hit box/corocco " + other + " " + speed);
		Assert.Equal ("v0_0_0 at volume 0.50", Voice ("box/norio/norio_head", 5));
		Assert.Equal ("v0_0_0 at volume 1.00", Voice ("box/torocco", 9));
		Assert.Equal ("", Voice ("box/boyonbo", 9));
		Assert.Equal ("v0_3 at volume 1.00", Voice ("box/burunpa", 31));
		Assert.Equal ("v0_0_1 at volume 1.00", Voice ("box/burunpa", 30));
		Assert.Equal ("", Voice ("box/wood", 2));
	}
}
