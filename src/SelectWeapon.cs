/*
 * On click, lets an assigned BikeStatsManager confirm first, shows the second Bonus Bucks tutorial
 * once, then asks WeaponManager to switch to or advance the weapon screen.
 */
using UnityEngine;

public class SelectWeapon : MonoBehaviour {

    public GameObject currentScreen;
    public BikeStatsManager bikeStatsManager;

    public void OnClick()
    {
        if (bikeStatsManager)
        {
            bikeStatsManager.OnClickConfirm();
        }
        Globals.ShowTutorial("BBTutorial2", "Bonus Bucks Tutorial 2", "Get our weapon pack for 20 bonus bucks and be able to use any weapon to instantly kill enemies when your blue stunt bonus bar fills up in the game!");
        WeaponManager.SelectWeapon(currentScreen);
	}
}
