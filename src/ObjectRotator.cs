/*
 * Spins the object around its Y axis at speed degrees per second while visible.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour {
	public float speed = 35;
    public void Update () {
        gameObject.transform.Rotate(0,speed * Time.deltaTime,0);
    }
	
	public void OnBecameVisible(){
		enabled = true;
	}
	
	public void OnBecameInvisible(){
		enabled = false;
	}
}
