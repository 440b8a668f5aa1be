/*
 * Applies quadratic drag on each local axis: force is -2 times coefficient times v times |v|, so
 * 10 m/s along z with 0.5 gives -100.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour
{
	public Vector3 coefficients = new Vector3(3.0f, 4.0f, 0.5f);
	
	private void FixedUpdate()
	{
	    Vector3 localV = transform.InverseTransformDirection(rigidbody.velocity);
		Vector3 vv = new Vector3 (Mathf.Abs(localV.x), Mathf.Abs(localV.y), Mathf.Abs(localV.z)); 
		
		// Counteract velocity along x^2, y^2 and z^2	
	    Vector3 aeroForce = Vector3.Scale(Vector3.Scale(localV, vv), -2 * coefficients);
	    rigidbody.AddForce(transform.TransformDirection(aeroForce));
	}
}
