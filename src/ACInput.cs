using UnityEngine;

/// <summary>
/// Merges keyboard, on-screen buttons and accelerometer into per-frame values read through the
/// getters below.
/// </summary>
public class ACInput : MonoBehaviour
{
	//Sub-components
    public float shakeMag = 1.5f;
	
	//New controlls v2
	public ACInputButton gasButton;
	public ACInputButton brakeButton;
	public ACInputButton attackButton;
	public ACInputButton trickButton;
	public ACInputButton nitroButton;
	public ACInputButton pauseButton;
	public ACInputButton cameraButton;
	public ACInputButton reverseCameraButton;
	private Vector3 acc = Vector3.zero;      //use to store acceleration vals
	
	//Values tracking joystick
	private float vert = 0f;
	private float hori = 0f;
    public float smoothTime = 0.2f;
	public bool useAccelerometer = true;
	
	//Controlls
    private pauseMenu pauseObject;
	
	private float lastVert = 0f;
	private float lastHori = 0f;
	private float nextVert = 0f;
	private float nextHori = 0f;
	private float vertStep = 0f;
	private float horiStep = 0f;
	
	private bool throttle = false;
	private bool brake = false;
	private bool attack = false;
	private bool attackLeft = false;
	private bool attackRight = false;
	private bool trick = false;
	private bool lastTrick = false;
	private bool nitro = false;
	private bool lastPause = false;
	private bool pause = false;
	private bool cameraPosition = false;
	private bool lastCameraPosition = false;
	private bool reverseCameraPosition = false;
	
	public void Start()
	{
		nitroButton.gameObject.SetActive(false);
        pauseObject = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
	}
	
	public void Update()
	{
		//Update our input for this frame
		UpdateInput();

        float lastNextVert = nextVert;
        float lastNextHori = nextHori;
		
		// Update our values
		if( Mathf.Abs( Input.GetAxis( "Vertical" ) ) != 0f )
		{
			vert = Input.GetAxis ("Vertical");
		}
		else
		{
			nextVert = 0f;
			
			if( throttle )
                nextVert++;
			
			if( brake )
                nextVert--;
			
            // A new button target restarts the ease from the current vert, so switching from
            // throttle to brake eases from wherever vert is, not from 1. Throttle and brake
            // together give a target of 0.
            if (nextVert != lastNextVert)
            {
                lastVert = vert;
                vertStep = 0.0f;
            }
			
			// SmoothStep eases in and out. vertStep reaches 1 after smoothTime, 0.2 s by default
			// or about 12 frames at 60 fps; it is advanced at the end of Update, so this uses the
			// previous frame's step.
			vert = Mathf.SmoothStep( lastVert, nextVert, vertStep );
		}
		
        // Check if we're on a device with an accelerometer
        bool isIPhone = ( Application.platform == RuntimePlatform.IPhonePlayer );
        bool isAndroid = ( Application.platform == RuntimePlatform.Android );
		if( isIPhone || isAndroid )
		{
			// Tilt steering uses the smoothed accelerometer from UpdateInput, clamped to plus or
			// minus 1.
			hori = Mathf.Clamp( acc.x, -1f, 1f );
		}
		else
		{
			hori = Input.GetAxis("Horizontal");
		}
		
		//Smooth out change in forward clicks
        if (vertStep < 1.0f)
            vertStep = Mathf.Min(vertStep + (Time.deltaTime / smoothTime), 1.0f);
			
		//smooth out changes in horizontal inputs
        if (horiStep < 1.0f)
            horiStep = Mathf.Min(horiStep + (Time.deltaTime / smoothTime), 1.0f);
	}
	
