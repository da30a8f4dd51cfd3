/*
 * Shows the result of the last level. Start copies the current score's fields once from the Game
 * singleton, and OnGUI draws them as one label plus a button that leaves for scene 1.
 */
using Core;
using System;
using UnityEngine;

public class ScoreScreen : MonoBehaviour {

	private ILevel level;
	private IScore score;
	private Game game;
	private int stars, totalScore, levelId, foundCoins;
	private bool foundChest;
	private bool failed;
	private double timeNeeded;
	private bool foundBestPath, foundAdequatePath;

	// Use this for initialization
	void Start () {
		game = Game.GetInstance ();
		score = game.GetCurrentScore ();
		totalScore = score.GetTotalScore ();
		levelId = score.GetLevelId ();
		foundChest = score.FoundChest;
		failed = score.Failed;
		timeNeeded = score.TimeNeeded;
		foundCoins = score.FoundCoins;
		foundBestPath = score.FoundBestPath;
		foundAdequatePath = score.FoundAdequatePath;

		// stars starts at 0 and gains one per flag, giving 0 to 3; chest and adequate path without
		// best path gives 2.
		if (foundChest)
			stars++;
		if (foundAdequatePath)
			stars++;
		if (foundBestPath)
			stars++;
	}


	// Update is called once per frame
	void Update () {
	}

	// Make the script also show a button.
	void OnGUI () {
		// Define the area all buttons cover.

		GUI.BeginGroup (new Rect (0, 0, Screen.width, Screen.height));

		string text = String.Format ("Score: {0}\nFound Chest: {1}\nFailed: {2}\nTime Needed: {3}\nFound Coins: {4}\nFound Best Path: {5}\nFound Adequat Path {6}\nStars: {7}",
		                         totalScore, foundChest, failed, timeNeeded, foundCoins, foundBestPath, foundAdequatePath, stars);

		// The label is 100 px wide and centred horizontally, with its top 12.5 px above the screen
		// centre.
		GUI.Label (new Rect (Screen.width / 2 - 50, Screen.height / 2 - (25 / 2f), 100, 200), text);

		if (GUI.Button (new Rect (Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 25), "Menu")) {
			Application.LoadLevel (1);
		}

		GUI.EndGroup ();
	}

	/// <summary>
	/// Asks Game for the level whose id is one above the scored one.
	/// </summary>
	private void LoadNextLevel() {
		game.LoadLevel (levelId + 1);
	}
}
