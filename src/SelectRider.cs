/*
 * On click, grants the starting bonus bucks once, shows the first Bonus Bucks tutorial once, then
 * passes the stored rider (default 1) and the current screen to RiderManager.
 */
using UnityEngine;

public class SelectRider : MonoBehaviour {

	public GameObject currentScreen;
	
	public void OnClick() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider", 1);
        // Setting the flag after the increment makes the 5 bucks a one-time grant, so later clicks
        // skip it.
        if (!ACPrefsManager.GetInitialRiderBucksAdded())
        {
            ACPrefsManager.IncrementBonusBucks(5);
            ACPrefsManager.SetInitialRiderBucksAdded(true);
        }
        Globals.ShowTutorial("BBTutorial1", "Bonus Bucks Tutorial 1", "Use your bonus bucks to boost your Player and Motorcycle stats by clicking on the plus buttons on the right side of the screen! (More help information located in Options Menu)");
        RiderManager.SelectRider(selectedRider, currentScreen);
	}
}
