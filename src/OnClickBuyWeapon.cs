/*
 * Two-click unlock button: the first click arms confirm, and the second spends bonus bucks if
 * enough are held. Once the weapon is owned, clicks select the stored level instead. FixedUpdate
 * mirrors this state on the label.
 */
using UnityEngine;

public class OnClickBuyWeapon : MonoBehaviour {
	
	string purchaseKey = "21654437";
	int bonusBucksPrice = 20;
	
	private UILabel label;
	private string originalText;
	
	private bool confirm;
	private bool purchased;
	public GameObject currentScreen;
	
	public void Start() {
		label = gameObject.GetComponentInChildren<UILabel>();
		originalText = label.text;
	}
	
	public void OnClick() {
		if (!IsPurchased()) {
			Purchase();
		}else{
			int level = PlayerPrefs.GetInt("selectedLevel", 1);
			LevelManager.SelectLevel(level, currentScreen);
		}
	}
	
	public void OnEnable() {
		confirm = false;
		// Weapon 0 is always owned; other weapons are owned only if this key is recorded as
		// purchased.
		purchased = PlayerPrefs.GetInt("selectedWeapon",0) == 0 || ACPrefsManager.GetItemPurchased(purchaseKey);
	}
	
	
	public void OnDisable() {
		confirm = false;
	}
	
	public bool IsPurchased() {
		return purchased;
	}
	
	public void Purchase() {
		if (!confirm) {
			confirm = true;
			return;
		}
		
		// Example: with 15 bucks and price 20, nothing changes and confirm stays set, so the next
		// click retries the purchase.
		if (ACPrefsManager.GetBonusBucks() >= bonusBucksPrice) {
			ACPrefsManager.SetItemPurchased(purchaseKey, true);
			
			// Subtract from the user
			ACPrefsManager.DecrementBonusBucks(bonusBucksPrice);
			
			// Set the purchase to true;
			purchased = true;
			
			return;
		}
	}
	
	public void FixedUpdate() {
		if (!IsPurchased())
		{
			if (confirm) {
				label.text = bonusBucksPrice + " BONUS $";
			} else {
				label.text = "UNLOCK";
			}
		}
		else
		{
			label.text = originalText;
		}
	}
}
