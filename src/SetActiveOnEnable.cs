/*
 * Turns the assigned object on each time this component is enabled; nothing here turns it off
 * again.
 */
using UnityEngine;

public class SetActiveOnEnable : MonoBehaviour {
	public GameObject gameObj;
	public void OnEnable () {
		gameObj.SetActive(true);
	}
}
