/*
 * Turns a one-finger drag into moves in the game while it is running and not finished. The touch's
 * start is snapped to the nearest whole world unit. Each time the finger reaches a different unit,
 * the neighbour in that direction is flagged OPEN and the start moves to the finger. Start forces
 * landscape and sets a fixed camera zoom on desktop.
 */
using UnityEngine;
using System;
using Core;

public class TouchInput : MonoBehaviour {

	// Use this for initialization
	private Game game;
	private Vector2 start, movement;
	float orthoZoomSpeed = 0.3f;
	float orthoSwipeSpeed = 0.05f;

	void Start () {

		game = Game.GetInstance ();
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		if (SystemInfo.deviceType == DeviceType.Desktop) {
			camera.orthographicSize = 5.25f;
		}

	}

	// Update is called once per frame
	void Update () {
		if (game.Running && !game.Finished && Input.touchCount > 0 && Input.touchCount == 1) {

			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				start = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				// Adding 0.5 and taking the floor rounds to the nearest whole tile, for negative
				// coordinates too.
				start.x = (float)Math.Floor(start.x + 0.5f);
				start.y = (float)Math.Floor(start.y + 0.5f);

			} else if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				Vector2 moveTo = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				moveTo.x = (float)Math.Floor(moveTo.x + 0.5f);
				moveTo.y = (float)Math.Floor(moveTo.y + 0.5f);
				// Start x 2 and a finger at 3.4 (snapped to 3) give a difference of 1, so RIGHT is
				// flagged and start becomes 3.
				if (Math.Abs(start.x - moveTo.x) >= 1){
					Core.Direction dir = moveTo.x - start.x < 0 ? Core.Direction.LEFT : Core.Direction.RIGHT;
					game.FlagNeighbour (dir, TileFlag.OPEN);
					// start is reset from the same touch position as moveTo, so the vertical check
					// below then sees no difference; a step that changes x and y in one frame
					// flags only the horizontal neighbour.
					start = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					start.x = (float)Math.Floor(start.x + 0.5f);
					start.y = (float)Math.Floor(start.y + 0.5f);
				}
				if (Math.Abs(start.y - moveTo.y) >= 1) {
					Core.Direction dir = moveTo.y - start.y < 0 ? Core.Direction.DOWN : Core.Direction.UP;
					game.FlagNeighbour (dir, TileFlag.OPEN);
					start = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					start.x = (float)Math.Floor(start.x + 0.5f);
					start.y = (float)Math.Floor(start.y + 0.5f);
				}
			}
		}
	}
}
