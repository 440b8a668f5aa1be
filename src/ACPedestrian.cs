/*
 * Walks a pedestrian through the child transforms of a waypoint container, whose renderers it
 * hides, and swaps it for a ragdoll when any rigidbody hits it. Awake spawns the visible model
 * under this object. Each physics step then sets the body one unit above the ground below it,
 * moves it forward and turns it toward the current waypoint. Entering that waypoint's trigger
 * moves the index forward or back, and once the index leaves the list the pedestrian stops moving.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class ACPedestrian : MonoBehaviour
{

	public GameObject waypointContainer;
    public GameObject ragdollPrefab;
    public GameObject modelPrefab;
	public Material modelMaterial;

    public bool forwards = true;

    public int startingWaypoint;

    public float walkSpeed = 1.5f;
    public float turnSpeed = 1.0f;

    /// <summary>
    /// Filled by GetWaypoints in child order; currentWaypoint indexes it and is only used while
    /// IsCurWayValid holds.
    /// </summary>
    private List<Transform> waypoints = new List<Transform>();
    private int currentWaypoint;
    private int lap = 1;

    private Animation animationControl;
    private SkinnedMeshRenderer skinnedMeshRenderer;

    private GameObject modelInstance;
    private GameObject ragdollInstance;
    private float velocity;
    private bool isDead;

    public void Awake()
    {
        GetWaypoints();

        currentWaypoint = startingWaypoint;

		// The model here and the ragdoll in Ragdoll are both placed 0.95 below this object's
		// position, so the swap lines up.
		Vector3 meshOffset = transform.position + new Vector3(0, -.95f, 0);
		//Rotate the mesh 180 degrees, because the current forward for the mesh is negative
		Quaternion meshRotate = transform.rotation * Quaternion.Euler(0.0f, 180.0f, 0.0f);
		
        modelInstance = Instantiate(modelPrefab, meshOffset, meshRotate) as GameObject;
        modelInstance.transform.parent = transform;
		
		//Set materials
		foreach(SkinnedMeshRenderer skinned in modelInstance.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			skinned.material = modelMaterial;
		}

        animationControl = GetComponentInChildren<Animation>();
        skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

        animationControl.Play("walk");
    }

    public void GetWaypoints()
    {
        // The result includes the container's own transform, which the loop skips; every other
        // descendant, nested ones too, becomes a waypoint and needs a renderer.
        Transform[] transforms = waypointContainer.GetComponentsInChildren<Transform>();
        waypoints.Clear();

        foreach (Transform tr in transforms)
        {
            if (tr != waypointContainer.transform)
            {
                tr.renderer.enabled = false;
                waypoints.Add(tr);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!IsCurWayValid())
        {
            return;
        }

        // Only the currently targeted waypoint's trigger counts. Walking back past index 0 gives
        // -1, and forward past the last gives Count; either one stops FixedUpdate.
        if (waypoints[currentWaypoint].collider == other)
        {
            if (forwards)
            {
                currentWaypoint++;
            }
            else
            {
                currentWaypoint--;
            }
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        // Any collider that carries a rigidbody kills the pedestrian, and isDead keeps a second
        // contact from spawning another ragdoll.
        if (other.rigidbody != null && !isDead)
        {
            isDead = true;
            Ragdoll();
        }
    }

    public void Ragdoll()
    {
		
        GameObject ragdoll = Instantiate( ragdollPrefab, 
										  transform.position - new Vector3( 0, .95f, 0 ), 
		                          		  transform.rotation ) as GameObject;

		//Set materials
		foreach(SkinnedMeshRenderer skinned in ragdoll.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			skinned.material = modelMaterial;
		}
		
        skinnedMeshRenderer.enabled = false;

        // Deactivating this object halts its FixedUpdate and collisions, leaving only the spawned
        // ragdoll visible.
        gameObject.SetActive(false);
    }

    public void FixedUpdate()
    {
        if (!IsCurWayValid() || isDead)
        {
            return;
        }

        NavigateTowardsWaypoint();
    }

    public void NavigateTowardsWaypoint()
    {
        RaycastHit hit;
        // The mask covers every layer except Pedestrian, so the downward ray passes through
        // pedestrians and hits what lies beneath.
        int layerMask = 1 << LayerMask.NameToLayer("Pedestrian");
        layerMask = ~layerMask;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMask))
        {
            // The body is reset to 1 unit above the hit point each step before moving, so it
            // follows the ground height. With walkSpeed 1.5 and a 0.02 s step, it advances 0.03
            // per step.
            rigidbody.position = hit.point + new Vector3(0, 1, 0);

            Vector3 velocity = transform.forward * walkSpeed;
            rigidbody.position += velocity * Time.deltaTime;

            Transform waypointTransform = waypoints[currentWaypoint];
            // The target keeps the pedestrian's own height, so the turn stays level.
            Vector3 targetPosition = new Vector3(waypointTransform.position.x, transform.position.y, waypointTransform.position.z);
            Vector3 targetDelta = (targetPosition - transform.position).normalized;

            Quaternion currentQuaternion = new Quaternion(0, 0, 0, 0);
            Quaternion targetQuaternion = new Quaternion(0, 0, 0, 0);
            currentQuaternion.SetLookRotation(transform.forward);

            targetQuaternion.SetLookRotation(targetDelta);
            // RotateTowards turns at most turnSpeed degrees per step, so 1.0 at 50 steps a second
            // gives about 50 degrees a second.
            rigidbody.rotation = Quaternion.RotateTowards(currentQuaternion, targetQuaternion, turnSpeed);
        }
    }

    public bool IsCurWayValid()
    {
        return currentWaypoint > -1 && currentWaypoint < waypoints.Count;
    }
}
