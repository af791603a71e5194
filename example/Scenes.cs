// The scenes' objects, built in code as the scene files would hold them: names, tags, layers,
// components, fields and children that the scripts look up. Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each scene is a builder passed to Host.Register under the name Host.Load takes; the builder
/// makes the objects with their fields set and ends with Common.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer numbers; scripts get them as masks, 1 &lt;&lt; 8 = 256 for the ground and 1 &lt;&lt; 9
	/// = 512 for Norio's parts.
	/// </summary>
	public const int GroundLayer = 8, NorioLayer = 9;

	public static void Register ()
	{
		Host.Register ("splash", () => {
			Obj ("sceneManager").AddComponent<ScSplash> ();
			Common ();
		});
		Host.Register ("title", Title);
		for (int i = 1; i <= 20; i++) {
			// A copy per pass: the lambdas run later, and without it all would see the shared loop
			// variable, by then 21.
			int n = i;
			Host.Register ("game" + n, () => Game (n));
		}
	}

	/// <summary>
	/// With no parent the local position is the world position; z is always 0.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject g = new GameObject (name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	/// <summary>
	/// set runs right after the component is added; the component comes back so calls can nest, as
	/// Add&lt;AudioSource&gt; inside Add&lt;SoundBGM&gt; below.
	/// </summary>
	static T Add<T> (GameObject g, Action<T> set = null) where T : Component, new()
	{
		T c = g.AddComponent<T> ();
		set?.Invoke (c);
		return c;
	}

	/// <summary>
	/// A null tag keeps the current tag, while the layer is always set, 0 by default.
	/// </summary>
	static GameObject Collider (GameObject g, float radius, string tag = null, int layer = 0)
	{
		Add<Collider2D> (g, c => c.radius = radius);
		g.tag = tag ?? g.tag;
		g.layer = layer;
		return g;
	}

	/// <summary>
	/// Names start at 0: Sprites("star", 4) makes star0 to star3.
	/// </summary>
	static Sprite[] Sprites (string name, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) {
			s[i] = new Sprite (name + i);
		}
		return s;
	}

	static AudioClip[] Clips (params string[] names) => Array.ConvertAll (names, n => new AudioClip (n));

	/// <summary>
	/// With body the prefab gets a kinematic Rigidbody2D; the caller keeps what Host.Prefab
	/// returns.
	/// </summary>
	static GameObject Prefab (string name, bool body = false)
	{
		GameObject g = Obj (name);
		Add<Renderer> (g);
		Add<Animator> (g);
		if (body) {
			Add<Rigidbody2D> (g, b => b.isKinematic = true);
		}
		return Host.Prefab (g);
	}

	/// <summary>
	/// Returns the object so it can wrap the call that makes it.
	/// </summary>
	static GameObject Hidden (GameObject g)
	{
		g.SetActive (false);
		return g;
	}

	/// <summary>
	/// Only an Image: Title adds the Button component itself, so the game scene's buttons have
	/// none.
	/// </summary>
	static GameObject Button (string name, GameObject parent) => Add<Image> (Obj (name, parent)).gameObject;

	static GameObject Camera ()
	{
		GameObject cam = Obj ("Main Camera");
		cam.tag = "MainCamera";
		// Puts the camera 10 units back from the plane at z 0 where Obj places everything.
		cam.transform.position = new Vector3 (0, 0, -10);
		Add<Camera> (cam);
		return cam;
	}

	/// What every scene has: the analytics, the back key and the sound effects.
	static void Common ()
	{
		Add<CGoogleAnalytics> (Obj ("GoogleAnalytics"), ga => { ga.profileId = "UA-0000000-1"; ga.appname = "game"; ga.appversion = "1.0"; });
		// Found by name, so every builder makes sceneManager before calling Common.
		Add<Common> (GameObject.Find ("sceneManager"));
		Add<EventSystem> (Obj ("EventSystem"));
		Add<AudioSource> (Obj ("se", Obj ("sound")));
		// The se object made just above is found by its path under sound.
		Add<SoundSE> (GameObject.Find ("sound/se"), s => s.ses = Clips ("v1_0", "v1_1", "v1_3", "s0_1", "s1_0", "s1_1", "s2", "s4_0", "s4_1", "s5", "s7", "s8", "s10", "s11", "s11_1", "s13"));
	}

	static GameObject Menu (GameObject canvas)
	{
		GameObject menuBase = Obj ("menuBase", canvas);
		Add<BtnSound> (Button ("btnRsSound", menuBase), b => { b.imgOn = new Sprite ("sound_on"); b.imgOff = new Sprite ("sound_off"); });
		return menuBase;
	}

	static void Title ()
	{
		Add<TouchTitle> (Camera ());
		GameObject mng = Obj ("sceneManager");
		GameObject canvas = Obj ("canvasRoot");
		GameObject scroll = Obj ("scrollPanel", canvas);
		Add<ScrollRect> (scroll);
		GameObject box = Obj ("btnBox", scroll);
		// Twenty stage buttons, btnTtlNo1 to btnTtlNo20, each with a star child; ScTitle gets 21
		// number sprites, btn_no0 to btn_no20.
		for (int i = 1; i <= 20; i++) {
			GameObject btn = Button ("btnTtlNo" + i, box);
			Add<Button> (btn);
			Add<BtnTtlNo> (btn);
			Button ("star", btn);
		}
		Add<BannerController> (mng);
		Add<ScTitle> (mng, s => {
			s.btnNos = Sprites ("btn_no", 21);
			s.stars = Sprites ("star", 4);
			s.canvasRoot = canvas;
			s.btnBox = box;
			s.menuBase = Menu (canvas);
			s.menuBg = Hidden (Button ("menuBg", canvas));
			s.helpBase = Obj ("helpBase", canvas);
			s.btnGame = Button ("btnGame", canvas);
			s.btnReview = Button ("btnReview", canvas);
		});
		Common ();
	}

	static void Game (int n)
	{
		Physics2D.gravity = Vector2.zero; // the scenes hold no ground to stand on
		GameObject mng = Obj ("sceneManager");
		GameObject cam = Camera ();
		GameObject bg = Obj ("bg");
		Add<Renderer> (bg);
		GameObject box = Obj ("box");
		GameObject particle = Prefab ("particle");

		// corocco starts at local (0, 0.5) under box; its child, also named corocco, carries the
		// Animator with the wait state.
		GameObject corocco = Collider (Obj ("corocco", box, 0, 0.5f), 0.5f, "corocco");
		Add<Rigidbody2D> (corocco);
		Add<CharaController> (corocco);
		Add<CharaCrocco> (corocco, c => { c.groundLayer = 1 << GroundLayer; c.particle = particle; });
		Add<Animator> (Obj ("corocco", corocco), a => a.state = "corocco_wait");

		// The truck starts 8 to the right with a radius 1 collider, its two tires 0.7 either side
		// of its centre and 0.4 below it.
		GameObject torocco = Collider (Obj ("torocco", box, 8, 0.5f), 1f, "torocco");
		Add<Rigidbody2D> (torocco);
		Add<Torocco> (torocco, t => {
			t.norio = 1 << NorioLayer;
			t.areaObj = Obj ("area", torocco, 0, 0.5f);
			t.tires = new[] { Obj ("torocco_tire", torocco, -0.7f, -0.4f), Obj ("torocco_tire", torocco, 0.7f, -0.4f) };
			Array.ForEach (t.tires, tire => Add<Renderer> (tire));
			t.rockObj = Prefab ("rock", true);
			t.particle = particle;
		});

		// Every norio collider is tagged norio and sits on NorioLayer, so all fall within the mask
		// given to Torocco above.
		GameObject norio = Obj ("norio", box, 4, 0.6f);
		Collider (Obj ("norio_body", norio), 0.5f, "norio", NorioLayer);
		GameObject head = Collider (Obj ("norio_head", norio, 0, 0.8f), 0.4f, "norio", NorioLayer);
		Add<Animator> (head);
		Add<CharaNorioHead> (head, h => h.particle = particle);
		Add<ChildCollision> (head);
		Collider (Obj ("norio_foot2_R", norio, 0.2f, -0.6f), 0.2f, "norio", NorioLayer);
		Collider (Obj ("norio_foot2_L", norio, -0.2f, -0.6f), 0.2f, "norio", NorioLayer);
		Collider (Obj ("norio_arm1_L", norio, -0.4f, 0.2f), 0.2f, "norio", NorioLayer);
		Collider (Obj ("norio_arm2_L", norio, -0.6f, 0f), 0.2f, "norio", NorioLayer);
		Add<CharaNorio> (norio, c => c.groundLayer = 1 << GroundLayer);

		GameObject area = Obj ("gameArea", box, 10, 5);
		area.transform.localScale = new Vector3 (60, 30, 1);
		Add<SpriteRenderer> (area, s => s.sprite = new Sprite ("game_area"));
		// The ground has no parent and lies far below, on GroundLayer, the layer named by the
		// masks of CharaCrocco and CharaNorio.
		Collider (Obj ("ground", null, 0, -1000), 1000f, null, GroundLayer);
		// The goal is 30 along box, past the stars at x 4, 6 and 8.
		GameObject goal = Collider (Obj ("goal", box, 30, 0.5f), 1f);
		Add<GameGoal> (goal);
		for (int i = 1; i <= 3; i++) {
			GameObject star = Collider (Obj ("star" + i, box, 2 + i * 2, 2), 0.4f);
			Add<Rigidbody2D> (star, b => b.isKinematic = true);
			Add<Animator> (star);
			Obj ("ball", star);
			// set runs at once inside Add, so i still holds this pass's value and only star1 gets
			// isCupsule.
			Add<CharaStar> (star, s => { s.isCupsule = i == 1; s.ptObj1 = particle; s.ptObj2 = particle; });
		}
		Gimmicks (box, corocco, particle);
		if (n == 3) {
			Add<GameInfo5> (Obj ("game_info5", box));
		}

		GameObject result = Obj ("result");
		foreach (string name in new[] { "bg1_1", "bg1_2", "bg1_3", "bg2", "bg3" }) {
			Add<Renderer> (Obj (name, result));
		}
		foreach (string name in new[] { "tx_clear", "tx_thsnks", "result_office0", "result_office1" }) {
			Obj (name, result);
		}
		for (int i = 1; i <= 3; i++) {
			Add<Animator> (Obj ("starBig" + i, result));
		}
		Add<BgResult> (result);

		GameObject canvas = Obj ("canvasRoot");
		GameObject center = Obj ("cvRsCenter", canvas);
		GameObject left = Obj ("cvRsLeft", canvas);
		GameObject startWin = Obj ("startWin", canvas);
		// The start window is hidden from the start; its image shows the jp sprite, and WinStart
		// gets the en and ch ones.
		Button ("start_win", Hidden (startWin)).GetComponent<Image> ().sprite = new Sprite ("start_win_jp");
		Add<BannerController> (mng);
		Add<ScGame> (mng, s => {
			s.canvasRoot = canvas;
			s.gameBg = Obj ("gameBg");
			s.btnMenu = Button ("btnMenu", canvas);
			s.btnRetry = Button ("btnRetry", canvas);
			s.menuBase = Menu (canvas);
			s.menuBg = Hidden (Button ("menuBg", canvas));
			s.helpBase = Obj ("helpBase", canvas);
			s.cvRsCenter = center;
			s.btnRsSelect = Button ("btnRsSelect", center);
			s.btnRsRetry = Button ("btnRsRetry", center);
			s.btnRsNext = Button ("btnRsNext", center);
			s.btnRsNext.SetActive (n < 20); // the ending has no next stage
			s.cvRsLeft = left;
			s.btnSNS1 = Button ("btnSNS1", left);
			s.btnSNS2 = Button ("btnSNS2", left);
			s.result = result;
			s.starPt = particle;
			// GameGoal reads isLastStage to pick the ending over the result.
			s.isLastStage = n == 20;
		});
		Add<WinStart> (mng, w => { w.startWin = startWin; w.imgE = new Sprite ("start_win_en"); w.imgC_H = new Sprite ("start_win_ch"); });
		Add<AllocMem> (mng, m => m.style = new GUIStyle ());
		if (n == 20) {
			Add<Stage20> (mng);
		}

		Add<GameCamera> (cam, c => {
			c.bg = bg;
			c.corocco = corocco;
			c.norio = norio;
			c.area = area;
			c.result = result;
			c.targets = new[] { norio, torocco, goal };
			c.minSize = 5;
			c.maxSize = 8;
		});
		Add<GameCameraChanger> (cam);
		Add<KeyController> (cam);
		Add<TouchGame> (cam);
		Add<TouchController> (cam);

		// Common must come before the find below, since it makes the sound object that bgm,
		// seCorocco and seObj go under.
		Common ();
		GameObject sound = GameObject.Find ("sound");
		// Each sound source is a new object under sound with an AudioSource and the script that
		// gets its clips.
		Add<SoundBGM> (Add<AudioSource> (Obj ("bgm", sound)).gameObject, b => b.bgms = Clips ("bgm1", "bgm2"));
		Add<SoundSE> (Add<AudioSource> (Obj ("seCorocco", sound)).gameObject, s => s.ses = Clips ("v0_0_0", "v0_0_1", "v0_1", "v0_2", "v0_3"));
		Add<SoundSEObj> (Add<AudioSource> (Obj ("seObj", sound)).gameObject, s => s.ses = Clips ("s9_0", "s9_1", "s9_2"));
	}

	/// The stages' gimmicks, away from the path to the goal.
	static void Gimmicks (GameObject box, GameObject corocco, GameObject particle)
	{
		// Most gimmicks line up at negative x, from beta at -10 to polygon4 at -54; block1_a and
		// wood sit at 14 and 16.
		GameObject beta = Collider (Obj ("beta", box, -10, 0), 0.5f);
		Add<Rigidbody2D> (beta);
		Add<SpriteRenderer> (beta);
		Add<CharaBeta> (beta, b => { b.spTop = new Sprite ("beta_top"); b.spBtm = new Sprite ("beta_btm"); b.spStop = new Sprite ("beta_stop"); });

		GameObject boyonbo = Collider (Obj ("boyonbo", box, -14, 0), 0.5f);
		Add<Animator> (boyonbo, a => a.state = "boyonbo_idle");
		Add<CharaBoyonbo> (boyonbo);

		GameObject burunpa = Collider (Obj ("burunpa", box, -18, 0), 0.5f);
		Add<HingeJoint2D> (burunpa);
		Add<Animator> (burunpa);
		Add<AudioSource> (burunpa, a => a.clip = new AudioClip ("burunpa"));
		Add<CharaBurunpa> (burunpa);

		GameObject machine = Collider (Obj ("machine", box, -24, 0), 1f);
		Add<Rigidbody2D> (machine);
		Add<AudioSource> (machine, a => a.clip = new AudioClip ("machine"));
		// The machine's inner trigger is a child 0.5 above it, with isEnter set on its
		// ChildTrigger.
		Add<ChildTrigger> (Collider (Obj ("machine_in", machine, 0, 0.5f), 0.5f), t => t.isEnter = true);
		Add<CharaMachine> (machine, m => {
			m.bodyTop = Obj ("top", machine, 0, 1);
			m.tires = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				// Four tires at x -1.5, -0.5, 0.5 and 1.5, each with a hinge joint.
				m.tires[i] = Obj ("tire", machine, i - 1.5f, -0.5f);
				Add<HingeJoint2D> (m.tires[i]);
			}
			Add<HingeJoint2D> (m.bodyTop);
			m.glass = Obj ("glass", machine);
			m.corocco = corocco;
			m.particle = particle;
		});

		GameObject snow = Collider (Obj ("snow", box, -28, 0), 0.5f, "snow");
		Add<Rigidbody2D> (snow);
		Add<CharaSnow> (snow);

		Add<GameColision> (Collider (Obj ("block1_a", box, 14, 0), 0.5f));
		Add<SoundObj> (Collider (Obj ("wood", box, 16, 0), 0.5f), s => s.soundStr = "1");

		Collider (Obj ("coroccoRetry", box, -32, 0), 0.5f, "coroccoRetry");
		Collider (Obj ("coroccoRetrySe", box, -34, 0), 0.5f, "coroccoRetrySe");
		// GameColision's stage events pick their objects by these names; every stage holds them all.
		string[] events = { "ball30", "kata_norio", "star", "block1", "ball28", "polygon6", "polygon9", "eruji20", "hitArea1" };
		for (int i = 0; i < events.Length; i++) {
			// Spaced 2 apart from -36: ball30 at -36 to hitArea1 at -52, just before polygon4 at
			// -54.
			Add<GameColision> (Collider (Obj (events[i], box, -36 - 2 * i, 0), 0.5f));
		}
		Collider (Obj ("polygon4", box, -54, 0), 0.5f);
	}
}
