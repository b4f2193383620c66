using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The game's jobs in StartScene, as the start builds and plays it.
public class GameTests {
	const string Tap = "tap 400 240";

	// A new run with a started game whose warm-up is over.
	static Host PlayingHost () {
		Host host = new Host ();
		host.Run (Tap);
		GameController.GetInstance ().GameStartedAt = DateTime.Now.AddSeconds (-3);
		host.Frame (null, KeyCode.None);
		return host;
	}

	[Fact]
	public void TouchingTheLavaEndsTheGameOnceAndATapStartsTheNext () {
		Host host = PlayingHost ();
		host.Run ("touch Pipe");
		AndroidJavaObject.Calls.Clear ();

		host.Run ("touch Lava");
		Assert.Equal ("scene=StartScene timeScale=0 score=1 speed=10.2 dead=True menus=EndMenu", host.Run ("touch Lava"));
		Assert.Equal (new[] { "showInterstitial()", "showBanner()", "sendAnalyticsEvent(ad, banner, game)",
			"sendAnalyticsEvent(ad, show_interstitial, )", "sendAnalyticsEvent(game, game_over, score: 1)" }, AndroidJavaObject.Calls);

		Assert.Equal ("scene=StartScene timeScale=0 score=0 speed=10 dead=False menus=StartMenu", host.Run (Tap));
		Assert.Equal ("scene=StartScene timeScale=1 score=0 speed=10 dead=False menus=", host.Run (Tap));
	}

	[Fact]
	public void APlayerRightOfItsStartIsPushedBack () {
		Host host = PlayingHost ();
		Player player = Player.GetInstance ();
		Rigidbody2D body = player.GetComponent<Rigidbody2D> ();
		float force = body.totalForce.x;

		player.transform.position = new Vector3 (player.transform.position.x + 1, player.transform.position.y, 0);
		host.Frame (null, KeyCode.None);

		Assert.True (body.totalForce.x < force);
	}
}
