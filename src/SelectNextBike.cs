/*
 * Forwards a click to the bike color selector to show the next bike.
 */
using UnityEngine;

public class SelectNextBike : MonoBehaviour {

	public BikeColorSelector bikeColorSelector;

	public void OnClick() {
		bikeColorSelector.SelectNextBike();
	}
}
