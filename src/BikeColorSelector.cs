using UnityEngine;

/// <summary>
/// Steps through the bike colours of the stored rider. The choice is saved per rider, under
/// "selectedBike" followed by the rider number.
/// </summary>
public class BikeColorSelector : MonoBehaviour {

	public int totalBikes; // the number of bikes (colours) to choose from
	public RiderBikeSelector[] bikeModels;

	public void SelectNextBike() {
		string bikeKey = "selectedBike" + PlayerPrefs.GetInt("selectedRider");
		// Bikes are numbered from 1; bike 1 is used when none has been stored yet.
		int selectedBike = PlayerPrefs.GetInt(bikeKey, 1);
		selectedBike++;
		// Wraps around: with totalBikes 4, next after 4 is 1 and previous before 1 is 4.
		if(selectedBike > totalBikes) {
			selectedBike = 1;
		}

		PlayerPrefs.SetInt(bikeKey, selectedBike);
		UpdateTextures();
	}

	public void SelectPreviousBike() {
		string bikeKey = "selectedBike" + PlayerPrefs.GetInt("selectedRider");
		int selectedBike = PlayerPrefs.GetInt(bikeKey, 1);
		selectedBike--;
		if(selectedBike < 1) {
			selectedBike = totalBikes;
		}

		PlayerPrefs.SetInt(bikeKey, selectedBike);
		UpdateTextures();
	}

	/// <summary>
	/// Only the models being shown pick up the new colour; hidden ones are set when they are next shown.
	/// </summary>
	private void UpdateTextures() {
		foreach(RiderBikeSelector model in bikeModels) {
			if(model.gameObject.activeSelf) {
				model.SetTextures();
			}
		}
	}
}
