/*
 * Makes this object trail the assigned parent transform in world space each frame, smoothed with
 * SmoothDamp over 0.01 seconds so it almost snaps there.
 */
using UnityEngine;

public class ACLevel : MonoBehaviour
{
    private Vector3 localPosition = Vector3.zero;
	
    public Transform parent;
	private Vector3 velocity = Vector3.zero;
	private GameObject player;

    public void Awake()
    {
        localPosition = transform.localPosition;
		player = GameObject.FindWithTag("player");
    }

    public void Update()
    {
		transform.position = Vector3.SmoothDamp( transform.position, 
												 parent.position, 
												 ref velocity, 
												 .01f );
    }
}
