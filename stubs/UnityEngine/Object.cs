// Stand-in for the Unity engine: its objects, the scene they live in, and the messages the
// scripts get each frame. Only what the scripts and the host (example/Player) call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		/// <summary>
		/// Takes a game object and its children out of the scene.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				gameObject.transform.parent = null;
				gameObject.Remove ();
			}
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// The objects of the loaded scene, in the order they were made.
		/// </summary>
		public static readonly List<GameObject> scene = new List<GameObject> ();

		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		private bool active = true;

		public GameObject () {
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
		}

		public static GameObject Find (string name) {
			return scene.Find (item => item.name == name && item.activeInHierarchy);
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () where T : class {
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// The object itself first, then its active children, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : class {
			List<T> found = new List<T> ();
			if (activeInHierarchy) {
				found.AddRange (components.OfType<T> ());
				for (int i = 0; i < transform.childCount; i++)
					found.AddRange (transform.GetChild (i).gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}

		internal void Remove () {
			scene.Remove (this);
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild (i).gameObject.Remove ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Camera camera {
			get { return GetComponent<Camera> (); }
		}

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : class {
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> () where T : class {
			return gameObject.GetComponentsInChildren<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform> ();

		/// <summary>
		/// Moving to another parent keeps the world position.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = world;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		public void Translate (Vector3 translation) {
			localPosition += translation;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		private bool started;

		/// <summary>
		/// One frame's messages to the scripts of the active objects: Start once before the first
		/// Update, then Update, then OnGUI. They are called by name, as the scripts keep them private.
		/// </summary>
		internal static void SendFrame () {
			List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
			foreach (GameObject item in GameObject.scene.ToArray ())
				if (item.activeInHierarchy)
					scripts.AddRange (item.components.OfType<MonoBehaviour> ());
			foreach (MonoBehaviour script in scripts.Where (script => !script.started)) {
				script.started = true;
				script.Send ("Start");
			}
			foreach (string message in new string[] { "Update", "OnGUI" })
				foreach (MonoBehaviour script in scripts)
					script.Send (message);
		}

		private void Send (string message) {
			MethodInfo method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (this, null);
		}
	}
}
