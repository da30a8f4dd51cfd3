/*
 * Tests the game scene in two ways: through a Player that takes text commands such as taps, drags
 * and waits and prints the screen, and by calling Game directly. The Player's printed screen
 * starts with the scene's name. Each test gets a new Game from Play.NewGame through the field
 * below, because xUnit builds a new class instance for each test. Play's helpers move the head
 * with FlagNeighbour, one tile per call. Results are read from Game's score, head position and
 * maze, and from the printed screen.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's jobs through the Player's scenes, and the rules of Core they rest on.
/// </summary>
public class GameTests {
	/// <summary>
	/// Built for every test; NewGame clears Game's static instance first, so coins, unlocks and
	/// runs held by an earlier instance do not carry over.
	/// </summary>
	private readonly Game game = Play.NewGame ();

	/// <summary>
	/// Taps the normal mode button and then level1 with nothing in between, which starts level
	/// one's game scene; callers then read its maze through game.
	/// </summary>
	private Player StartLevelOne () {
		Player player = new Player ();
		player.Command ("tap normalModeButton");
		player.Command ("tap level1");
		return player;
	}

	[Fact]
	public void DragsPlayALevelToItsScoreScreenAndUnlockTheNext () {
		Player player = StartLevelOne ();
		// ShortestWay lists [x, y] pairs from the start to the exit, so dragging between each
		// neighbouring pair walks it with the fewest moves.
		Maze maze = game.GetCurrentMaze ();
		List<int[]> way = maze.ShortestWay;
		// Counts the coins on that way. With 2 coins and a chest, the expected score is 100 + 10 ×
		// 2 + 50 = 170 with 3 stars; with no chest it would be 120 with 2 stars.
		int coins = way.Count (tile => (maze.GetTile (tile[0], tile[1]) & TileFlag.COIN) != 0);
		bool chest = way.Any (tile => (maze.GetTile (tile[0], tile[1]) & TileFlag.CHEST) != 0);
		for (int i = 1; i < way.Count; i++)
			player.Command (Play.Drag (way[i - 1], way[i]));
		string screen = player.Screen ();
		Assert.StartsWith ("scene 3", screen);
		Assert.Contains ("Score: " + (100 + 10 * coins + (chest ? 50 : 0)) + "\nFound Chest: " + chest + "\nFailed: False", screen);
		Assert.Contains ("Found Coins: " + coins + "\nFound Best Path: True\nFound Adequat Path True\nStars: " + (chest ? 3 : 2), screen);
		// A click at 400, 200 leaves the score screen; back in normal mode, level2 must now be
		// pressable because the run reached the exit.
		player.Command ("click 400 200");
		player.Command ("tap normalModeButton");
		Assert.Contains ("level2 \"2\" pressable", player.Screen ());
	}

	[Fact]
	public void AOneTileDragAtTheLeftEdgeMovesTheHead () {
		Player player = StartLevelOne ();
		// Maps StartY to a screen row around row 4 at pixel 240, about 45.7 pixels a tile: StartY
		// 6 gives 240 + 91 = 331. The cast truncates, whereas Drag rounds.
		int y = 240 + (int)((game.maze.StartY - 4) * Play.tilePixels);
		// Drag maps column 0 to pixel 80 and column 1 to pixel 126. This 46-pixel drag starts at
		// 52, which is 28 pixels left of column 0's centre, and must still count as one move
		// right.
		player.Command ("drag 52 " + y + " 98 " + y);
		Assert.Equal (1, game.headX);
	}

	[Fact]
	public void AnUpgradeButtonOpensTheTilesOfTheNextRunOnly () {
		// With no upgrade owned, selecting upgrade 1 leaves the tile right of the start unopened.
		game.SelectUpgrade (1);
		game.LoadLevel (1);
		Assert.Equal (TileFlag.NONE, game.GetCurrentMaze ().GetTile (1, game.maze.StartY));
		// Seven cleared runs of level one come before the unlocks; in the shop test, the same
		// seven runs bring the coins to 21.
		for (int run = 0; run < 7; run++) {
			game.LoadLevel (1);
			Play.Clear (game);
		}
		game.UnlockUpgrade (UpgradeType.DISCO);
		game.UnlockUpgrade (UpgradeType.OPEN_ALL);
		Player player = new Player ();
		player.Command ("tap normalModeButton");
		// Tapping upgradeOneButton before level1 makes the run open every tile of the shortest
		// way, and the screen then shows a dot.
		player.Command ("tap upgradeOneButton");
		player.Command ("tap level1");
		Maze maze = game.GetCurrentMaze ();
		Assert.All (maze.ShortestWay, tile => Assert.Equal (TileFlag.OPEN, maze.GetTile (tile[0], tile[1]) & TileFlag.OPEN));
		Assert.Contains ('.', player.Screen ());
		// When the upgrade is selected through Game, every tile of the next maze has WALL or OPEN.
		// The load after that, made with no selection, leaves the tile right of the start closed
		// again.
		game.SelectUpgrade (1);
		game.LoadLevel (1);
		Assert.All (game.GetCurrentMaze ().tiles.Cast<TileFlag> (), tile => Assert.NotEqual (TileFlag.NONE, tile & (TileFlag.WALL | TileFlag.OPEN)));
		game.LoadLevel (1);
		Assert.Equal (TileFlag.NONE, game.GetCurrentMaze ().GetTile (1, maze.StartY));
	}

	[Fact]
	public void EndlessModeSlidesEachFinishedSectionOutAndEndsOnAWall () {
		// Endless mode goes straight to scene 2. Its first section has the same shortest-way
		// length as the maze built from seed 597725839.
		Player player = new Player ();
		player.Command ("tap endlessModeButton");
		Assert.StartsWith ("scene 2", player.Screen ());
		Maze first = game.GetCurrentMaze ();
		Assert.Equal (new Maze (597725839).ShortestWay.Count, first.ShortestWay.Count);
		// Reaching the exit column swaps in a new section at once.
		Play.Walk (game, Maze.Width - 1, first.ExitY);
		Assert.NotSame (first, game.GetCurrentMaze ());
		// After one second, the finished section's tiles and borders, Width × Height objects in
		// all, lie at x from -Width to -1. The new section lies to their right, at 0 to Width - 1.
		player.Command ("wait 1");
		Transform[] old = Children ("OldTiles").Concat (Children ("OldBorders")).ToArray ();
		Transform[] current = Children ("Tiles").Concat (Children ("Border")).ToArray ();
		Assert.Equal (Maze.Width * Maze.Height, old.Length);
		Assert.All (old, tile => Assert.InRange (tile.position.x, -Maze.Width, -1));
		Assert.All (current, tile => Assert.InRange (tile.position.x, 0, Maze.Width - 1));
		// A move up from the new section's head fails the run, and the next frame shows scene 3
		// with Failed: True.
		game.FlagNeighbour (Direction.UP, TileFlag.OPEN);
		player.Command ("wait 0");
		Assert.StartsWith ("scene 3", player.Screen ());
		Assert.Contains ("Failed: True", player.Screen ());
	}

	[Fact]
	public void DarkModeShowsOnlyTheOpenTiles () {
		Player player = new Player ();
		// Sets dark mode and loads level one through Game, then switches to scene 2 directly. The
		// screen draws only open tiles, as 'o': one for the start, and two after a move right.
		game.SetGameMode (GameMode.DARK);
		game.LoadLevel (1);
		Application.LoadLevel (2);
		player.Command ("wait 0");
		Assert.Equal ("scene 2\no\n", player.Screen ());
		game.FlagNeighbour (Direction.RIGHT, TileFlag.OPEN);
		player.Command ("wait 0");
		Assert.Equal ("scene 2\noo\n", player.Screen ());
	}

	/// <summary>
	/// Lists a named object's children by index. The sequence is lazy, so it reads the hierarchy
	/// only when enumerated; the endless test enumerates it at once with ToArray.
	/// </summary>
	private static IEnumerable<Transform> Children (string parent) {
		Transform transform = GameObject.Find (parent).transform;
		return Enumerable.Range (0, transform.childCount).Select (i => transform.GetChild (i));
	}

	[Fact]
	public void OneSeedGivesOneMazeWithAWayFromStartToExit () {
		// Two mazes from seed 42 must match tile by tile, and each must have a way from column 0
		// to the exit in the last column, marked with EXIT alone.
		Maze maze = new Maze (42), again = new Maze (42);
		for (int x = 0; x < Maze.Width; x++)
			for (int y = 0; y < Maze.Height; y++)
				Assert.Equal (maze.GetTile (x, y), again.GetTile (x, y));
		Assert.NotNull (maze.Way (0, maze.StartY, Maze.Width - 1, maze.ExitY));
		Assert.Equal (TileFlag.EXIT, maze.GetTile (Maze.Width - 1, maze.ExitY));
		// Counts tiles by their whole flag value, so a tile counts as a chest only when CHEST is
		// its only flag. A value of 32 or more would fall outside this array.
		int[] counts = new int[32];
		foreach (TileFlag tile in maze.tiles)
			counts[(int)tile]++;
		Assert.Equal (1, counts[(int)TileFlag.CHEST]);
		Assert.Equal (3, counts[(int)TileFlag.COIN]);
	}

	[Fact]
	public void AWallOrTheEdgeFailsTheRunAndUnlocksNothing () {
		// LEFT from the start at column 0 leaves the maze, and UP is the case the name calls a
		// wall. Each case reloads level one, must fail and finish the run, earn neither path
		// award, and leave level two locked.
		foreach (Direction direction in new Direction[] { Direction.UP, Direction.LEFT }) {
			game.LoadLevel (1);
			game.FlagNeighbour (direction, TileFlag.OPEN);
			IScore score = game.GetCurrentScore ();
			Assert.True (score.Failed && game.Finished);
			Assert.False (score.FoundBestPath || score.FoundAdequatePath);
			Assert.False (game.GetAllLevels ().ElementAt (1).Unlocked ());
		}
	}

	[Fact]
	public void ACoinCountsOnce () {
		game.LoadLevel (1);
		Maze maze = game.GetCurrentMaze ();
		// Scans tiles column by column: index i maps to x = i / Height and y = i % Height, so if
		// Height were 9, i = 21 would be tile (2, 3). It picks the first tile flagged only COIN.
		int[] coin = Enumerable.Range (0, Maze.Width * Maze.Height).Select (i => new int[] { i / Maze.Height, i % Maze.Height })
			.First (tile => maze.GetTile (tile[0], tile[1]) == TileFlag.COIN);
		// Walks to the coin, back to the start and to the coin again, then makes three more moves.
		// Both the run's coin count and the game's must stay at one.
		Play.Walk (game, coin[0], coin[1]);
		Play.Walk (game, 0, maze.StartY);
		Play.Walk (game, coin[0], coin[1]);
		game.FlagNeighbour (Direction.LEFT, TileFlag.OPEN);
		game.FlagNeighbour (Direction.UP, TileFlag.OPEN);
		game.FlagNeighbour (Direction.DOWN, TileFlag.OPEN);
		Assert.Equal (1, game.GetCurrentScore ().FoundCoins);
		Assert.Equal (1, game.GetCoins ());
	}

	[Fact]
	public void DetoursLoseTheBestAndThenTheAdequatePath () {
		game.LoadLevel (1);
		// Each detour is two moves, and the fewest times 1.5 is the most that is adequate.
		foreach (int detour in new int[] { 1, (game.maze.ShortestWay.Count - 1) / 4 + 1 }) {
			game.LoadLevel (1);
			// With a 21-tile way, the fewest moves are 20 and at most 30 are adequate. One detour
			// gives 22 moves, still adequate, while 20 / 4 + 1 = 6 detours give 32. Each pair
			// needs the start's right neighbour to be passable, as the left-edge drag test shows.
			// Level two unlocks in both cases.
			for (int i = 0; i < detour; i++) {
				game.FlagNeighbour (Direction.RIGHT, TileFlag.OPEN);
				game.FlagNeighbour (Direction.LEFT, TileFlag.OPEN);
			}
			Play.Walk (game, Maze.Width - 1, game.maze.ExitY);
			IScore score = game.GetCurrentScore ();
			Assert.False (score.FoundBestPath);
			Assert.Equal (detour == 1, score.FoundAdequatePath);
			Assert.True (game.GetAllLevels ().ElementAt (1).Unlocked ());
		}
	}

	[Fact]
	public void MovesAreIgnoredWhenNoRunIsGoing () {
		// Before any LoadLevel, a move makes no score. After UP fails the run, a move right
		// neither replaces the failed score nor moves the head off column 0.
		game.FlagNeighbour (Direction.RIGHT, TileFlag.OPEN);
		Assert.Null (game.GetCurrentScore ());
		game.LoadLevel (1);
		game.FlagNeighbour (Direction.UP, TileFlag.OPEN);
		IScore failed = game.GetCurrentScore ();
		game.FlagNeighbour (Direction.RIGHT, TileFlag.OPEN);
		Assert.Same (failed, game.GetCurrentScore ());
		Assert.Equal (0, game.headX);
	}
}
