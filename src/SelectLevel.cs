/*
 * On click, reads the stored level (1 if none is stored), shows the third Bonus Bucks tutorial on
 * first use, then passes the level and the current screen to LevelManager.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour {

	public GameObject currentScreen;
	
	public void OnClick() {
        int selectedLevel = PlayerPrefs.GetInt("selectedLevel", 1);
        Globals.ShowTutorial("BBTutorial3", "Bonus Bucks Tutorial 3", "You can either purchase levels or come in first place to unlock the next level. For every 1000 points you earn, you get an extra bonus buck!");
        LevelManager.SelectLevel(selectedLevel, currentScreen);
	}
}
