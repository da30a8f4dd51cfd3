/*
 * Drives the main menu through Animator bools. Each button handler flips the *Shown flags and
 * calls Shown, which relabels buttons for the current language and sets every animator's "isShown"
 * from those flags. Start sets the defaults (German, music and sound on), builds the level buttons
 * for each page, and starts the music. Choosing normal or dark mode sets pageLock to 0 and shows
 * the level buttons, marking locked levels as not interactable. With pageLock at 0, Update reads
 * vertical swipes to change the page and level buttons load scene 2.
 */
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class UIManagerScript : MonoBehaviour {
	/// <summary>
	/// Threshold for the summed vertical touch movement, in screen pixels.
	/// </summary>
	private const int minSwipeDistance = 10;

	public Animator logo;
	public Animator normalModeButton;
	public Animator darkModeButton;
	public Animator endlessModeButton;
	public Animator shopButton;
	public Animator optionsModeButton;
	public Animator highscoresModeButton;
	public Animator creditsButton;
	public Animator quitButton;

	public Animator normal;
	public Animator normalBackButton;
	public Animator upgradeOneButton;
	public Animator upgradeTwoButton;
	public Animator upgradeThreeButton;
	/// <summary>
	/// One animator per level page; its child Buttons are that page's level buttons, and its index
	/// plus one is the page number used in the "LevelsN" bools set by ChangePage.
	/// </summary>
	public List<Animator> levels;

	private string normalModeButtonTextString;
	private string upgradeOneButtonTextString;
	private string upgradeTwoButtonTextString;
	private string upgradeThreeButtonTextString;
	private string darkModeButtonTextString;
	private string endlessModeButtonTextString;
	private string shopButtonTextString;
	private string optionsButtonTextString;
	private string highscoresButtonTextString;
	private string creditsButtonTextString;
	private string quitButtonTextString;

	private string backButtonTextString;

	public Animator shopPanel;
	public Animator shopButtonOne;
	public Animator shopButtonTwo;
	public Animator shopButtonThree;
	public Animator shopButtonFour;
	public Animator shopBackButton;

	public Animator optionsPanel;
	public Animator musicOnToggle;
	public Animator musicOffToggle;
	public Animator soundOnToggle;
	public Animator soundOffToggle;
	public Animator deButton;
	public Animator enButton;
	public Animator optionsBackButton;

	public Animator highscoresPanel;
	public Animator highscoresBackButton;

	public Animator creditsPanel;
	public Animator creditsBackButton;

	/// <summary>
	/// Read only by Shown; a handler must call Shown after changing them for the menu to follow.
	/// </summary>
	public bool mainShown = false;
	public bool shopShown = false;
	public bool optionsShown = false;
	public bool highscoresShown = false;
	public bool creditsShown = false;
	public bool normalShown = false;

	public bool logoShown = false;

	/// <summary>
	/// lang holds "DE" or "EN", music and sound hold "ON" or "OFF"; any other value matches no
	/// branch in Language, Shown or the settings methods.
	/// </summary>
	public string lang;
	public string music;
	public string sound;

	private AudioSource musicClip;
	private Game game;
	/// <summary>
	/// levelButtons[page][i] is button i of a page, in the order GetComponentsInChildren returned
	/// them.
	/// </summary>
	private GameObject[][] levelButtons;

	/// <summary>
	/// One-based, kept between 1 and levels.Count by Update.
	/// </summary>
	private int currentPage = 1;
	private float swipeDistance = 0f;
	/// <summary>
	/// -1 turns swiping and level loading off, 0 turns them on, and a positive value is the time in
	/// seconds since the last page change, counting toward a one-second cooldown.
	/// </summary>
	private float pageLock;

	void Start () {
		// An exception is only logged, so every step after the failing one is skipped.
		try {
		Debugging.Log ("loading menu");
		lang = "DE";
		music = "ON";
		sound = "ON";

		levelButtons = new GameObject[levels.Count][];

		GameObject musicObject = GameObject.Find("Music");
		// Needs an active object named "Music" with an AudioSource on it or below it.
		musicClip = musicObject.GetComponentInChildren<AudioSource>();
		// Keeps the music at its own volume when soundSettings sets the listener volume to 0, so
		// the sound toggle does not mute the music.
		musicClip.ignoreListenerVolume=true;

		//gets the menu in the current state
		Debugging.Log("init main menu");
		mainShown = true;
		logoShown = true;
		shopShown = false;
		optionsShown = false;
		highscoresShown = false;
		creditsShown = false;
		normalShown = false;

		Debugging.Log("init game");
		// Must be set before InitializeButtons, which reads the level list from it.
		game = Game.GetInstance();

		InitializeButtons();

		Debugging.Log("init music");
		musicSettings();
		Shown();
		// Keeps Update and LoadLevel idle until a game mode is chosen.
		pageLock = -1;
		Debugging.Log("init dark mode");
		darkModeButton.GetComponent<Button>().interactable = false;
		Debugging.Log("done.");
		} catch (Exception ex) {
			Debugging.Log(ex.Message);
		}
	}

	void Update() {
		try {
			// Upward moves of 4, 4 and 3 px in three frames add up to 11, which reaches 10 and
			// turns one page forward; moving down turns back, and the page stays within 1 and
			// levels.Count.
			if (pageLock == 0){
				if (Input.touchCount > 0){
					// Movement adds up across the frames of one touch, so slow drags still reach the
					// threshold; upward movement goes to the next page.
					swipeDistance += Input.GetTouch (0).deltaPosition.y;
					if (Math.Abs (swipeDistance) >= minSwipeDistance) {
						currentPage = swipeDistance > 0 ? Math.Min (currentPage + 1, levels.Count) : Math.Max (currentPage - 1, 1);
						ChangePage ();
						swipeDistance = 0;
						// Makes pageLock positive so the branch below counts the cooldown; taps on
						// level buttons are ignored until it is back at 0.
						pageLock += Time.deltaTime;
					}
				} else {
					// A frame without a touch ends it, so separate taps don't add up.
					swipeDistance = 0;
				}
			} else if (pageLock > 0){
				pageLock += Time.deltaTime;
				// After one second of frame time the lock returns to 0 and swiping works again.
				if (pageLock >= 1){
					pageLock = 0;
				}
			}
		} catch (Exception ex) {
			Debugging.Log(ex.Message);
		}
	}

	/// <summary>
	/// Levels are given out in list order: button i of page p gets list index p times the buttons
	/// per page plus i, so with 8 buttons page 1 button 2 gets index 10. GetAllLevels must yield at
	/// least that many levels, or the indexer throws.
	/// </summary>
	private void InitializeButtons() {
		Debugging.Log("init buttons");
		List<ILevel> levelsList = new List<ILevel>(game.GetAllLevels());
		
		for (int page = 0; page < levels.Count; page++) {

			Animator animator = levels[page];
			Button[] buttons = animator.GetComponentsInChildren<Button>();
			levelButtons[page] = new GameObject[buttons.Length];

			for (int i = 0; i < buttons.Length; i++) {
				Button button = buttons[i];
				int levelId = levelsList[page * buttons.Length + i].GetId();
				Text text = button.transform.GetComponentInChildren<Text>();

				text.text = levelId.ToString();
				// The per-iteration local levelId gives each listener its own id; capturing the
				// loop variable i would make every button see its final value.
				button.onClick.AddListener(() => LoadLevel(levelId));
				// The buttons stay hidden until SetLevelButtonVisibility shows them for a chosen
				// mode.
				button.gameObject.SetActive(false);

				levelButtons[page][i] = button.gameObject;
			}
		}
	}

	private void SetLevelButtonVisibility(bool visible){
		List<ILevel> levelsList = new List<ILevel>(game.GetAllLevels());
		for (int i = 0; i < levelButtons.Length; i++) {
			for (int j = 0; j < levelButtons[i].Length; j++) {
				levelButtons[i][j].SetActive(visible);
				// Uses the same index mapping as InitializeButtons, so each button's interactable
				// state follows its own level's Unlocked result.
				levelButtons[i][j].GetComponent<Button>().interactable = levelsList[i * levelButtons[i].Length + j].Unlocked();
			}
		}
	}

	private void LoadLevel(int id){
		// Ignores level taps while the menu is closed (-1) and during the cooldown after a page
		// change.
		if (pageLock != 0) {
			return;
		}

		game.LoadLevel (id);
		// The level is chosen in Game before scene 2 loads.
		Application.LoadLevel (2);
	}

	private void ChangePage() {
		Debugging.Log ("changing page to " + currentPage);
		if (currentPage <= levels.Count && currentPage >= 0) {
			// Every page animator gets all the bools Levels1 to LevelsN, with only the current
			// page's set true; with 3 pages and page 2, each gets Levels1 false, Levels2 true,
			// Levels3 false.
			foreach (Animator animator in levels) {
				for (int i = 1; i < levels.Count + 1; i++) {
					Debugging.Log("starting animation");
					animator.SetBool ("Levels" + i, i == currentPage);
					Debugging.Log ("started");
				}
			}
		}
	}

	/// <summary>
	/// Finds "Music" again on each call, so that object must still exist when the toggles are used.
	/// </summary>
	private void musicSettings(){
		if (music == "OFF") {
			GameObject musicObject = GameObject.Find("Music");
			musicClip = musicObject.GetComponentInChildren<AudioSource>();
			musicClip.Pause();
		}
		if (music == "ON") {
			GameObject musicObject = GameObject.Find("Music");
			musicClip = musicObject.GetComponentInChildren<AudioSource>();
			musicClip.Play();
		}
		Debugging.Log("music done");
	}

	/// <summary>
	/// Sets the global listener volume; the music is left out by the ignoreListenerVolume set in
	/// Start.
	/// </summary>
	private void soundSettings(){
		if (sound == "OFF")
			AudioListener.volume = 0;
		if (sound == "ON")
			AudioListener.volume = 1;
	}

	/// <summary>
	/// Runs on every Shown. GameObject.Find returns only active objects, so a button that is
	/// inactive at that moment keeps its old text, and the null checks skip it.
	/// </summary>
	private void Language(){
		Debugging.Log ("init lang");
		if (lang == "DE") {
			normalModeButtonTextString = "Normaler Modus";
			darkModeButtonTextString = "Dunkler Modus";
			endlessModeButtonTextString = "Endloser Modus";
			shopButtonTextString = "Shop";
			optionsButtonTextString = "Optionen";
			highscoresButtonTextString = "Rangliste";
			creditsButtonTextString = "Credits";
			quitButtonTextString = "Beenden";

			backButtonTextString = "Zurück";
			
			upgradeOneButtonTextString = "Üpgrade 1";
			upgradeTwoButtonTextString = "Üpgrade 2";
			upgradeThreeButtonTextString = "Üpgrade 3";
		}
		if (lang == "EN") {
			normalModeButtonTextString = "Normal Mode";
			darkModeButtonTextString = "Dark Mode";
			endlessModeButtonTextString = "Endless Mode";
			shopButtonTextString = "Shop";
			optionsButtonTextString = "Options";
			highscoresButtonTextString = "Highscores";
			creditsButtonTextString = "Credits";
			quitButtonTextString = "Quit";

			backButtonTextString = "Back";
			
			upgradeOneButtonTextString = "Upgrade 1";
			upgradeTwoButtonTextString = "Upgrade 2";
			upgradeThreeButtonTextString = "Upgrade 3";
		}
		GameObject normalModeButtonObject = GameObject.Find("normalModeButton");
		if (normalModeButtonObject != null)
			normalModeButtonObject.GetComponentInChildren<Text> ().text = normalModeButtonTextString;

		GameObject darkModeButtonObject = GameObject.Find ("darkModeButton");
		if (darkModeButtonObject != null)
			darkModeButtonObject.GetComponentInChildren<Text> ().text = darkModeButtonTextString;

		GameObject endlessModeButtonObject = GameObject.Find ("endlessModeButton");
		if (endlessModeButtonObject != null)
			endlessModeButtonObject.GetComponentInChildren<Text> ().text = endlessModeButtonTextString;

		GameObject shopButtonObject = GameObject.Find ("shopButton");
		if (shopButtonObject != null)
			shopButtonObject.GetComponentInChildren<Text> ().text = shopButtonTextString;

		GameObject optionsButtonObject = GameObject.Find ("optionsButton");
		if (optionsButtonObject != null)
			optionsButtonObject.GetComponentInChildren<Text> ().text = optionsButtonTextString;

		GameObject highscoresButtonObject = GameObject.Find ("highscoresButton");
		if (highscoresButtonObject != null)
			highscoresButtonObject.GetComponentInChildren<Text> ().text = highscoresButtonTextString;

		GameObject creditsButtonObject = GameObject.Find ("creditsButton");
		if (creditsButtonObject != null)
			creditsButtonObject.GetComponentInChildren<Text> ().text = creditsButtonTextString;

		GameObject quitButtonObject = GameObject.Find ("quitButton");
		if (quitButtonObject != null)
			quitButtonObject.GetComponentInChildren<Text> ().text = quitButtonTextString;

		GameObject normalBackButtonObject = GameObject.Find ("normalBackButton");
		if (normalBackButtonObject != null)
			normalBackButtonObject.GetComponentInChildren<Text> ().text = backButtonTextString;

		GameObject upgradeOneButtonObject = GameObject.Find ("upgradeOneButton");
		if (upgradeOneButtonObject != null)
			upgradeOneButtonObject.GetComponentInChildren<Text> ().text = upgradeOneButtonTextString;

		GameObject upgradeTwoButtonObject = GameObject.Find ("upgradeTwoButton");
		if (upgradeTwoButtonObject != null)
			upgradeTwoButtonObject.GetComponentInChildren<Text> ().text = upgradeTwoButtonTextString;

		GameObject upgradeThreeButtonObject = GameObject.Find ("upgradeThreeButton");
		if (upgradeThreeButtonObject != null)
			upgradeThreeButtonObject.GetComponentInChildren<Text> ().text = upgradeThreeButtonTextString;

		GameObject shopBackButtonObject = GameObject.Find ("shopBackButton");
		if (shopBackButtonObject != null)
			shopBackButtonObject.GetComponentInChildren<Text> ().text = backButtonTextString;

		GameObject optionsBackButtonObject = GameObject.Find ("optionsBackButton");
		if (optionsBackButtonObject != null)
			optionsBackButtonObject.GetComponentInChildren<Text> ().text = backButtonTextString;

		GameObject highscoresBackButtonObject = GameObject.Find ("highscoresBackButton");
		if (highscoresBackButtonObject != null)
			highscoresBackButtonObject.GetComponentInChildren<Text> ().text = backButtonTextString;

		GameObject creditsBackButtonObject = GameObject.Find ("creditsBackButton");
		if (creditsBackButtonObject != null)
			creditsBackButtonObject.GetComponentInChildren<Text> ().text = backButtonTextString;

	}

	private void Shown() {
		Language();

		Debugging.Log("init buttons");

		logo.SetBool ("isShown", logoShown);
		normalModeButton.SetBool ("isShown", mainShown);
		darkModeButton.SetBool ("isShown", mainShown);
		endlessModeButton.SetBool ("isShown", mainShown);
		shopButton.SetBool ("isShown", mainShown);
		optionsModeButton.SetBool ("isShown", mainShown);
		highscoresModeButton.SetBool ("isShown", mainShown);
		creditsButton.SetBool ("isShown", mainShown);
		quitButton.SetBool ("isShown", mainShown);

		normal.SetBool ("isShown", normalShown);
		normalBackButton.SetBool ("isShown", normalShown);
		upgradeOneButton.SetBool ("isShown", normalShown);
		upgradeTwoButton.SetBool ("isShown", normalShown);
		upgradeThreeButton.SetBool ("isShown", normalShown);

		shopPanel.SetBool ("isShown", shopShown);
		shopButtonOne.SetBool ("isShown", shopShown);
		shopButtonTwo.SetBool ("isShown", shopShown);
		shopButtonThree.SetBool ("isShown", shopShown);
		shopButtonFour.SetBool ("isShown", shopShown);
		shopBackButton.SetBool ("isShown", shopShown);

		// Of each pair only the toggle matching the current value is shown; its handler switches
		// to the other value.
		if (optionsShown) {
			if (lang == "DE") {
				deButton.SetBool ("isShown", true);
				enButton.SetBool ("isShown", false);
			}
			if (lang == "EN") {
				enButton.SetBool ("isShown", true);
				deButton.SetBool ("isShown", false);
			}
			if (music == "ON") {
				musicOnToggle.SetBool ("isShown", true);
				musicOffToggle.SetBool ("isShown", false);
			}
			if (music == "OFF") {
				musicOffToggle.SetBool ("isShown", true);
				musicOnToggle.SetBool ("isShown", false);
			}
			if (sound == "ON") {
				soundOnToggle.SetBool ("isShown", true);
				soundOffToggle.SetBool ("isShown", false);
			}
			if (sound == "OFF") {
				soundOffToggle.SetBool ("isShown", true);
				soundOnToggle.SetBool ("isShown", false);
			}
		}

		// With the options closed all six toggles are hidden, whatever the settings.
		if (optionsShown == false) {
			enButton.SetBool ("isShown", false);
			deButton.SetBool ("isShown", false);
			soundOffToggle.SetBool ("isShown", false);
			soundOnToggle.SetBool ("isShown", false);
			musicOffToggle.SetBool ("isShown", false);
			musicOnToggle.SetBool ("isShown", false);
		}

		optionsPanel.SetBool ("isShown", optionsShown);
		optionsBackButton.SetBool ("isShown", optionsShown);

		highscoresPanel.SetBool ("isShown", highscoresShown);
		highscoresBackButton.SetBool ("isShown", highscoresShown);

		creditsPanel.SetBool ("isShown", creditsShown);
		creditsBackButton.SetBool ("isShown", creditsShown);
	}


	/// <summary>
	/// Shows the level panel, enables the level buttons for normal mode, then sets the page bools
	/// so the current page is the one visible.
	/// </summary>
	public void normalModeButtonFunction() {
		mainShown = false;
		logoShown = false;
		normalShown = true;
		Shown();
		UpdateLevelButtons (GameMode.NORMAL);
		ChangePage ();
	}

	private void UpdateLevelButtons(GameMode mode) {
		// Enables swiping and level taps.
		pageLock = 0;
		List<IUpgrade> upgrades = new List<IUpgrade> (game.GetUpgrades());
		// Each upgrade button is shown only if Game lists that upgrade; the third one is left as
		// it was.
		upgradeOneButton.gameObject.SetActive (upgrades.Any (u => u.Id == UpgradeType.DISCO));
		upgradeTwoButton.gameObject.SetActive (upgrades.Any (u => u.Id == UpgradeType.OPEN_ALL));
		game.SetGameMode(mode);
		SetLevelButtonVisibility (true);
	}
	
	public void darkModeButtonFunction() {
		mainShown = false;
		logoShown = false;
		normalShown = true;
		UpdateLevelButtons (GameMode.DARK);
		Shown();
	}
	
	public void endlessModeButtonFunction() {
		mainShown = false;
		logoShown = false;
		normalShown = true;
		game.SetGameMode(GameMode.ENDLESS);
		// Builds an endless maze from a fixed integer and goes straight to scene 2 without showing
		// level buttons.
		game.Generate (597725839, MazeType.ENDLESS);
		Application.LoadLevel (2);
		Shown ();
	}
	
	public void shopButtonFunction () {
		mainShown = false;
		shopShown = true;

		Text shopButtonOneText = shopButtonOne.GetComponentInChildren<Text>();
		// The first shop button's text is replaced by the player's coin count.
		shopButtonOneText.text = game.GetCoins ().ToString();
		Shown ();
	}
	
	public void optionsButtonFunction() {
		mainShown = false;
		optionsShown = true;
		
		Shown ();
	}
	
	public void highscoresButtonFunction() {
		mainShown = false;
		highscoresShown = true;

		// Builds one line per score, e.g. "Level: 3 - Score: 120 - Chest: True - Coins: 2", with
		// chest and coins read from Game for that level.
		IEnumerable<IScore> scores = game.GetScores();
		List<string> highscores = new List<string>();

		foreach (IScore score in scores) {
			bool foundChest = game.FoundChestInLevel(score.GetLevelId());
			int foundCoins = game.FoundCoinsInLevel(score.GetLevelId());
			string text = String.Format("Level: {0} - Score: {1} - Chest: {2} - Coins: {3}",
			                            score.GetLevelId(), score.GetTotalScore(), 
			                            foundChest, foundCoins);
			highscores.Add(text);
		}
		
		Text panelText = highscoresPanel.GetComponentInChildren<Text> ();
		// Cleared first so opening the panel again does not append to the old list.
		panelText.text = string.Empty;
		foreach (string highscore in highscores) {
			panelText.text += highscore + '\n';
		}
		Shown ();
	}
	
	public void creditsButtonFunction() {
		mainShown = false;
		creditsShown = true;
		
		Shown ();
	}
	
	public void quitButtonFunction() {
		// Blocks the main thread for 200 ms before quitting.
		Thread.Sleep (200);
		Application.Quit();
	}

	/// <summary>
	/// Passes slot index 0, 1 or 2 to Game; what a slot means is decided there.
	/// </summary>
	public	void upgradeOneButtonFunction() {
		game.SelectUpgrade(0);
	}

	public void upgradeTwoButtonFunction() {
		game.SelectUpgrade(1);
	}

	public void upgradeThreeButtonFunction() {
		game.SelectUpgrade(2);
	}

	public void normalBackButtonFunction() {
		normalShown = false;
		mainShown = true;
		logoShown = true;
		// Reactivates both upgrade buttons that UpdateLevelButtons may have hidden, then hides the
		// level buttons and sets pageLock to -1 so swipes and level taps stop.
		upgradeOneButton.gameObject.SetActive(true);
		upgradeTwoButton.gameObject.SetActive(true);
		Shown ();

		SetLevelButtonVisibility (false);
		pageLock = -1;
	}

	/// <summary>
	/// Unlocking goes through Game; shop button one's coin text is set only when the shop is
	/// opened.
	/// </summary>
	public void shopButtonOneFunction() {
		game.UnlockUpgrade (UpgradeType.DISCO);
	}

	public void shopButtonTwoFunction() {
		game.UnlockUpgrade (UpgradeType.OPEN_ALL);
	}

	public void shopButtonThreeFunction() {
	}

	public void shopButtonFourFunction() {
	}

	/// <summary>
	/// Like the other back handlers, it clears its own panel flag and shows the main buttons,
	/// leaving logoShown as it was, since opening this panel did not clear it.
	/// </summary>
	public void shopBackButtonFunction() {
		shopShown = false;
		mainShown = true;
		
		Shown ();
	}
	
	/// <summary>
	/// Handlers are named after the toggle that is visible: the "on" toggle is shown while music is
	/// on, so pressing it turns music off.
	/// </summary>
	public void musicOnToggleFunction(){
		music = "OFF";
		musicSettings();
		Shown ();
	}
	
	public void musicOffToggleFunction(){
		music = "ON";
		musicSettings();
		Shown ();
	}
	
	public void soundOnToggleFunction(){
		sound = "OFF";
		soundSettings();
		Shown ();
	}
	
	public void soundOffToggleFunction(){
		sound = "ON";
		soundSettings();
		Shown ();
	}

	/// <summary>
	/// The DE button is shown while the language is German, so pressing it switches to English; the
	/// EN button does the reverse.
	/// </summary>
	public void deButtonFunction(){
		lang = "EN";
		Shown ();
	}
	
	public void enButtonFunction(){
		lang = "DE";
		Shown ();
	}
	
	public void optionsBackButtonFunction() {
		optionsShown = false;
		mainShown = true;
		
		Shown ();
	}
	
	public void highscoresBackButtonFunction() {
		highscoresShown = false;
		mainShown = true;
		
		Shown ();
	}
	
	public void creditsBackButtonFunction() {
		creditsShown = false;
		mainShown = true;
		
		Shown ();
	}
}
