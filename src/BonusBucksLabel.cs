using UnityEngine;

[RequireComponent (typeof (UILabel))]
public class BonusBucksLabel : MonoBehaviour {
	// Stores our label 
	private UILabel uiLabel;
	
	// Use this for initialization
	public void Start () {
		uiLabel = gameObject.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Polled every fixed step, so balance changes made elsewhere appear without notification.
	/// </summary>
	public void FixedUpdate() {
		uiLabel.text = ACPrefsManager.GetBonusBucks().ToString();
	}
}
