// The start: does the engine's part and no more. It registers the scenes, loads the splash, and
// plays the actions read from standard input, one a line, until its end or until the game quits, as
// a phone closes the app; the log goes to standard output as it is written.
using System;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		Host.onQuit = () => Environment.Exit (0);
		Host.Load ("splash");
		for (string line; (line = Console.ReadLine ()) != null;) {
			Actions.Run (line);
		}
	}
}
