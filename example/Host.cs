// The start: plays the Unity engine's part for the game's scripts, and no more. Unity's scenes are not
// written, so each scene is built here in code when it is loaded; the player loop runs the scripts'
// messages, and typed commands become the input and contacts that Unity would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Woken objects and trigger overlaps are tracked here so each object is started once and each
/// overlap reported once; Run parses one command and plays it as frames.
/// </summary>
public class Host {
	/// <summary>
	/// Seconds per frame, set as deltaTime and slept by Wait; at game speed 10 a piece scrolls 10 ×
	/// 0.02 = 0.2 units a frame.
	/// </summary>
	public const float Step = 0.02f;
	/// <summary>
	/// The ground is put on this layer, and the player's mask 1 &lt;&lt; 8 = 256 selects it for
	/// OverlapCircle.
	/// </summary>
	const int GroundLayer = 8;
	static readonly string[] Pieces = { "Ground", "Background", "Pipe", "Catapult" };
	/// <summary>
	/// Menus are Instantiate copies, named with a (Clone) suffix, which is what State looks for.
	/// </summary>
	static readonly string[] Menus = { "StartMenu", "EndMenu", "PausedMenu" };

	/// <summary>
	/// LoadScene raises the handle on every load, so reloading the same scene still triggers a
	/// fresh build.
	/// </summary>
	int builtScene;
	/// <summary>
	/// After another scene loads this object is destroyed and compares equal to null, so
	/// ReportTriggers does nothing.
	/// </summary>
	GameObject controller;
	readonly HashSet<GameObject> woken = new HashSet<GameObject> ();
	readonly HashSet<Collider2D> inTrigger = new HashSet<Collider2D> ();

	// A new run of the engine: the splash scene, then StartScene.
	public Host () {
		Time.timeScale = 1;
		Time.deltaTime = Step;
		SceneManager.LoadScene ("Splash");
		Settle ();
		SceneManager.LoadScene ("StartScene");
		Settle ();
	}

