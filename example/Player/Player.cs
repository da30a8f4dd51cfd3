// The host's part, which Unity plays in the real game: it builds the scenes the scripts expect,
// runs frames on the UnityEngine stand-in, feeds touches and clicks, and prints what the screen
// shows. Commands, one a line: tap NAME, drag X1 Y1 X2 Y2, click X Y, wait S.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player {
	private static readonly string[] tileParents = { "Tiles", "Border", "OldTiles", "OldBorders" };

	public Player () {
		Application.quitting = false;
		GameObject.scene.Clear ();
		Application.buildScene = BuildScene;
		Application.LoadLevel (1);
		Frames (2);
	}

	public static void Main () {
		Run (Console.In, Console.Out);
	}

	/// <summary>
	/// Prints the screen, then after each command, until the input ends or the game quits.
	/// </summary>
	public static void Run (TextReader input, TextWriter output) {
		Player player = new Player ();
		output.WriteLine (player.Screen ());
		string line;
		while (!Application.quitting && (line = input.ReadLine ()) != null) {
			player.Command (line);
			output.WriteLine (player.Screen ());
		}
	}

	public void Command (string line) {
		string[] words = line.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0]) {
		case "tap":
			// Presses the button of the active object, when it can be pressed.
			GameObject target = GameObject.Find (words[1]);
			Button button = target == null ? null : target.GetComponent<Button> ();
			if (button != null && button.interactable)
				button.onClick.Invoke ();
			break;
		case "drag":
			Drag (new Vector2 (Number (words[1]), Number (words[2])), new Vector2 (Number (words[3]), Number (words[4])));
			break;
		case "click":
			GUI.click = new Vector2 (Number (words[1]), Number (words[2]));
			Frames (1);
			GUI.click = null;
			break;
		case "wait":
			Frames ((int)(Number (words[1]) * 60));
			break;
		}
		Frames (2);
	}

	private static float Number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	private static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Application.RunFrame ();
	}

	/// <summary>
	/// One finger from one screen point to the other: Began, then Moved about 10 pixels a frame,
	/// then Ended.
	/// </summary>
	private static void Drag (Vector2 from, Vector2 to) {
		Vector2 way = to - from;
		int steps = Math.Max (1, (int)Math.Ceiling (Math.Sqrt (way.x * way.x + way.y * way.y) / 10));
		Touch (TouchPhase.Began, from, new Vector2 ());
		Vector2 last = from;
		for (int i = 1; i <= steps; i++) {
			Vector2 at = new Vector2 (from.x + way.x * i / steps, from.y + way.y * i / steps);
			Touch (TouchPhase.Moved, at, at - last);
			last = at;
		}
		Touch (TouchPhase.Ended, to, new Vector2 ());
		Input.touches = new Touch[0];
	}

	private static void Touch (TouchPhase phase, Vector2 position, Vector2 delta) {
		Input.touches = new Touch[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
		Frames (1);
	}

	/// <summary>
	/// Scene 1 is the menu, 2 the game, 3 the score screen.
	/// </summary>
	private static void BuildScene (int level) {
		if (level == 1)
			BuildMenu ();
		if (level == 2) {
			GameObject camera = new GameObject { name = "Main Camera" };
			// The centre of a level's maze.
			camera.transform.position = new Vector3 (7, 4, -10);
			camera.AddComponent<Camera> ();
			camera.AddComponent<TouchInput> ();
			foreach (string name in new string[] { "Tiles", "Border", "wayStart" })
				new GameObject { name = name };
			GameObject tileManager = new GameObject { name = "TileManager" };
			tileManager.AddComponent<TileManager> ();
			tileManager.AddComponent<OldTileManager> ();
		}
		if (level == 3)
			new GameObject { name = "ScoreScreen" }.AddComponent<ScoreScreen> ();
	}

	private static void BuildMenu () {
		new GameObject { name = "Music" }.AddComponent<AudioSource> ();
		UIManagerScript ui = new GameObject { name = "UIManager" }.AddComponent<UIManagerScript> ();
		foreach (FieldInfo field in typeof (UIManagerScript).GetFields ().Where (field => field.FieldType == typeof (Animator))) {
			// Language() looks these two up under shorter names.
			string name = field.Name == "optionsModeButton" ? "optionsButton" : field.Name == "highscoresModeButton" ? "highscoresButton" : field.Name;
			field.SetValue (ui, MenuObject (ui, name, null).AddComponent<Animator> ());
		}
		ui.levels = new List<Animator> ();
		for (int page = 0; page < 3; page++) {
			Animator levels = new GameObject { name = "levels" + (page + 1) }.AddComponent<Animator> ();
			ui.levels.Add (levels);
			for (int i = 1; i <= 6; i++)
				MenuObject (ui, "level" + (page * 6 + i), levels.transform).AddComponent<Button> ();
		}
	}

	/// <summary>
	/// An object with a child Text that starts as its name; where UIManagerScript has a method
	/// named after it plus "Function", it is a button whose onClick calls that method.
	/// </summary>
	private static GameObject MenuObject (UIManagerScript ui, string name, Transform parent) {
		GameObject menuObject = new GameObject { name = name };
		menuObject.transform.parent = parent;
		Text text = new GameObject { name = name + "Text" }.AddComponent<Text> ();
		text.text = name;
		text.transform.parent = menuObject.transform;
		MethodInfo function = typeof (UIManagerScript).GetMethod (name + "Function");
		if (function != null)
			menuObject.AddComponent<Button> ().onClick.AddListener (() => function.Invoke (ui, null));
		return menuObject;
	}

	/// <summary>
	/// The scene number; each object whose Animator is shown, and each active button, with its
	/// text; the music; the laid tiles as a grid (# wall, . floor, o OPEN floor, $ coin, C chest,
	/// E exit); the GUI of the last frame.
	/// </summary>
	public string Screen () {
		StringBuilder screen = new StringBuilder ("scene " + Application.loadedLevel + "\n");
		Dictionary<Transform, char> tiles = new Dictionary<Transform, char> ();
		foreach (GameObject item in GameObject.scene.Where (item => item.activeInHierarchy)) {
			Animator animator = item.GetComponent<Animator> ();
			Button button = item.GetComponent<Button> ();
			bool shown = animator != null && animator.GetBool ("isShown");
			if (shown || button != null)
				screen.AppendFormat ("{0} \"{1}\"{2}{3}\n", item.name, item.GetComponentInChildren<Text> ().text, shown ? " shown" : "",
					button == null ? "" : button.interactable ? " pressable" : " not pressable");
			AudioSource music = item.GetComponent<AudioSource> ();
			if (music != null)
				screen.AppendFormat ("music {0}, sound volume {1}\n", music.isPlaying ? "playing" : "paused", AudioListener.volume);
			Transform parent = item.transform.parent;
			if (parent != null && tileParents.Contains (parent.gameObject.name)) {
				int symbol = Array.FindIndex (new string[] { "WALL", "EXIT", "CHEST", "COIN", "OPEN" }, flag => item.name.Contains (flag));
				tiles[item.transform] = "#EC$o."[symbol < 0 ? 5 : symbol];
			}
		}
		if (tiles.Count > 0) {
			int left = tiles.Keys.Min (tile => Round (tile.position.x)), right = tiles.Keys.Max (tile => Round (tile.position.x));
			int bottom = tiles.Keys.Min (tile => Round (tile.position.y)), top = tiles.Keys.Max (tile => Round (tile.position.y));
			char[][] rows = Enumerable.Range (0, top - bottom + 1).Select (row => new string (' ', right - left + 1).ToCharArray ()).ToArray ();
			foreach (KeyValuePair<Transform, char> tile in tiles)
				rows[top - Round (tile.Key.position.y)][Round (tile.Key.position.x) - left] = tile.Value;
			foreach (char[] row in rows)
				screen.AppendLine (new string (row));
		}
		foreach (string drawn in GUI.drawn)
			screen.AppendLine (drawn);
		return screen.ToString ();
	}

	private static int Round (float value) {
		return (int)Math.Floor (value + 0.5f);
	}
}
