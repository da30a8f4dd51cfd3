// Stand-in for the Unity engine: the immediate-mode GUI, which records what a frame draws for
// the host to print. Only what the scripts and the host (example/Player) call.
using System.Collections.Generic;

namespace UnityEngine {

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString () {
			return string.Format ("({0}, {1}, {2}, {3})", x, y, width, height);
		}
	}

	public static class GUI {
		/// <summary>
		/// What this frame drew, a line each.
		/// </summary>
		public static readonly List<string> drawn = new List<string> ();
		/// <summary>
		/// The host's pending mouse click, in GUI coordinates.
		/// </summary>
		public static Vector2? click;
		private static Vector2 group;

		public static void BeginGroup (Rect position) {
			group = new Vector2 (position.x, position.y);
		}

		public static void EndGroup () {
			group = new Vector2 ();
		}

		public static void Label (Rect position, string text) {
			Draw ("label", position, text);
		}

		public static bool Button (Rect position, string text) {
			Rect drawnAt = Draw ("button", position, text);
			return click.HasValue && drawnAt.Contains (click.Value);
		}

		private static Rect Draw (string kind, Rect position, string text) {
			Rect drawnAt = new Rect (position.x + group.x, position.y + group.y, position.width, position.height);
			drawn.Add (kind + " " + drawnAt + " " + text);
			return drawnAt;
		}
	}
}
