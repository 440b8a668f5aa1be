using UnityEngine;

/// <summary>
/// Player car driven by touch input; handling values set in the inspector are scaled once in Start
/// by the saved upgrade levels, so later edits to them at runtime skip that scaling.
/// </summary>
public class Car : VehicleControl 
{
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;
	public float suspensionRange = .1f;
	public float suspensionSpringFront = 18500.0f;
	public float suspensionSpringRear = 9000.0f;
	public float suspensionDamper = 50.0f;
	public float topSpeed = 250f;
	public int numberOfGears = 5;
	public Vector3 dragMultiplier = new Vector3(2.0f,5.0f,1.0f);
	public int minimumTurn = 7;
	public int maximumTurn = 18;
	public Transform centerOfMass;
	public Transform rearContactPatch;
	public float extremumSlip = 1.0f;		//slipAmount at which the extremumValue Occurs, a low value here will allow wheel spin in lower gears, a higher value is needed if the maximum speed should be reached with spinning wheels
	public float extremumValue = 50.0f;		//point on the curve (40k Newton) that returns the amount of friction at the extremumSlip
	public float asymptoteSlip = 2.0f;		//slipAmount at which the asymptoteValue begins, near infinity, this shouldn't be higher than the standard wheelfriction
	public float asymptoteValue = 25.0f;	//stable friction, reached near asymptoteSlip. Generally, this should be lower than the extremumValue
	public float stiffness = 1.0f;			//used to multiply the graphic and give a little headStart before the curve is used
	public float resetTime;					//time until a flipped car is reset
	public bool originalSteering = true;
	public Vector3 startForward;
	public float turnAngle;

	public float nitroBoost = .5f;
	public float nitroTime = 3.0f;
	public float rotateSpeed = 45.0f;

	private WheelFrictionCurve wfc;
	
	private Wheel[] wheels;
	
	private float[]	engineForceValues;
	private float[]	gearSpeeds;
	
	private float	steer;
	private float	throttle;
	private float	resetTimer;
	private float	currentEnginePower;
	private int		currentGear;
	

	public float acceleration = 10.0f;
	public float deceleration = 5.0f;
	
	private bool canSteer = false;
	private bool canDrive = false;

	private ACInput input;

	private float nitro = 0;
	private int nitroCount = 0;
	private bool inNitro = false;
	
	private float wheelRadius = .4f;

	private float yaw = 0.0f;

	private ACAttack attack;

	/// <summary>
	/// Seconds of countdown before input is read and attacks are enabled; SetRespawned zeroes it so
	/// a respawned car is live at once.
	/// </summary>
	private float preRaceTime = 3.0f;
	
	/* Wheel object
	 * 
	 * A wheel consists of a wheel collider and a graphics object
	 * Additionally, it has flags telling whether the wheel drives or steers
	 * 
	 * */
	public class Wheel
	{
		public WheelCollider collider;	// associated wheel collider
		public Transform wheelGraphic;
		public Transform tireGraphic;
		public bool driveWheel;	// does this wheel drive
		public bool steerWheel;	// does this wheel steer
		public int lastSkidmark = -1;
		public Vector3 lastEmitPosition = Vector3.zero;
		/// <summary>
		/// Time.time is read when each Wheel is constructed, which happens in Start via SetupWheel.
		/// </summary>
		public float lastEmitTime = Time.time;
		public Vector3 wheelVelo = Vector3.zero;
		public Vector3 groundSpeed = Vector3.zero;
	}

	private NitroSetter nitroSetter;

	public float steerSpeed = 3.0f;
	public float throttleSpeed = 5.0f;
	

