// Stand-in for the Unity engine's player loop, scenes and platform (Application, SceneManager,
// Time, Debug, Screen, SystemInfo, Input, PlayerPrefs), with a small host side for the example
// and the tests: register scene builders, load a scene, run frames, give input and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		public const float FrameTime = 1f / 60f;
		const float FixedStep = 0.02f;

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<(Object obj, double due)> destroys = new List<(Object, double)> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static string sceneName = "", pendingScene;
		static bool loading;
		internal static bool quitting;
		static double fixedTime;
		static int frameCount;

		/// Every line written by Debug.Log and the stand-ins, in order.
		public static readonly List<string> log = new List<string> ();

		public static RuntimePlatform platform;
		public static string operatingSystem;
		public static SystemLanguage systemLanguage;
		public static int screenWidth = 1280, screenHeight = 720;
		/// While set, there is no ad to show, so an interstitial request fails to load.
		public static bool noAdFill;

		static Host () => Reset ();

		public static Vector3 acceleration;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static readonly List<Touch> touches = new List<Touch> ();
		internal static bool mouseDown, mouseUp;
		internal static Vector3 mousePosition;

		/// What closes the app at the end of a frame in which Application.Quit was called; with none, the game goes on.
		public static Action onQuit;

		public static void Register (string scene, Action build) => builders[scene] = build;

		/// Back to a new start: no scene, time 0, no input, no saved values, an empty log.
		public static void Reset ()
		{
			Clear ();
			sceneName = "";
			Time.now = Time.real = fixedTime = 0;
			Time.timeScale = 1;
			platform = RuntimePlatform.Android;
			operatingSystem = "Android OS 9 / API-28";
			systemLanguage = SystemLanguage.English;
			Physics2D.gravity = new Vector2 (0, -9.81f);
			acceleration = Vector3.zero;
			keys.Clear ();
			noAdFill = false;
			PlayerPrefs.DeleteAll ();
			log.Clear ();
		}

		static void Clear ()
		{
			foreach (GameObject g in objects) {
				g.destroyed = true;
			}
			objects.Clear ();
			routines.Clear ();
			destroys.Clear ();
			pendingScene = null;
		}

		/// Destroys the scene's objects and builds the named scene, then wakes its objects.
		public static void Load (string scene)
		{
			Clear ();
			sceneName = scene;
			Debug.Log ("scene: " + scene);
			if (!builders.TryGetValue (scene, out Action build)) {
				Debug.Log ("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			loading = true;
			build ();
			loading = false;
			foreach (GameObject g in objects.ToArray ()) {
				if (g.transform.parent == null) {
					Wake (g);
				}
			}
		}

		/// Runs frames of 1/60 s for the given seconds of unscaled time.
		public static void Run (float seconds)
		{
			for (int i = (int)Math.Round (seconds / FrameTime); i > 0; i--) {
				Frame ();
			}
		}

		public static void Frame ()
		{
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.real += FrameTime;
			foreach (MonoBehaviour c in Live ()) {
				if (c.awoken && !c.started) {
					c.started = true;
					Call (c, "Start");
				}
			}
			for (fixedTime += Time.deltaTime; fixedTime >= FixedStep - 1e-6; fixedTime -= FixedStep) {
				Phase ("FixedUpdate");
				Physics2D.Step (FixedStep);
			}
			Phase ("Update");
			foreach (Routine r in routines.ToArray ()) {
				if (!r.owner.gameObject.activeInHierarchy || r.owner.destroyed) {
					routines.Remove (r);
				} else if (r.frame < frameCount && Time.now >= r.until) {
					routines.Remove (r);
					Resume (r);
				}
			}
			GUI.drawn.Clear ();
			// OnGUI runs once a frame here, whereas Unity calls it once for each GUI event, with a
			// layout and a repaint event each frame.
			Phase ("OnGUI");
			foreach (var d in destroys.ToArray ()) {
				if (d.due <= Time.now) {
					destroys.Remove (d);
					DestroyNow (d.obj);
				}
			}
			if (pendingScene != null) {
				Load (pendingScene);
			}
			if (quitting) {
				quitting = false;
				onQuit?.Invoke ();
			}
		}

		static List<MonoBehaviour> Live ()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject g in objects) {
				if (g.activeInHierarchy) {
					foreach (Component c in g.components) {
						if (c is MonoBehaviour m) {
							live.Add (m);
						}
					}
				}
			}
			return live;
		}

		static void Phase (string method)
		{
			foreach (MonoBehaviour c in Live ()) {
				if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) {
					Call (c, method);
				}
			}
		}

		/// Calls Awake on the components of an active object and its children that have not had it.
		internal static void Wake (GameObject g)
		{
			if (loading || !g.activeInHierarchy) {
				return;
			}
			foreach (Component c in g.components.ToArray ()) {
				if (!c.awoken) {
					c.awoken = true;
					Call (c, "Awake");
				}
			}
			foreach (Transform child in g.transform.children.ToArray ()) {
				Wake (child.gameObject);
			}
		}

		static MethodInfo Method (Type type, string name, int arity)
		{
			if (!methods.TryGetValue ((type, name, arity), out MethodInfo m)) {
				m = Array.Find (type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
					x => x.Name == name && x.GetParameters ().Length == arity);
				methods[(type, name, arity)] = m;
			}
			return m;
		}

		static object Invoke (object target, MethodInfo m, object value)
		{
			try {
				return m.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				return null;
			}
		}

		/// Runs an engine call into the scripts; an exception is written to the log, as the engine does.
		public static void Safe (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Debug.Log (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		static void Call (Component c, string name)
		{
			MethodInfo m = Method (c.GetType (), name, 0);
			if (m != null) {
				Safe (() => Invoke (c, m, null));
			}
		}

		internal static void SendMessage (GameObject g, string name, object value, bool withValue, bool required)
		{
			bool received = false;
			foreach (Component c in g.components.ToArray ()) {
				MethodInfo m = Method (c.GetType (), name, withValue ? 1 : 0);
				if (m != null) {
					received = true;
					Invoke (c, m, value);
				}
			}
			if (required && !received) {
				Debug.Log ("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, string name, object value)
		{
			MethodInfo m = Method (owner.GetType (), name, value == null ? 0 : 1);
			if (m == null) {
				Debug.Log ("Coroutine '" + name + "' couldn't be started!");
				return;
			}
			Resume (new Routine { owner = owner, body = (IEnumerator)Invoke (owner, m, value) });
		}

		static void Resume (Routine r)
		{
			bool more = false;
			Safe (() => more = r.body.MoveNext ());
			if (more) {
				r.frame = frameCount;
				// Only WaitForSeconds delays by time; any other yielded value resumes the routine
				// on the next frame, unlike Unity, which waits for a yielded nested coroutine to
				// finish.
				r.until = Time.now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
				routines.Add (r);
			}
		}

		internal static void Destroy (Object obj, float t) => destroys.Add ((obj, Time.now + t));

		static void DestroyNow (Object obj)
		{
			if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else if (obj is GameObject g && !g.destroyed) {
				g.transform.parent?.children.Remove (g.transform);
				Unregister (g, true);
			}
		}

		static void Unregister (GameObject g, bool destroy)
		{
			g.destroyed |= destroy;
			objects.Remove (g);
			foreach (Transform child in g.transform.children) {
				Unregister (child.gameObject, destroy);
			}
		}

		/// Takes an object out of the scene to serve as a prefab: not found, not run, only cloned.
		public static GameObject Prefab (GameObject g)
		{
			Unregister (g, false);
			return g;
		}

		internal static GameObject Clone (GameObject original, Transform parent)
		{
			GameObject g = new GameObject (original.name) { tag = original.tag, layer = original.layer };
			g.SetActive (original.activeSelf);
			g.transform.parent = parent;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				Component copy = c.Clone ();
				copy.owner = g;
				copy.awoken = copy.started = false;
				g.components.Add (copy);
			}
			foreach (Transform child in original.transform.children) {
				Clone (child.gameObject, g.transform);
			}
			return g;
		}

		internal static GameObject Find (string path)
		{
			string[] names = path.TrimStart ('/').Split ('/');
			foreach (GameObject g in objects) {
				Transform t = g.transform;
				int i = names.Length - 1;
				while (i >= 0 && t != null && t.name == names[i]) {
					t = t.parent;
					i--;
				}
				if (i < 0 && (t == null || !path.StartsWith ("/")) && g.activeInHierarchy) {
					return g;
				}
			}
			return null;
		}

		/// Delivers a contact: OnCollision{phase}2D to both objects, each given the other.
		public static void Contact (GameObject a, GameObject b, Vector2 relativeVelocity, string phase = "Enter")
		{
			Vector2 point = (a.transform.position + b.transform.position) / 2;
			Safe (() => SendMessage (a, "OnCollision" + phase + "2D", new Collision2D (b, relativeVelocity, point), true, false));
			Safe (() => SendMessage (b, "OnCollision" + phase + "2D", new Collision2D (a, -relativeVelocity, point), true, false));
		}

		/// Delivers a trigger contact: OnTrigger{phase}2D to both objects, each given the other's collider.
		public static void Trigger (GameObject a, GameObject b, string phase = "Enter")
		{
			Safe (() => SendMessage (a, "OnTrigger" + phase + "2D", b.GetComponent<Collider2D> (), true, false));
			Safe (() => SendMessage (b, "OnTrigger" + phase + "2D", a.GetComponent<Collider2D> (), true, false));
		}

		/// A tap at a screen point: the mouse button goes down in one frame and up in the next, and
		/// on a phone a touch begins and ends with it.
		public static void Tap (float x, float y)
		{
			bool phone = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
			mousePosition = new Vector3 (x, y, 0);
			mouseDown = true;
			for (int i = 0; i < 2; i++) {
				if (phone) {
					touches.Add (new Touch { position = mousePosition, phase = i == 0 ? TouchPhase.Began : TouchPhase.Ended });
				}
				Frame ();
				touches.Clear ();
				mouseDown = false;
				mouseUp = i == 0;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal static double now, real;

		public static float time => (float)now;
		/// <summary>
		/// Set by Host.Frame to a fixed 1/60 s times timeScale, where Unity's varies with how long
		/// the last frame really took.
		/// </summary>
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Adds up FrameTime for each simulated frame rather than reading a clock, so it stands
		/// still between frames, unlike Unity, which counts real time since start-up.
		/// </summary>
		public static float realtimeSinceStartup => (float)real;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
			Host.log.Add (message?.ToString ());
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish }

	public static class Application
	{
		/// <summary>
		/// Always true here, whereas Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		public static RuntimePlatform platform => Host.platform;
		public static SystemLanguage systemLanguage => Host.systemLanguage;
		public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene ().name;

		public static void LoadLevel (string name) => SceneManagement.SceneManager.LoadScene (name);
		public static void Quit ()
		{
			Host.quitting = true;
			Debug.Log ("application: quit");
		}
		public static void OpenURL (string url) => Debug.Log ("application: open " + url);
	}

	public static class SystemInfo
	{
		public static string operatingSystem => Host.operatingSystem;
	}

	public static class Screen
	{
		public static int width => Host.screenWidth;
		public static int height => Host.screenHeight;
		/// <summary>
		/// Only kept as a value here; unlike Unity, setting it does not change when the device's
		/// screen dims.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow }

	public static class Input
	{
		public static Vector3 acceleration => Host.acceleration;
		public static int touchCount => Host.touches.Count;
		public static Vector3 mousePosition => Host.mousePosition;

		/// The Horizontal axis: the arrow keys held.
		public static float GetAxis (string axisName) => axisName != "Horizontal" ? 0
			: (GetKey (KeyCode.RightArrow) ? 1 : 0) - (GetKey (KeyCode.LeftArrow) ? 1 : 0);

		public static Touch GetTouch (int index) => Host.touches[index];
		/// <summary>
		/// Only button 0 is simulated, so any other button gives false, unlike Unity, which also
		/// tracks the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => button == 0 && Host.mouseDown;
		public static bool GetMouseButtonUp (int button) => button == 0 && Host.mouseUp;
		public static bool GetKey (KeyCode key) => Host.keys.Contains (key);
	}

	/// Saved values, kept in memory.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only int values, kept in memory for the life of the process and cleared by Host.Reset,
		/// unlike Unity, which also stores floats and strings and keeps the values between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value)
		{
			ints[key] = value;
			Debug.Log ("prefs: " + key + " = " + value);
		}
		public static void DeleteAll () => ints.Clear ();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// Loads the scene at the end of the frame.
		public static void LoadScene (string sceneName) => Host.pendingScene = sceneName;

		public static Scene GetActiveScene () => new Scene { name = Host.sceneName };
	}
}
