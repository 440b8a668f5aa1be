using UnityEngine;

/// <summary>
/// Spawns a spark effect where this body hits the object tagged "collision".
/// </summary>
public class cSparks : MonoBehaviour {
	
	public GameObject explosionPrefab;
	
	public GameObject other;
	
	// Use this for initialization
	void Start () {
		other = GameObject.FindWithTag("collision");
	}
	
	// Update is called once per frame
	void Update () {
		if(other == null)
		{
			// Searched again each frame until found, so the tagged object may appear after start.
			other = GameObject.FindWithTag("collision");
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		
		if ( other != null && collision.collider == other.collider ) {  // If script attached to other collider, create spark
			// Only the first contact point is used.
			ContactPoint contact = collision.contacts[0];
			// Spark points along the surface normal.
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 pos = contact.point;
			Instantiate(explosionPrefab, pos, rot);
		}
	}
}