	public void UpdateNitroIcons()
	{
		if (nitroSetter) {
			nitroSetter.SetNitros(nitroCount);
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		ACItemHeartTrigger heart = other.GetComponentInChildren<ACItemHeartTrigger>();
		if (heart) {
			heart.Use();
			attack.MaxHeal();
		}

		ACItemInvincibleTrigger invincible = other.GetComponentInChildren<ACItemInvincibleTrigger>();
		if (invincible) {
			invincible.Use();
			attack.SetInvincible(invincible.invincibleTimer);
		}

		ACItemLifeTrigger life = other.GetComponentInChildren<ACItemLifeTrigger>();
		if (life) {
			life.Use();
			GameObject.FindWithTag("level control").GetComponentInChildren<ranking>().incLives();
		}

		ACItemNitroTrigger nitro = other.GetComponentInChildren<ACItemNitroTrigger>();
		if (nitro) {
			nitro.Use();
			nitroCount++;
			UpdateNitroIcons();
			input.EnableNitroTex(true);
		}

		ACCarTrigger carTrigger = other.GetComponentInChildren<ACCarTrigger>();
		if (carTrigger) {
			carTrigger.activate();
		}
		
		ACRagdollTrigger ragdoll = other.GetComponentInChildren<ACRagdollTrigger>();
		// Faster cars are needed to ragdoll as defense rises: with MinSpeed 40 and defense 2 the
		// threshold is 40 * 2 = 80 km/h.
		if (ragdoll && ragdoll.IsTrigger &&
		    GetSpeed() > ragdoll.MinSpeed * (1 + AllStatsManager.GetDefense() * .5f)) {
			// decLives is called before Ragdoll, so a life is spent on every qualifying hit and
			// its result is passed on.
			gameObject.GetComponent<ACPlayer>().Ragdoll(GameObject.FindWithTag("level control").GetComponentInChildren<ranking>().decLives());
		}

		ACAudioTrigger audio = other.GetComponentInChildren<ACAudioTrigger>();
		if (audio && audio.IsTrigger) {
			audio.PlayAudio();
		}

		ACTunnelAudioTrigger tunnel = other.GetComponentInChildren<ACTunnelAudioTrigger>();
		if (tunnel && tunnel.IsTrigger) {
			gameObject.GetComponent<SoundController>().SetTunnelAudio(true);
		}
	}

	public void OnTriggerExit(Collider other)
	{
		ACAudioTrigger audio = other.GetComponentInChildren<ACAudioTrigger>();
		if (audio && audio.IsTrigger && audio.LoopUntilExit) {
			audio.StopAudio();
		}
		
		ACTunnelAudioTrigger tunnel = other.GetComponentInChildren<ACTunnelAudioTrigger>();
		if (tunnel && tunnel.IsTrigger) {
			gameObject.GetComponent<SoundController>().SetTunnelAudio(false);
		}
	}
	
	private bool needTouchGround;
	private float m_fSteerPrintTime;
	public void Start()
	{
		// Player Stats
		topSpeed *= 1 + AllStatsManager.GetEngine() * 0.03f;					// The maximum forward velocity of the car
		acceleration *= 1 + AllStatsManager.GetEngine() * 0.05f;				// The acceleration of the car acting on it
		nitroTime *= 1 + AllStatsManager.GetNitro() * 0.1f;				// The total time the nitro lasts
		// Handling narrows the turn range from both ends: level 5 adds 2 to minimumTurn and
		// removes 2 from maximumTurn (floor of 5 * 0.4).
		minimumTurn += Mathf.FloorToInt(AllStatsManager.GetHandling() * 0.4f);
		maximumTurn -= Mathf.FloorToInt(AllStatsManager.GetHandling() * 0.4f);
		deceleration *= 1 + AllStatsManager.GetTires() * 0.1f;			// The acceleration when the player decelerates
		
		// Lowering the center of mass to y -1.5 resists rollover; SetupCenterOfMass below
		// overrides this whole vector when centerOfMass is assigned.
		rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, -1.5f, rigidbody.centerOfMass.z);

		// Must exist before SetupWheelColliders fills indices 0-3.
		wheels = new Wheel[4];													// Create the array of wheels

		// SetupWheelFrictionCurve runs inside this call first, because SetupWheel copies wfc into
		// each collider.
		SetupWheelColliders();													// Set up the wheels from the wheel colliders
		
		SetupCenterOfMass();													// Set the center of mass of the object to the new point
		
		// Must come after the stat scaling above, since gear speeds derive from the scaled
		// topSpeed.
		SetupGears();															// Initialize all the gears
		
		startForward = this.transform.forward;
		turnAngle = this.transform.rotation.eulerAngles.y;

		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		attack = transform.GetComponentInChildren<ACAttack>();

		nitroSetter = FindObjectOfType(typeof(NitroSetter)) as NitroSetter;

		UpdateNitroIcons();

		// yaw is accumulated from here in FixedUpdate instead of being read back from the rotation
		// each step.
		yaw = rigidbody.rotation.eulerAngles.y;
	}

