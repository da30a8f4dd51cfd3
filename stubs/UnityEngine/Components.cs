// Stand-in for the Unity engine: the camera, sound and animator components. Only what the
// scripts and the host (example/Player) call.
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject found = GameObject.scene.Find (item => item.activeInHierarchy && item.GetComponent<Camera> () != null);
				return found == null ? null : found.GetComponent<Camera> ();
			}
		}

		/// <summary>
		/// For an orthographic camera: the screen's centre is the camera's position, and the
		/// screen's height spans 2 x orthographicSize units.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3 (centre.x + (position.x - Screen.width / 2f) * unit, centre.y + (position.y - Screen.height / 2f) * unit, position.z);
		}
	}

	public class AudioSource : Behaviour {
		public bool ignoreListenerVolume;
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Pause () {
			isPlaying = false;
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Animator : Behaviour {
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool (string name) {
			bool value;
			bools.TryGetValue (name, out value);
			return value;
		}
	}
}
