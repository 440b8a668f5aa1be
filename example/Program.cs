/*
 * Drives one scripted session through the host and prints what it sees. It registers the scenes,
 * loads the menu and clicks through rider, bike, weapon and level selection. It then races Level 1
 * with the gas held until the game is over, clicks the win screen's middle button back to the menu
 * and repeats the selection. Click and Show pair each host click with one step and a line naming
 * the active screens, the bonus bucks and the last alert. Show reads the static menu field, so
 * that field is reassigned from Scenes.menu after each menu build.
 */
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for one fixed session, as a player would, by clicks,
/// buttons and frames, and prints what the screens show at each step.
/// </summary>
public static class Program {

	static MenuScene menu;

	public static int Main() {
		Host.Reset();
		Scenes.Register();
		// Register comes first so that index 0, "Main Menu", has a builder when it is loaded.
		Host.Load(0);
		Host.Step();
		menu = Scenes.menu;
		Show("Main Menu");

		Click(menu.playButton, "PLAY");
		Click(menu.nextRiderButtons[0], "next rider");
		// statButtons holds four per rider, so index 4 is the second rider's stamina button, the
		// rider shown after "next rider".
		Click(menu.statButtons[4], "stamina +1");
		Click(menu.pickBikeButtons[1], "PICK");
		Click(menu.nextColorButton, "next bike colour");
		Print("  bike texture: " + menu.bikeModels[1].bikeRenderers[0].material.mainTexture.name);
		Click(menu.weaponButton, "WEAPON");
		Click(menu.pickWeaponButton, "PICK weapon (opens level 1)");
		// Replace targets the two characters backslash and n, not a newline, to print the label on
		// one line.
		Print("  " + menu.levelScoreLabels[0].text.Replace("\\n", " "));
		Click(menu.levelPlayButtons[0], "RACE");
		Host.RunUntil(() => Application.loadedLevelName == "Level 1", 2);

		LevelScene level = Scenes.level;
		Print("Scene: " + Application.loadedLevelName);
		level.gasButton.OnPress(true);
		Print("Holding gas");
		int passed = 0;
		Host.RunUntil(() => {
			// Prints once per change in the checkpoint count rather than on every frame.
			if (level.race.GetCheckpoints() != passed) {
				passed = level.race.GetCheckpoints();
				Print("  waypoint " + passed + ": " + level.overlay.scoreLabel.text + ", " + level.overlay.positionLabel.text + ", timer " + level.overlay.timerLabel.text + ", speed " + Mathf.Floor(speedMeter.speed) + " km/h");
			}
			return level.pause.IsGameOver();
		}, 60);
		level.gasButton.OnPress(false);
		PauseButtonsObject win = level.pauseButtons;
		// Here a real newline is replaced, unlike the backslash-n pairs handled for the menu
		// labels.
		Print("Win screen: " + win.headerLabel.text + " | " + win.scoreLabel.text + " | " + win.highScoreLabel.text + " | " + win.careerScoreLabel.text + " | " + win.notificationLabel.text.Replace("\n", " "));
		Host.RunUntil(() => win.middleButton.gameObject.activeSelf, 10);
		Print("  button: " + win.middleButton.GetComponentInChildren<UILabel>().text);
		Host.Click(win.middleButton.gameObject);
		Host.RunUntil(() => Application.loadedLevel == 0, 2);
		Host.Step(2);

		// The menu was built again on load, so the field is refreshed; the old references belong
		// to the previous build.
		menu = Scenes.menu;
		Show("Main Menu");
		Print("  labels: bucks " + menu.bucksLabel.text + ", " + menu.scoreLabel.text.Replace("\\n", " "));
		Click(menu.playButton, "PLAY");
		Click(menu.pickBikeButtons[1], "PICK");
		Click(menu.weaponButton, "WEAPON");
		Click(menu.pickWeaponButton, "PICK weapon (opens level 1)");
		Print("  " + menu.levelScoreLabels[0].text.Replace("\\n", " "));
		// Only the count is printed; the exit code is 0 either way.
		Print(Host.Errors.Count == 0 ? "No script errors." : Host.Errors.Count + " script errors.");
		return 0;
	}

	static void Click(GameObject button, string what) {
		Host.Click(button);
		Host.Step();
		Show("Click " + what);
	}

	/// <summary>
	/// The active screen under the camera, the bucks, and the last alert.
	/// </summary>
	static void Show(string step) {
		// Concatenates the names of the camera's active children, skipping "Global Labels", so
		// with one screen shown this is just its name.
		string screen = "";
		foreach (Transform child in menu.cameraObject.transform) {
			if (child.gameObject.activeSelf && !child.name.StartsWith("Global")) {
				screen += child.name;
			}
		}
		Print(step + " -> " + screen + " | bucks " + ACPrefsManager.GetBonusBucks() + (EtceteraAndroid.alertCount > 0 ? " | last alert: " + EtceteraAndroid.lastAlertTitle : ""));
	}

	static void Print(string line) {
		System.Console.WriteLine(line);
	}
}
