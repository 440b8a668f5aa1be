/*
 * Drives the bike through CarControl. It holds input off during a 3 second countdown, then cuts
 * motor and steering and brakes fully when crashed, rolled past 60 degrees, or with no wheel
 * grounded. It also counts nitro pickups and runs timed boosts. FixedUpdate sets isMidair and
 * reports grounded wheels to ACAttack, and Update reads that flag.
 */
using UnityEngine;

public class BikeControl : VehicleControl 
{
	public float 	nitroBoost = 0.5f;
	public float 	nitroTime = 3.0f;
	public float 	rotateSpeed = 45.0f;
	public float 	acceleration = 10.0f; 
	public float 	deceleration = 5.0f;
	
	private ACInput input;
	
	private float 	nitro = 0.0f;
	private int 	nitroCount = 0;
	
	private bool 	inNitro = false;
	
	private ACAttack attack;
	
	private float preRaceTime;
	private float resetTimer;
	
	private CarControl carControl;
	private CarWheel[] steerWheels;
	private CarWheel[] driveWheels;
	
	private bool isSideways = false;
	private bool isMidair = false;
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "Nitro") 
		{
			nitroCount++;
			input.EnableNitroTex(true);
		}
		
		ACCarTrigger trigger = other.GetComponent<ACCarTrigger>();
		
		if(trigger)
			trigger.activate();
	}
	
	public void OnCollisionEnter(Collision other)
	{
	}
	
	public void Start()
	{
		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		attack = transform.GetComponentInChildren<ACAttack>();
		carControl = transform.GetComponentInChildren<CarControl>();
		
		// Input stays off for the countdown; Update turns it back on.
		carControl.readUserInput = false;
		
		steerWheels = new CarWheel[2];
		
		steerWheels[0] = carControl.WheelFL;
		steerWheels[1] = carControl.WheelFR;
		
		driveWheels = new CarWheel[2];
		
		driveWheels[0] = carControl.WheelRL;
		driveWheels[1] = carControl.WheelRR;
		
		preRaceTime = 3.0f;
	}
	
	public void Update()
	{
		preRaceTime -= Time.deltaTime;
		if(preRaceTime < 0)
		{
			preRaceTime = 0;
			attack.SetActive(true);
			carControl.readUserInput = true;
		}
		
		// Nothing below runs until the countdown reaches zero; after that SetActive(true) is
		// called every frame.
		if(preRaceTime != 0) return;
		
		AdjustAngle();
		if(attack.HasCrashed() || isSideways || isMidair)
		{
			carControl.readUserInput = false;
			carControl.motorInput = 0;
			carControl.steerInput = 0;
			carControl.brakeInput = 1.0f;
		}
		else
		{
			carControl.readUserInput = true;
		}
		
		if(nitro > 0)
		{
			// A boost lasts nitroTime seconds whatever nitroBoost is: with 0.5 and 3, nitro drops
			// by about 0.167 per second.
			nitro = Mathf.Max(nitro - nitroBoost * (Time.deltaTime / nitroTime), 0.0f);
		
			if(nitro == 0.0f)
			{
				GetComponentInChildren<ACAttack>().SetInNitro(false);
				inNitro = false;
			}
		}
		
		// A new boost starts only after the previous one has ended.
		if(input.GetNitro() && nitroCount != 0 && !inNitro)
		{
			nitro = nitroBoost;
			GetComponentInChildren<ACAttack>().SetInNitro(true);
			
			nitroCount--;
			inNitro = true;
		
			if(nitroCount == 0)
			{
				input.EnableNitroTex(false);
			}
		}
		
	}
	
	public void FixedUpdate()
	{
		bool canSteer = false;
		bool canDrive = false;
		isMidair = false;
		
		// When crashed, isMidair stays false and both flags are reported false.
		if(!attack.HasCrashed())
		{
			isMidair = true;
			foreach(CarWheel wheel in steerWheels)
			{
				if(wheel.getWheelCollider() != null
				  && wheel.getWheelCollider().isGrounded)
				{
					canSteer = true;
					isMidair = false;
				}
			}
			
			foreach(CarWheel wheel in driveWheels)
			{
				if(wheel.getWheelCollider() != null
				   && wheel.getWheelCollider().isGrounded)
				{
					canDrive = true;
					isMidair = false;
				}
			}
		}
		
		attack.SetCanSteer(canSteer);
		attack.SetCanDrive(canDrive);
	}
	
	public override void FlipVehicle(bool resetVelocity)
	{	
		resetTimer = 0.0f;
	}
	
	public override bool IsInNitro()
	{
		return inNitro;
	}
	
	public override void AdjustAngle()
	{
		float angle = transform.localRotation.eulerAngles.z;
		// Fixed 60 degree limit, separate from ACPlayer's crashSlopeLimit.
		if(Mathf.Abs(angle) > 60.0f && Mathf.Abs(angle) < 360 - 60.0f)
		{
			isSideways = true;
		}
		else
		{
			isSideways = false;
		}
	}
}
