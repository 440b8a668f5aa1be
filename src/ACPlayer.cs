/*
 * Controls the player's bike object. It picks and cycles chase-camera views, detects tip-overs and
 * hands each one either to ACAttack or to a ragdoll crash, and ends the game on entering the
 * trigger named "bounds". Start must run before setCamPos, because it caches the camera and the
 * local-space offsets in origCamPos that setCamPos reads. On an airborne crash, Ragdoll spawns
 * rider and bike prefabs carrying the bike's motion, may attach an ACPlayerRespawner, aims the
 * camera at the ragdoll and deactivates this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ACPlayer : MonoBehaviour 
{
	public VehicleControl vehicle;
	
	public Transform m_HondaRagdoll;
	public Transform m_HarleyRagdoll;
	public Material ragdollMaterial;
	
	public Transform	m_HondaStaticBike;
	public Transform	m_HarleyStaticBike;
	public Material 	bikeMaterial;
	
	public GameObject 	rightEnemy;
	public GameObject 	leftEnemy;
	
	public float 		m_CrashVelocity = 50.0f; 	// as measured by the velocity upon collision
	public float		crashSlopeLimit = 60.0f; 	// as measured by the vehicles local z rotation
	public float		m_DeathVelocity = 40.28f; 	// as measured by the velocity of the player upon landing
	
	public bool 		isHonda;
	/// <summary>
	/// Index 1 is used for the crash view and index 2 for the reverse view; the camera-cycle button
	/// skips index 2.
	/// </summary>
	public Transform[] 	cameraPos;
	
	public AudioClip 	bikeCrashClip;
	public AudioClip	bodyCrashClip;
	
	private Camera 		m_Camera;
	private pauseMenu 	m_PauseMenu;
	private ACAttack 	m_Attack;
	
	private int camPos;
	/// <summary>
	/// Offsets of each cameraPos point in this object's local space, captured once in Start;
	/// setCamPos compares them with the points' current world positions.
	/// </summary>
	private List<Vector3> origCamPos = new List<Vector3>();
	private ACInput  input;
	private ranking  rankScript;
	private bool isReverseCamera;
	
	public void Start()
	{
		vehicle = GetComponent<VehicleControl>();
		
		m_Camera = GameObject.FindWithTag("MainCamera").camera;
		if (null == m_Camera)
		{
			print("Could not find object with tag \"MainCamera\"");
		}
		
		m_PauseMenu = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
		m_Attack = GetComponentInChildren<ACAttack>();
		
		if(cameraPos.Length == 0)
		{
			Debug.LogError("ACPlayer: No camera positions assigned to Camera Pos");
		}
		else
		{
			origCamPos.Clear();
			foreach(Transform pos in cameraPos)
			{
				origCamPos.Add(transform.InverseTransformPoint(pos.position));
			}
			camPos = 0;
			setCamPos(camPos);	
		}
		
		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
	}
	
	public void setCamPos(int i)
	{
		if(cameraPos.Length == 0)
		{
			Debug.LogError("ACPlayer: No camera positions assigned to Camera Pos");
			return;
		}
		
		// An index past the end is ignored, so with fewer than three points the view simply stays
		// put when reverse is held.
		if(i < cameraPos.Length)
		{
			SmoothFollowNew sf = m_Camera.GetComponentInChildren<SmoothFollowNew>();
			
			Transform 	tpos 	= cameraPos[i];
			// ppos is where point i would be now if it had kept the offset recorded at Start.
			Vector3 	ppos 	= transform.TransformPoint(origCamPos[i]);
			
			sf.target = tpos;
			
			// The point's drift from that recorded spot, turned into local axes, gives the follow
			// distance (z) and height (y); a point that has not moved yields zero for both.
			Vector3 delta = tpos.position - ppos;
			delta = transform.InverseTransformDirection(delta);
			
			sf.distance = delta.z;
			sf.height = delta.y;
		}
	}
	
	public void Update()
	{
		if(input.GetReverseCamera())	// just for swithing to reverse, not toggle
		{
			// Only on the first frame reverse is held, so the view is not reset every frame.
			if(!isReverseCamera)	
				setCamPos(2);
		}
		else 
		{
			if(input.GetCameraDown())
			{
				// With four points cycling goes 0, 1, 3, 0; with three points, 1 goes to 3 and
				// wraps to 0.
				camPos ++;		
				if (camPos == 2)
					camPos++;
					
				if(camPos >= cameraPos.Length)
				{
					camPos = 0;
				}
				
				setCamPos(camPos);
				// The chosen index is saved under "CameraPosition"; it is not read back here.
				PlayerPrefs.SetInt ("CameraPosition", camPos);
			}
			else
				if(isReverseCamera)
					setCamPos(camPos);	
		}
		// Stored after the checks above so that next frame it holds this frame's reverse state.
		isReverseCamera = input.GetReverseCamera();
		
		// Check for crashes
		float angle = transform.localRotation.eulerAngles.z;
		
		// Roll between crashSlopeLimit and 360 less it (60 and 300 degrees by default) counts as
		// tipped over; eulerAngles z is already 0 to 360, so Abs changes nothing.
		if(Mathf.Abs(angle) > crashSlopeLimit && Mathf.Abs(angle) < 360 - crashSlopeLimit && !m_Attack.HasCrashed())
		{
			// An airborne tip-over ragdolls the rider, passing decLives' result as lives left; on
			// the ground the crash goes to ACAttack. The HasCrashed check stops it repeating.
			if(m_Attack.IsInAir())
			{
				Ragdoll(rankScript.decLives());
			}

			else
			{
				m_Attack.Crash();
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Looked up again here in case a trigger fires before Start has run.
		if(!rankScript)
		{
			rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		}
		
		rankScript.CheckForWaypointTrigger(other);
		
		if(other.name == "bounds")
		{
			m_PauseMenu.OnGameOver();
		}
	}
	
	public void Ragdoll(int livesLeft)
	{
		if(isHonda)
		{
			// Without both prefabs for the selected bike no crash is spawned and the player stays
			// active.
			if(m_HondaRagdoll == null || m_HondaStaticBike == null) return;
		}
		else
		{
			if(m_HarleyRagdoll == null || m_HarleyStaticBike == null) return;
		}
		
		// Captured first, since this object is deactivated at the end.
		Vector3 vel = rigidbody.velocity;
		Vector3 angular = rigidbody.angularVelocity;
		
		Vector3 rpos = transform.position - new Vector3(0.0f, 0.0f, 0.0f);
		// The rider is spawned tilted an extra 45 degrees about x.
		Quaternion rrot = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(45.0f, 0.0f, 0.0f));
		Transform ragdoll = null;
		
		if(isHonda)
		{
			ragdoll = Instantiate(m_HondaRagdoll, rpos, rrot) as Transform;
		}
		else
		{
			ragdoll = Instantiate(m_HarleyRagdoll, rpos, rrot) as Transform;
		}
		
		foreach(Renderer render in ragdoll.GetComponentsInChildren<Renderer>())
		{
			render.material = ragdollMaterial;
		}
		
		// The static bike is dropped 1.25 units below the player's position.
		Vector3 bpos = transform.position - new Vector3(0.0f, 1.25f, 0.0f);
		Transform bike = null;
		
		if(isHonda)
		{
			bike = Instantiate(m_HondaStaticBike, bpos, transform.rotation) as Transform;
		}
		else
		{
			bike = Instantiate(m_HarleyStaticBike, bpos, transform.rotation) as Transform;
		}
		
		foreach(Renderer render in bike.GetComponentsInChildren<Renderer>())
		{
			render.material = bikeMaterial;
		}
		
		// The ragdoll body is found by tag across the scene, not inside the spawned ragdoll.
		Rigidbody ragdollBody = GameObject.FindWithTag("ragdoll rigidbody").GetComponent<Rigidbody>();
		Rigidbody bikeBody = bike.GetComponentInChildren<Rigidbody>();
		
		if(ragdollBody && bikeBody)
		{
			// change renderers of ragdoll and (temp) bike per oem specifications
			gameObject.GetComponent<RiderBikeSelector>().SetTextures(
				ragdoll.GetComponentInChildren<Renderer>(), bike.GetComponentInChildren<Renderer>());

			// The rider is thrown at five times the bike's velocity: 8 m/s forward becomes 40 m/s,
			// while the bike keeps 8.
			ragdollBody.velocity = vel * 5.0f;
			bikeBody.velocity = vel;
			
			ragdollBody.angularVelocity = angular;
			bikeBody.angularVelocity = angular;
			
			foreach(Rigidbody rb in ragdoll.GetComponentsInChildren<Rigidbody>())
			{
				rb.drag = 1.0f;
			}
			bikeBody.drag = 1.0f;
			
			// With no lives left no respawner is added, so nothing brings the player back.
			if(livesLeft > 0)
			{
				ACPlayerRespawner respawner = ragdollBody.gameObject.AddComponent<ACPlayerRespawner>();
				
				// The respawner keeps this deactivated object and destroys it once the new player
				// is spawned.
				respawner.oldTransform = gameObject.transform;
				
				respawner.bike = bike.gameObject;
				respawner.ragdoll = ragdoll.gameObject;
				
				respawner.bikeBody = bikeBody.gameObject;
				respawner.ragdollBody = ragdollBody.gameObject;
				
				respawner.bikeCrashClip = bikeCrashClip;
				respawner.bodyCrashClip = bodyCrashClip;
				
				respawner.totalSeconds = 3.0f;
				respawner.nitroCount = gameObject.GetComponent<Car>().GetNitro();
				
				respawner.PlayCrashSound();
			}
		}
		else
		{
			print ("Error could not find rigidbody in ragdoll or bike");
		}
		
		// Crash view first, then the follow script is aimed at the ragdoll.
		setCamPos(1);
		
		SmoothFollowNew sf = m_Camera.GetComponentInChildren<SmoothFollowNew>();
		if(sf)
		{
			sf.target = ragdoll.transform;
			sf.targetLook = ragdollBody.transform;
			sf.isTargetRagdolling = true;
		}
		
		gameObject.SetActive(false);
	}
}
