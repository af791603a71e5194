// The player's actions, one a line, turned into what the engine would deliver: time, button clicks,
// tilt, keys, taps, where the physics carries an object, and contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs each line through Do, then logs the visible UI if it changed, even after blank or # lines.
/// </summary>
public static class Actions
{
	public static void Run (params string[] lines)
	{
		foreach (string line in lines) {
			List<string> w = new List<string> ();
			// A quoted run becomes one word without its quotes: send "Main Camera" Go gives send,
			// Main Camera and Go.
			foreach (Match m in Regex.Matches (line, "\"([^\"]*)\"|(\\S+)")) {
				w.Add (m.Groups[1].Success ? m.Groups[1].Value : m.Value);
			}
			// Blank lines and lines starting with # are skipped; a wrong verb, a wrong word count
			// or an unparsable number is logged as unknown.
			if (w.Count > 0 && !w[0].StartsWith ("#") && !Known (w)) {
				Debug.Log ("unknown action: " + line);
			}
			GameObject canvas = GameObject.Find ("canvasRoot");
			string now = canvas == null ? "" : Shown (canvas.transform, 4);
			if (now != screen) {
				Debug.Log ("screen: " + (screen = now));
			}
		}
	}

	static string screen = "";

	/// The active children of a UI object, each with what it shows in parentheses (its sprite,
	/// `locked` for a button that can't be pressed, a scroll's position) and theirs in brackets.
	static string Shown (Transform t, int depth)
	{
		List<string> names = new List<string> ();
		for (int i = 0; i < t.childCount; i++) {
			Transform c = t.GetChild (i);
			// Each level spends one of depth, so 4 reaches four levels below t; an inactive child
			// hides its whole subtree.
			string inner = depth > 1 ? Shown (c, depth - 1) : "";
			if (c.gameObject.activeSelf) {
				List<string> seen = new List<string> ();
				if (c.GetComponent<Image> ()?.sprite is Sprite sprite) {
					seen.Add (sprite.name);
				}
				// null == false is false, so only a present Button that isn't interactable adds
				// locked.
				if (c.GetComponent<Button> ()?.interactable == false) {
					seen.Add ("locked");
				}
				if (c.GetComponent<ScrollRect> () is ScrollRect scroll) {
					seen.Add (N (scroll.horizontalNormalizedPosition));
				}
				string name = seen.Count == 0 ? c.name : c.name + "(" + string.Join (",", seen) + ")";
				names.Add (inner == "" ? name : name + "[" + inner + "]");
			}
		}
		return string.Join (" ", names);
	}

	/// <summary>
	/// Two decimals in the invariant culture, so 0.5 prints 0.50 on any system locale.
	/// </summary>
	static string N (float f) => f.ToString ("0.00", CultureInfo.InvariantCulture);

	static bool Known (List<string> w)
	{
		// Only FormatException, thrown by F on a word that isn't a number, counts as unknown;
		// other exceptions reach the caller.
		try {
			return Do (w);
		} catch (FormatException) {
			return false;
		}
	}

	static float F (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	static bool Do (List<string> w)
	{
		// The key joins verb and word count, so wait 0.5 selects wait 2 and a wrong argument count
		// falls through to false.
		switch (w[0] + " " + w.Count) {
		case "wait 2":
			Host.Run (F (w[1]));
			return true;
		case "send 3":
		case "send 4":
			return With (w[1], g => Host.Safe (() => {
				if (w.Count == 3) {
					g.SendMessage (w[2]);
				} else {
					// The argument takes the first type that parses: 3 goes as int, 0.5 as float,
					// anything else as its text.
					g.SendMessage (w[2], int.TryParse (w[3], out int i) ? i : float.TryParse (w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : w[3]);
				}
			}));
		case "tilt 3":
			Host.acceleration = new Vector3 (F (w[1]), F (w[2]), 0);
			return true;
		case "key 2":
		case "release 2":
			if (!Enum.TryParse (w[1], out KeyCode key)) {
				return false;
			}
			if (w[0] == "key") {
				Host.keys.Add (key);
			} else {
				Host.keys.Remove (key);
			}
			return true;
		case "touch 3":
			Host.Tap (F (w[1]), F (w[2]));
			return true;
		case "move 4":
			return With (w[1], g => g.transform.position = new Vector3 (F (w[2]), F (w[3]), g.transform.position.z));
		case "hit 4":
		case "hit 5":
			// With no phase word the contact is Enter; a bad phase returns false before any
			// lookup. hit a b 2 gives the vector (2, 0).
			string phase = w.Count == 4 ? "Enter" : w[4];
			return phase is "Enter" or "Stay" or "Exit" && With (w[1], a => With (w[2], b => Host.Contact (a, b, Vector2.right * F (w[3]), phase)));
		case "enter 3":
			return With (w[1], a => With (w[2], b => Host.Trigger (a, b)));
		case "os 2":
			Host.operatingSystem = w[1];
			Host.platform = w[1] switch {
				"Android" => RuntimePlatform.Android,
				"iPhone" => RuntimePlatform.IPhonePlayer,
				"Windows" => RuntimePlatform.WindowsPlayer,
				"Mac" => RuntimePlatform.OSXPlayer,
				_ => Host.platform
			};
			return true;
		case "look 2":
			return With (w[1], g => Debug.Log ("look: " + w[1] + " at " + N (g.transform.position.x) + " " + N (g.transform.position.y)
				+ (g.GetComponent<Camera> () is Camera cam ? " size " + N (cam.orthographicSize) : "")));
		case "lang 2":
			return Enum.TryParse (w[1], out Host.systemLanguage);
		}
		return false;
	}

	/// <summary>
	/// Returns true even when the object is missing, since the no object line reports it;
	/// GameObject.Find skips inactive objects.
	/// </summary>
	static bool With (string name, Action<GameObject> act)
	{
		GameObject g = GameObject.Find (name);
		if (g == null) {
			Debug.Log ("no object: " + name);
		} else {
			act (g);
		}
		return true;
	}
}
