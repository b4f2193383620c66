using UnityEngine;

public class CollisionController : MonoBehaviour {

	private static CollisionController _this;

	void Awake () {
		_this = this;
	}

	public static CollisionController GetInstance () {
		return _this;
	}

	/// <summary>
	/// Touching the lava ends the game once; Player handles pipes and the catapult itself.
	/// </summary>
	public void CollisionOccurs (GameObject player, GameObject other) {
		if (other.tag == "Lava" && !Config.IS_PLAYER_DEAD) {
			GameController.GetInstance ().KillPlayer ();
		}
	}
}
