using UnityEngine;

public class OnClickGameCenter : MonoBehaviour {
	public void OnClick() {
	}
	
	// Disable button if GameCenter isn't being used.
	public void FixedUpdate() {
		// MainMenuInit.Start sets this flag to 0, so the button hides.
		if (PlayerPrefs.GetInt("enableGameCenter", 1) == 0) {
			gameObject.SetActive(false);
		}
	}
}
