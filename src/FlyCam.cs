/*
 * Flies this object through the static WaypointCam.waypoints array each frame. It turns smoothly
 * toward the current waypoint and moves along its own forward axis. Once it is close enough it
 * advances to the next waypoint, wrapping back to the first.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{

    //Speed / rotate/ max distance
    
    public float rotateSpeed = 1.0f;
    public float moveSpeed = 10.0f;
    public float magnitudeMax=10f;
    
    int currentWaypoint = 0;


    void Update()
    {

      //Waypoints not empty
    if(WaypointCam.waypoints.Length > 0){
        //Target
        Vector3 relativePos=transform.InverseTransformPoint(new Vector3( WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z ) );

        // Index 0 is the WaypointCam object's own transform, because GetComponentsInChildren
        // includes the parent itself.
        Vector3 position = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);

        Quaternion toRot = Quaternion.LookRotation(position - transform.position);

       

        // The slerp fraction is deltaTime times rotateSpeed, so at 60 fps with rotateSpeed 1 each
        // frame closes about 1.7% of the remaining angle, and turns ease out.
        transform.rotation = 	Quaternion.Slerp( transform.rotation, toRot, Time.deltaTime * rotateSpeed) ;
       

    	//Flying

       Vector3 forward = transform.TransformDirection(Vector3.forward);

       // Movement follows the current facing, not the target direction, so the path curves while
       // the object is still turning.
       transform.position += forward * moveSpeed * Time.deltaTime;


       //Next position

        if(relativePos.magnitude < magnitudeMax)
        {
        	currentWaypoint++;
            if(currentWaypoint >= WaypointCam.waypoints.Length)
            {
                currentWaypoint = 0;
            }
        }
    }
    }

    
}
