using System;
using UnityEngine;

/// <summary>
/// Enemy rider behaviour. Expects an Animation with the clips named below, and a parent transform
/// holding the bike's rigidbody; tilt and drag are read from that parent.
/// </summary>
public class ACEnemy : MonoBehaviour
{
	public int maxHitPoints = 3;                        //The maximum amount of attacks an enemy can take
	
	public float m_AttackDistance = 5.0f;   // The maximum distance the enemy can be from the player to hit them.
	public float m_MinimumReactionTime;     // The minimum time in seconds it takes for the enemy to hit the player.
	public float m_MaximumReactionTime = 0.1f; // The maximum time in seconds it takes for the enemy to hit the player.
    public float m_CrashVelocity = 30.0f;   // The minimum velocity at which a collision between two enemies will result in them both crashing.
	
	public AudioSource m_PunchSound;        //A reference to the punch sound.
	public AudioSource m_KickSound;        //A reference to the kick sound.
	public AudioSource m_CrashSound; // A reference to the crash sound.
	
	//IMPORTANT, be sure the bike has these animations
	public string[] tricks;                 //A pool of animations available for use for tricks
	
	public int respawnCount = 3;                        // How many times we can respawn before we are destroyed
	public float crashTime = 5f;            // How long we wait until respawn
    public float attackSpeed = 2.8f;        //Speed multiplier for attack animations
	public ParticleSystem bloodSpatter;     //Reference to player's blood particle system
    private int m_HitPoints;
    private string curTrick = string.Empty; //Current animation being played in tricks
	private float respawnTime = 3.0f; // How long we wait until respawn
	
    public GameObject m_HealthBar;  // Progress bar showing how much health we have left.
    public Texture m_HealthBarFull;  // Texture of progress bar before one attack
    public Texture m_HealthBarTwoThirds; // Texture of progress bar before two attacks
    public Texture m_HealthBarOneThird;   // Texture of progress bar before three attacks
    public Transform m_AttackPosition;  // Position of where to start attack raycast
	
    private bool m_bCrashed = false;    // Whether we have crashed
    private bool m_bIsAttacking = false; // Whether the enemy is performing an attack
    private bool m_bIsAttackingLeft = false; // Whether the enemy is attacking the player's left
    private bool m_bIsReacting = false;  // Whether the enemy is currently preparing to attack the player
    private float m_fReactionTime = 0.0f;   // How long the enemy has to wait before they hit
    private Vector3 m_AttackDirection; // Direction of player attacking the enemy ; used for ragdoll force
    private bool m_bIsHit = false;  // Whether the enemy is currently getting hit
    private float m_fCurrentSteer = 0.0f;    // The steer position we are trying to reach
    private int m_iHitPoints = 3;	// The amount of attacks an enemy can take before crashing
	
	private bool isTricking = false;        //Whether the enemy is currently doing a trick
	private bool isCop = false;             //Whether the enemy is a cop
	private float curCrashTime;
	
	//Cached player references
	private ACPlayer playerScript;      //Reference to player's script
	private ACAttack attackScript;      //Reference to player's script
	
	//How long time between respawn
	//Mainly used in instances where cached time is faster than real-time however
	private float actualCrashTime;
	
	//Health stuff
	private UISlider healthSlider;      //Reference to the Slider Bar  component, attached to the children
	private bool hasSetHealthBar = false;       //Init health Bar status 
	
	public void Awake()
	{
		m_iHitPoints = maxHitPoints;
        m_HitPoints = maxHitPoints;
        // InAction counts mount-bike as an action, so the straight-driving clip is not crossfaded
        // in until this clip ends.
        animation.Play("mount-bike");
	}

    public void Start()
	{
		//Init hit points, crash time, ect.
        m_iHitPoints = maxHitPoints;
        m_HitPoints = maxHitPoints;
		
		//Make sure we are not null
		if(animation["kick-right"])
		{
			// This multiplies playback speed: with 2.8 a 1 s clip plays in about 0.36 s. An attack
			// ends when its clip stops, so this also shortens m_bIsAttacking.
			animation["kick-right"].speed = attackSpeed;
		}
		
		if(animation["punch-left"])
		{
			animation["punch-left"].speed = attackSpeed;
		}
		
		//grab the health bar
		healthSlider = m_HealthBar.GetComponentInChildren<UISlider>();
    }

