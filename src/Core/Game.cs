using System;
using System.Collections.Generic;
using System.Linq;

namespace Core {

	/// <summary>
	/// The one game of the program, kept in memory across scene loads: the levels, the run that
	/// is going, the scores, the purse and the upgrades.
	/// </summary>
	public class Game {
		private const int levelCount = 18;
		private const int upgradePrice = 10;

		private static Game instance;

		private readonly List<Level> levels = new List<Level> ();
		private readonly List<Score> scores = new List<Score> ();
		private readonly List<IUpgrade> upgrades = new List<IUpgrade> ();
		private UpgradeType? selectedUpgrade;
		private GameMode gameMode;
		private int coins;

		// The run that is going or has ended last.
		internal Maze maze;
		internal int headX, headY;
		private MazeType mazeType;
		private int levelId, seed, mazesFinished, moves, foundCoins;
		private bool foundChest;
		private DateTime startTime;
		private Score currentScore;

		public bool Running { get; private set; }
		public bool Finished { get; private set; }

		private Game () {
			for (int id = 1; id <= levelCount; id++)
				levels.Add (new Level (id));
			levels[0].unlocked = true;
		}

		public static Game GetInstance () {
			if (instance == null)
				instance = new Game ();
			return instance;
		}

		public IEnumerable<ILevel> GetAllLevels () {
			return levels.Cast<ILevel> ();
		}

		public IEnumerable<IUpgrade> GetUpgrades () {
			return upgrades;
		}

		/// <summary>
		/// The best score of each played level, in level order.
		/// </summary>
		public IEnumerable<IScore> GetScores () {
			return scores.GroupBy (score => score.levelId).OrderBy (level => level.Key)
				.Select (level => (IScore)level.OrderByDescending (score => score.GetTotalScore ()).First ());
		}

		public IScore GetCurrentScore () {
			return currentScore;
		}

		public bool FoundChestInLevel (int levelId) {
			return scores.Any (score => score.levelId == levelId && score.FoundChest);
		}

		public int FoundCoinsInLevel (int levelId) {
			return scores.Where (score => score.levelId == levelId).Select (score => score.FoundCoins).DefaultIfEmpty ().Max ();
		}

		public int GetCoins () {
			return coins;
		}

		public void UnlockUpgrade (UpgradeType type) {
			if (coins >= upgradePrice && !upgrades.Any (upgrade => upgrade.Id == type)) {
				coins -= upgradePrice;
				upgrades.Add (new Upgrade { Id = type });
			}
		}

		/// <summary>
		/// Chooses the index-th UpgradeType for the next run, when it is owned.
		/// </summary>
		public void SelectUpgrade (int index) {
			if (upgrades.Any (upgrade => (int)upgrade.Id == index))
				selectedUpgrade = (UpgradeType)index;
		}

		public void SetGameMode (GameMode mode) {
			gameMode = mode;
		}

		public GameMode GetGameMode () {
			return gameMode;
		}

		/// <summary>
		/// The run's current maze; an endless run has a new one for each section.
		/// </summary>
		public Maze GetCurrentMaze () {
			return maze;
		}

		/// <summary>
		/// Starts a run on the maze of the seed; it belongs to level 0.
		/// </summary>
		public void Generate (int seed, MazeType type) {
			StartRun (0, seed, type);
		}

		public void LoadLevel (int id) {
			StartRun (id, id, MazeType.NORMAL);
		}

		private void StartRun (int id, int seed, MazeType type) {
			levelId = id;
			this.seed = seed;
			mazeType = type;
			mazesFinished = foundCoins = 0;
			foundChest = false;
			Enter (new Maze (seed));
			// The chosen upgrade acts on this run only.
			if (selectedUpgrade == UpgradeType.OPEN_ALL) {
				for (int x = 0; x < Maze.Width; x++)
					for (int y = 0; y < Maze.Height; y++)
						if ((maze.tiles[x, y] & TileFlag.WALL) == 0)
							maze.tiles[x, y] |= TileFlag.OPEN;
			}
			if (selectedUpgrade == UpgradeType.DISCO) {
				foreach (int[] tile in maze.ShortestWay)
					maze.tiles[tile[0], tile[1]] |= TileFlag.OPEN;
			}
			selectedUpgrade = null;
			startTime = DateTime.Now;
			Running = true;
			Finished = false;
		}

		private void Enter (Maze next) {
			maze = next;
			headX = 0;
			headY = maze.StartY;
			moves = 0;
			maze.tiles[headX, headY] |= TileFlag.OPEN;
		}

		/// <summary>
		/// Adds the flag to the tile beside the head. OPEN moves the head onto a floor and takes
		/// what lies there; OPEN into a wall or off the maze fails the run.
		/// </summary>
		public void FlagNeighbour (Direction direction, TileFlag flag) {
			if (!Running || Finished)
				return;
			int x = headX + Maze.steps[(int)direction][0];
			int y = headY + Maze.steps[(int)direction][1];
			if (!Maze.Inside (x, y)) {
				if (flag == TileFlag.OPEN)
					End (true);
				return;
			}
			maze.tiles[x, y] |= flag;
			TileFlag tile = maze.tiles[x, y];
			if (flag != TileFlag.OPEN)
				return;
			if ((tile & TileFlag.WALL) != 0) {
				End (true);
				return;
			}
			headX = x;
			headY = y;
			moves++;
			if ((tile & TileFlag.COIN) != 0) {
				foundCoins++;
				maze.tiles[x, y] &= ~TileFlag.COIN;
			}
			if ((tile & TileFlag.CHEST) != 0)
				foundChest = true;
			if ((tile & TileFlag.EXIT) != 0) {
				mazesFinished++;
				// An endless run goes on in the next section, made from the seed plus the sections
				// made so far.
				if (mazeType == MazeType.ENDLESS)
					Enter (new Maze (seed + mazesFinished));
				else
					End (false);
			}
		}

		private void End (bool failed) {
			int fewest = maze.ShortestWay.Count - 1;
			currentScore = new Score {
				levelId = levelId,
				mazesFinished = mazesFinished,
				FoundChest = foundChest,
				Failed = failed,
				TimeNeeded = (DateTime.Now - startTime).TotalSeconds,
				FoundCoins = foundCoins,
				FoundBestPath = !failed && moves == fewest,
				FoundAdequatePath = !failed && moves <= 1.5 * fewest
			};
			scores.Add (currentScore);
			coins += foundCoins;
			// Finishing a level without failing unlocks the next.
			if (!failed && levelId < levelCount)
				levels[levelId].unlocked = true;
			Running = false;
			Finished = true;
		}
	}
}
