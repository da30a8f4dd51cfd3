using System;
using System.Collections.Generic;
using System.Reflection;
using Core;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Helpers for the tests: a new game, and moves of the head through Game.FlagNeighbour.
/// </summary>
static class Play {
	/// <summary>
	/// Pixels of one tile on the game scene's screen (480 pixels span 2 x 5.25 units).
	/// </summary>
	public const float tilePixels = 480 / 10.5f;

	public static Game NewGame () {
		typeof (Game).GetField ("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		return Game.GetInstance ();
	}

	public static Direction Towards (int[] from, int[] to) {
		return to[0] > from[0] ? Direction.RIGHT : to[0] < from[0] ? Direction.LEFT : to[1] > from[1] ? Direction.UP : Direction.DOWN;
	}

	/// <summary>
	/// Opens the tiles of the shortest way from the head to (x, y), one move a tile.
	/// </summary>
	public static void Walk (Game game, int x, int y) {
		List<int[]> way = game.maze.Way (game.headX, game.headY, x, y);
		for (int i = 1; i < way.Count; i++)
			game.FlagNeighbour (Towards (way[i - 1], way[i]), TileFlag.OPEN);
	}

	/// <summary>
	/// Takes the chest and every coin of the current maze, then walks to its exit.
	/// </summary>
	public static void Clear (Game game) {
		for (int x = 0; x < Maze.Width; x++)
			for (int y = 0; y < Maze.Height; y++) {
				TileFlag tile = game.maze.GetTile (x, y);
				if ((tile & (TileFlag.CHEST | TileFlag.COIN)) != 0 && (tile & TileFlag.OPEN) == 0)
					Walk (game, x, y);
			}
		Walk (game, Maze.Width - 1, game.maze.ExitY);
	}

	/// <summary>
	/// The drag command for one move between two neighbouring tiles of a level's maze.
	/// </summary>
	public static string Drag (int[] from, int[] to) {
		return String.Format ("drag {0} {1} {2} {3}", Pixels (from[0] - 7) + 400, Pixels (from[1] - 4) + 240, Pixels (to[0] - 7) + 400, Pixels (to[1] - 4) + 240);
	}

	private static int Pixels (int tiles) {
		return (int)Math.Round (tiles * tilePixels);
	}
}
