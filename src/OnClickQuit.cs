using UnityEngine;

public class OnClickQuit : MonoBehaviour {
	public void OnClick() {
		Application.Quit();
	}
	// Hide the quit button on iOS
	public void FixedUpdate() {
		// Once it is inactive, this check stops running with it.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			gameObject.SetActive(false);
		}
	}
}