	public void Crash()
	{
		// The guard makes Crash idempotent, so repeat calls from tilt, collisions or hits don't
		// restart the timer or replay the sound.
		if( !m_bCrashed )
		{
			animation.CrossFade("crash");
            m_bCrashed = true;
			
			//get rid of the health bar
			healthSlider.gameObject.SetActive(false);
			
			//play the sound
			m_CrashSound.Play();
			
			// start the crash timer
			curCrashTime = 0;
			// Respawn delay for this crash; OnInstaKill shortens it after this runs.
			actualCrashTime = crashTime;
		}
	}
	
	//Query if we are crashed
	public bool HasCrashed()
	{
		return m_bCrashed;
	}

    // Calls to hit this enemy.
    public void OnHit()
	{
        if( !m_bCrashed )
		{
			//Play blood spatter
			if(bloodSpatter != null)
			{
				bloodSpatter.Play();
			}
			
			//Decide on the animation to play when getting hit
			if(m_iHitPoints == 3)
			{
				animation.CrossFade("drive-hit1");
			}
			else if(m_iHitPoints == 1)
			{
				Crash();
			}
			else
			{
				animation.CrossFade("drive-hit2");
			}

            // With the default maxHitPoints of 3, the first hit plays drive-hit1 (3 to 2), the
            // second drive-hit2 (2 to 1), and the third crashes (1 to 0). The decrement runs after
            // Crash, so a crashed enemy ends at 0.
            UpdateHitPoints(m_iHitPoints - 1);
            m_bIsHit = true;
            // Being hit cancels any pending or running attack; CheckAttack stays blocked until the
            // hit clips stop.
            m_fReactionTime = 0.0f;
            m_bIsReacting = false;
            m_bIsAttacking = false;
        }
    }
	
	//If the player has trick score, insta kill
	public void OnInstaKill()
	{
		// Forcing 1 HP makes the following OnHit take the crash branch whatever health was left.
		UpdateHitPoints(1);
		OnHit();
		//We need to make sure we crash the bike as quickly as possible, to make sure the explosion ocurrs before the bike is spent
		foreach( AnimationState state in animation )
		{
			if(state.name == "crash")
			{
				state.speed = 10f;
				// Must come after OnHit, because Crash resets actualCrashTime to crashTime. The
				// default 5 s becomes 0.5 s, matching the crash clip at 10x speed.
				actualCrashTime = crashTime / 10f;
			}
		}
	}
	
	//try to preform a trick
	public void OnStuntTrigger()
	{
		//if we are not doing a trick
		if(!isTricking)
		{
			//get a random trick from our animation pool
			curTrick = tricks[UnityEngine.Random.Range(0, tricks.Length)];
			
			//Check if we have an animation and make sure we are not already playing the trick
			if(animation[curTrick] != null && !animation.IsPlaying(curTrick))
			{
				//Set player's current animation
				animation.CrossFade(curTrick);
			
				//Set flag to true
				isTricking = true;
			}
		}
	}

    //Checks for collisions, to set as crashing
    public void OnCollisionEnter(Collision collision)
    {
		//Do nothing if we are crashed
        if( m_bCrashed )
		{
            // Once crashed, further collisions are ignored.
            return;
        }
		
		//Check each point of collision
        foreach (ContactPoint contact in collision.contacts)
        {
            // Nothing here depends on the individual contact; the same test repeats per contact
            // and break ends it after the first crash.
            if (collision.rigidbody)
            {
				//Query if we have collided with another enemy
                ACEnemy enemy = collision.gameObject.GetComponentInChildren<ACEnemy>();
				
				//successfully collided
                if (enemy)
                {
					//make sure velocity is high enough
                    if (collision.relativeVelocity.sqrMagnitude > m_CrashVelocity * m_CrashVelocity)
                    {
                        // Squared speeds avoid a square root: the default 30 gives 900, so
                        // relative speed must exceed 30 units/s.
                        Crash();
                        // The other enemy's own OnCollisionEnter then returns early, since this
                        // call has already set its m_bCrashed.
                        enemy.Crash();
                        break;
                    }
                }
            }
        }
    }
	
