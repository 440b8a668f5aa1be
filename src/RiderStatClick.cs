/*
 * Sends a click to the method named in function on target, with no delay.
 */
using UnityEngine;

public class RiderStatClick : MonoBehaviour {

	public MonoBehaviour target;
	public string function;

	public void OnClick() {
		target.Invoke(function, 0);
	}
}