	// Runs one command line and answers the state after it.
	public string Run (string line) {
		Action command;
		// An empty line, missing words or an unparsable number throw here and end as not a
		// command, e.g. "tap 400"; errors while the command runs are not caught.
		try {
			command = Parse (line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		} catch (Exception) {
			command = null;
		}
		if (command == null) {
			return "not a command: " + line;
		}
		command ();
		return State ();
	}

	/// <summary>
	/// Arguments are read before the action is returned, so bad input fails before any frame runs.
	/// </summary>
	Action Parse (string[] words) {
		switch (words [0]) {
		case "tap":
			// Screen pixels: "tap 400 240" presses world point (0, 0), see Camera.
			Vector3 point = new Vector3 (Number (words [1]), Number (words [2]), 0);
			return () => Frame (point);
		case "back":
			return () => Frame (key: KeyCode.Escape);
		case "click":
			string name = words [1];
			return () => Click (name);
		case "wait":
			float seconds = Number (words [1]);
			return () => Wait (seconds);
		case "touch":
			string tag = words [1];
			return () => Touch (tag);
		}
		return null;
	}

	static float Number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	public string State () {
		// The static instance outlives its scene but then compares equal to null, so in other
		// scenes the score reads 0.
		ScoreController score = ScoreController.GetInstance ();
		return string.Format (CultureInfo.InvariantCulture, "scene={0} timeScale={1} score={2} speed={3:0.##} dead={4} menus={5}",
			SceneManager.GetActiveScene ().name, Time.timeScale, score != null ? score.GetScore () : 0, Config.GAME_SPEED,
			Config.IS_PLAYER_DEAD, string.Join (",", Menus.Where (m => GameObject.Find (m + "(Clone)") != null)));
	}

	// One frame: a physics step while time runs, then Update, then the scene that was loaded, if any.
	public void Frame (Vector3? press = null, KeyCode key = KeyCode.None) {
		// The press lasts one frame; the mouse position stays. With timeScale 0, as under a menu,
		// physics and triggers stop but Update still sees taps and Escape.
		Input.SetFrame (press, key);
		if (Time.timeScale > 0) {
			Send ("FixedUpdate");
			ReportTriggers ();
		}
		Send ("Update");
		Input.SetFrame (null, KeyCode.None);
		// After Update, so a scene a script loaded is built and new objects are woken before the
		// next frame.
		Settle ();
	}

	void Wait (float seconds) {
		// Wall-clock time, so the frame count varies: about 50 for one second, none for zero or
		// less.
		DateTime end = DateTime.Now.AddSeconds (seconds);
		while (DateTime.Now < end) {
			Thread.Sleep ((int) (Step * 1000));
			Frame ();
		}
	}

	void Click (string name) {
		// Only active objects are found; a missing one is printed and Run still answers the state.
		GameObject clicked = GameObject.Find (name);
		if (clicked == null) {
			Console.WriteLine ("nothing named " + name);
		} else if (clicked.GetComponent<Button> () != null) {
			clicked.GetComponent<Button> ().onClick.Invoke ();
		} else {
			clicked.SendMessage ("OnMouseDown");
		}
	}

	// The player meets the first active object with that tag: pipes and catapults are triggers.
	void Touch (string tag) {
		GameObject other = GameObject.FindGameObjectsWithTag (tag).FirstOrDefault ();
		GameObject player = GameObject.Find ("Player");
		if (other == null || player == null) {
			Console.WriteLine ("nothing to touch tagged " + tag);
		} else if (tag == "Pipe" || tag == "Catapult") {
			player.SendMessage ("OnTriggerEnter2D", other.GetComponent<Collider2D> ());
		} else {
			player.SendMessage ("OnCollisionEnter2D", new Collision2D (other));
		}
	}

	void Send (string message) {
		// A snapshot, so objects made or destroyed during the messages do not disturb the loop;
		// new ones wait until Settle wakes them.
		foreach (GameObject o in Object.FindObjectsOfType<GameObject> ()) {
			if (o != null && o.activeInHierarchy && woken.Contains (o)) {
				o.SendMessage (message);
			}
		}
	}

	// A piece whose box comes to overlap GameController's left trigger is reported to it once.
	void ReportTriggers () {
		if (controller == null) {
			return;
		}
		Collider2D trigger = controller.GetComponent<Collider2D> ();
		// The trigger's half width is 0.5 and a ground piece's is 2 at scale 4, so that piece is
		// reported once its centre reaches x -8.5.
		foreach (Collider2D piece in Object.FindObjectsOfType<Collider2D> ().Where (c => Pieces.Contains (c.tag))) {
			if (!piece.IsTouching (trigger)) {
				inTrigger.Remove (piece);
			} else if (inTrigger.Add (piece)) {
				controller.SendMessage ("OnTriggerEnter2D", piece);
			}
		}
	}

	// Builds a scene that was loaded, then gives new objects Awake and OnEnable, and Start after them.
	void Settle () {
		if (SceneManager.GetActiveScene ().handle != builtScene) {
			builtScene = SceneManager.GetActiveScene ().handle;
			woken.Clear ();
			inTrigger.Clear ();
			Build (SceneManager.GetActiveScene ().name);
		}
		List<GameObject> fresh;
		// woken.Add is true only for unseen objects, and a round repeats when scripts made more.
		// All fresh objects get Awake before any OnEnable, and Start after all, so Start can rely
		// on others' Awake; prefabs under the inactive root are never found.
		while ((fresh = Object.FindObjectsOfType<GameObject> ().Where (o => woken.Add (o)).ToList ()).Count > 0) {
			fresh.ForEach (o => o.SendMessage ("Awake"));
			fresh.ForEach (o => o.SendMessage ("OnEnable"));
			fresh.ForEach (o => o.SendMessage ("Start"));
		}
	}

	static GameObject Make (string name, float x, float y, string tag = "Untagged") {
		GameObject made = new GameObject (name) { tag = tag };
		made.transform.position = new Vector3 (x, y, 0);
		return made;
	}

	static GameObject Box (string name, float x, float y, string tag = "Untagged") {
		GameObject made = Make (name, x, y, tag);
		made.AddComponent<BoxCollider2D> ();
		return made;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	void Build (string scene) {
		if (scene == "Splash") {
			GameObject splash = Make ("Splash", 0, 0);
			splash.AddComponent<SOLRATIAConfigInit> ();
			splash.AddComponent<SOLRATIASplashController> ();
			splash.AddComponent<SOLRATIATest> ();
		} else if (scene == "StartScene") {
			BuildStartScene ();
		} else if (scene == "SOLRATIAAskRate") {
			BuildAskRate ();
		}
	}

	// The screen shows x from -8.3 to 8.3 and y from -5 to 5; see Camera.
	void BuildStartScene () {
		Make ("Main Camera", 0, 0, "MainCamera").AddComponent<Camera> ();
		Make ("Config", 0, 0).AddComponent<Config> ();
		Make ("SOLRATIAAds", 0, 0).AddComponent<SOLRATIAAds> ();

		// Prefabs lie under an inactive root, out of the scene's reach; their copies are not.
		Transform prefabs = Make ("Prefabs", 0, 0).transform;
		// activeInHierarchy checks the parents, so children here are inactive; Instantiate copies
		// have no parent and are active.
		prefabs.gameObject.SetActive (false);
		Func<GameObject, GameObject> prefab = o => {
			o.transform.parent = prefabs;
			return o;
		};

		GameObject ground = Box ("Ground", 0, -4, "Ground");
		ground.layer = GroundLayer;
		ground.transform.localScale = new Vector3 (4, 1, 1);
		ground.AddComponent<SpriteRenderer> ();
		for (int i = 0; i < 3; i++) {
			GameObject background = Box ("Background", 0, 0, "Background");
			background.transform.localScale = new Vector3 (8, 10, 1);
			background.AddComponent<SpriteRenderer> ();
		}
		Box ("Pipe", 30, 0, "Pipe").transform.localScale = new Vector3 (1, 4, 1);
		// No collider: only the touch command reaches the lava.
		GameObject lava = Make ("Lava", 0, -6, "Lava");
		lava.AddComponent<Rigidbody2D> ();

		// Left of the screen edge; its 1 × 20 box covers the screen's full height.
		controller = Box ("GameController", -11, 0);
		controller.GetComponent<BoxCollider2D> ().size = new Vector2 (1, 20);
		GameController game = controller.AddComponent<GameController> ();
		game.groundXInitialPosition = -8;
		game.backgroundXInitialPosition = -14;
		game.catapult = prefab (Box ("Catapult", 0, 0, "Catapult"));
		game.startMenu = prefab (Make ("StartMenu", 0, 0));
		game.endMenu = prefab (Make ("EndMenu", 0, 0));
		game.pausedMenu = prefab (Make ("PausedMenu", 0, 0));
		// Pause and Play share one spot; "tap 760 442" maps to (7.5, 4.21), inside both.
		game.pauseImage = Box ("Pause", 7.5f, 4.2f, "PauseImage");
		game.playImage = Box ("Play", 7.5f, 4.2f, "PlayImage");
		game.lavaJoint = Make ("LavaJoint", 0, -6);
		game.lava = lava;

		Box ("AppOfTheDay", -7.5f, 4.2f, "AppOfTheDay");
		Box ("MoreApps", -6, 4.2f, "MoreApps");
		Box ("RateMe", -4.5f, 4.2f, "RateMe");

		GameObject player = Box ("Player", -4, -3, "Player");
		player.AddComponent<Animator> ();
		player.AddComponent<Rigidbody2D> ();
		Player playerScript = player.AddComponent<Player> ();
		playerScript.ground = 1 << GroundLayer;
		playerScript.jumpClip = Clip ("jump");
		playerScript.airSound = Clip ("air");

		Make ("ScoreController", 0, 0).AddComponent<ScoreController> ();
		Make ("CollisionController", 0, 0).AddComponent<CollisionController> ();

		SOLRATIASoundController sound = Make ("SoundController", 0, 0).AddComponent<SOLRATIASoundController> ();
		sound.SoundImage = Box ("sound", 6, 4.2f);
		sound.MuteImage = Box ("mute", 6, 4.2f);
		sound.SoundImage.AddComponent<SOLRATIASoundControllerButton> ();
		sound.MuteImage.AddComponent<SOLRATIASoundControllerButton> ();
		sound.buttonSound = Clip ("button");

		GameObject hint = Make ("Hint", 0, 2);
		hint.AddComponent<Text> ();
		hint.AddComponent<ITSGI8NTextUIComponent> ().TextPropertyKey = "hint";
	}

	void BuildAskRate () {
		Make ("Main Camera", 0, 0, "MainCamera").AddComponent<Camera> ();
		Make ("SOLRATIAAskRate", 0, 0).AddComponent<SOLRATIAAskRateController> ();
		Box ("RateApp", -2, -3).AddComponent<SOLRATIAAskRateButton> ().buttonSound = Clip ("button");
		Box ("NoThanks", 2, -3).AddComponent<SOLRATIAAskRateButton> ().buttonSound = Clip ("button");
		Make ("CrossPromotion", 0, 0).AddComponent<SOLRATIACrossPromotion> ().Panel = Make ("Panel", 0, 1);
		SOLRATIANavigationBehavior navigation = Make ("Navigation", 0, 0).AddComponent<SOLRATIANavigationBehavior> ();
		navigation.IsRootLevel = true;
		navigation.IsShowExitAds = true;
	}

	static void Main () {
		bool quit = false;
		Application.quitting += () => quit = true;
		Host host = new Host ();
		Console.WriteLine (host.State ());
		string line;
		// Application.Quit raises quitting, so a quitting command ends the loop after its answer;
		// end of input ends it too.
		while (!quit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Console.WriteLine (host.Run (line));
		}
		if (quit) {
			Console.WriteLine ("the game quit");
		}
	}
}
