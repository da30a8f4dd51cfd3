/*
 * Levels and upgrades that Game changes through internal members, while other code reads them only
 * through ILevel and IUpgrade.
 */
namespace Core {

	public interface ILevel {
		int GetId ();
		bool Unlocked ();
	}

	public class Level : ILevel {
		private readonly int id;
		/// <summary>
		/// Game sets this for level 1 at start and for the next level after a run without failing.
		/// </summary>
		internal bool unlocked;

		internal Level (int id) {
			this.id = id;
		}

		public int GetId () {
			return id;
		}

		public bool Unlocked () {
			return unlocked;
		}
	}

	public interface IUpgrade {
		UpgradeType Id { get; }
	}

	public class Upgrade : IUpgrade {
		public UpgradeType Id { get; internal set; }
	}
}
