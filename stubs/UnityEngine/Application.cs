// Stand-in for the Unity engine: the application, its frames, the screen and the touch input.
// Only what the scripts and the host (example/Player) call.
using System;

namespace UnityEngine {

	public static class Application {
		public static int loadedLevel;
		/// <summary>
		/// Set by Quit; the host ends its loop.
		/// </summary>
		public static bool quitting;
		/// <summary>
		/// The host's builder of scene n.
		/// </summary>
		public static Action<int> buildScene;
		private static int levelToLoad = -1;

		public static void LoadLevel (int index) {
			levelToLoad = index;
		}

		public static void Quit () {
			quitting = true;
		}

		/// <summary>
		/// Runs one frame; a level asked for during it is loaded at its end.
		/// </summary>
		public static void RunFrame () {
			GUI.drawn.Clear ();
			MonoBehaviour.SendFrame ();
			if (levelToLoad >= 0) {
				GameObject.scene.Clear ();
				loadedLevel = levelToLoad;
				levelToLoad = -1;
				buildScene (loadedLevel);
			}
		}
	}

	public static class Time {
		public const float deltaTime = 1 / 60f;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public static class Input {
		/// <summary>
		/// The touches the host set for this frame.
		/// </summary>
		public static Touch[] touches = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch (int index) {
			return touches[index];
		}
	}

	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen {
		public const int width = 800;
		public const int height = 480;
		public static ScreenOrientation orientation;
	}

	public enum DeviceType { Desktop }

	public static class SystemInfo {
		public static DeviceType deviceType {
			get { return DeviceType.Desktop; }
		}
	}
}
