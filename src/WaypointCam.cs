/*
 * Publishes its own transform and every child transform as a static waypoint array for followers,
 * filling it in Awake. Each editor gizmo pass refreshes the array and draws every waypoint as a
 * solid sphere inside a wider wire sphere.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour
{

    public static Transform[] waypoints;
	public Color WaypointsColor=new Color( 1f, 0f, 0f, 1f );
    public bool draw = true;
    void Awake()
    {
        waypoints = gameObject.GetComponentsInChildren<Transform>(); 
    }

 

    void OnDrawGizmos()
    {
    	//Draw Waypoints

        if (draw )
        {
            waypoints = gameObject.GetComponentsInChildren<Transform>();            
            foreach (Transform waypoint in waypoints)
            {
                  //Middle   
                  Gizmos.color = WaypointsColor;     
                  Gizmos.DrawSphere(waypoint.position, 1 );
                   //Middle
                  Gizmos.color = WaypointsColor;
                  Gizmos.DrawWireSphere(waypoint.position, 6 );
            }
     }
   }
}
