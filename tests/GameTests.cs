using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	static GameObject Make (string name, string tag) {
		GameObject o = new GameObject (name) { tag = tag };
		o.AddComponent<BoxCollider2D> ();
		o.AddComponent<SpriteRenderer> ();
		return o;
	}

	[Fact]
	public void TouchingTheLavaEndsTheGameOnce () {
		Make ("Camera", "MainCamera").AddComponent<Camera> ();
		Make ("Pipe", "Pipe");
		Make ("Ground", "Ground");
		GameObject scene = Make ("Scene", "Untagged");
		GameController game = scene.AddComponent<GameController> ();
		game.catapult = Make ("Catapult", "Catapult");
		game.startMenu = Make ("StartMenu", "Untagged");
		game.endMenu = Make ("EndMenu", "Untagged");
		game.pausedMenu = Make ("PausedMenu", "Untagged");
		game.pauseImage = Make ("Pause", "PauseImage");
		game.playImage = Make ("Play", "PlayImage");
		game.lavaJoint = Make ("LavaJoint", "Untagged");
		game.lava = Make ("Lava", "Lava");
		scene.AddComponent<ScoreController> ();
		scene.AddComponent<CollisionController> ();
		GameObject player = Make ("Player", "Player");
		player.AddComponent<Player> ();
		scene.SendMessage ("Awake");
		scene.SendMessage ("Start");
		AndroidJavaObject.Calls.Clear ();

		player.SendMessage ("OnCollisionEnter2D", new Collision2D (game.lava));
		player.SendMessage ("OnCollisionEnter2D", new Collision2D (game.lava));

		Assert.Equal (0, Time.timeScale);
		Assert.NotNull (GameObject.Find ("EndMenu(Clone)"));
		Assert.Equal (new[] { "showInterstitial()", "showBanner()", "sendAnalyticsEvent(ad, banner, game)",
			"sendAnalyticsEvent(ad, show_interstitial, )", "sendAnalyticsEvent(game, game_over, score: 0)" }, AndroidJavaObject.Calls);
	}
}
