using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]

public class SwitchMenus : MonoBehaviour {
	public GameObject currentObject;
	public GameObject nextObject;
	
	public void OnClick () {
        OnClickBuyWithBucks buyWithBucks = gameObject.GetComponentInChildren<OnClickBuyWithBucks>();
        // An item that is not yet bought uses the click to buy it; menus switch only when it is
        // owned or absent.
        if (buyWithBucks != null && !buyWithBucks.IsPurchased())
        {
            buyWithBucks.Purchase();
        }
        else
        {
            nextObject.SetActive(true);
            currentObject.SetActive(false);
        }
	}
}