	public void SetRespawned()
	{
		preRaceTime = 0;
		needTouchGround = true;
	}

	public void Update()
	{
		// Clamped to exactly 0 so the equality check below ends the countdown; SetActive(true) is
		// then called every frame afterwards.
		preRaceTime -= Time.deltaTime;
		if (preRaceTime < 0) {
			preRaceTime = 0;
			attack.SetActive(true);
		}

		if (preRaceTime != 0) {
			return;
		}

		GetInput();								// Get imput values

		if (attack.m_bCrashed) {
			Debug.Log("Reset the car");
			FlipVehicle(false);
		}

		if (nitro > 0.0f)
		{
			// Nitro is over time
			
			nitro = Mathf.Max(nitro - nitroBoost * (Time.deltaTime / nitroTime), 0.0f);
			
			if (nitro == 0.0f)
			{
				GetComponentInChildren<ACAttack>().SetInNitro(false);
				inNitro = false;
			}
		}

		// A new nitro can start only after the previous one has fully drained, because inNitro
		// clears only when nitro hits 0.
		if (input.GetNitro () && nitroCount != 0 && !inNitro)
		{
			// Use nitro
			nitro = nitroBoost;
			
			GetComponentInChildren<ACAttack>().SetInNitro(true);
			
			nitroCount--;
			UpdateNitroIcons();
			inNitro = true;
			
			if (nitroCount == 0) {

				input.EnableNitroTex(false);

			}
		}
	}


	
	public void FixedUpdate()
	{
		// A crashed car gets no engine, steering or drop forces until the crash ends.
		if (transform.GetComponentInChildren<ACAttack>().HasCrashed()) {
			return;
		}

		CalculateState();

		Vector3 relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);

		CalculateEnginePower(relativeVelocity);

		ApplyThrottle(canDrive, relativeVelocity);
		
