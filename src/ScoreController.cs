/*
 * Counts the current game's points; Awake publishes the instance that GetInstance hands to other
 * scripts.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {

	// Pipes passed in this game
	private int score = 0;

	private static ScoreController _this;

	void Awake () {
		_this = this;
	}

	public static ScoreController GetInstance () {
		return _this;
	}

	public void AddScore () {
		score++;
	}

	public int GetScore () {
		return score;
	}
}
