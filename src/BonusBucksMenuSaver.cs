using UnityEngine;

public class BonusBucksMenuSaver : MonoBehaviour {

	public GameObject cameraObject;
	public GameObject bikesFighting;
	GameObject lastScreen;
	bool areBikesFighting;

	// Trigger when this object is set active
	public void OnEnable() {
		// Store the current camera child that is active
		foreach (Transform child in cameraObject.transform) {
			// Children whose name contains "Global" stay visible; if several others are active,
			// only the last one found is hidden and restored.
			if (child.gameObject.activeInHierarchy && !child.name.Contains("Global")) {
				lastScreen = child.gameObject;
			}
		}
		
		// Disable the last screen
		if (lastScreen != null) {
			lastScreen.SetActive(false);
		}
		
		// Disable the bikes fighting
		if (bikesFighting != null) {
			// Prior state is kept so OnDisable restores it instead of forcing the bikes on.
			areBikesFighting = bikesFighting.activeInHierarchy;
			bikesFighting.SetActive(false);
		}
		
		Globals.ShowTutorial("PurchaseTutorial", "Buy Bonus Bucks!", "Purchase more bonus bucks to be able to upgrade your motorcycle, the riders' abilities, and new levels!");
	}
	
	// Trigger when this object is disabled
	public void OnDisable() {
		// Show the last screen.
		if (lastScreen != null) { 
			lastScreen.SetActive(true);
		}
		
		// Show the bikes fighting
		if (bikesFighting != null) {
			bikesFighting.SetActive(areBikesFighting);
		}
	}
}