		Vector3 euler = rigidbody.rotation.eulerAngles;
		if (canSteer) {
			// Sign of forward speed flips steering when reversing so the wheel direction matches
			// the travel direction.
			yaw += steer * rotateSpeed * Time.deltaTime * Mathf.Sign(relativeVelocity.z);
			Quaternion quaternion = Quaternion.Euler(euler.x, yaw, euler.z);
			// Slerp at 0.75 eases toward the target yaw instead of snapping, so small jitters in
			// steer do not jerk the body.
			rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, quaternion, 0.75f);
		}

		// After a respawn the car is pushed straight down at 15 units/s until any wheel is
		// grounded, then stopped dead once.
		if (needTouchGround) {
			if (!canSteer && !canDrive) {
				rigidbody.velocity = new Vector3(0, -15, 0);
			} else {
				rigidbody.velocity = Vector3.zero;
				needTouchGround = false;
			}
		}

	}
	
	public void SetupWheelColliders()
	{
		SetupWheelFrictionCurve();
		
		wheels[0] = SetupWheel(FrontLeftWheel, true);
		wheels[1] = SetupWheel(FrontRightWheel, true);
		wheels[2] = SetupWheel(RearLeftWheel, false);
		wheels[3] = SetupWheel(RearRightWheel, false);
	}
	
	/*
	 * Set up the wheel friction curve
	 * 
	 * The friction curve of a wheel is the resistance to slipping
	 * Lower values are less slow and allow for drifting
	 * */
	public void SetupWheelFrictionCurve()
	{
		wfc = new WheelFrictionCurve();
		wfc.extremumSlip 	= extremumSlip;
		wfc.extremumValue 	= extremumValue;
		wfc.asymptoteSlip 	= asymptoteSlip;
		wfc.asymptoteValue 	= asymptoteValue;
		wfc.stiffness 		= stiffness;
	}
	
	/* Setup Wheel
	 * 
	 * multipurpose wheel code
	 * wc by default is the specific wheel collider
	 * isFrontWheel selects the front spring and makes the wheel steer,
	 * otherwise the rear spring is used and the wheel drives
	 * 
	 * By default though, it adds the current suspension range properties
	 * */
	public Wheel SetupWheel(WheelCollider wc, bool isFrontWheel)
	{
		wc.suspensionDistance = suspensionRange;

		JointSpring js = wc.suspensionSpring;
		if (isFrontWheel) {
			js.spring = suspensionSpringFront;
		} else {
			js.spring = suspensionSpringRear;
		}
		js.damper = suspensionDamper;
		wc.suspensionSpring = js;

		Wheel wheel = new Wheel();
		wheel.collider = wc;
				
		wc.sidewaysFriction = wfc;

		// Drift grows by 5 per tires level: level 4 gives 240.
		wc.GetComponent<CarWheel>().SidewaysWheelFriction.drift = 220.0f + AllStatsManager.GetTires() * 5;

		if (isFrontWheel) {
			wheel.steerWheel = true;
		} else {
			wheel.driveWheel = true;
		}
		
		return wheel;
	}
	
	/* Setup Center Of Mass
	 * 
	 * Moves the center of mass of the ride to the centerOfMass transform, if set
	 * 
	 * */
	public void SetupCenterOfMass()
	{
		if (null != centerOfMass) {
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
	}
	
	/*
	 * Set Up Gears
	 * 
	 * Set up the engine transmission speeds
	 * Using the top speed at the fully realized gear
	 * this function works backwards to find the previous
	 * gears, along with the number of gears.
	 * 
	 * This calculates the force needed at a particular gear, given the top speed, number of gear and top value
	 * */
	public void SetupGears()
	{
		// Make room for engine speeds and set up gear speeds
		engineForceValues 		= new float[numberOfGears];
		gearSpeeds 				= new float[numberOfGears];
		
		// Record the top speed
		float mphToGear 		= topSpeed;
		
		// Each gear adds a quarter of what remains: topSpeed 250 with 5 gears gives 62.5, 109.4,
		// 144.5, 170.9, 190.7, so the last gear never reaches topSpeed.
		for(int gearCount = 0; gearCount < numberOfGears; gearCount ++)
		{
			// Each gear adds a quarter of the remaining speed
			
			if(gearCount > 0)
				gearSpeeds[gearCount] = mphToGear/4.0f + gearSpeeds[gearCount - 1];
			else
				gearSpeeds[gearCount] =  mphToGear/4.0f;
			
			mphToGear -= mphToGear/4.0f;
		}
		
		// Using the top speed, get the ratio, so when the top speed is found, the top force will be correct
		float topEngineOutput = topSpeed/gearSpeeds[gearSpeeds.Length - 1];
	
		
		for(int gearCount = 0; gearCount < numberOfGears; gearCount ++)
		{
			// Set the engine force values at the particular gear speed values
			float gearSpeedSqrd = gearSpeeds[gearCount] * gearSpeeds[gearCount];
			engineForceValues[gearCount] = gearSpeedSqrd * topEngineOutput;
			 
		} 

	}
	
	public void GetInput()
	{
		throttle = input.GetVertical();
		steer = input.GetHorizontal();
	}
	
	/*
	 * Allow for portability
	 * 
	 * Creates a getter for throttle and steer
	 * This allows other scripts to use the data of this class
	 * */
	public float GetThrottle()
	{
		return throttle;
	}
	
	public float GetSteer()
	{
		return steer;
	}
	
	/* Check If Car is Flipped
	 * 
	 * Checks if the car has been flipped
	 * If so, counts up and resets the vehicle once the reset time has passed
	 * If not: resets the timer
	 * */
	public void CheckIfCarIsFlipped()
	{
		// Roll between 80 and 280 degrees counts as upside down; the angle is read in 0-360 form.
		if(transform.localEulerAngles.z > 80 && transform.localEulerAngles.z < 280)
		{
			resetTimer += Time.deltaTime;	
		}
		else
			resetTimer = 0;
		       
		if(resetTimer > resetTime)
		{
			FlipVehicle(false);
		}

	}
	
	public override void FlipVehicle(bool resetVelocity)
	{
		if(resetVelocity) 
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		
		resetTimer = 0;
		currentEnginePower = 0;
	}
	
	/* Correct Gear Update
	 * 
	 * Updates the gear of the car according to the current
	 * velocity of the car in the z axis
	 * */
	public void UpdateGear(Vector3 relativeVelocity)
	{
		currentGear = 0;
		// Stops before the last gear so currentGear never exceeds numberOfGears - 1 and stays a
		// valid index.
		for(int gearCount = 0; gearCount < numberOfGears - 1; gearCount ++)
		{
			if(relativeVelocity.z > gearSpeeds[gearCount])
			{
				// Upshifting on each iteration to find the correct gear
				currentGear = gearCount + 1;
			}
		}

	}
	
	/* Calculate State
	 * 
	 * Finds whether the car can steer and drive depending on whether
	 * its wheels are on the ground.
	 * 
	 * Grounded steering wheels allow steering, grounded drive wheels allow driving
	 * In the air, the car doesn't accelerate or steer
	 * */
	public void CalculateState()
	{
		canSteer = false;
		canDrive = false;
		
		foreach(Wheel wh in wheels)
		{
			// If on the ground, allow steering or driving
			if(wh.collider.isGrounded)
			{
				if(wh.steerWheel)
					canSteer = true;
				if(wh.driveWheel)
					canDrive = true;
			}
		}
		attack.SetCanSteer( canSteer );
		attack.SetCanDrive( canDrive );
	}
	
	/* Update friction
	 * 
	 * Applies the friction curve to every wheel
	 * */
	public void UpdateFriction(Vector3 relativeVelocity)
	{
		foreach(Wheel wh in wheels)
		{
			wh.collider.sidewaysFriction = wfc;
			
			wh.collider.forwardFriction = wfc;
		}
	}
	
	/* Update drag
	 * 
	 * Changes the velocity of the car based on its current velocity
	 * */
	public void UpdateDrag(Vector3 relativeVelocity)
	{
		Vector3 relativeDrag = new Vector3(-relativeVelocity.x * Mathf.Abs(relativeVelocity.x), 
		                                   -relativeVelocity.y * Mathf.Abs(relativeVelocity.y), 
		                                   -relativeVelocity.z * Mathf.Abs(relativeVelocity.z));
		
		Vector3 dragForce = Vector3.Scale(dragMultiplier, relativeDrag);
		// Sideways drag scales with topSpeed over current speed; at zero velocity this divides by
		// zero, which the low-speed branch below replaces only when x is also under 5.
		dragForce.x *= topSpeed / relativeVelocity.magnitude;
		if(Mathf.Abs(relativeVelocity.x) < 5)
		{
			dragForce.x = -relativeVelocity.x * dragMultiplier.x;
		}
		rigidbody.AddForce(transform.TransformDirection(dragForce) * rigidbody.mass * Time.deltaTime);
	}
	
	
	public void CalculateEnginePower(Vector3 relativeVelocity)
	{
	}
	
	
	/* On Collision
	 * 
	 * Handles ragdoll and audio objects the car collides with
	 * 
	 * */
	public void OnCollisionEnter(Collision other)
	{	
		ACRagdollTrigger ragdoll = other.gameObject.GetComponentInChildren<ACRagdollTrigger>();
		if (ragdoll && !ragdoll.IsTrigger) {
			gameObject.GetComponent<ACPlayer>().Ragdoll(GameObject.FindWithTag("level control").GetComponentInChildren<ranking>().decLives());
		}

		ACAudioTrigger audio = other.gameObject.GetComponentInChildren<ACAudioTrigger>();
		if (audio && !audio.IsTrigger) {
			audio.PlayAudio();
		}
		
		ACTunnelAudioTrigger tunnel = other.gameObject.GetComponentInChildren<ACTunnelAudioTrigger>();
		if (tunnel && !tunnel.IsTrigger) {
			gameObject.GetComponent<SoundController>().SetTunnelAudio(true);
		}
	}

	public void OnCollisionExit(Collision other)
	{
		ACAudioTrigger audio = other.gameObject.GetComponentInChildren<ACAudioTrigger>();
		if (audio && !audio.IsTrigger && audio.LoopUntilExit) {
			audio.StopAudio();
		}
		
		ACTunnelAudioTrigger tunnel = other.gameObject.GetComponentInChildren<ACTunnelAudioTrigger>();
		if (tunnel && !tunnel.IsTrigger) {
			gameObject.GetComponent<SoundController>().SetTunnelAudio(false);
		}
	} 

	/* Apply Throttle
	 * 
	 * So all the equations go into the actual movement of the car
	 * 
	 * */
	public void ApplyThrottle(bool canDrive, Vector3 relativeVelocity)
	{
		if(canDrive)
		{
			// The idea is to check if we should use nitro speed or not
			float speedToReach = 0;
			// Forward cap grows with nitro: topSpeed 250 at nitro 0.5 allows 375; reverse is
			// capped at 10.
			if (relativeVelocity.z > 0) {
				speedToReach = topSpeed * (nitro + 1);
			} else {
				speedToReach = 10; // Reverse speed is 10
			}

			// The idea is to check if we should use nitro acceleration or the normal one
			float accelerationToApply = 0;
			// With no throttle the car is pushed toward zero forward speed at the deceleration
			// rate.
			if (Mathf.Abs(throttle) > 0.001f) {
				accelerationToApply = throttle * acceleration * (nitro + 1);
			} else if (relativeVelocity.z > 0) {
				accelerationToApply = -deceleration;
			} else {
				accelerationToApply = deceleration;
			}

			Vector3 newVelocity = transform.forward * accelerationToApply;
			// This applies the velocity, only if the car is not already at that speed
			if (rigidbody.velocity.sqrMagnitude < Mathf.Pow(speedToReach, 2)) {
				rigidbody.velocity += newVelocity * Time.deltaTime;
			}

			// This is the gravity we apply manually
			rigidbody.velocity += -transform.up * 10 * Time.deltaTime;
		}
	}
	
	public void ApplySteering(bool canSteer, Vector3 relativeVelocity)
	{
		if(canSteer)
		{
			float speed = EvaluateSpeedToTurn(rigidbody.velocity.magnitude);
			
			if(originalSteering)
			{
				// Steer of ±1 gives sin(60°), so the wheelbase grows from 3 to about 3.46 as
				// steering increases.
				float wheelbase = 3.0f/(Mathf.Sin((90.0f - steer * 30.0f) * Mathf.Deg2Rad));
			
				float steerAngleInRadians = Mathf.Clamp(relativeVelocity.z/wheelbase, -speed/10.0f, speed/10.0f);
				Debug.Log("Steer: " + steer);
				transform.RotateAround(	rearContactPatch.position + transform.right * wheelbase * steer,
										transform.up,
										steerAngleInRadians * Mathf.Rad2Deg * steer * Time.deltaTime);
			}
			else
			{
				float steerAngleInRadians = Mathf.Clamp(relativeVelocity.z, -speed/10.0f, speed/10.0f);
			
				transform.RotateAround(	rearContactPatch.position,
				                       	transform.up,
				                       	steerAngleInRadians * Mathf.Rad2Deg * steer * Time.deltaTime);
			}
		}
	}
	
	public bool HaveTheSameSign(float first, float second)
	{
		if(Mathf.Sign(first) == Mathf.Sign(second))
			return true;
		else
			return false;
	}
	
	/* Helper Function
	 * 
	 * Evaluates the inverse normPower ( t(normPower) = 1 - normPower;) used for slipstreaming
	 * and the mph to turn used to stop velocity about a degree while turning
	 * */
	public float EvaluateNormPower(float normPower)
	{
		if(normPower < 1.0f)
		{
			return 20.0f - normPower*19.0f;
		}
		else
			return 1.9f - normPower*.9f;
	}
	
	
	public float EvaluateSpeedToTurn(float speed)
	{
		if(speed > topSpeed/2.0f)
		{
			return minimumTurn;
		}
		
		// Turn rate falls linearly from maximumTurn at rest to minimumTurn at half topSpeed and
		// stays there above it.
		float normSpeed = 1 - speed/(topSpeed/2.0f);
		
		return minimumTurn + normSpeed * (maximumTurn - minimumTurn);
	}

	public float GetSpeed()
	{
		// Converts forward velocity from m/s to km/h (×3.6); negative when reversing.
		return transform.InverseTransformDirection(rigidbody.velocity).z * 3600 / 1000;
	}

	public override bool IsInNitro ()
	{
		return inNitro;
	}

	public override void AdjustAngle()
	{
		float z = transform.localRotation.eulerAngles.z;
		// The euler angle is always 0-360, so Abs has no effect; rolls between 60 and 300 degrees
		// count as a crash, triggered only once.
		if (Mathf.Abs(z) > 60 &&
		    Mathf.Abs(z) < 300 &&
		    !attack.HasCrashed()) {
			attack.Crash();
		}
	}
	
	public int GetNitro()
	{
		return nitroCount;
	}
	
	public void SetNitro(int nitroCount)
	{
		this.nitroCount = nitroCount;
		UpdateNitroIcons();
	}
}
