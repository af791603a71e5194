// The tests' start: each test begins from a new start of the engine stand-in and of the scripts'
// static fields, loads the example's scenes and drives them with the example's actions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Play
{
	static readonly List<(FieldInfo field, object value)> statics = typeof (ScGame).Assembly.GetTypes ()
		.Where (t => !t.IsGenericTypeDefinition && t.Namespace == null)
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where (f => !f.IsLiteral && !f.IsInitOnly)
		.Select (f => (f, f.GetValue (null))).ToList ();

	/// A new start, then the scene loaded and the actions played.
	public static void Start (string scene, params string[] actions)
	{
		statics.ForEach (s => s.field.SetValue (null, s.value));
		Host.Reset ();
		Scenes.Register ();
		Host.Load (scene);
		Actions.Run (actions);
	}

	/// A stage started and its start window closed.
	public static void Stage (int n, params string[] actions)
	{
		Start ("game" + n, "wait 0.1", "send sceneManager touch_startWin_ok", "wait 0.1");
		Actions.Run (actions);
	}

	public static GameObject Obj (string path) => GameObject.Find (path) ?? throw new ArgumentException ("no object " + path);

	public static T Get<T> (string path) => Obj (path).GetComponent<T> ();

	public static bool Logged (string text) => Host.log.Any (l => l.Contains (text));

	/// The clips that a sound source plays during the actions, joined by "|".
	public static string Played (string source, params string[] actions)
	{
		int n = Host.log.Count;
		Actions.Run (actions);
		return string.Join ("|", Host.log.Skip (n).Where (l => l.StartsWith ("sound: " + source + " ")).Select (l => l.Substring (l.IndexOf (" plays ") + 7)));
	}

	public static int Count (string text) => Host.log.Count (l => l.Contains (text));
}
