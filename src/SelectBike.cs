/*
 * If a child item is not yet purchased, a click buys it. Otherwise the click grants a one-time 5
 * bonus bucks, confirms pending rider stats and hands selection to BikeManager.
 */
using UnityEngine;

public class SelectBike : MonoBehaviour {

	public GameObject currentScreen;
	public RiderStatsManager riderStatsManager;

	public void OnClick() {
		OnClickBuyWithBucks handler = gameObject.GetComponentInChildren<OnClickBuyWithBucks>();
		if(handler != null && !handler.IsPurchased()) {
			handler.Purchase();
		} else {

			if(!ACPrefsManager.GetInitialBikeBucksAdded()) {
				ACPrefsManager.IncrementBonusBucks(5);
				ACPrefsManager.SetInitialBikeBucksAdded(true);
			}

			if(riderStatsManager) {
				riderStatsManager.OnClickConfirm();
			}
			BikeManager.SelectBike(currentScreen);
		} 
	}
}
