/*
 * Deactivates the assigned object when this object receives a click.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Disable Menu")]
public class DisableMenu : MonoBehaviour {
	public GameObject currentObject;
	
	// Disable currentObject on click
	public void OnClick() {
		currentObject.SetActive(false);
	}
}
