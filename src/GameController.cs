/*
 * Runs an endless side-scroller. Start builds the ground, background and pipe rows, and each
 * FixedUpdate scrolls them left while tracking the rightmost x of each row. Any piece that enters
 * this object's trigger collider is recycled by moving it just past that rightmost x. Update reads
 * taps, swipes and the back button to drive the start, pause and end menus through Time.timeScale.
 * It also ends a two-second warm-up after StartGame by spawning pipes, and only after warm-up do
 * ground gaps and visible pipes appear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

	public float groundXInitialPosition = -14.0f;
	public float groundObjectWidth = 1.0f;
	public float pipeObjectWidth = 1.0f;
	public float lastBackgroundXInitialPosition = 0;
	/// <summary>
	/// Rightmost ground x. FixedUpdate rebuilds it each step as the largest tile x above 0, so it
	/// stays 0 while every tile is left of the origin.
	/// </summary>
	private float lastGroundXInitialPosition = 0;
	/// <summary>
	/// Rightmost pipe x, which FixedUpdate rebuilds the same way as the ground value.
	/// </summary>
	private float lastPipeXInitialPosition = 10.0f;

	// Start X Position
	public float backgroundXInitialPosition = -20.0f;

	// Background width
	public float backgroundObjectWidth = 1.0f;

	// Ground quantity on screen
	private int maxGroundObjects = 7;

	// Background quantity on screen
	private int maxBackgroundObjects = 3;

	private List<float> platformYPosition;

	private GameObject[] grounds;
	private GameObject[] pipes;
	private GameObject[] backgrounds;
	private System.Random rng = new System.Random();

	/// <summary>
	/// True right after a gap was opened, so the next recycled tile clears it and two gaps never
	/// follow each other.
	/// </summary>
	public bool isLastAGap = false;

	public GameObject catapult;
	public GameObject pauseImage;
	public GameObject playImage;
	public GameObject lavaJoint;
	public GameObject lava;

	public GameObject startMenu;
	private GameObject startMenuInstance;

	public GameObject endMenu;
	private GameObject endMenuInstance;

	public GameObject pausedMenu;

	public LayerMask whatIsButtons;

	/// <summary>
	/// Assigned in Start, so GetInstance returns null until this object's Start has run.
	/// </summary>
	private static GameController _this;

	/// <summary>
	/// Holds DateTime.MaxValue until StartGame stamps it, and Update treats MaxValue as not
	/// started.
	/// </summary>
	public DateTime GameStartedAt;
	/// <summary>
	/// While true, recycled ground never opens gaps and recycled pipes are hidden.
	/// </summary>
	private bool IsWarmUp = true;

	public static GameController GetInstance(){
		return _this;
	}

	void Start () {
		this.GameStartedAt = DateTime.MaxValue;
		Config.GAME_SPEED = Config.GAME_SPEED_CONST;

		this.pauseImage.SetActive (true);
		this.playImage.SetActive (false);

		// The prefab fields are replaced by their scene instances, so later SetActive calls act on
		// the copies.
		this.pausedMenu = Instantiate (this.pausedMenu);
		this.pausedMenu.SetActive (false);

		this.catapult = Instantiate (this.catapult);
		this.catapult.SetActive (false);


		_this = this;
		ShowStartMenu ();


		// Adds 6 clones of the first Ground-tagged object at its position, then queries again so
		// the array includes the clones.
		grounds = GameObject.FindGameObjectsWithTag ("Ground");
		for (int i = 0; i < maxGroundObjects -1 ;i++){
			GameObject newObj = Instantiate (grounds [0]);
			newObj.transform.position = grounds [0].transform.position;
			Debug.Log ("grounds " + maxGroundObjects  + "->" + i);
		}
		grounds = GameObject.FindGameObjectsWithTag ("Ground");

		backgrounds = GameObject.FindGameObjectsWithTag ("Background");

		pipes = GameObject.FindGameObjectsWithTag ("Pipe");
		// The first pipe stays inactive as a template until CreatePipes. It remains in the array,
		// so FixedUpdate keeps moving it.
		pipes [0].SetActive (false);

		this.maxBackgroundObjects = this.backgrounds.Length;

		platformYPosition = new List<float> ();
		platformYPosition.Add (-2.5f);
		platformYPosition.Add (-1.6f);
		platformYPosition.Add (2.5f);
		platformYPosition.Add (3.5f);

		// Lays tiles edge to edge from groundXInitialPosition. With -14, width 1 and 7 tiles they
		// sit at -14 through -8, and -8 becomes the rightmost.
		int groundIndex = 0;
		foreach (GameObject item in grounds) {
			this.groundObjectWidth = item.gameObject.GetComponent<SpriteRenderer> ().bounds.size.x;
			Vector2 pos = item.transform.position;
			pos.x = (groundXInitialPosition + groundIndex * this.groundObjectWidth);
			item.transform.position = pos;
			groundIndex++;
			this.lastGroundXInitialPosition = pos.x;
		}

		this.lastBackgroundXInitialPosition = this.backgroundXInitialPosition;
		foreach (GameObject item in backgrounds) {
			this.backgroundObjectWidth = item.gameObject.GetComponent<SpriteRenderer> ().bounds.size.x;
			// Shrinking the step by 0.01 makes neighbouring backgrounds overlap slightly.
			this.backgroundObjectWidth = this.backgroundObjectWidth - 0.01f;
			Vector3 pos = item.transform.position;
			// Each background goes one width right of the previous one, so the first lands at -20
			// plus the width. z = 10 gives it a greater depth than ground (0) and pipes (1).
			pos.x = (this.lastBackgroundXInitialPosition + this.backgroundObjectWidth);
			pos.z = 10;
			this.lastBackgroundXInitialPosition = pos.x;
			item.transform.position = pos;
		}
		Debug.Log ("backgroundObjectWidth "  + this.backgroundObjectWidth);
	}

	/// <summary>
	/// Activates the template and clones it until MAX_PIPE_OBJECTS pipes exist, each chained right
	/// of the last. The final tag query runs after activation because FindGameObjectsWithTag
	/// returns only active objects.
	/// </summary>
	private void CreatePipes(){
		pipes [0].SetActive (true);
		this.SetInitialPipeConfig (pipes [0]);
		for (int i = 0; i < Config.MAX_PIPE_OBJECTS - 1 ;i++){
			GameObject newPipe = Instantiate (pipes [0]);
			this.SetInitialPipeConfig (newPipe);
			newPipe.SetActive (true);
			// The rounded collider width only affects placements made after this point; the
			// template and first clone use the prior width.
			this.pipeObjectWidth = (float) Math.Round(newPipe.GetComponent<BoxCollider2D> ().size.x, 2);
		}
		pipes = GameObject.FindGameObjectsWithTag ("Pipe");
	}

	/// <summary>
	/// Recycles whatever enters this object's trigger: ground and background tiles move to the
	/// right end of their row, pipes are re-placed, and a catapult is deactivated.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D hit) {

		if (hit == null) {
			return;
		}

		BoxCollider2D me  = this.GetComponent<BoxCollider2D>();
		Debug.Log ("OnTriggerEnter2D " + this.tag + " hits with " + hit.gameObject.tag);
		bool executeMove = false;
		Collider2D collided = hit.GetComponent<BoxCollider2D> ();
		Vector3 pos = collided.transform.position;

		if (hit.gameObject.tag == "Ground") {
			// Fallback used when no ground x is above 0: the trigger's x plus the row length. For
			// example, a trigger at -15 with width 1 and 7 tiles gives -8.
			pos.x = me.transform.position.x + (this.groundObjectWidth * this.maxGroundObjects);
			if (this.lastGroundXInitialPosition > 0) {
				pos.x = this.lastGroundXInitialPosition + this.groundObjectWidth;
			}
			pos.z = 0;
			executeMove = true;

			if (!this.IsWarmUp) {
				if (!this.isLastAGap) {
					// After warm-up, a tile that does not follow a gap opens one about 30% of the
					// time by landing half a width further right.
					if (this.rng.NextDouble () > 0.7) {
						this.isLastAGap = true;
						pos.x = pos.x + (this.groundObjectWidth / 2);
					}
				} else {
					this.isLastAGap = false;
				}
			}

			// Records the new right end so a later recycle in the same step chains after this
			// tile.
			this.lastGroundXInitialPosition = pos.x;
		}

		if (hit.gameObject.tag == "Background") {
			pos.x = (this.lastBackgroundXInitialPosition + this.backgroundObjectWidth);
			pos.z = 10;
			this.lastBackgroundXInitialPosition = pos.x;
			executeMove = true;
		}

		if (hit.gameObject.tag == "Pipe") {
			// Re-places the pipe past the rightmost one, then hides it during warm-up, which
			// overrides the activation inside SetInitialPipeConfig.
			this.SetInitialPipeConfig (hit.gameObject);
			hit.gameObject.SetActive (!this.IsWarmUp);
			executeMove = false;
		}

		if (hit.gameObject.tag == "Catapult") {
			hit.gameObject.SetActive (false);
		}

		if (executeMove) {
			hit.gameObject.transform.position = pos;
		}
	}

	/// <summary>
	/// Picks y from the pipe Y list and x at 10 to 30 widths past the rightmost pipe, or past
	/// OUT_SCREEN_RIGHT when that x is not above 0. With width 1 and rightmost x 12, x falls in
	/// [22, 42). Storing x as the new rightmost makes consecutive calls chain.
	/// </summary>
	private void SetInitialPipeConfig(GameObject pipeInstance){
		Vector3 vec = pipeInstance.transform.position;
		vec.y = Config.NextRandomPipeY();
		if (this.lastPipeXInitialPosition > 0) {
			vec.x = this.lastPipeXInitialPosition + (this.pipeObjectWidth * 10) + (this.pipeObjectWidth * 20.0f * Config.NextRandomXInterval ());
		} else {
			vec.x = Config.OUT_SCREEN_RIGHT + (this.pipeObjectWidth * 10) + (this.pipeObjectWidth * 20.0f * Config.NextRandomXInterval());
		}
		vec.z = 1;
		pipeInstance.transform.position = vec;
		pipeInstance.SetActive (true);
		this.lastPipeXInitialPosition = vec.x;
	}

	// Kill player
	public void KillPlayer(){
        SOLRATIAAds.Instance.ShowInterstitial();
        // ShowEndMenu stops time, and a tap then reloads the scene through Update.
        Config.IS_PLAYER_DEAD = true;
		ShowEndMenu ();

        // Analytics
        SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("ad", "show_interstitial", string.Empty);
        SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("game", "game_over", "score: " + ScoreController.GetInstance().GetScore());
    }

	private void ShowStartMenu () {
        SOLRATIAAds.Instance.LoadBanner("ingame");

        // Time stays frozen until a tap arrives while startMenuInstance exists, which calls
        // StartGame.
        Config.IS_START_MENU_ALREADY_SHOWN = true;
		startMenuInstance = Instantiate (startMenu);
		Time.timeScale = 0;
	}

	private void PauseGame () {
		// At scale 0 FixedUpdate stops, so scrolling halts. The icon swap makes the play image the
		// hit target for ResumeGame.
		Time.timeScale = 0;        
		pauseImage.SetActive (false);
		playImage.SetActive (true);
		pausedMenu.SetActive (true);
		Player.IsGameResumed = false;

		// Analytics
		SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("game", "play", "pause");
    }

	private void ResumeGame () {
		// Restores the scale captured in Config.Awake instead of assuming 1.
		Time.timeScale = Config.INITIAL_TIME_SCALE;
		pauseImage.SetActive (true);
		playImage.SetActive (false);
		pausedMenu.SetActive (false);
		Player.IsGameResumed = true;

        // Analytics
        SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("game", "play", "resume");
    }

	private void StartGame () {
        // Analytics
        SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("game", "new_game", string.Empty);

		SOLRATIAAds.Instance.LoadInterstitial("ingame");
		SOLRATIAAds.Instance.HideBanner();

		Config.IS_PLAYER_DEAD = false;
		Time.timeScale = Config.INITIAL_TIME_SCALE;
		Destroy (startMenuInstance);
		IsWarmUp = true;
		// Update ends warm-up two seconds of wall-clock time after this stamp, counting any pause.
		this.GameStartedAt = DateTime.Now;
	}

	private void ResetGame () {
		Time.timeScale = Config.INITIAL_TIME_SCALE;
		// Time.timeScale persists across scene loads, so it is restored before reloading.
		SceneManager.LoadScene ("StartScene");
	}

	private void ShowEndMenu () {
        SOLRATIAAds.Instance.ShowBanner();
        endMenuInstance = Instantiate (endMenu);
		Time.timeScale = 0;

		// Analytics
		SOLRATIANativeAPIController.Instance.SendAnalyticsEvent ("ad", "banner", "game");
    }

	void Update () {
        if (SOLRATIAInputManager.whichDirection() == SOLRATIAInputManager.Swipe.BACK_BUTTOM) {
            Debug.Log("LoadScene : AskRate");
            // The scale is restored first because it carries into the loaded scene.
            Time.timeScale = Config.INITIAL_TIME_SCALE;
            SceneManager.LoadScene("SOLRATIAAskRate");
            return;
        }

        var inputPosition = SOLRATIAInputManager.GetInputPosition();


        // A zero-length ray acts as a point query at the input's world position and returns the
        // collider under it.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(inputPosition), Vector2.zero);

        if (hit.collider != null)
        {            
            // Promotion buttons return early so the same hit never reaches the pause checks below.
            if (hit.collider.gameObject.tag == "AppOfTheDay")
            {
                SOLRATIANativeAPIController.Instance.ShowAppOfTheDay();

				// Analytics
				SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("crosspromo", "menu", SOLRATIANativeAPIController.Instance.GetAppOfTheDayTitle());

				return;
            }

            if (hit.collider.gameObject.tag == "MoreApps")
            {
                SOLRATIANativeAPIController.Instance.ShowMoreApps();

				// Analytics
				SOLRATIANativeAPIController.Instance.SendAnalyticsEvent ("crosspromo", "menu", "more_apps");

				return;
            }

            if (hit.collider.gameObject.tag == "RateMe")
            {
                SOLRATIANativeAPIController.Instance.ShowRateMe();

				// Analytics
				SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("menu", "rating", "button");

				return;
            }
        }        

        if (hit.collider != null) {
			if (hit.collider.gameObject.tag == "PauseImage") {
				PauseGame ();
			} else if (hit.collider.gameObject.tag == "PlayImage") {
				ResumeGame ();
			}
		}
		 
		// A tap while time is stopped starts the game from the start menu or reloads the scene
		// from the end menu. While merely paused, neither menu exists, so the tap does nothing
		// here.
		if (Time.timeScale == 0 && SOLRATIAInputManager.whichDirection().Equals(SOLRATIAInputManager.Swipe.TAP)) {
			if (startMenuInstance != null) {
				StartGame ();
			}
			if (endMenuInstance != null) {
				ResetGame ();
			}
		}

		// Warm-up ends once GameStartedAt is older than two seconds, and clearing IsWarmUp makes
		// CreatePipes run once.
		if (IsWarmUp &&  !this.GameStartedAt.Equals(DateTime.MaxValue) ) {
			if (this.GameStartedAt.CompareTo (DateTime.Now.AddSeconds (-2)) < 0) {
				IsWarmUp = false;
				this.CreatePipes ();
			}
		}
	}

	void FixedUpdate(){

		// Inside FixedUpdate, Time.deltaTime is the fixed step, so rows move GAME_SPEED units per
		// second leftward and backgrounds move a tenth as fast.
		float moveSpeed = -Vector2.right.x * Config.GAME_SPEED * Time.deltaTime;
		// Rightmost x values are rebuilt from scratch each step, floored at 0, for use by
		// OnTriggerEnter2D and SetInitialPipeConfig.
		this.lastGroundXInitialPosition = 0;
		foreach (GameObject ground in grounds) {
			ground.transform.position = new Vector3(ground.transform.position.x + moveSpeed,
				ground.transform.position.y, ground.transform.position.z);
			if (this.lastGroundXInitialPosition < ground.transform.position.x) {
				this.lastGroundXInitialPosition = ground.transform.position.x;
			}
		}

		this.lastBackgroundXInitialPosition = 0;
		foreach (GameObject background in backgrounds) {
			background.transform.position = new Vector3(background.transform.position.x + moveSpeed * 0.1f,
				background.transform.position.y, background.transform.position.z);
			if (this.lastBackgroundXInitialPosition < background.transform.position.x) {
				this.lastBackgroundXInitialPosition = background.transform.position.x;
			}
		}

		this.lastPipeXInitialPosition = 0;
		foreach (GameObject pipe in pipes) {
			pipe.transform.position = new Vector3(pipe.transform.position.x + moveSpeed,
				pipe.transform.position.y, pipe.transform.position.z);
			if (this.lastPipeXInitialPosition < pipe.transform.position.x) {
				this.lastPipeXInitialPosition = pipe.transform.position.x;
			}
		}

		if (this.catapult.activeInHierarchy) {
			catapult.transform.position = new Vector3(catapult.transform.position.x + moveSpeed,
				catapult.transform.position.y, catapult.transform.position.z);
		}
			
		if (Player.GetInstance() != null) {
			// Spawns the catapult at the right edge with a pipe y only when it is not already
			// active, so it never respawns while one is active.
			if (!this.catapult.activeInHierarchy && Player.GetInstance ().IsPlayerInDanger ()) {
				catapult.SetActive (true);
				catapult.transform.position = new Vector3 (
					Config.OUT_SCREEN_RIGHT,
					Config.NextRandomPipeY (), catapult.transform.position.z);
			}

			Vector3 start = new Vector3 (this.lavaJoint.transform.position.x,
				this.lavaJoint.transform.position.y,
				this.lavaJoint.transform.position.z);
			Vector3 end = new Vector3 (this.lavaJoint.transform.position.x,
				Player.GetInstance ().transform.position.y,
				this.lavaJoint.transform.position.z);
			// Vector3.Lerp clamps t to 0..1, so with GAME_SPEED at 1 or more the joint jumps
			// straight to the player's y every step.
			Vector3 pos = Vector3.Lerp (start, end, Config.GAME_SPEED);
			this.lavaJoint.transform.position = pos;

			// This push is added every fixed step while a player exists.
			Vector3 force = new Vector3 (500, -100, 0);
			this.lava.GetComponent<Rigidbody2D> ().AddForce(force);
		}
	}
}
