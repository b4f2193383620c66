/*
 * Runs a physics player that jumps on tap, with one extra jump allowed in the air, and is pushed
 * horizontally relative to its starting x. Update only records a tap, and FixedUpdate consumes it,
 * refreshes the ground check and applies that push. Trigger and collision contacts are passed to
 * CollisionController, and pipe and catapult triggers also change the score, the game speed or the
 * player's motion.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour {

	private Animator anim;
	public LayerMask ground;
	public bool isGrounded = false;
	public bool doubleJumped = false;
	public Vector2 jumpForce = new Vector2 (10f, 3000f);
	public AudioClip jumpClip, airSound;
	private int groundedHash = Animator.StringToHash ("IsGrounded");
	private bool ShouldJump = false;

	private static Player _this;
	public static bool IsGameResumed = false;

	private float initialPlayerX = 1.0f;

    private DateTime lastSoundPlay = DateTime.Now;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
		_this = this;
		initialPlayerX = this.transform.position.x;
		anim = GetComponent<Animator>();
		// Here isGrounded and doubleJumped are both false, so this first jump counts as the air
		// jump, and no other jump is possible until the ground check succeeds.
		Jump ();
		this.ShouldJump = false;
		IsGameResumed = false;
	}

	public static Player GetInstance()
	{
		return _this;
	}

	// Update is called once per frame
	void Update () {
		if (SOLRATIAInputManager.whichDirection().Equals (SOLRATIAInputManager.Swipe.TAP)) {
			ShouldJump = true;
		}

	}

	void FixedUpdate(){

	    // A resume drops any tap that was queued while paused and skips this whole step.
	    if(IsGameResumed){
			IsGameResumed = false;
			this.ShouldJump = false;
			return;
		}

		if (this.ShouldJump) {
			Jump ();
		}
		// Any ground-layer collider within radius 1 of the object's position counts as ground, and
		// touching it gives back the air jump.
		isGrounded = (Physics2D.OverlapCircle (GetComponent<Collider2D>().transform.position, 1f, ground));
		if (isGrounded) {
			doubleJumped = false;
		}
		anim.SetBool (groundedHash, isGrounded);



		// The force's x is minus or plus three times initialPlayerX, depending on the side, and
		// its y is the current height. z is dropped when it becomes a Vector2.
		if (this.transform.position.x < initialPlayerX) {
			GetComponent<Rigidbody2D>().AddForce(new Vector3(-initialPlayerX * 3, this.transform.position.y, this.transform.position.z));
		}else if (this.transform.position.x > initialPlayerX) {
			GetComponent<Rigidbody2D>().AddForce(new Vector3(initialPlayerX * 3, this.transform.position.y, this.transform.position.z));
		}
	}

	public bool IsPlayerInDanger(){
		return this.transform.position.x < initialPlayerX;
	}

	void Jump(){
		this.ShouldJump = false;
		if (isGrounded || !doubleJumped) {
			doubleJumped = (!isGrounded);
			isGrounded = false;
			// Velocity is zeroed first so that each jump reaches the same height however the
			// player was moving before it.
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().AddForce(jumpForce);
			AudioSource.PlayClipAtPoint (jumpClip, Camera.main.transform.position);
		}
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Player.OnCollisionEnter2D: The gameobject" + collision.gameObject.tag);
        CollisionController.GetInstance().CollisionOccurs(this.gameObject, collision.gameObject);
    }

	void OnTriggerEnter2D(Collider2D hit){
        Debug.Log("Player.OnCollisionEnter2D: The gameobject" + hit.gameObject.tag);
        CollisionController.GetInstance().CollisionOccurs(this.gameObject, hit.gameObject);

        if (hit.gameObject.tag.Equals("Pipe")){
            ScoreController.GetInstance().AddScore();
            Config.GAME_SPEED += Config.GAME_UP_SPEED_CONST;
        }
        if (hit.gameObject.tag.Equals("Catapult"))
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector3(Config.OUT_SCREEN_RIGHT * 35, this.transform.position.y + 1000, this.transform.position.z));
            // The air sound plays at most once per second, but the force is applied on every
            // catapult hit.
            if (this.lastSoundPlay.AddSeconds(1).CompareTo(DateTime.Now) < 0)
            {
                this.lastSoundPlay = DateTime.Now;
                AudioSource.PlayClipAtPoint(airSound, Camera.main.transform.position);
            }
            
        }
	}
}
