/*
 * Hides the assigned object whenever this component is enabled, and shows it again when this
 * object is clicked.
 */
using UnityEngine;

public class SetInactiveOnEnableActiveOnClick : MonoBehaviour {
	public GameObject gameObj;
	public void OnEnable () {
		gameObj.SetActive(false);
	}
	public void OnClick () {
		gameObj.SetActive(true);
	}
}
