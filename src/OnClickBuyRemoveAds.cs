using UnityEngine;

/*
NOTE: THIS WAS THE ORIGINAL SCRIPT FOR PURCHASING ANY ITEM, 
	BUT NOW IT'S ONLY USED FOR PURCHASING, "removeads"
*/	

public class OnClickBuyRemoveAds : MonoBehaviour {
	string productString = "removeads";
	
	// This will always try to purchase via the Google In-App Billing API, "removeads" BEWARE!
	// When alpha-testing in the store, this will turn into a test purchase and automatically work.
	// Also BEWARE of popup messages from Google Play!
	public void OnClick()
	{
		// This needs an ACIABAndroidEventListener in the scene; nothing is bought when billing is
		// unsupported.
		if ((FindObjectOfType(typeof(ACIABAndroidEventListener)) as ACIABAndroidEventListener).isBillingSupported) {
			GoogleIAB.purchaseProduct(productString);
		}
	}
	
	// Check whether or not to display this purchase button
	public void FixedUpdate() {
		// Polled, so the button hides itself once ad removal is recorded.
		if (ACPrefsManager.GetRemoveAds()) {
			gameObject.SetActive(false);
		}
	}
}
