/*
 * Lets the player spend bonus bucks one point at a time on four rider stats. Spent points are held
 * as temporary buffs until they are confirmed or reset. Each stat is its base value plus the value
 * saved in ACPrefsManager plus the pending buff. It is capped at 10 and drawn on a slider as a
 * fraction of 10. Confirm adds the buffs to the saved stats. Reset, which also runs on enable and
 * disable, refunds the pending bucks and clears the buffs. UpdateSliders also writes
 * base-plus-saved totals to PlayerPrefs for use in a level.
 */
using UnityEngine;

public class RiderStatsManager : MonoBehaviour {

	public int stamina, stunts, offense, defense; // base stats for the currently selected rider

	/// <summary>
	/// tempPoints equals the bucks taken from the bank for unconfirmed buffs, so a reset can return
	/// exactly that amount.
	/// </summary>
	int staminaTempBuff, stuntsTempBuff, offenseTempBuff, defenseTempBuff, tempPoints; // points that have been allocated but not finalized yet.

	public UISlider staminaSlider;
	public UISlider stuntsSlider;
	public UISlider offenseSlider;
	public UISlider defenseSlider;

	/// <summary>
	/// Resetting on both enable and disable means pending buffs never outlast the screen, and their
	/// bucks go back to the bank.
	/// </summary>
	void OnEnable () {
		OnClickReset();
	}

	void OnDisable() {
		OnClickReset();
	}

	/// <summary>
	/// Change all stats back to the rider's default and return all allocated temp points to the bonusBucks bucket.
	/// </summary>
	public void OnClickReset() {
		// The refund must happen before tempPoints is zeroed below, or the pending bucks would be
		// lost.
		ACPrefsManager.IncrementBonusBucks(tempPoints);

		staminaTempBuff = 0;
		stuntsTempBuff = 0;
		offenseTempBuff = 0;
		defenseTempBuff = 0;
		tempPoints = 0;
		UpdateSliders();
	}

	public void OnClickConfirm() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");

		// Stat slots 1 to 4 are stamina, stunts, offense and defense, the same order the click
		// handlers and UpdateSliders use.
		ACPrefsManager.SetRiderStat(selectedRider, 1, ACPrefsManager.GetRiderStat(selectedRider, 1) + staminaTempBuff);
		ACPrefsManager.SetRiderStat(selectedRider, 2, ACPrefsManager.GetRiderStat(selectedRider, 2) + stuntsTempBuff);
		ACPrefsManager.SetRiderStat(selectedRider, 3, ACPrefsManager.GetRiderStat(selectedRider, 3) + offenseTempBuff);
		ACPrefsManager.SetRiderStat(selectedRider, 4, ACPrefsManager.GetRiderStat(selectedRider, 4) + defenseTempBuff);

		// Zeroing tempPoints first makes the reset below refund nothing, because these bucks are
		// now spent on saved stats; the reset then only clears the buffs and redraws.
		tempPoints = 0;
		OnClickReset();
	}

	public void OnClickStamina () {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int riderPersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 1);
		if(stamina + riderPersistentStat + staminaTempBuff < 10) { // Don't add more if bonusbucks is empty or the stat has reached 10
			// Each click costs one buck for one point. Example: base 3, saved 4 and buff 2 give 9,
			// so one more click is allowed and raises the stat to 10; the next click fails the
			// check.
			int bucksToSpent = 1;
			// When the bank is empty, the click changes nothing.
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				staminaTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void OnClickStunts() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int riderPersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 2);
		// Same rule as stamina, applied to stat slot 2.
		if(stunts + riderPersistentStat + stuntsTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				stuntsTempBuff += 1;
				UpdateSliders();		
			}
		}
	}

	public void OnClickOffense() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int riderPersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 3);
		// Same rule as stamina, applied to stat slot 3.
		if(offense + riderPersistentStat + offenseTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				offenseTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void OnClickDefense() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		int riderPersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 4);
		// Same rule as stamina, applied to stat slot 4.
		if(defense + riderPersistentStat + defenseTempBuff < 10) {
			int bucksToSpent = 1;
			if(bucksToSpent <= ACPrefsManager.GetBonusBucks()){
				tempPoints += bucksToSpent;
				ACPrefsManager.DecrementBonusBucks(bucksToSpent);
				defenseTempBuff += 1;
				UpdateSliders();
			}
		}
	}

	public void UpdateSliders() {
		// RiderShop stuff
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		// A missing saved stat is stored as 0 first, so the read below and later confirms work
		// from a stored value.
		if(!ACPrefsManager.HasRiderStat(selectedRider, 1)) {
			ACPrefsManager.SetRiderStat(selectedRider, 1, 0);
		}
		int staminaPersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 1);
		// Dividing by 10f maps a stat of 0 to 10 onto the slider's 0 to 1 range, so 7 becomes 0.7.
		// Integer division would give 0 for every value below 10.
		staminaSlider.sliderValue = (stamina + staminaTempBuff + staminaPersistentStat) / 10f;
		if(!ACPrefsManager.HasRiderStat(selectedRider, 2)) {
			ACPrefsManager.SetRiderStat(selectedRider, 2, 0);
		}
		int stuntsPersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 2);
		stuntsSlider.sliderValue = (stunts + stuntsTempBuff + stuntsPersistentStat) / 10f;
		if(!ACPrefsManager.HasRiderStat(selectedRider, 3)) {
			ACPrefsManager.SetRiderStat(selectedRider, 3, 0);
		}
		int offensePersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 3);
		offenseSlider.sliderValue = (offense + offenseTempBuff + offensePersistentStat) / 10f;
		if(!ACPrefsManager.HasRiderStat(selectedRider, 4)) {
			ACPrefsManager.SetRiderStat(selectedRider, 4, 0);
		}
		int defensePersistentStat = ACPrefsManager.GetRiderStat(selectedRider, 4);
		defenseSlider.sliderValue = (defense + defenseTempBuff + defensePersistentStat) / 10f;

		// In-Level stat stuff (store these in playerprefs so the game has access to them while in-level
		PlayerPrefs.SetInt("r_sta", stamina + staminaPersistentStat);
		// Like r_sta, these values leave out pending buffs, so a level sees only confirmed points.
		PlayerPrefs.SetInt("r_stu", stunts + stuntsPersistentStat);
		PlayerPrefs.SetInt("r_off", offense + offensePersistentStat);
		PlayerPrefs.SetInt("r_def", defense + defensePersistentStat);
	}
}
