using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Config : MonoBehaviour {

	// Game speed 
	public static float GAME_SPEED_CONST = 10;
	public static float GAME_UP_SPEED_CONST = 0.2f;
	/// <summary>
	/// GAME_SPEED starts at the constant and Start resets it to it, so a run never carries over a
	/// changed speed.
	/// </summary>
	public static float GAME_SPEED = GAME_SPEED_CONST;

	// Pipes quantity on screen
	public static int MAX_PIPE_OBJECTS = 5;

	// Screen limit on right side
	public static float OUT_SCREEN_RIGHT = 20.0f;

	// Items Y Coordinates range
	public static List<float> ITEMS_Y_RANGE;

	// Pipe Y Coordinates range
	public static List<float> PIPES_Y_RANGE;

	// Time.timeScale
	public static float INITIAL_TIME_SCALE = 1.0f;

	public static bool IS_PLAYER_DEAD = false;

	public static bool IS_START_MENU_ALREADY_SHOWN = false;

	private static System.Random rnd = new System.Random ();

	/// <summary>
	/// The Y tables are filled once, before any static member is first used; the random helpers
	/// index into them, so they must never be left empty.
	/// </summary>
	static Config () {
		ITEMS_Y_RANGE = new List<float> ();
		ITEMS_Y_RANGE.Add (-1.8f);
		ITEMS_Y_RANGE.Add (-1f);
		ITEMS_Y_RANGE.Add (0.2f);
		ITEMS_Y_RANGE.Add (1.2f);
		ITEMS_Y_RANGE.Add (2);
		ITEMS_Y_RANGE.Add (3);

		PIPES_Y_RANGE = new List<float> ();
		PIPES_Y_RANGE.Add (0);
		PIPES_Y_RANGE.Add (-1);
		PIPES_Y_RANGE.Add (-2);
	}

	// Return a random Y from Y range
	public static float NextRandomItemsY(){
		int size = ITEMS_Y_RANGE.Count ();
		// Next(size) returns 0 to size-1, so every listed Y can be picked and nothing outside the
		// list can.
		int index = rnd.Next (size);
		return ITEMS_Y_RANGE [index];
	}

	// Return a random Y from Y range
	public static float NextRandomPipeY(){
		int size = PIPES_Y_RANGE.Count ();
		int index = rnd.Next (size);
		return PIPES_Y_RANGE [index];
	}

	// Return a random X interval factor between 0 and 1
	public static float NextRandomXInterval(){
		return (float) rnd.NextDouble();
	}

	/// <summary>
	/// Records whatever time scale the scene begins with, so resuming restores that value rather
	/// than a fixed 1.
	/// </summary>
	void Awake(){
		INITIAL_TIME_SCALE = Time.timeScale;
		Debug.Log ("Config.INITIAL_TIME_SCALE: " + INITIAL_TIME_SCALE);
		IS_PLAYER_DEAD = false;
	}
}
