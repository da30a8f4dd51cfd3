// Stand-in for the Unity engine: the UI button and text, and the events a button raises. Only
// what the scripts and the host (example/Player) call.
namespace UnityEngine.Events {

	public delegate void UnityAction ();

	public class UnityEvent {
		private UnityAction listeners;

		public void AddListener (UnityAction call) {
			listeners += call;
		}

		public void Invoke () {
			if (listeners != null)
				listeners ();
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Button : Behaviour {
		public bool interactable = true;
		public readonly UnityEvent onClick = new UnityEvent ();
	}

	public class Text : Behaviour {
		public string text;
	}
}
