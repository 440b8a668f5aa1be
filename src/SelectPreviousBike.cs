/*
 * Forwards a click to the bike color selector to show the previous bike.
 */
using UnityEngine;

public class SelectPreviousBike : MonoBehaviour {

	public BikeColorSelector bikeColorSelector;

	public void OnClick() {
		bikeColorSelector.SelectPreviousBike();
	}
}
