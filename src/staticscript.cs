/*
 * Holds the shared goStatic flag, which is cleared whenever an instance starts.
 */
using UnityEngine;

public class staticscript : MonoBehaviour {
	
	[HideInInspector]
	public static bool goStatic = false;
	
	public void Start () {
		goStatic = false;
	}
}
