namespace Core {

	public interface IScore {
		bool FoundChest { get; }
		bool Failed { get; }
		/// <summary>
		/// Seconds from the run's start to its end.
		/// </summary>
		double TimeNeeded { get; }
		int FoundCoins { get; }
		bool FoundBestPath { get; }
		bool FoundAdequatePath { get; }
		int GetTotalScore ();
		int GetLevelId ();
	}

	/// <summary>
	/// The score of one ended run.
	/// </summary>
	public class Score : IScore {
		internal int levelId, mazesFinished;

		public bool FoundChest { get; internal set; }
		public bool Failed { get; internal set; }
		public double TimeNeeded { get; internal set; }
		public int FoundCoins { get; internal set; }
		public bool FoundBestPath { get; internal set; }
		public bool FoundAdequatePath { get; internal set; }

		/// <summary>
		/// 100 for each maze finished, 10 a coin and 50 for the chest.
		/// </summary>
		public int GetTotalScore () {
			return 100 * mazesFinished + 10 * FoundCoins + (FoundChest ? 50 : 0);
		}

		public int GetLevelId () {
			return levelId;
		}
	}
}
