/*
 * Keeps one static reference to the scene's rider manager so that static calls from buttons can
 * switch which rider screen is shown. The chosen rider is saved as a 1-based number under
 * "selectedRider" in PlayerPrefs. Next and previous wrap between 1 and totalRiders, then pass to
 * SelectRider, which shows the matching riderScreens entry and hides the caller's screen. In debug
 * mode, Start first resets saved progress through ACPrefsManager. The static methods need Start to
 * have run, because they read the instance that Start stores.
 */
using UnityEngine;

public class RiderManager : MonoBehaviour {

	/// <summary>
	/// Set in Start; every static method below reads through it.
	/// </summary>
	private static RiderManager riderManager;

	/// <summary>
	/// Holds one screen per rider, in rider order, so rider n is at index n - 1.
	/// </summary>
	public GameObject[] riderScreens;
	public int totalRiders;

	// Use this for initialization
	void Start () {
		if(ACPrefsManager.IsDebugMode()) { // Set a bunch of preferences if we are in debug mode
			
			ACPrefsManager.SetScore(0);
			ACPrefsManager.SetBonusBucks(500);
			ACPrefsManager.SetInitialRiderBucksAdded(false);
			ACPrefsManager.SetInitialBikeBucksAdded(false);
			// Rider numbers start at 1, so the loop runs from 1 through totalRiders inclusive.
			for(int i = 1; i <= totalRiders; i++) {
				ACPrefsManager.SetRiderStat(i, 1, 0);
				ACPrefsManager.SetRiderStat(i, 2, 0);
				ACPrefsManager.SetRiderStat(i, 3, 0);
				ACPrefsManager.SetRiderStat(i, 4, 0);

				ACPrefsManager.SetBikeStat(i, 1, 1, 0);
				ACPrefsManager.SetBikeStat(i, 1, 2, 0);
				ACPrefsManager.SetBikeStat(i, 1, 3, 0);
				ACPrefsManager.SetBikeStat(i, 1, 4, 0);
				ACPrefsManager.SetBikeStat(i, 1, 5, 0);
			}
			ACPrefsManager.SetRemoveAds(false);
			ACPrefsManager.SetItemPurchased("r6", false);
			ACPrefsManager.SetItemPurchased("l2", false);
			ACPrefsManager.SetItemPurchased("l3", false);
			ACPrefsManager.SetItemPurchased("l4", false);
			ACPrefsManager.SetItemPurchased("l5", false);
			ACPrefsManager.SetItemPurchased("l6", false);
			ACPrefsManager.SetItemPurchased("l7", false);
			ACPrefsManager.SetItemPurchased("l8", false);

			ACPrefsManager.SetScore(1, 0);
			ACPrefsManager.SetScore(2, 0);
			ACPrefsManager.SetScore(3, 0);
			ACPrefsManager.SetScore(4, 0);
			ACPrefsManager.SetScore(5, 0);
			ACPrefsManager.SetScore(6, 0);
			ACPrefsManager.SetScore(7, 0);
			ACPrefsManager.SetScore(8, 0);
		}

		riderManager = this;
	}

	public static void SelectRider(int selectedRider, GameObject currentScreen) {

		PlayerPrefs.SetInt("selectedRider", selectedRider);
		// Rider 1 maps to index 0.
		GameObject selectedScreen = riderManager.riderScreens[selectedRider - 1];

		// If the chosen screen is already the caller, nothing is toggled, so the visible screen is
		// not hidden.
		if(currentScreen != selectedScreen) {
			selectedScreen.SetActive(true);
			currentScreen.SetActive(false);
		}
	}

	public static void SelectNextRider(int selectedRider, GameObject currentScreen) {
		selectedRider++;
		// Wraps forward: with totalRiders 6, rider 6 becomes 1.
		if(selectedRider > riderManager.totalRiders) {
			selectedRider = 1;
		}

		SelectRider(selectedRider, currentScreen);
	}

	public static void SelectPreviousRider(int selectedRider, GameObject currentScreen) {
		selectedRider--;
		// Wraps backward: rider 1 becomes totalRiders.
		if(selectedRider < 1) {
			selectedRider = riderManager.totalRiders;
		}
		
		SelectRider(selectedRider, currentScreen);
	}
}