	//Update hitpoints and HealthBar
	public void UpdateHitPoints(int newHP)
	{
		//Update hitpoints
		m_iHitPoints = newHP;
		
        // Multiplying by 1f forces float division; integer division would give 0 for anything
        // below full. 2 of 3 HP gives about 0.67.
        healthSlider.sliderValue = m_iHitPoints * 1f / (maxHitPoints * 1f);
	}
	
    public void Update()
	{
		//Initialize hit points in bar - done here because sometimes awake/start run before
		//this object is spawned
		if(!hasSetHealthBar)
		{
			UpdateHitPoints( m_iHitPoints );
			hasSetHealthBar = true;
		}
		
		//Set player to our script after player is spawned
		//This should only be called once
		if(GameObject.FindWithTag("player") != null)
		{
			if(playerScript == null)
			{
				// The outer FindWithTag runs every frame; only the component lookups are cached.
				playerScript = GameObject.FindWithTag("player").GetComponent<ACPlayer>();
			}
			
			if(attackScript == null)
			{
				attackScript = GameObject.FindWithTag("player").GetComponentInChildren<ACAttack>();
			}
		}
		
		//Check if our bike is laying on it's side
		//Explode if we are
		
		float bikeRotationZ = transform.parent.localRotation.eulerAngles.z;
		
        // Euler z is reported in 0 to 360, so this catches a tilt beyond 60 degrees either way: 70
        // crashes, 350 (minus 10) does not. The return skips the respawn timer below, so a bike
        // lying on its side stays crashed until it is righted.
        if (bikeRotationZ > 60f && bikeRotationZ < 300f)
        {
            if (!HasCrashed())
            {
                Crash();
            }
			return;
        }
		
        // If we have crashed, reset it after some time.
        if (m_bCrashed)
        {
			
			//update the timer
			curCrashTime += Time.deltaTime;
			
            // With respawnCount 3 the enemy respawns twice; once the count reaches 1 it stays
            // crashed, and the return below skips the rest of Update every frame.
            if (respawnCount > 1 && curCrashTime >= actualCrashTime)
            {
				//reset the timer
				curCrashTime = 0f;
				
				// Reset every change we have made to ourselves when we crashed.
                m_bCrashed = false;
                // Drag is set to a fixed 0.1, not a stored value.
                transform.parent.rigidbody.drag = 0.1f;
                // m_HitPoints holds the maxHitPoints copied in Awake and Start, so a respawn
                // refills health fully.
                UpdateHitPoints( m_HitPoints );
				
				healthSlider.gameObject.SetActive(true);

				//decrement respawn count
				respawnCount--;
            }
			else
			{
				return;
			}
        }

        // If we cancel the the hit animation, unflag us as being hit.
        if ( m_bIsHit &&
			!animation.IsPlaying("drive-hit1") &&
            !animation.IsPlaying("drive-hit2")
        )
        {
            m_bIsHit = false;
        }

        // If the player is within range, react to them by attacking them. 
        CheckAttack();
		
        // The player is within range and we are going to attack them.
        if (m_fReactionTime > 0.0f && !attackScript.InBonusMode() )
        {
            // Clamped to exactly 0 so the equality test below fires on the frame the countdown
            // ends. The countdown freezes while the player's attack is in bonus mode.
            m_fReactionTime = Mathf.Max(m_fReactionTime - Time.deltaTime, 0.0f);

            // Make sure if the player goes out of range, the enemy cancels the attack.
            if (m_fReactionTime == 0.0f)
            {
                m_bIsReacting = false;
                // The animation plays even if the player has left range; only the damage and sound
                // depend on the distance check below.
                m_bIsAttacking = true;

                if (m_bIsAttackingLeft)
                {
                    animation.CrossFade("punch-left");
                }
                else
                {
                    animation.CrossFade("kick-right");
                }
                if (playerScript)
                {
                    float dist = (playerScript.transform.position - transform.position).sqrMagnitude;
                    // Squared distance again: the default 5 gives 25.
                    if (dist <= (m_AttackDistance * m_AttackDistance))
                    {
                        attackScript.OnHit();

                        // Enemy attack sound.
                        if (m_bIsAttackingLeft)
                        {
                            m_PunchSound.Play();
                        }
                        else
                        {
                            m_KickSound.Play();
                        }
                    }
                }
            }
        }

        // if the animation has stopped playing, then we can stop attacking.
        if( m_bIsAttacking && 
			!animation.IsPlaying("kick-right") && 
			!animation.IsPlaying("punch-left") )
        {
             m_bIsAttacking = false;	
        }
        
        if( CanTurn() )
        {
			
            float fTargetSteer = 0;

            // 'smooth damp' the steering, so its not too snap.
            fTargetSteer = Mathf.Clamp(fTargetSteer * 5, -1, 1);
            float steerVelocity = 0.0f;
            // steerVelocity is a fresh local each frame, so SmoothDamp keeps no velocity between
            // frames.
            m_fCurrentSteer = Mathf.SmoothDamp(m_fCurrentSteer, fTargetSteer, ref steerVelocity, 0.3f);

			if (m_fCurrentSteer < 0.0f)
			{
				// Turn left.
				animation["drive-left"].normalizedTime = -m_fCurrentSteer;
                
				// normalizedTime above holds the pose at the steer amount: -0.4 freezes drive-left
				// at 40%. Coming from drive-right or drive-loop, the clip is swapped in with Play
				// instead of a crossfade.
				if (!animation.IsPlaying("drive-right") &&
                    !animation.IsPlaying("drive-loop"))
				    animation.CrossFade("drive-left");
                else if(!animation.IsPlaying("drive-left"))
                    animation.Play("drive-left");
			}
			else if (m_fCurrentSteer > 0.0)
			{
				// Turn right.
				animation["drive-right"].normalizedTime = m_fCurrentSteer;
                
                // Same rule mirrored for the right turn.
                if (!animation.IsPlaying("drive-left") &&
                    !animation.IsPlaying("drive-loop") )
				    animation.CrossFade("drive-right");
                else if(!animation.IsPlaying("drive-right"))
                    animation.Play("drive-right");
			}
			else if (!InAction())
			{
				// Straight.
				if (!animation.IsPlaying("drive-left") &&
					!animation.IsPlaying("drive-right"))
					animation.CrossFade("drive-loop");
                else if(!animation.IsPlaying("drive-loop"))
                    animation.Play("drive-loop");
			}
        }
		
		//If we are doing our tricks, check if current trick is over
		//and set flag to false so that we can continue our tricks
		if(isTricking && !animation.IsPlaying(curTrick))
		{
			// The trick ends when its clip stops, which also lets CanTurn return true again.
			isTricking = false;
		}
	}
	
