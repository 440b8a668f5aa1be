/*
 * Declares a Unity component type that performs no work each frame.
 */
using UnityEngine;

public class ACCheckpoint : MonoBehaviour {
	void Update () {
	
	}
}
