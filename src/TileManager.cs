using Core;
using UnityEngine;

/// <summary>
/// Lays the live section's tiles and borders, keeps them in step with the run, hands a finished
/// endless section to OldTileManager, and loads the score screen when the run ends.
/// </summary>
public class TileManager : MonoBehaviour {

	private Game game;
	private Maze maze;
	private OldTileManager oldTileManager;
	private GameObject tileParent, borderParent;
	private GameObject[,] tiles;

	// Use this for initialization
	void Start () {
		game = Game.GetInstance ();
		oldTileManager = GetComponent<OldTileManager> ();
		tileParent = GameObject.Find ("Tiles");
		borderParent = GameObject.Find ("Border");
		LayTiles (0);
	}

	// Update is called once per frame
	void Update () {
		ShowTiles ();
		if (game.GetCurrentMaze () != maze) {
			// The run has moved on to a new endless section: it is laid one maze width to the
			// right and slides into view as the old one slides out.
			oldTileManager.AddAllCurrentTiles ();
			LayTiles (Maze.Width);
			oldTileManager.MoveAllTiles (Maze.Width);
		}
		if (game.Finished) {
			// Scene 3 is the score screen by build index.
			Application.LoadLevel (3);
		}
	}

	/// <summary>
	/// One object a tile of the run's current maze at world (x + offsetX, y): walls under
	/// "Border", floors under "Tiles".
	/// </summary>
	private void LayTiles (float offsetX) {
		maze = game.GetCurrentMaze ();
		tiles = new GameObject[Maze.Width, Maze.Height];
		for (int x = 0; x < Maze.Width; x++) {
			for (int y = 0; y < Maze.Height; y++) {
				GameObject tile = new GameObject ();
				tile.transform.position = new Vector3 (x + offsetX, y, 0);
				tile.transform.parent = (maze.GetTile (x, y) & TileFlag.WALL) != 0 ? borderParent.transform : tileParent.transform;
				tiles[x, y] = tile;
			}
		}
		ShowTiles ();
	}

	/// <summary>
	/// Names each tile by its flags; in dark mode a tile shows only once it is OPEN.
	/// </summary>
	private void ShowTiles () {
		for (int x = 0; x < Maze.Width; x++) {
			for (int y = 0; y < Maze.Height; y++) {
				TileFlag flag = maze.GetTile (x, y);
				tiles[x, y].name = flag.ToString ();
				tiles[x, y].SetActive (game.GetGameMode () != GameMode.DARK || (flag & TileFlag.OPEN) != 0);
			}
		}
	}
}
