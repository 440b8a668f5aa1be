/*
 * Shrinks x and y scale while pressed, restoring the scale recorded at enable on release.
 */
using UnityEngine;

public class ButtonResizer : MonoBehaviour {
	Vector3 normalSize;
	Vector3 changedSize;
	public float clickedSizePercent = 0.98f;
	
	public void OnEnable() {
		normalSize = gameObject.transform.localScale;
		// Example: scale 1 with percent 0.98 gives 0.98; z is left unchanged.
		changedSize = new Vector3(normalSize.x * clickedSizePercent, normalSize.y * clickedSizePercent, normalSize.z);
	}
	
	public void OnPress(bool pressed) {
		if (pressed) {
			gameObject.transform.localScale = changedSize;
		} else {
			gameObject.transform.localScale = normalSize;
		}
	}
}
