using UnityEngine;

/// <summary>
/// Spawns the chosen bike at the object tagged "Respawn", then follows it by copying its rotation
/// and position, with an offset during the countdown and while ragdolling.
/// </summary>
[AddComponentMenu("Camera-Control/Smooth Follow")]

public class SmoothFollowNew : MonoBehaviour
{
	public Transform target;
	public Transform targetLook;
	public bool isTargetRagdolling;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float smooth;
	private float lookOffset = 100;


	public GameObject[] playerBikes;
	public bool tiltCompensation;
	public bool invertTiltCompensation;

	private static bool goCam = false;
	private GameObject carspawnPrefab;
	private GameObject instantiatedCar;
	private GameObject spawn;
	private ACInput input;
	private ranking rankingScript;
	public bool debugMode;
	public int bikeIndex;
	private float countdownOffset = 0.0f;

	
	/// <summary>
	/// Prefab choice: debugMode uses playerBikes[bikeIndex]; otherwise the first bike whose
	/// RiderBikeSelector reports selected; otherwise playerBikes[0].
	/// </summary>
	void Start() 
	{
		// First find any relevant GameObjects we are using.
		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		rankingScript = FindObjectOfType(typeof(ranking)) as ranking;

		//Do we need to choose a different car?
		if (debugMode) {
			carspawnPrefab = playerBikes[bikeIndex];
		} else {
			foreach (GameObject playerBike in playerBikes) {
				RiderBikeSelector riderBikeSelector = playerBike.GetComponent<RiderBikeSelector>();
				if (riderBikeSelector!=null && riderBikeSelector.IsSelectedModel()) {
					carspawnPrefab = playerBike;
					break;
				}
			}

		}
		//If we still didn't pick a bike use the first one.
		if (carspawnPrefab == null) {
			carspawnPrefab = playerBikes[0];
		}

		//Now instantiate a car and aim the cameras at it.
		spawn = GameObject.FindWithTag("Respawn");

		if (spawn != null) {
			instantiatedCar = Instantiate(
				carspawnPrefab,
				spawn.transform.position,
				spawn.transform.rotation
				) as GameObject;

			//Randomise the rider
			instantiatedCar.GetComponent<RiderBikeSelector>().SetTextures();

			//Set car we are looking at and go.
			target = instantiatedCar.transform;
			isTargetRagdolling = false;

		}

		print("Tilt compensation "+ PlayerPrefs.GetInt("Tilt compensation"));
		// A stored value of 1 turns tilt compensation on; nothing here turns it off.
		if(PlayerPrefs.GetInt("Tilt compensation") == 1){
			tiltCompensation = true;
		}

	}

	/// <summary>
	/// Reuses the prefab picked in Start. The new bike must have Car and ACAttack in its children,
	/// or the reset calls fail.
	/// </summary>
	public GameObject RespawnPlayer (Transform destination) {
		
		//Instantiate a new car	
		instantiatedCar = Instantiate(
			carspawnPrefab,
			destination.transform.position,
			destination.transform.rotation
			) as GameObject;
		
		//Randomise the rider
		instantiatedCar.GetComponent<RiderBikeSelector>().SetTextures();
		
		Debug.Log ("We recreated the player");
		//Set car we are looking at and go.
		target = instantiatedCar.transform;
		isTargetRagdolling = false;
		
		//Reset car state
		instantiatedCar.GetComponentInChildren<Car>().SetRespawned();
		instantiatedCar.GetComponentInChildren<ACAttack>().SetRespawned();
		
		return instantiatedCar;
		
	}

	void Update()
	{
        // Retries every frame until a "Respawn" object exists, then spawns the prefab picked in
        // Start.
        if (spawn == null)
        {
		    //Now instantiate a car and aim the cameras at it.
		    spawn = GameObject.FindWithTag("Respawn");
		    if(spawn != null) {
			    instantiatedCar = Instantiate(carspawnPrefab, spawn.transform.position, spawn.transform.rotation) as GameObject;
                instantiatedCar.GetComponent<RiderBikeSelector>().SetTextures();
                Debug.Log("We created the player");
                target = instantiatedCar.transform;
			    isTargetRagdolling = false;
		    }
        }

        // Steps are per frame, not per second, so the zoom speed depends on frame rate. Distance
        // grows by 0.04 up to 15, or shrinks by 0.02 down to 10.
        if (goCam)
        {
            if (distance < 15)
                distance += 0.04f;
        }
        else
        {
            if(distance > 10)
                distance -= 0.02f;
        }
	}


	void LateUpdate() 
	{
		if (!target)
			return;

		//MAKE CAMERA LOOK IN THE EXACT SAME ROTATION AND FORWARD DIRECTION OF THE CAR

		//TAKE THE TARGET TRANSFORM'S ROTATION
		if (!isTargetRagdolling)
		{
			Quaternion targetRotation = target.rotation;
			Quaternion currentRotation = transform.rotation;
			Quaternion finalRotation = Quaternion.Slerp(currentRotation, targetRotation, rotationDamping * Time.deltaTime);
			Vector3 finalEulerAngle = finalRotation.eulerAngles;
			// Roll is dropped so the camera never banks with the bike.
			transform.rotation = Quaternion.Euler(finalEulerAngle.x, finalEulerAngle.y, 0.0f);
		}


		// The camera snaps onto the target; the offsets below are added after.
		transform.position = target.position;
		// During the countdown the camera drifts forward 0.4 units a second, then drifts back to a
		// floor of 0. A 3-second countdown ends 1.2 units ahead.
		if (rankingScript.IsDoingCountdown())
		{
			countdownOffset += Time.deltaTime*0.4f;
		}
		else
		{
			countdownOffset -= Time.deltaTime*0.4f;
			if (countdownOffset < 0.0f)
			{
				countdownOffset = 0.0f;
			}
		}

		transform.position += countdownOffset * target.forward;
		
		// Rotation is frozen while ragdolling. Position moves 60% of the way toward targetLook,
		// then rises 3 units.
		if(isTargetRagdolling)
		{
			transform.position += 0.6f* (targetLook.position - target.position);
			transform.position += new Vector3(0, 3,0);
		}
	}
}
