using UnityEngine;

/// <summary>
/// Keeps the assigned object hidden while this component is enabled, and shows it again when the
/// component is disabled.
/// </summary>
public class SetInactiveOnlyOnEnable : MonoBehaviour {
	public GameObject gameObj;
	public void OnEnable () {
		gameObj.SetActive(false);
	}
	
	public void OnDisable () {
		gameObj.SetActive(true);
	}
}