	public void UpdateInput()
	{	
		//Update tracking variables
		lastTrick = trick;
        lastCameraPosition = cameraPosition;
		
		//Reset all values
		throttle = false;
		brake = false;
		attack = false;
		trick = false;
		nitro = false;
		cameraPosition = false;
		reverseCameraPosition = false;

        //store the previous
        lastPause = pause;

        //if the pause menu is active, or the game is over, don't try to do anything
        if (pauseObject.IsActive() || pauseObject.IsGameOver())
        {
            // The flags were already cleared above, so while paused or over the button-driven
            // values read false. pause keeps its last value and the accelerometer is not updated.
            return;
        }
        //===============================================
        //== FOR TESTING
        //===============================================
        else if(Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.IPhonePlayer)
        {
            //query trick, camera
            trick = Input.GetButton("Trick");
            // Desktop only; the on-screen buttons below can still set these too.
            cameraPosition = Input.GetButtonDown("CamPos");
        }
		
		// Query our buttons
		
		//throttle
		if(gasButton.IsPressed)
		{
			throttle = true;
		}
		//brake
		if(brakeButton.IsPressed)
		{
			brake = true;
		}
		//attack
		if(attackButton.IsPressed)
		{
			attack = true;
		}
		//trick
		if(trickButton.IsPressed)
		{
			trick = true;
		}
		//nitro
		if(nitroButton.IsPressed)
		{
			nitro = true;
		}
		//camera switch
		if(cameraButton.IsPressed)
		{
			cameraPosition = true;
		}
		//reverse camera
		if(reverseCameraButton.IsPressed)
		{
			reverseCameraPosition = true;
		}
		//pause
		if(pauseButton.IsPressed)
		{
			pause = true;
		}
		else
		{
			pause = false;
		}
		
        //Lerp accelerometer data over a small number of frames to make input more fluid
        acc = Vector3.Lerp(acc, Input.acceleration, 0.75f);
	}
	
	//Check if the button has been touched this frame
	public bool IsWithinRect( Vector2 pos, Rect rec )
	{
		// Strict comparisons: a point exactly on an edge counts as outside.
		if( pos.x > rec.xMin && 
			pos.x < rec.xMax &&
			pos.y > rec.yMin &&
			pos.y < rec.yMax )
		{
			return true;
		}

		return false;
	}
	
	
	public float GetTilt()
	{
		return Mathf.Clamp( acc.y, -1f, 1f );
	}
	
	public float GetHorizontal()
	{
		return hori;
	}
	
	public float GetVertical()
	{
		return vert;
	}
	
	public bool GetAttack()
	{
		//Check keyboard
		if(Input.GetButton("Attack"))
		{
			return true;
		}
		
		//Else check button
		return attack;
	}
	
	public bool GetAttackLeft()
	{
		//Check keyboard
		if(Input.GetButton("Attack left"))
		{
			return true;
		}
		
		//Else check button
		return attackLeft;
	}
	
	public bool GetAttackRight()
	{
		//Check keyboard
		if(Input.GetButton("Attack right"))
		{
			return true;
		}
		
		//Else check button
		return attackRight;
	}
	
	public bool GetTrick()
	{
		//Check keyboard
		if(Input.GetButton("Trick"))
		{
			return true;
		}
		
		//Else check button
		return trick;
	}
	
	//If we just pressed the trick button
	public bool GetTrickDown()
	{
		// Edge detection uses the per-frame trick flag; the keyboard feeds it only on desktop,
		// through UpdateInput.
		return !lastTrick && trick;
	}
	
	//If we just released the trick button
	public bool GetTrickUp()
	{
		return lastTrick && !trick;
	}
	
	public bool GetNitro()
	{
		//Check keyboard
		if(Input.GetButtonDown("Nitro"))
		{
			return true;
		}
		
		//Else check button
		return nitro;
	}
	
	public bool GetCamera()
	{
		return cameraPosition;
	}
	
	public bool GetCameraDown()
	{
        return !lastCameraPosition && cameraPosition;
	}
	
	public bool GetCameraUp()
	{
		return lastCameraPosition && !cameraPosition;
	}
	
	public bool GetReverseCamera()
	{
		return reverseCameraPosition;
	}
	
	public bool GetPause()
	{
		//Check keyboard
		if(Input.GetButtonDown("Pause"))
		{
			return true;
		}
		
		//Check condition from tracking buttons
		//if last pause != curpause and our pause is true, means we have just recently paused
		if(!lastPause && pause)
		{
			// Edge-triggered, so holding the pause button pauses only once.
			return true;
		}
		
		return false;
	}
	
	public bool GetRecover()
	{
        if (Input.GetButtonDown("Remount"))
        {
            return true;
        }

        // Acceleration is in g and reads about 1 at rest; shakeMag 1.5 needs a squared magnitude
        // above 2.25, so only a deliberate shake counts.
        if (Input.acceleration.sqrMagnitude > shakeMag * shakeMag)
        {
            return true;
        }

        return false;
	}
	
	//Allows us to disable/enable the nitro button based on whether we have attained the correct
	//amounts to use the button
	public void EnableNitroTex(bool en)
	{
		nitroButton.gameObject.SetActive(en);
	}
}
