/*
 * Shows one weapon preview at a time, picking an array according to which number list contains the
 * stored rider. SelectWeapon is static and uses the instance saved in Start, so a WeaponManager
 * must have started before any call. Arriving from another screen switches to the weapon screen
 * and resets the stored weapon to 0. Calling again while on the weapon screen advances the index
 * with wrap-around and saves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {

	public GameObject weaponScreen;
	public GameObject pickWeaponButton;
	public GameObject[] streetbikeWeapons;
    public GameObject[] harleyWeapons;
    public GameObject[] copWeapons;
    public List<int> streetbikeNumbers;
    public List<int> harleyNumbers;
	public List<int> copNumbers;
	
	private static WeaponManager weaponManager;
	
	public void Start () {
		weaponManager = this;
	}
	
	public static void SelectWeapon(GameObject currentScreen) {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		var wasOnWeaponScreen = true;
		if (currentScreen != weaponManager.weaponScreen) {
			weaponManager.weaponScreen.SetActive(true);
			currentScreen.SetActive(false);
			wasOnWeaponScreen = false;
			PlayerPrefs.SetInt("selectedWeapon", 0);
		}
		
		int selectedWeapon = PlayerPrefs.GetInt("selectedWeapon", 0); 
		// All previews in the three arrays are hidden first, so only the chosen one stays active.
		weaponManager.DisableWeapons();
		GameObject go = null;
        if (weaponManager.streetbikeNumbers.Contains(selectedRider))
        {
			if (wasOnWeaponScreen) {
				// Example: with 3 streetbike weapons and stored index 2, (2+1)%3 gives 0, which
				// wraps back to the first.
				selectedWeapon = (selectedWeapon+1) % weaponManager.streetbikeWeapons.Length;				
				PlayerPrefs.SetInt("selectedWeapon", selectedWeapon);
			}
			go = weaponManager.streetbikeWeapons[selectedWeapon];
		}
        else if (weaponManager.harleyNumbers.Contains(selectedRider))
        {
			if (wasOnWeaponScreen) {
				selectedWeapon = (selectedWeapon+1) % weaponManager.harleyWeapons.Length;
				PlayerPrefs.SetInt("selectedWeapon", selectedWeapon);
			}
			go = weaponManager.harleyWeapons[selectedWeapon];
        }
        else if (weaponManager.copNumbers.Contains(selectedRider))
        {
			if (wasOnWeaponScreen) {
				selectedWeapon = (selectedWeapon+1) % weaponManager.copWeapons.Length;
				PlayerPrefs.SetInt("selectedWeapon", selectedWeapon);
			}
			go = weaponManager.copWeapons[selectedWeapon];
        }
        // A rider found in none of the lists leaves go null, so no preview is shown.
        if (go != null)
        {
            go.SetActive(true);
            Animation anim = go.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }
        // Turning the button off and on again makes its components receive OnDisable and OnEnable
        // once more.
        weaponManager.pickWeaponButton.SetActive(false);
		weaponManager.pickWeaponButton.SetActive(true);
	}
	
	private void DisableWeapons() {
		foreach (GameObject go in streetbikeWeapons) {
			go.SetActive(false);
		}
        foreach (GameObject go in harleyWeapons)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in copWeapons)
        {
            go.SetActive(false);
        }
	}
}
