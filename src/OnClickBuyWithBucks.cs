using UnityEngine;

public class OnClickBuyWithBucks : MonoBehaviour {
	// Key to store in preferences. Should contain the item's name.
	public string purchaseKey;
	
	// Price in bonus bucks
	public int bonusBucksPrice;
	
	// If set, will hide the object specified if it is unpurchased.
	public GameObject gameObjectToHide;
	
	// If set, will change the text of the other label.
	public UILabel otherLabel; 
	
	// If set, will disable the light specified when unpurchased (like a red charging light)
	public Light lightToDisable;
	
	private UILabel label;
	private string originalText;
	
	private bool confirm;
	private bool purchased;
	
	// Can't access properties from game object when disabled when unpurchased.
	private bool canHide = false;
	/// <summary>
	/// Tracks the applied state so the hide or show call runs once per change, not every fixed
	/// step.
	/// </summary>
	private bool isHiding = false;
	private string otherLabelText;
	
	
	// Use this for initialization
	public void Start() {
		label = gameObject.GetComponentInChildren<UILabel>();
		originalText = label.text;
		// Ownership is read only here, so a purchase through another instance is not seen until
		// this component starts again.
		purchased = ACPrefsManager.GetItemPurchased(purchaseKey);
		
		// in case we want to hide the object when unpurchased
		if (gameObjectToHide != null) {
			canHide = true;
		}
		// In case we want to change the text of the other label
		if (otherLabel != null) {
			// The base text is saved once so the LOCKED suffix is added to it and never stacks.
			otherLabelText = otherLabel.text;
		}
	}
	
	// Disable
	public void OnDisable() {
		confirm = false;
		// reset the light if it is disabled
		if (lightToDisable != null) {
			// The light is turned back on while inactive; FixedUpdate turns it off again while the
			// item is unpurchased.
			lightToDisable.enabled = true;
		}
	}
	
	// Whether or not this item has been purchased
	public bool IsPurchased() {
		return purchased;
	}
	
	// Purchases the item
	public void Purchase() {
		// Must click at least twice to confirm
		if (!confirm) {
			confirm = true;
			return;
		}
		
		// Purchase here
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
		// Disable the light if it's not purchased
		if (lightToDisable != null) {
			lightToDisable.enabled = IsPurchased();
		}
		// If not purchased..
		if (!IsPurchased()) {
			// Show the confirm text, if user wanted to purchase.
			if (confirm) {
				// A price of 50 shows "50 BONUS $".
				label.text = bonusBucksPrice + " BONUS $";
			}
			// Otherwise, show normal 
			else {
				label.text = "UNLOCK";
			}
			// Hide the object
			if (canHide && !isHiding) {
				gameObjectToHide.SetActive(false);
				isHiding = true;
			}
			if (otherLabel != null) {
				otherLabel.text = otherLabelText
				+ "\nLOCKED";
			}
		} else {
			// Show the original text of the label.
			label.text = originalText;
			if (canHide && isHiding) {
				gameObjectToHide.SetActive(true);
				isHiding = false;
			}
			// Revert back to the original text of the other label
			if (otherLabel != null) {
				otherLabel.text = otherLabelText;
			}
		}
	}
}
