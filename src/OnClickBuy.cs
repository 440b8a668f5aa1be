using UnityEngine;

public class OnClickBuy : MonoBehaviour {
	// 2 Game objects; current and next.
	// Switches to the next gameobject on click. Used for popup menus.
	public GameObject currentObject;
	public GameObject nextObject;
	public string productString;
	
	public void OnClick()
	{
		// This needs an ACIABAndroidEventListener in the scene; the screens switch even when
		// billing is unsupported.
		if ((FindObjectOfType(typeof(ACIABAndroidEventListener)) as ACIABAndroidEventListener).isBillingSupported) {
			GoogleIAB.purchaseProduct(productString);
		}
		
		nextObject.SetActive(true);
		currentObject.SetActive(false);
	}
}
