using UnityEngine;

/// <summary>
/// Spends bonus bucks one point at a time on five bike stats. Points stay as temp buffs until
/// confirmed and are refunded on reset. Stats are saved for bike 1 of the selected rider.
/// </summary>
public class BikeStatsManager : MonoBehaviour {

	public int engine, nitro, handling, exhaust, tires; // base stats for the currently selected bike

	int engineTempBuff, nitroTempBuff, handlingTempBuff, exhaustTempBuff, tiresTempBuff, tempPoints; // points that have been allocated but not finalized yet.

	public UISlider engineSlider;
	public UISlider nitroSlider;
	public UISlider handlingSlider;
	public UISlider exhaustSlider;
	public UISlider tiresSlider;

	/// <summary>
	/// Resetting on enable and disable refunds points that were never confirmed.
	/// </summary>
	void OnEnable () {
		OnClickReset();
	}

	void OnDisable() {
		OnClickReset();
	}

	/// <summary>
	/// Change all stats back to the bike's default and return all allocated temp points to the bonusBucks bucket.
	/// </summary>
	public void OnClickReset() {
		// Refund before zeroing; tempPoints counts bucks spent since the last reset or confirm.
		ACPrefsManager.IncrementBonusBucks(tempPoints);

		engineTempBuff = 0;
		nitroTempBuff = 0;
		handlingTempBuff = 0;
		exhaustTempBuff = 0;
		tiresTempBuff = 0;
		tempPoints = 0;
		UpdateSliders();
	}

	public void OnClickConfirm() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");

		ACPrefsManager.SetBikeStat(selectedRider, 1, 1, ACPrefsManager.GetBikeStat(selectedRider, 1, 1) + engineTempBuff);
		ACPrefsManager.SetBikeStat(selectedRider, 1, 2, ACPrefsManager.GetBikeStat(selectedRider, 1, 2) + nitroTempBuff);
		ACPrefsManager.SetBikeStat(selectedRider, 1, 3, ACPrefsManager.GetBikeStat(selectedRider, 1, 3) + handlingTempBuff);
		ACPrefsManager.SetBikeStat(selectedRider, 1, 4, ACPrefsManager.GetBikeStat(selectedRider, 1, 4) + exhaustTempBuff);
		ACPrefsManager.SetBikeStat(selectedRider, 1, 5, ACPrefsManager.GetBikeStat(selectedRider, 1, 5) + tiresTempBuff);

		// Cleared first so the reset below does not refund points that were just saved.
		tempPoints = 0;
		OnClickReset();
	}

	public void OnClickEngine() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int bikePersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 1);
		// Cap the total at 10: base 3 + saved 5 + temp 2 = 10 blocks another point.
		if(engine + bikePersistentStat + engineTempBuff < 10) { // Don't add more if bonusbucks is empty or the stat has reached 10
			int bucksToSpent = 1;
			// Each point costs one buck; the click does nothing when none are left.
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				engineTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void OnClickNitro() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int bikePersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 2);
		if(nitro + bikePersistentStat + nitroTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				nitroTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void OnClickHandling() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int bikePersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 3);
		if(handling + bikePersistentStat + handlingTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				handlingTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void OnClickExhaust() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int bikePersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 4);
		if(exhaust + bikePersistentStat + exhaustTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				exhaustTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void OnClickTires() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int bikePersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 5);
		if(tires + bikePersistentStat + tiresTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				tiresTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void UpdateSliders() {
		// BikeShop stuff
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		// A missing saved stat is written as 0 so the read below has a value.
		if(!ACPrefsManager.HasBikeStat(selectedRider, 1, 1)) {
			ACPrefsManager.SetBikeStat(selectedRider, 1, 1, 0);
		}
		int enginePersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 1);
		// A total out of 10 maps to the slider's 0 to 1 range; a total of 7 gives 0.7.
		engineSlider.sliderValue = (engine + engineTempBuff + enginePersistentStat) / 10f;
		if(!ACPrefsManager.HasBikeStat(selectedRider, 1, 2)) {
			ACPrefsManager.SetBikeStat(selectedRider, 1, 2, 0);
		}
		int nitroPersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 2);
		nitroSlider.sliderValue = (nitro + nitroTempBuff + nitroPersistentStat) / 10f;
		if(!ACPrefsManager.HasBikeStat(selectedRider, 1, 3)) {
			ACPrefsManager.SetBikeStat(selectedRider, 1, 3, 0);
		}
		int handlingPersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 3);
		handlingSlider.sliderValue = (handling + handlingTempBuff + handlingPersistentStat) / 10f;
		if(!ACPrefsManager.HasBikeStat(selectedRider, 1, 4)) {
			ACPrefsManager.SetBikeStat(selectedRider, 1, 4, 0);
		}
		int exhaustPersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 4);
		exhaustSlider.sliderValue = (exhaust + exhaustTempBuff + exhaustPersistentStat) / 10f;
		if(!ACPrefsManager.HasBikeStat(selectedRider, 1, 5)) {
			ACPrefsManager.SetBikeStat(selectedRider, 1, 5, 0);
		}
		int tiresPersistentStat = ACPrefsManager.GetBikeStat(selectedRider, 1, 5);
		tiresSlider.sliderValue = (tires + tiresTempBuff + tiresPersistentStat) / 10f;

		// In-Level stat stuff (store these in playerprefs so the game has access to them while in-level
		PlayerPrefs.SetInt("b_eng", engine + enginePersistentStat);
		// Like b_eng above, these leave out temp buffs, so only confirmed points reach races.
		PlayerPrefs.SetInt("b_nit", nitro + nitroPersistentStat);
		PlayerPrefs.SetInt("b_han", handling + handlingPersistentStat);
		PlayerPrefs.SetInt("b_exh", exhaust + exhaustPersistentStat);
		PlayerPrefs.SetInt("b_tir", tires + tiresPersistentStat);
	}
}
