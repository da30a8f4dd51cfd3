/*
 * Holds the previous maze's tiles and borders so they can scroll away with the current ones.
 * AddAllCurrentTiles empties its own two holders, moves every child of the scene objects "Tiles"
 * and "Border" into them, and caches those scene objects. MoveAllTiles then lets Update slide
 * everything left by a fixed step per frame until the distance is used up. Start must run first,
 * since it creates the holders.
 */
using UnityEngine;

public class OldTileManager : MonoBehaviour {

	private const float movementSpeed = 0.5f;
	private GameObject borderParent, tileParent, wayStart, currentTileParent, currentBorderParent;
	private float distanceToMove;
	private bool moving;

	// Use this for initialization
	void Start(){
		//create the new tile parent
		tileParent = new GameObject {name="OldTiles"};

		//create the new border parent
		borderParent = new GameObject {name="OldBorders"};
	}

	// Update is called once per frame
	void Update () {
		if (moving) {
			tileParent.transform.Translate(new Vector3(-movementSpeed, 0, 0));
			borderParent.transform.Translate(new Vector3(-movementSpeed, 0, 0));
			wayStart.transform.Translate(new Vector3(movementSpeed, 0, 0));
			currentTileParent.transform.Translate(new Vector3(-movementSpeed, 0, 0));
			currentBorderParent.transform.Translate(new Vector3(-movementSpeed, 0, 0));
			// Movement is checked only after a step, so it can overshoot: a distance of 1.2 takes
			// three 0.5 steps, 1.5 in all.
			distanceToMove -= movementSpeed;

			if (distanceToMove <= 0){
				moving = false;
			}
		}
	}

	public void AddAllCurrentTiles()
	{
		//delete all previous tiles
		while (tileParent.transform.childCount > 0) {
			GameObject child = tileParent.transform.GetChild(0).gameObject;
			// Destroy is deferred to the end of the frame, so detaching first is what makes
			// childCount drop and lets the loop end.
			child.transform.parent = null;
			Destroy(child);
		}

		while (borderParent.transform.childCount > 0) {
			GameObject child = borderParent.transform.GetChild(0).gameObject;
			child.transform.parent = null;
			Destroy(child);
		}

		//get the current tile parent
		GameObject currentObj = GameObject.Find("Tiles");
		// Reparenting removes the child from currentObj, so index 0 is always the next one.
		while (currentObj.transform.childCount > 0) {
			currentObj.transform.GetChild(0).parent = tileParent.transform;
		}

		currentObj = GameObject.Find("Border");
		while (currentObj.transform.childCount > 0) {
			currentObj.transform.GetChild(0).parent = borderParent.transform;
		}

		if (wayStart == null) {
			wayStart = GameObject.Find ("wayStart");
		}

		currentTileParent = GameObject.Find("Tiles");
		currentBorderParent = GameObject.Find("Border");
	}

	public void MoveAllTiles(float distanceX){
		distanceToMove = distanceX;
		moving = true;
	}
}
