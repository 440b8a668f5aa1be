/*
 * Keeps this object facing the main camera, turning only while it is visible.
 */
using UnityEngine;



public class FuelCellGlowLookAt : MonoBehaviour {

    public void Update () {
        transform.LookAt(Camera.main.transform);
    }
	
	public void OnBecameVisible(){
		enabled = true;
	}
	
	public void OnBecameInvisible(){
		enabled = false;
	}
}
