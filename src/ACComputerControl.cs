/*
 * Drives a computer-controlled racer whose Update either pulls alongside the player to attack or
 * follows an ordered list of waypoints gathered from waypointContainer's children. Progress is
 * held in currentWaypoint as an index counted across all laps, and subtracting waypoints.Count *
 * (lap - 1) from it gives the in-lap index used for every list access. OnTriggerEnter advances
 * that index when the car enters the current waypoint's collider. While attacking, the car claims
 * the player's leftEnemy or rightEnemy slot, and it releases the slot when it crashes, stops
 * targeting or navigates by waypoint. Start must run before Update, because it fills the waypoint
 * list and looks up the pause menu that Update reads first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ACComputerControl : MonoBehaviour {
	//Wheel Collider Vars
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;

	//Physic Vars
	public Transform centerOfMass;
	public Transform rearContactPatch;
	
	//Waypoint collections
	public GameObject waypointContainer;
	/// <summary>
	/// Filled by GetWaypoints in child order; the container's own transform is left out.
	/// </summary>
	List<Transform> waypoints = new List<Transform>();
	/// <summary>
	/// Lap counting starts at 1, so for example with 20 waypoints, lap 2 and currentWaypoint 23 the
	/// in-lap index is 23 - 20 * 1 = 3.
	/// </summary>
	int lap = 1;
	/// <summary>
	/// One list per lap, at index lap - 1, holding the in-lap waypoint indices already crossed in
	/// that lap.
	/// </summary>
	List<List<int>> passedWaypoints = new List<List<int>>();

	//Racer Behavior Vars
	public float resetTime = 5;
	public bool catchUp = true;
	public bool canTargetPlayer = true;
	public float attackOffset = 1.5f;
	public float minimumTargetSpeed = 150;
	public bool instantStart;
	public bool doLaps;


	//****TUNE HANDLING HERE****
	UnityEngine.WheelFrictionCurve wfc;
	float[] engineForceValues;
	float[] gearSpeeds;

	//****OTHER STUFF****
	float resetTimer;
	float wheelRadius = 0.4f;

	
	float currentEnginePower;
	int currentGear;
	public bool isCop, isCar;
	bool canSteer;
	bool canDrive;
	
	public int startingWaypoint;
	
	float topSpeed;
	int currentWaypoint;
	Array checkpointID;

	GameObject playerObject;

	public bool isActive;

	pauseMenu pauseMenuObject;

	ACEnemy enemyScript;
	ranking rankScript;
	/// <summary>
	/// In-lap index of the last waypoint crossed; the track-distance helpers measure from it.
	/// </summary>
	int trackCheckpoint;

	//Behavior
	public float crashDragTime = 0.5f;
	public float velAccel = 10;
	Vector3 lastDirection = Vector3.zero;
	public float waypointMaxSpeedAhead = 50;
	public float waypointMaxSpeedBehind = 150;
	public float waypointAcceleration = 10;
	public float waypointMaxSpeed = 65;
	float waypointRotationSpeed = 45;
	bool stopMoving;

	public GameObject physics;
	public Transform targetVis;

	float angle;
	bool isTargetingPlayer;
	bool isWithinClipDist;
	float vel;
	float maxSpeed;
	Quaternion curRot;
	float yaw;
	/// <summary>
	/// Countdown in seconds; while it is above zero, Update only settles the car onto the ground.
	/// </summary>
	float preRaceTime;

	public void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Enemy"){
			ACEnemy enemyScript = collision.gameObject.GetComponentInChildren<ACEnemy>();
			if(enemyScript){
				enemyScript.Crash();
			}
		}
	}

	public void OnTriggerEnter(Collider other){
		ACStuntTrigger stuntTrigger = other.gameObject.GetComponent<ACStuntTrigger>();
		if(stuntTrigger && enemyScript){
			enemyScript.OnStuntTrigger();
		}

		ACRagdollTrigger theTrigger = other.GetComponentInChildren<ACRagdollTrigger>();
		if(theTrigger && theTrigger.IsTrigger && GetSpeed(rigidbody) > theTrigger.MinSpeed){
		}

		if(null == waypoints){
			return;
		}

		// Converts the absolute waypoint count into the index within the current lap.
		int waypoint = currentWaypoint - waypoints.Count * (lap - 1);
		// Creates this lap's passed-set on first use.
		if( passedWaypoints.Count == (lap - 1) ){
			passedWaypoints.Add( new List<int>() );
		}

		// Because && binds tighter than ||, the trigger counts if the waypoint has not been passed
		// this lap, or if it is index 0 and every waypoint of the lap is already in the set.
		if( waypoint == 0 && passedWaypoints[lap-1].Count == waypoints.Count ||
			!passedWaypoints[lap-1].Contains(waypoint) ){
			// Only the collider of the current target waypoint advances progress; entering any
			// other waypoint does nothing.
			if(waypoints[waypoint].collider == other){
				// Without laps, reaching the last waypoint sets stopMoving instead of advancing,
				// so currentWaypoint never runs past the list.
				if(currentWaypoint + 1 < waypoints.Count || doLaps){
					currentWaypoint++;
					trackCheckpoint = waypoint;
					passedWaypoints[lap-1].Add(waypoint);
					// Crossing a multiple of the waypoint count starts a new lap with a new
					// passed-set.
					if( currentWaypoint >= (waypoints.Count * lap) ){
						++lap;
						if( passedWaypoints.Count == (lap-1) ){
							passedWaypoints.Add(new List<int>());
						}
					}
				}else if(!doLaps && currentWaypoint + 1 >= waypoints.Count){
					stopMoving = true;
				}
			}
		}
	}

	public void Start(){
		// Each engine level adds 3% to top speeds and 5% to accelerations; for example, level 10
		// gives factors of 1.3 and 1.5.
		float velEngMlt  = 1 + AllStatsManager.GetEngine() * 0.03f;
		float accEngMlt = 1 + AllStatsManager.GetEngine() * 0.05f;
		
		velAccel *= accEngMlt;
		waypointMaxSpeedAhead *= velEngMlt;
		waypointMaxSpeedBehind *= velEngMlt; 
		waypointAcceleration *= accEngMlt;
		waypointMaxSpeed *= velEngMlt;
		
		// Lowers the mass centre first; SetupCenterOfMass replaces it when a centerOfMass
		// transform is assigned.
		rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, -1.5f, rigidbody.centerOfMass.z);
		rigidbody.isKinematic = false;
		// Setup Center of Mass
		SetupCenterOfMass();
		//Find waypoints
		GetWaypoints();

		currentWaypoint = startingWaypoint;

		if(!instantStart){
			preRaceTime = 3.0f;
		}

		// Requires an object tagged "level control" that carries a pauseMenu, or this line fails.
		pauseMenuObject = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
		enemyScript = GetComponentInChildren<ACEnemy>();
		// Cops need an ACEnemy on themselves or a child here.
		if(isCop){
			enemyScript.SetCop();
		}
	}

	/// <summary>
	/// Gets the waypoints.
	/// </summary>
	public void GetWaypoints ()
	{
		if (waypointContainer == null)
			return;

		// Find And Add Waypoints To List

		Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();
		waypoints.Clear();
		foreach (Transform potentialWaypoint in potentialWaypoints) {
			// GetComponentsInChildren also returns the container itself and any deeper
			// descendants, so only the container is filtered out.
			if (potentialWaypoint != waypointContainer.transform) {
				waypoints.Add(potentialWaypoint);
			}
		}
	}


	public float GetSteer(){
		return -rigidbody.angularVelocity.y * 10;
	}

	public void SetCrashVel(){
		// Hands the kinematic speed to the physics body once as forward velocity, then zeroes vel
		// so Update does not call this again.
		Vector3 velVec = transform.forward * vel;
		rigidbody.velocity = velVec;
		vel = 0;
	}
	
	public void SetCrashDrag(){
		float oldDrag = rigidbody.drag;
		// Drag grows by deltaTime / crashDragTime of its own value, capped at 1; for example, drag
		// 0.5, a 0.02 s frame and crashDragTime 0.5 give 0.5 + 0.02 = 0.52.
		float mlt = Time.deltaTime / crashDragTime;
		float delta = oldDrag * mlt;
		rigidbody.drag = Mathf.Min(oldDrag + delta,1);
	}
	
	// Update is called once per frame
	public void Update () {
		if(pauseMenuObject.IsActive()){
			return;
		}
		
		// Vehicles marked isCar stay idle until Activate is called.
		if(isCar && false == isActive){
			return;
		}
		
		preRaceTime = Mathf.Max(preRaceTime - Time.deltaTime, 0);	
		if(preRaceTime != 0){
			TouchGround();
			return;
		}

		
		// Guards every later waypoints[...] access against an out-of-range in-lap index.
		if(false == IsCurWayValid()){
			return;
		}
		
		if(null == playerObject){
			playerObject = GameObject.FindWithTag("player");
		}
		
		if(null == playerObject){
			return;
		}
		
		if(!rankScript){
			rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		}
		
		ACPlayer playerScript = playerObject.GetComponent<ACPlayer>();
		if(null == playerScript){
			return;
		}
		
		VehicleControl vehCont = playerObject.GetComponent<VehicleControl>();

		// A crashed car gives its motion to physics, slows through drag, frees any player slot it
		// held and skips all steering.
		if(enemyScript && enemyScript.HasCrashed()){
			if(vel > 0){
				SetCrashVel();
			}
			float drag = rigidbody.drag;
			if(drag < 1){
				SetCrashDrag();
			}
			if(playerScript.leftEnemy == gameObject){
				playerScript.leftEnemy = null;
			}else if(playerScript.rightEnemy == gameObject){
				playerScript.rightEnemy = null;
			}
			isWithinClipDist = false;
			isTargetingPlayer = false;
			return;
		}
		
		CheckIfVehicleIsFlipped();
		
		// Compares this car's absolute waypoint count with the player's checkpoint count from the
		// ranking script.
		int waypointDiff = GetCurrentWaypoint() - rankScript.GetCheckpoints();
		float playerSpeed = GetSpeed(playerObject.rigidbody);
		float sqrDistPlr = (playerObject.transform.position - transform.position).sqrMagnitude;
		float engageDist = 50;
		float clipDist = 20;
		Vector3 target = new Vector3();
		// In the player's local space, a positive x means this car is on the player's right.
		Vector3 relPosPlr = playerObject.transform.InverseTransformPoint(transform.position);
		
		int currentWayPntInLap = currentWaypoint - waypoints.Count * (lap-1);
		Vector3 relWayVecPlr = waypoints[currentWayPntInLap].InverseTransformPoint(transform.position);
		Vector3 relPlrVecWay = waypoints[currentWayPntInLap].InverseTransformPoint(playerObject.transform.position);
		// In the current waypoint's frame, the car's z is lower than the player's, so the car lies
		// behind the player along that waypoint's forward axis.
		bool isOnWrongSidePlr = relWayVecPlr.z < relPlrVecWay.z;
		
		// A non-cop target is dropped when the player is too slow, has left clip range after being
		// in it, is more than 500 units away, uses nitro or is inactive.
		if( isTargetingPlayer && (false == isCop) &&
			(
				playerSpeed < minimumTargetSpeed ||
				( 
				 (isWithinClipDist && sqrDistPlr > clipDist*clipDist ) ||
				  sqrDistPlr > 500 * 500 || vehCont.IsInNitro() == true || !playerScript.gameObject.activeInHierarchy ) ) ){
					isTargetingPlayer = false;
					isWithinClipDist = false;
					if(playerScript.leftEnemy == gameObject){
						playerScript.leftEnemy = null;
					}else if(playerScript.rightEnemy == gameObject){
						playerScript.rightEnemy = null;
					}
		}
		
		float minPlayerSpeed = 100;
		if(isCop){
			minPlayerSpeed = 0;
		}
		
		// Aims at a point attackOffset to the side of the player that the car is on, and engages
		// only if that slot is free, the car is within one waypoint of the player, the player is
		// fast enough (any speed for cops) and within 50 units, the car is behind and no nitro is
		// in use.
		if(relPosPlr.x > 0){
			target = playerObject.transform.position + playerObject.transform.right * attackOffset;
			if(null == playerScript.rightEnemy &&
				Mathf.Abs(waypointDiff) < 2 &&
				playerSpeed > minPlayerSpeed &&
			   sqrDistPlr < engageDist*engageDist && isOnWrongSidePlr && !vehCont.IsInNitro() ){
				isTargetingPlayer = true;
			}
		}else{
			target = playerObject.transform.position + -playerObject.transform.right * attackOffset;
			if(null == playerScript.leftEnemy &&
				Mathf.Abs(waypointDiff) < 2 &&
				playerSpeed > minPlayerSpeed &&
				sqrDistPlr < engageDist*engageDist && isOnWrongSidePlr && !vehCont.IsInNitro() ){
				isTargetingPlayer = true;
			}
		}
		
		if(false == playerScript.gameObject.activeInHierarchy){
			isTargetingPlayer = false;
		}
		
		// When attacking is disabled or there is no target, the car falls through to waypoint
		// navigation.
		if(canTargetPlayer == true && isTargetingPlayer == true ){
			if(relPosPlr.x > 0){
				playerScript.rightEnemy = gameObject;
				
			}else{
				playerScript.leftEnemy = gameObject;
			}
			if(sqrDistPlr < clipDist * clipDist){
				isWithinClipDist = true;
			}else{
				isWithinClipDist = false;
			}
			rigidbody.isKinematic = false;
			
			Vector3 relPosTrgt = transform.InverseTransformPoint(target);
			float intensity = relPosTrgt.magnitude;
			// Avoids a division by zero when the car sits exactly on the target.
			if(0 == intensity){
				intensity = 1e-19f;
			}
			// The lateral share of the offset, times 5, lies in -5..5; squared with its sign, it
			// adds up to ±25 degrees to the player's heading. For example, x = 1 at distance 2
			// gives 2.5, which adds 6.25 degrees.
			float angle =  (relPosTrgt.x/intensity)*5;
			
			Vector3 euPlr = playerObject.transform.rotation.eulerAngles;
			Vector3 euTrgt = transform.rotation.eulerAngles;
			float targetYaw = euPlr.y + angle*angle * Mathf.Sign( angle );
			
			Quaternion qTrgt = Quaternion.Euler(euTrgt);
			Quaternion qCur = Quaternion.Euler(0, targetYaw, 0);
			// Turns at most 90 degrees per second.
			transform.rotation = Quaternion.RotateTowards(qTrgt,qCur, 90 * Time.deltaTime);
			float relTrgtZ = relPosTrgt.z;
			
			float vLocZPlr = playerObject.transform.InverseTransformDirection(playerObject.rigidbody.velocity).z;
			
			float posVLocZPlr = Mathf.Max(vLocZPlr, 0);
			
			// Speed cap is the player's forward speed (never negative) plus how far the target
			// lies ahead, clamped to 0..200, so the car gains on a target ahead and eases off one
			// behind.
			maxSpeed = Mathf.Clamp( posVLocZPlr + relTrgtZ, 0, 200);
			
			velAccel = 50;
			
			if(vel > maxSpeed){
				vel -= velAccel * Time.deltaTime;
				vel = Mathf.Max(vel,0);
			}else{
				vel += velAccel * Time.deltaTime;
				vel = Mathf.Min(vel,200);
			}
			
			
			Vector3 velTmp = (target - transform.position).normalized * vel;
			Vector3 step = (velTmp * Time.deltaTime);
			// Snaps onto the target rather than stepping past it.
			if(step.sqrMagnitude > (target-transform.position).sqrMagnitude){
				transform.position = target;
			}else{
				transform.position += velTmp * Time.deltaTime;
			}
		}else{
			// Cops without a target are not moved in this branch.
			if(false == isCop){
				CalculateState();
				NavigateTowardsWaypoint(playerScript);
			}
		}

		//****SHOWS THE CURRENT WAY POINT****
		int currentWayPnt = currentWaypoint - waypoints.Count * (lap-1);
		Transform curWay = waypoints[currentWayPnt];
		curWay.renderer.material.color = new Color( 1,0,0, 0.25f);
		if(currentWayPnt > 0){
			waypoints[currentWayPnt-1].renderer.material.color = new Color( 1, 1, 1, 0.25f);
		}
		
		if(targetVis){
			targetVis.position = target;
		}
	}

	public float GetSpeed(Rigidbody body){
		// Forward speed along the body's own axis, m/s to km/h (x3.6); negative when moving
		// backward.
		return body.transform.InverseTransformDirection(body.velocity).z * 3600 / 1000;
	}

	/// <summary>
	/// Wraps past the last index back to 0; GetPrevWay wraps below 0 to the last index.
	/// </summary>
	public int GetNextWay(int idx){
		int waypointIdx = idx + 1;
		int lastIdx = waypoints.Count - 1;
		if(waypointIdx > lastIdx){
			waypointIdx = 0;
		}
		return waypointIdx;
	}

	public int GetPrevWay(int idx){
		int waypointIdx = idx - 1;
		int lastIdx = waypoints.Count - 1;
		if(waypointIdx < 0){
			waypointIdx = lastIdx;
		}
		return waypointIdx;
	}

	/// <summary>
	/// Distance from the player to the waypoint along that waypoint's forward axis only, ignoring
	/// sideways offset.
	/// </summary>
	public float GetPlrWayDist(int idx){
		Transform wayPnt = waypoints[idx];
		Transform playerTrans = playerObject.transform;
		Vector3 plrGlob = playerTrans.position;
		Vector3 pntLoc = wayPnt.InverseTransformPoint(plrGlob);
		float locPntLen = Mathf.Abs(pntLoc.z);
		return locPntLen;
	}

	public float GetWayDist(int idx){
		if(false == IsCurWayValid()){
			return 0;
		}
		Transform wayPnt = waypoints[idx];
		Vector3 vehGlob = transform.position;
		Vector3 pntLoc = wayPnt.InverseTransformPoint(vehGlob);
		float locPntLen = Mathf.Abs(pntLoc.z);
		return locPntLen;
	}

	/// <summary>
	/// Length of the projection of pos onto the segment from the previous waypoint to idx, measured
	/// from the previous waypoint; for example, previous (0,0,0), current (10,0,0) and pos (4,3,0)
	/// give 4.
	/// </summary>
	public float GetPrevWayDist(int idx, Vector3 pos){
		int prevWayIdx = GetPrevWay(idx);
		Transform wayPnt = waypoints[idx];
		Transform wayPntPrev = waypoints[prevWayIdx];
		Vector3 prevWayPos = wayPntPrev.position;
		Vector3 curWayPos = wayPnt.position;
		Vector3 segmentDir = curWayPos - prevWayPos;
		Vector3 posOffset = pos - prevWayPos;
		segmentDir = segmentDir.normalized;
		Vector3 vecProj = Vector3.Dot(segmentDir,posOffset) * segmentDir;
		float distProj = vecProj.magnitude;
		return distProj;
	}

	/// <summary>
	/// Same segment, but measured from waypoint idx; the example above gives |4 - 10| = 6.
	/// </summary>
	public float GetNextWayDist(int idx, Vector3 pos){
		int prevWayIdx = GetPrevWay(idx);
		Transform wayPnt = waypoints[idx];
		Transform wayPntPrev = waypoints[prevWayIdx];
		Vector3 prevWayPos = wayPntPrev.position;
		Vector3 curWayPos = wayPnt.position;
		Vector3 segmentDir = curWayPos - prevWayPos;
		Vector3 posOffset = pos - curWayPos;
		segmentDir = segmentDir.normalized;
		Vector3 vecProj = Vector3.Dot(segmentDir,posOffset) * segmentDir;
		float distProj = vecProj.magnitude;
		return distProj;
	}

	public float GetWayWayDist(int idx){
		int nextWay = GetNextWay(idx);
		Transform wayPnt = waypoints[idx];
		Transform nextWayPnt = waypoints[nextWay];
		Vector3 vecWayPnt = wayPnt.position;
		Vector3 vecNxtWayPnt = nextWayPnt.position;
		Vector3 vecBetWayPnts = vecNxtWayPnt - vecWayPnt;
		float euclDistaBetWays = vecBetWayPnts.magnitude;
		return euclDistaBetWays;
	}

	/// <summary>
	/// Sums count consecutive segment lengths from beginIdx, wrapping at the list end; count 0
	/// returns 0.
	/// </summary>
	public float GetWayWayDist(int beginIdx, int count){
		int curIdx = beginIdx;
		float dist = 0;
		for(int i = 0; i < count; ++i){
			float subDist = GetWayWayDist(curIdx );
			dist += subDist;
			curIdx = GetNextWay(curIdx);
		}
		return dist;

	}

	/// <summary>
	/// Track distance when this car is ahead: from the player to the end of the player's segment,
	/// plus the whole segments in between (absWayDiff - 1, at least 0), plus this car's progress
	/// from its previous waypoint.
	/// </summary>
	public float GetPlrDistBehind(int absWayDiff){
		int curWay = rankScript.GetTrackCheckpoint();
		Transform plrTrans = playerObject.transform;
		Vector3 curPos = plrTrans.position;
		float distToNextWayPlr = GetNextWayDist(curWay, curPos);
		int wayDist = Mathf.Max(absWayDiff - 1, 0);
		float distBetWays = GetWayWayDist(curWay, wayDist);
		int trackCurWay = GetTrackWaypoint();
		Vector3 curVehPos = transform.position;
		float distToPrevVeh = GetPrevWayDist(trackCurWay, curVehPos);
		float totalDist = distToNextWayPlr + distBetWays + distToPrevVeh;
		return totalDist;
	}

	//Chasin behind the player
	public float GetPlrDistAhead(int absWayDiff){
		// Mirror of GetPlrDistBehind with the roles of this car and the player swapped.
		int curWay = GetTrackWaypoint();
		Vector3 curPos = transform.position;
		float distToNextWayVeh = GetNextWayDist(curWay, curPos);
		int wayDist = Mathf.Max(absWayDiff - 1, 0);
		float distBetWays = GetWayWayDist(curWay, wayDist);
		int playerCurWay = rankScript.GetTrackCheckpoint();
		Transform plrTrans = playerObject.transform;
		Vector3 playerCurPos = plrTrans.position;
		float distToPrevPlr = GetPrevWayDist(playerCurWay, playerCurPos);
		float totalDist = distToNextWayVeh + distBetWays + distToPrevPlr;
		return totalDist;
	}

	public float GetPlrDistCur(){
		return 0;
	}

	/// <summary>
	/// Chooses the distance estimate by which side of the player this car is, using the sign of the
	/// waypoint difference.
	/// </summary>
	public float GetPlrDist(){
		int checkPnt = rankScript.GetCheckpoints();
		int wayPntDiff = currentWaypoint - checkPnt;
		int absWayDiff = Mathf.Abs(wayPntDiff);
		
		float dist = 0;
		if(wayPntDiff > 0){
			dist = GetPlrDistBehind(absWayDiff);
		}else if(wayPntDiff < 0){
			dist = GetPlrDistAhead(absWayDiff);
		}else{
			dist = GetPlrDistCur();
		}

		return dist;
	}

	public void NavigateTowardsWaypoint(ACPlayer playerScript){
		if(stopMoving){
			TouchGround();
			if(playerScript.leftEnemy == gameObject){
				playerScript.leftEnemy = null;
			}else if(playerScript.rightEnemy == gameObject){
				playerScript.rightEnemy = null;
			}

			return;
		}

		int currentWayPoint = GetCurrentWaypoint();
		int playerCurrentWaypoint = rankScript.GetCheckpoints();
		
		int waypointDiff = currentWayPoint - playerCurrentWaypoint;
		
		// Waypoint driving moves the transform directly, so physics is switched off.
		rigidbody.isKinematic = true;
		
		int waypointAdjusted = currentWaypoint - waypoints.Count * (lap-1);
		Transform goalWaypoint = waypoints[waypointAdjusted];
		Vector3 gwp = goalWaypoint.position;
		Vector3 goalPnt = new Vector3(gwp.x, transform.position.y, gwp.z);
		
		Vector3 dir = (goalPnt - transform.position).normalized;
		
		Quaternion fromRot = new Quaternion(0,0,0,0);
		Quaternion toRot = new Quaternion(0,0,0,0);
		
		//Catch up
		if(catchUp == true){
			// At or ahead of the player's checkpoint count, the car uses the ahead cap; behind it,
			// it uses the usually higher behind cap.
			if(waypointDiff > -1){
				maxSpeed = waypointMaxSpeedAhead;
			}
			else{
				maxSpeed = waypointMaxSpeedBehind;
			}
		} else {
			maxSpeed = waypointMaxSpeed;
		}
		
		velAccel = waypointAcceleration;
		// Moves vel toward maxSpeed by velAccel per second without overshooting it.
		if(vel > maxSpeed){
			vel -= velAccel * Time.deltaTime;
			vel = Mathf.Max(vel,maxSpeed);
		}else{
			vel += velAccel * Time.deltaTime;
			vel = Mathf.Min(vel,maxSpeed);
		}
		
		Vector3 velTmp = transform.forward * vel;
		transform.position += velTmp * Time.deltaTime;
		
		TouchGround();
		
		
		float yawGoal = goalWaypoint.localEulerAngles.y;
		float fromRotationSpeed = 50;
		
		if(yaw > yawGoal){
			yaw -=	fromRotationSpeed * Time.deltaTime;
			yaw = Mathf.Max(yaw, yawGoal);
		}else{
			yaw += fromRotationSpeed * Time.deltaTime;
			yaw = Mathf.Min(yaw, yawGoal);
		}
		
		fromRot.SetLookRotation(transform.forward);
		toRot.SetLookRotation(dir);
		
		// Turn rate grows with the square of speed: vel 20 gives 20 degrees per second, while vel
		// 40 gives 80.
		float turnRate = Mathf.Pow(vel,2) * 0.05f;
		
		float turnStep = turnRate * Time.deltaTime;
		
		transform.rotation = Quaternion.RotateTowards(fromRot, toRot, turnStep);
		if(playerScript.leftEnemy == gameObject){
			playerScript.leftEnemy = null;
		}else if(playerScript.rightEnemy == gameObject){
			playerScript.rightEnemy = null;
		}
	}

	public void TouchGround(){
		//Trick to touch ground
		rigidbody.isKinematic = true;
		// Lifts the car 10 units and sweeps its collider down up to 1000, so it lands on the
		// surface even when slightly embedded; on a miss, it returns to its old height.
		transform.position = new Vector3(transform.position.x, transform.position.y + 10, transform.position.z);

		RaycastHit vInfo;
		/* Sweep down to find where the ground is below us */
		bool hit = rigidbody.SweepTest(-transform.up, out vInfo, 1000);
		if ( hit )
		{
			transform.position = new Vector3( transform.position.x, transform.position.y - vInfo.distance, transform.position.z );
			// Right crossed with the ground normal gives a forward direction lying in the ground
			// plane.
			transform.forward = Vector3.Cross(transform.right, vInfo.normal);
		} else {
			transform.position = new Vector3(transform.position.x, transform.position.y - 10, transform.position.z);
		}
	}

	public void LateUpdate(){
	}

	/// <summary>
	/// Setups the center of mass.
	/// </summary>
	public void SetupCenterOfMass()
	{
		if (null != centerOfMass)
			rigidbody.centerOfMass = centerOfMass.localPosition;
	}

	/// <summary>
	/// If the vehicle stays rolled too far for longer than the reset time, flip it upright again.
	/// </summary>
	public void CheckIfVehicleIsFlipped()
	{
		// A roll between 80 and 280 degrees counts as flipped; the timer restarts as soon as the
		// car is upright.
		if (transform.localEulerAngles.z > 80 &&
		    transform.localEulerAngles.z < 280) {
			resetTimer += Time.deltaTime;
		} else {
			resetTimer = 0;
		}

		if (resetTimer > resetTime) {
			FlipVehicle();
		}
	}

	/// <summary>
	/// Flips the vehicle.
	/// </summary>
	public void FlipVehicle()
	{
		// LookRotation with the default up vector keeps the heading and removes roll and pitch.
		transform.rotation = Quaternion.LookRotation(transform.forward);

		transform.position += Vector3.up * 0.5f;

		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		resetTimer = 0;
		currentEnginePower = 0;
		Debug.LogError(gameObject.name + " Flipping!");
	}

	/// <summary>
	/// Calculates the state of our tyre .
	/// </summary>
	public void CalculateState()
	{
		canSteer =  false;
		canDrive = false;
		
		// Any grounded front wheel allows steering, and any grounded rear wheel allows driving.
		if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded) {
			canSteer = true;
		}
		
		if (RearLeftWheel.isGrounded || RearRightWheel.isGrounded) {
			canDrive = true;
		}
	}

	public float GetWayDist(){
		if(false == IsCurWayValid()){
			return 0;
		}
		// Measures along the forward axis of the last waypoint crossed, not the target waypoint.
		int curWayPnt = GetTrackWaypoint();
		Vector3 curVehPos = transform.position;
		Transform curWay = waypoints[curWayPnt];
		Vector3 relVehPnt = curWay.InverseTransformPoint(curVehPos);
		float distZ = Mathf.Abs(relVehPnt.z);
		return distZ;
	}

	public int GetLap(){
		return lap;
	}

	public int GetCurrentWaypoint(){
		return currentWaypoint;
	}
	
	public int GetTrackWaypoint(){
		return trackCheckpoint;
	}

	/// <summary>
	/// Checks the current waypoint's index within this lap against the list size.
	/// </summary>
	public bool IsCurWayValid(){
		bool ret = false;
		if(waypoints.Count > 0){
			int waypointCount = waypoints.Count;
			// Uses the same in-lap index conversion as OnTriggerEnter and Update.
			int waypoint = currentWaypoint - waypointCount * (lap - 1);
			ret = waypoint > -1 && waypoint < waypointCount;
		}
		return ret;
	}

	public void Activate(){
		isActive = true;
	}
}
