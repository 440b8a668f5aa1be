/*
 * Reads the saved level, using 1 if none is stored, and asks LevelManager to move back from it.
 */
using UnityEngine;

public class SelectPreviousLevel : MonoBehaviour {

	public GameObject currentScreen;

	public void OnClick() {
		int selectedLevel = PlayerPrefs.GetInt("selectedLevel", 1);
		LevelManager.SelectPreviousLevel(selectedLevel, currentScreen);
	}
}
