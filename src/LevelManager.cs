using UnityEngine;

/// <summary>
/// Static methods go through the instance saved in Start, so one must be in the scene and started
/// first.
/// </summary>
public class LevelManager : MonoBehaviour {

	private static LevelManager levelManager;

	public GameObject[] levelScreens;
	public int totalLevels;

	// Use this for initialization
	void Start () {
		levelManager = this;
	}

	public static void SelectLevel(int selectedLevel, GameObject currentScreen) {

		PlayerPrefs.SetInt("selectedLevel", selectedLevel);
		// Levels are numbered from 1, so level n uses levelScreens[n - 1].
		GameObject selectedScreen = levelManager.levelScreens[selectedLevel - 1];

		// Without this check, reselecting the current level would show its screen and then hide
		// it.
		if(currentScreen != selectedScreen) {
			selectedScreen.SetActive(true);
			currentScreen.SetActive(false);
		}
	}

	public static void SelectNextLevel(int selectedLevel, GameObject currentScreen) {
		selectedLevel++;
		// Wraps around: with totalLevels 8, next after 8 is 1 and previous before 1 is 8.
		if(selectedLevel > levelManager.totalLevels) {
			selectedLevel = 1;
		}

		SelectLevel(selectedLevel, currentScreen);
	}

	public static void SelectPreviousLevel(int selectedLevel, GameObject currentScreen) {
		selectedLevel--;
		if(selectedLevel < 1) {
			selectedLevel = levelManager.totalLevels;
		}

		SelectLevel(selectedLevel, currentScreen);
	}
}
