/*
 * Holding R moves this object to a fixed world position with zero rotation.
 */
using UnityEngine;

public class resetcar : MonoBehaviour
{
	
	void Start ()
	{
	}
	
	
	void Update ()
	{	
		if (Input.GetKey (KeyCode.R))
		{
			transform.position = new Vector3(1449, 5, 520);
			transform.rotation = Quaternion.identity;
		}
	}
}