    //Check if the attack idle has ended, then attack
    public void CheckAttack()
    {
        // Can't attack, we are hit.
        if( m_bIsHit )
        {
            return;
        }

        if (!m_bIsReacting && !m_bIsAttacking)
        {
                // The enemy the player tracks as leftEnemy gets kick-right; the rightEnemy gets
                // punch-left. Each delay is drawn once, between the minimum and maximum reaction
                // time inclusive.
                if (playerScript && playerScript.leftEnemy == transform.parent.gameObject)
                {
                    // The action is set.
                    m_fReactionTime = UnityEngine.Random.Range(m_MinimumReactionTime, m_MaximumReactionTime);
                    m_bIsReacting = true;
                    m_bIsAttackingLeft = false;
                }
                else if (playerScript && playerScript.rightEnemy == transform.parent.gameObject)
                {
                    // The action is set.
                    m_fReactionTime = UnityEngine.Random.Range(m_MinimumReactionTime, m_MaximumReactionTime);
                    m_bIsReacting = true;
                    m_bIsAttackingLeft = true;
                }
        }
    }

    // Returns true if we are able to turn.
    public bool CanTurn()
    {
        // cannot turn if hit.
        if (m_bIsHit ||
			//cannot turn if crashed, or doing a trick
			isTricking ||
            m_bCrashed
        )
        {
            return false;
        }

        return true;
    }

    // Cancels any action the enemy is currently doing, i.e. attacking.
    public void CancelActions()
    {
        m_bIsAttacking = false;
        m_bIsReacting = false;
    }

    // Returns true if the enemy is currently doing an action, i.e. attack.
    public bool InAction()
    {
		//or if being mounted
        return m_bIsAttacking || m_bIsReacting || animation.IsPlaying("mount-bike");
    }
	
	//Flags enemy as a cop
	//This is used in the case of levels in which we spawn cops
	public void SetCop()
	{
		isCop = true;
	}
}
