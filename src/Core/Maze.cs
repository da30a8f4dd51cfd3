using System;
using System.Collections.Generic;

namespace Core {

	/// <summary>
	/// A perfect maze of 15 x 9 tiles carved from a seed, so one seed always gives the same maze.
	/// The start is an opening in the left column, the exit one in the right column.
	/// </summary>
	public class Maze {
		public const int Width = 15;
		public const int Height = 9;
		/// <summary>
		/// The step of each Direction, in its order.
		/// </summary>
		internal static readonly int[][] steps = { new int[] { 0, 1 }, new int[] { 0, -1 }, new int[] { -1, 0 }, new int[] { 1, 0 } };

		internal readonly TileFlag[,] tiles = new TileFlag[Width, Height];
		internal readonly int StartY, ExitY;
		/// <summary>
		/// The tiles of the shortest way from start to exit, both included.
		/// </summary>
		internal readonly List<int[]> ShortestWay;

		public Maze (int seed) {
			Random random = new Random (seed);
			for (int x = 0; x < Width; x++)
				for (int y = 0; y < Height; y++)
					tiles[x, y] = TileFlag.WALL;

			// Cells lie on odd coordinates; a depth-first walk carves the wall between a cell and
			// an unvisited neighbour, and goes back when there is none.
			Stack<int[]> walk = new Stack<int[]> ();
			walk.Push (new int[] { 1, 1 });
			tiles[1, 1] = TileFlag.NONE;
			while (walk.Count > 0) {
				int[] cell = walk.Peek ();
				List<int[]> unvisited = new List<int[]> ();
				foreach (int[] step in steps) {
					int x = cell[0] + 2 * step[0], y = cell[1] + 2 * step[1];
					if (Inside (x, y) && tiles[x, y] == TileFlag.WALL)
						unvisited.Add (new int[] { x, y });
				}
				if (unvisited.Count == 0) {
					walk.Pop ();
					continue;
				}
				int[] next = unvisited[random.Next (unvisited.Count)];
				tiles[(cell[0] + next[0]) / 2, (cell[1] + next[1]) / 2] = TileFlag.NONE;
				tiles[next[0], next[1]] = TileFlag.NONE;
				walk.Push (next);
			}

			// The chest and three coins go on floors before the start and exit are opened.
			List<int[]> floors = new List<int[]> ();
			for (int x = 0; x < Width; x++)
				for (int y = 0; y < Height; y++)
					if (tiles[x, y] == TileFlag.NONE)
						floors.Add (new int[] { x, y });
			for (int i = 0; i < 4; i++) {
				int at = random.Next (floors.Count);
				tiles[floors[at][0], floors[at][1]] = i == 0 ? TileFlag.CHEST : TileFlag.COIN;
				floors.RemoveAt (at);
			}

			StartY = 2 * random.Next (Height / 2) + 1;
			ExitY = 2 * random.Next (Height / 2) + 1;
			tiles[0, StartY] = TileFlag.NONE;
			tiles[Width - 1, ExitY] = TileFlag.EXIT;
			ShortestWay = Way (0, StartY, Width - 1, ExitY);
		}

		public TileFlag GetTile (int x, int y) {
			return tiles[x, y];
		}

		internal static bool Inside (int x, int y) {
			return x >= 0 && x < Width && y >= 0 && y < Height;
		}

		/// <summary>
		/// The tiles of the shortest way over floors between two tiles, both ends included, found
		/// breadth-first; null when there is none.
		/// </summary>
		internal List<int[]> Way (int fromX, int fromY, int toX, int toY) {
			Dictionary<int, int> previous = new Dictionary<int, int> ();
			Queue<int> queue = new Queue<int> ();
			previous[fromX * Height + fromY] = -1;
			queue.Enqueue (fromX * Height + fromY);
			while (queue.Count > 0) {
				int tile = queue.Dequeue ();
				int x = tile / Height, y = tile % Height;
				if (x == toX && y == toY) {
					List<int[]> way = new List<int[]> ();
					for (; tile >= 0; tile = previous[tile])
						way.Insert (0, new int[] { tile / Height, tile % Height });
					return way;
				}
				foreach (int[] step in steps) {
					int nextX = x + step[0], nextY = y + step[1];
					int next = nextX * Height + nextY;
					if (Inside (nextX, nextY) && (tiles[nextX, nextY] & TileFlag.WALL) == 0 && !previous.ContainsKey (next)) {
						previous[next] = tile;
						queue.Enqueue (next);
					}
				}
			}
			return null;
		}
	}
}
