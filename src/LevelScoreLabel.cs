/*
 * On each enable, shows the stored best score for the selected level, defaulting to level 1.
 */
using UnityEngine;

[RequireComponent (typeof (UILabel))]
public class LevelScoreLabel : MonoBehaviour {
	
	public void OnEnable() {
		int level = PlayerPrefs.GetInt("selectedLevel", 1);
		UILabel label = gameObject.GetComponent<UILabel>();
		
		label.text = "BEST SCORE:\\n" + ACPrefsManager.GetScore(level);
	}
}
