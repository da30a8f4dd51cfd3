/*
 * Drives the main menu of scene 1 through a Player's tap and drag commands and checks its printed
 * screen. Each line of that screen names an object, gives its label in quotes, and adds words such
 * as shown and pressable. Game and Player are fields, so xUnit builds both anew for every test;
 * game is declared first, so NewGame has reset Game's instance before the Player is made. Coins
 * and runs are set up by calling Game directly through Play's helpers. Menu effects are read back
 * from the screen, from GameObject lookups and from Game.
 */
using System.IO;
using Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's jobs, pressed through the Player's scene 1 as a user would.
/// </summary>
public class MenuTests {
	private readonly Game game = Play.NewGame ();
	private readonly Player player = new Player ();

	[Fact]
	public void StartPlaysMusicAndShowsTheGermanMainMenuWithHiddenLevels () {
		// A fresh Player starts with music playing and German labels. Dark mode is listed but not
		// pressable, and levels3's sixth child, labelled 18, is not active.
		string screen = player.Screen ();
		Assert.Contains ("music playing", screen);
		Assert.Contains ("normalModeButton \"Normaler Modus\" shown pressable", screen);
		Assert.Contains ("quitButton \"Beenden\" shown pressable", screen);
		Assert.Contains ("darkModeButton \"Dunkler Modus\" shown not pressable", screen);
		Transform lastButton = GameObject.Find ("levels3").transform.GetChild (5);
		Assert.Equal ("18", lastButton.GetChild (0).GetComponent<Text> ().text);
		Assert.False (lastButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void OptionsSwitchLanguageMusicAndSound () {
		// While options show, the menu buttons stay listed but without shown. Tapping deButton
		// gives English labels and enButton German ones. musicOnToggle pauses the music and
		// soundOnToggle sets the sound volume to 0; the Off toggles undo both.
		player.Command ("tap optionsButton");
		Assert.Contains ("optionsPanel \"optionsPanel\" shown", player.Screen ());
		Assert.Contains ("normalModeButton \"Normaler Modus\" pressable\n", player.Screen ());
		player.Command ("tap deButton");
		Assert.Contains ("optionsBackButton \"Back\" shown pressable", player.Screen ());
		Assert.Contains ("normalModeButton \"Normal Mode\"", player.Screen ());
		player.Command ("tap enButton");
		Assert.Contains ("optionsBackButton \"Zurück\" shown pressable", player.Screen ());
		player.Command ("tap musicOnToggle");
		Assert.Contains ("music paused", player.Screen ());
		player.Command ("tap musicOffToggle");
		Assert.Contains ("music playing", player.Screen ());
		player.Command ("tap soundOnToggle");
		Assert.Contains ("sound volume 0", player.Screen ());
		player.Command ("tap soundOffToggle");
		Assert.Contains ("sound volume 1", player.Screen ());
		// Back closes the panel and shows the main menu again, in German after the enButton tap.
		player.Command ("tap optionsBackButton");
		Assert.DoesNotContain ("optionsPanel", player.Screen ());
		Assert.Contains ("normalModeButton \"Normaler Modus\" shown", player.Screen ());
	}

	[Fact]
	public void CreditsShowAndGoBack () {
		player.Command ("tap creditsButton");
		Assert.Contains ("creditsPanel \"creditsPanel\" shown", player.Screen ());
		player.Command ("tap creditsBackButton");
		Assert.DoesNotContain ("creditsPanel", player.Screen ());
		Assert.Contains ("creditsButton \"Credits\" shown", player.Screen ());
	}

	[Fact]
	public void QuitEndsThePlayer () {
		StringWriter output = new StringWriter ();
		// Run takes commands from the reader and writes to the writer. After quitButton, the
		// credits tap leaves no creditsPanel in the output.
		Player.Run (new StringReader ("tap quitButton\ntap creditsButton\n"), output);
		Assert.DoesNotContain ("creditsPanel", output.ToString ());
	}

	[Fact]
	public void NormalModeShowsTheUnlockedLevelsAndTurnsPages () {
		// Only level1 is unlocked in a new game.
		player.Command ("tap normalModeButton");
		Assert.Contains ("level1 \"1\" pressable", player.Screen ());
		Assert.Contains ("level2 \"2\" not pressable", player.Screen ());
		Assert.Contains ("level18 \"18\" not pressable", player.Screen ());
		// A 100-pixel drag down turns levels3 to its next page by setting its Animator bool
		// Levels2. The tap on level1 after it leaves scene 1 showing.
		player.Command ("drag 400 100 400 200");
		Assert.True (GameObject.Find ("levels3").GetComponent<Animator> ().GetBool ("Levels2"));
		player.Command ("tap level1");
		Assert.StartsWith ("scene 1", player.Screen ());
		player.Command ("tap normalBackButton");
		Assert.DoesNotContain ("level1 ", player.Screen ());
		Assert.Contains ("normalModeButton \"Normaler Modus\" shown", player.Screen ());
		player.Command ("tap normalModeButton");
		// Two 6-pixel drags do not turn the page, and level1 then starts scene 2 with a run going.
		player.Command ("drag 400 100 400 106");
		player.Command ("drag 400 100 400 106");
		player.Command ("tap level1");
		Assert.StartsWith ("scene 2", player.Screen ());
		Assert.True (game.Running);
	}

	[Fact]
	public void ShopSellsUpgradesForTenCoins () {
		player.Command ("tap shopButton");
		// With no coins, the shop shows 0 and a tap buys nothing.
		Assert.Contains ("shopButtonOne \"0\" shown", player.Screen ());
		player.Command ("tap shopButtonOne");
		Assert.Empty (game.GetUpgrades ());
		// Each cleared run of level one brings 3 coins, so seven runs give 21. The first upgrade
		// leaves 21 - 10 = 11, a second tap on the same button costs nothing, and upgrade two
		// leaves 1. Both upgrades then show as buttons in normal mode.
		for (int run = 0; run < 7; run++) {
			game.LoadLevel (1);
			Play.Clear (game);
		}
		player.Command ("tap shopBackButton");
		player.Command ("tap shopButton");
		Assert.Contains ("shopButtonOne \"21\" shown", player.Screen ());
		player.Command ("tap shopButtonOne");
		player.Command ("tap shopButtonOne");
		Assert.Equal (11, game.GetCoins ());
		player.Command ("tap shopButtonTwo");
		Assert.Equal (1, game.GetCoins ());
		player.Command ("tap shopBackButton");
		player.Command ("tap normalModeButton");
		Assert.Contains ("upgradeOneButton", player.Screen ());
		Assert.Contains ("upgradeTwoButton", player.Screen ());
	}

	[Fact]
	public void HighscoresListTheBestRunOfEachPlayedLevel () {
		// A cleared run comes first, then a failed one. The panel lists only the clear, scoring
		// 100 + 10 × 3 coins + 50 for the chest = 180.
		game.LoadLevel (1);
		Play.Clear (game);
		game.LoadLevel (1);
		game.FlagNeighbour (Direction.LEFT, TileFlag.OPEN);
		player.Command ("tap highscoresButton");
		Assert.Equal ("Level: 1 - Score: 180 - Chest: True - Coins: 3\n", GameObject.Find ("highscoresPanel").GetComponentInChildren<Text> ().text);
		Assert.Contains ("highscoresPanel \"Level: 1", player.Screen ());
	}
}
