/*
 * Reads the saved rider, using 1 if none is stored, and moves to the previous rider, wrapping from
 * 1 to the last.
 */
using UnityEngine;

public class SelectPreviousRider : MonoBehaviour {

	public GameObject currentScreen;
	
	public void OnClick() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider", 1);
		RiderManager.SelectPreviousRider(selectedRider, currentScreen);
	}
}
