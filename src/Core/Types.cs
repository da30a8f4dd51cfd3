using System;

namespace Core {

	public enum GameMode { NORMAL, DARK, ENDLESS }

	/// <summary>
	/// NORMAL is the maze of a level; ENDLESS makes a new section at each exit.
	/// </summary>
	public enum MazeType { NORMAL, ENDLESS }

	public enum UpgradeType { DISCO, OPEN_ALL }

	/// <summary>
	/// UP is y + 1, RIGHT is x + 1.
	/// </summary>
	public enum Direction { UP, DOWN, LEFT, RIGHT }

	/// <summary>
	/// OPEN and what a tile holds; a floor that holds nothing is NONE.
	/// </summary>
	[Flags]
	public enum TileFlag { NONE = 0, OPEN = 1, WALL = 2, COIN = 4, CHEST = 8, EXIT = 16 }

	public static class Debugging {
		/// <summary>
		/// Writes the message to the console's error stream, beside what the screen shows.
		/// </summary>
		public static void Log (string message) {
			Console.Error.WriteLine (message);
		}
	}
}
