/*
 * Plays the game through Host as a player would, with command lines and single frames, and checks
 * the State line, scene objects, the forces summed on bodies and the plugin calls
 * AndroidJavaObject records. Each test makes a new Host, but static state such as Time and the
 * recorded calls carries over, so tests run one at a time and count plugin calls from a mark.
 * Waiting is mostly avoided by moving GameController's GameStartedAt into the past.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The game's jobs in StartScene, as the start builds and plays it.
public class GameTests {
	/// <summary>
	/// The screen's centre, world (0, 0), clear of the buttons.
	/// </summary>
	internal const string Tap = "tap 400 240";
	/// <summary>
	/// Maps to world (7.5, 4.21), inside the Pause and Play boxes.
	/// </summary>
	const string PauseOrPlay = "tap 760 442";

	// A new run with a started game whose warm-up is over.
	internal static Host PlayingHost () {
		Host host = new Host ();
		host.Run (Tap);
		// Three seconds back ends the warm-up without waiting; the next frame lets the game act on
		// it.
		GameController.GetInstance ().GameStartedAt = DateTime.Now.AddSeconds (-3);
		host.Frame ();
		return host;
	}

	// The plugin calls that an action makes; the calls of earlier tests stay recorded.
	internal static List<string> PluginCalls (Action action) {
		int from = AndroidJavaObject.Calls.Count;
		action ();
		return AndroidJavaObject.Calls.Skip (from).ToList ();
	}

	static float X (GameObject piece) {
		return piece.transform.position.x;
	}

	[Fact]
	public void StartSceneOpensFrozenAndATapStartsTheGame () {
		Host host = null;
		// Building the Host wakes StartScene's scripts, which is when the banner load is made.
		Assert.Contains ("loadBanner(\"ingame\", \"false\", \"true\", \"false\", \"false\", \"true\", \"false\")", PluginCalls (() => host = new Host ()));
		Assert.Equal ("scene=StartScene timeScale=0 score=0 speed=10 dead=False menus=StartMenu", host.State ());

		Assert.Equal (new[] { "sendAnalyticsEvent(\"game\", \"new_game\", \"\")", "loadInterstitial(\"ingame\")", "hideBanner()" },
			PluginCalls (() => Assert.Equal ("scene=StartScene timeScale=1 score=0 speed=10 dead=False menus=", host.Run (Tap))));
	}

	[Fact]
	public void TheLevelScrollsAndRecyclesPiecesToTheRightEndOfTheirRow () {
		Host host = PlayingHost ();
		GameObject ground = GameObject.FindGameObjectsWithTag ("Ground").OrderBy (X).Last ();
		GameObject background = GameObject.FindGameObjectsWithTag ("Background").OrderBy (X).Last ();
		GameObject pipe = GameObject.FindGameObjectsWithTag ("Pipe").OrderBy (X).Last ();
		float[] before = { X (ground), X (background), X (pipe) };
		// Per frame: 10 × 0.02 = 0.2 units for ground and pipes, a tenth of that for the
		// background.
		float step = Config.GAME_SPEED * Host.Step;
		host.Frame ();
		Assert.Equal (before [0] - step, X (ground), 3);
		Assert.Equal (before [1] - step / 10, X (background), 3);
		Assert.Equal (before [2] - step, X (pipe), 3);

		// After warm-up a recycled ground piece lands one width after the last, or one and a half
		// for a gap, never two gaps in a row.
		float width = GameController.GetInstance ().groundObjectWidth;
		bool lastWasGap = false, sawGap = false;
		HashSet<string> recycled = new HashSet<string> ();
		for (int frame = 0; frame < 600; frame++) {
			Dictionary<GameObject, float> x = Object.FindObjectsOfType<Collider2D> ().ToDictionary (c => c.gameObject, c => X (c.gameObject));
			host.Frame ();
			// A piece whose x grew was recycled, and it must now be its row's rightmost.
			foreach (GameObject moved in x.Keys.Where (o => X (o) > x [o])) {
				Assert.Equal (X (moved), GameObject.FindGameObjectsWithTag (moved.tag).Max (X));
				recycled.Add (moved.tag);
				if (moved.tag == "Ground") {
					// Distance past the old rightmost ground's right end after this frame's step:
					// with width 4 and that piece at 10, a move to 13.8 gives 0 and to 15.8 the
					// half-width gap 2.
					float gap = X (moved) - (x.Where (p => p.Key.tag == "Ground" && p.Key != moved).Max (p => p.Value) - step) - width;
					Assert.True (Math.Abs (gap) < 0.01 || Math.Abs (gap - width / 2) < 0.01 && !lastWasGap, "gap " + gap);
					lastWasGap = gap > 0.01;
					sawGap |= lastWasGap;
				}
			}
		}
		Assert.True (sawGap);
		Assert.Equal (new[] { "Background", "Ground", "Pipe" }, recycled.OrderBy (t => t));
	}

	[Fact]
	public void PipesAppearTwoSecondsAfterTheStartApartAtTheListedHeights () {
		Host host = new Host ();
		host.Run (Tap);
		host.Frame ();
		// Before two seconds no pipe is active, not even the one the scene built.
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Pipe"));

		GameController.GetInstance ().GameStartedAt = DateTime.Now.AddSeconds (-2.1);
		host.Frame ();
		GameObject[] pipes = GameObject.FindGameObjectsWithTag ("Pipe").OrderBy (X).ToArray ();
		Assert.Equal (Config.MAX_PIPE_OBJECTS, pipes.Length);
		Assert.All (pipes, p => Assert.Contains (p.transform.position.y, Config.PIPES_Y_RANGE));
		Assert.All (pipes.Skip (1).Select ((p, i) => X (p) - X (pipes [i])), d => Assert.InRange (d, 10, 30));
	}

	[Fact]
	public void ATapJumpsAgainOnceInTheAirButNotToResume () {
		Host host = PlayingHost ();
		Player player = Player.GetInstance ();
		Rigidbody2D body = player.GetComponent<Rigidbody2D> ();
		Vector3 onGround = player.transform.position;
		// The upward force a command adds, over two further frames.
		Func<string, float> liftAfter = command => {
			float before = body.totalForce.y;
			host.Run (command);
			host.Frame ();
			host.Frame ();
			return body.totalForce.y - before;
		};

		Assert.Equal (player.jumpForce.y, liftAfter (Tap));
		// Six units up the player is in the air: one more jump is allowed, a third tap gives none.
		player.transform.position = new Vector3 (onGround.x, onGround.y + 6, 0);
		Assert.Equal (player.jumpForce.y, liftAfter (Tap));
		Assert.Equal (0, liftAfter (Tap));

		player.transform.position = onGround;
		host.Frame ();
		// Pause, then the resuming tap must not jump.
		host.Run (PauseOrPlay);
		Assert.Equal (0, liftAfter (PauseOrPlay));
	}

	[Fact]
	public void PassingAPipeScoresAndSpeedsUpThenTheLavaEndsTheGameOnceAndATapStartsTheNext () {
		Host host = PlayingHost ();
		// One pipe: score 1 and speed 10 → 10.2.
		Assert.Equal ("scene=StartScene timeScale=1 score=1 speed=10.2 dead=False menus=", host.Run ("touch Pipe"));

		Assert.Equal (new[] { "showInterstitial()", "showBanner()", "sendAnalyticsEvent(\"ad\", \"banner\", \"game\")",
			"sendAnalyticsEvent(\"ad\", \"show_interstitial\", \"\")", "sendAnalyticsEvent(\"game\", \"game_over\", \"score: 1\")" },
			PluginCalls (() => {
				// The second touch adds no plugin calls: the game ends only once.
				host.Run ("touch Lava");
				Assert.Equal ("scene=StartScene timeScale=0 score=1 speed=10.2 dead=True menus=EndMenu", host.Run ("touch Lava"));
			}));

		// The first tap after the end shows the start menu with score 0; the second starts the
		// game.
		Assert.Equal ("scene=StartScene timeScale=0 score=0 speed=10 dead=False menus=StartMenu", host.Run (Tap));
		Assert.Equal ("scene=StartScene timeScale=1 score=0 speed=10 dead=False menus=", host.Run (Tap));
	}

	[Fact]
	public void APlayerRightOfItsStartIsPushedBackAndOneBehindItGetsTheCatapult () {
		Host host = PlayingHost ();
		Player player = Player.GetInstance ();
		Rigidbody2D body = player.GetComponent<Rigidbody2D> ();
		Vector3 start = player.transform.position;
		float force = body.totalForce.x;
		// One unit right of its start the player gets a backward x force and no catapult appears;
		// two units left brings one in at OUT_SCREEN_RIGHT.
		player.transform.position = new Vector3 (start.x + 1, start.y, 0);
		host.Frame ();
		Assert.True (body.totalForce.x < force);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Catapult"));

		player.transform.position = new Vector3 (start.x - 2, start.y, 0);
		host.Frame ();
		Assert.Equal (Config.OUT_SCREEN_RIGHT, X (GameObject.FindGameObjectsWithTag ("Catapult").Single ()));

		// The catapult pushes the player forward; its air sound plays at most once a second.
		Thread.Sleep (1000);
		force = body.totalForce.x;
		// Waiting a second keeps any earlier air sound from blocking the first touch's; each touch
		// adds OUT_SCREEN_RIGHT × 35 to x, but only one sound plays.
		host.Run ("touch Catapult");
		host.Run ("touch Catapult");
		Assert.Equal (force + 2 * Config.OUT_SCREEN_RIGHT * 35, body.totalForce.x);
		Assert.Single (Object.FindObjectsOfType<AudioSource> (), s => s.clip == player.airSound);
	}

	[Fact]
	public void ThePauseAndPlayButtonsPauseAndResume () {
		Host host = PlayingHost ();
		GameController game = GameController.GetInstance ();

		Assert.Equal (new[] { "sendAnalyticsEvent(\"game\", \"play\", \"pause\")" },
			PluginCalls (() => Assert.Equal ("scene=StartScene timeScale=0 score=0 speed=10 dead=False menus=PausedMenu", host.Run (PauseOrPlay))));
		Assert.False (game.pauseImage.activeInHierarchy);
		Assert.True (game.playImage.activeInHierarchy);

		Assert.Equal (new[] { "sendAnalyticsEvent(\"game\", \"play\", \"resume\")" },
			PluginCalls (() => Assert.Equal ("scene=StartScene timeScale=1 score=0 speed=10 dead=False menus=", host.Run (PauseOrPlay))));
		Assert.True (game.pauseImage.activeInHierarchy);
		Assert.False (game.playImage.activeInHierarchy);
	}

	[Fact]
	public void ThePromotionButtonsReachThePluginWithTheirEvents () {
		Host host = new Host ();
		Assert.Equal (new[] { "showAppOfTheDay()", "getAppOfTheDayTitle()", "sendAnalyticsEvent(\"crosspromo\", \"menu\", )",
			"showMoreApps()", "sendAnalyticsEvent(\"crosspromo\", \"menu\", \"more_apps\")",
			"showRateMe()", "sendAnalyticsEvent(\"menu\", \"rating\", \"button\")" },
			PluginCalls (() => {
				// Taps at x 40, 112 and 184 map to -7.5, -6 and -4.5 at y 4.21, the three
				// promotion boxes; AndroidJavaObject.Call<T> answers default, so
				// getAppOfTheDayTitle gives null, printed as the empty last argument.
				host.Run ("tap 40 442");
				host.Run ("tap 112 442");
				host.Run ("tap 184 442");
			}));
	}
}
