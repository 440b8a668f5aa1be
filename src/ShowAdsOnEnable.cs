/*
 * Requests a banner through Globals each time this object is enabled, unless ads have been
 * removed.
 */
using UnityEngine;

public class ShowAdsOnEnable : MonoBehaviour {
	public void OnEnable () {
		Globals.showAds(false);
	}
}
