/*
 * Runs one rider's combat, tricks, health, crashing and landing every frame, and plays the
 * matching animations and sounds through one shared audio source. Other components push state in
 * through SetActive, SetCanSteer, SetCanDrive, SetInNitro, SetRespawned and OnHit. Update then
 * works in a fixed order: first-frame animation and respawn sound, bonus and invincibility timers,
 * landing, health regen, and crash recovery, which can end the frame early. After that it handles
 * attacks, trick start, scoring and looping, and finally the steering animations. Trick and
 * stoppie points go to the ranking's playerScore and fill the bonus bar. A full bar opens a timed
 * window in which attacks use the selected weapon.
 */
using UnityEngine;

public class ACAttack : MonoBehaviour {
	
	#region MEMBERS
    // PUBLIC
	public float		m_AttackDistance = 3.0f;
	public int			m_AttackScore = 10;
	public int			m_CrashScore = 50;
	public int			m_TrickScorePerSecond = 10;
	/// <summary>
	/// Compared as a square against the parent rigidbody's squared velocity, so 90 becomes 8100;
	/// above it a non-ragdoll crash plays the wreck clip.
	/// </summary>
	public float		m_WreckVelocity = 90.0f;
	public float		m_AttackSpeed = 2.0f;
	/// <summary>
	/// Overwritten in Start with maxHitPoints; it is the ceiling for health regen and the value
	/// restored after crash recovery.
	/// </summary>
	public int			m_HitPoints = 5;
	/// <summary>
	/// Compared against speed in km/h; below it a trick can't start and a running one is cancelled
	/// every frame.
	/// </summary>
	public float		m_MinTrickSpeed = 10.0f;
    public int          trickIncrement = 2;

    /// <summary>
    /// Base of the per-point regen delay that setHealth derives with the defense stat.
    /// </summary>
    public float        healthRegenTime = 5.0f;
    /// <summary>
    /// Scaled by stamina in Start; it is the real-time limit of one trick run.
    /// </summary>
    public float        maxStuntTime = 10.0f;

    /// <summary>
    /// Each LoopStartTime/LoopEndTime pair marks, in seconds, the part of a trick clip that is
    /// played back and forth while the trick is held. Start turns each pair into a length.
    /// </summary>
    public float        driftLoopStartTime = 0.01f;
    public float        driftLoopEndTime = 0.01f;

    public float        wheelieLoopStartTime = 0.01f;
    public float        wheelieLoopEndTime = 0.01f;

    public float        rideLoopStartTime = 0.01f;
    public float        rideLoopEndTime = 0.01f;

    public float        stoppie180LoopStartTime = 0.01f;
    public float        stoppie180LoopEndTime = 0.01f;
 
    public float        drift180LoopStartTime = 0.01f;
    public float        drift180LoopEndTime = 0.01f;

    public float        highchairLoopStartTime = 0.01f;
    public float        highchairLoopEndTime = 0.01f;

    public float        flamingoLoopStartTime = 0.01f;
    public float        flamingoLoopEndTime = 0.01f;

    public float        spreaderLoopStartTime = 0.01f;
    public float        spreaderLoopEndTime = 0.01f;

    public float        highchairendoLoopStartTime = 0.01f;
    public float        highchairendoLoopEndTime = 0.01f;

    public float        end180burnLoopStartTime = 0.01f;
    public float        end180burnLoopEndTime = 0.01f;

    public float        s5050LoopStartTime = 0.01f;
    public float        s5050LoopEndTime = 0.01f;

    public float        nostandupwheelieLoopStartTime = 0.01f;
    public float        nostandupwheelieLoopEndTime = 0.01f;
 
    public float        nositdownwheelieLoopStartTime = 0.01f;
    public float        nositdownwheelieLoopEndTime = 0.01f;

    public float        tankstandLoopStartTime = 0.01f;
    public float        tankstandLoopEndTime = 0.01f;

    public float        apehangerLoopStartTime = 0.01f;
    public float        apehangerLoopEndTime = 0.01f;

    public float        skiLoopStartTime = 0.01f;
    public float        skiLoopEndTime = 0.01f;

    public float        switchbackLoopStartTime = 0.01f;
    public float        switchbackLoopEndTime = 0.01f;

	
	/// <summary>
	/// The three left arrays run in parallel, indexed by selected weapon minus one: the weapon's
	/// Animation, the rider clip name and the delay in seconds before its hit lands. The right
	/// arrays work the same way.
	/// </summary>
	public Animation[]	leftWeaponAnimations;
	public string[]		leftWeaponRiderAnimations;
	public float[]		leftWeaponAttackMoments;
	public Animation[]	rightWeaponAnimations;
	public string[]		rightWeaponRiderAnimations;
	public float[]		rightWeaponAttackMoments;
	public Transform	m_AttackPosition;
	public string[]		tricks;
	public AudioClip	m_TrickClip;
	public AudioClip	m_PunchClip;
	public AudioClip	m_KickClip;
	public AudioClip	m_CrashClip;
	public AudioClip	m_WreckClip;
	public AudioClip	nitroClip;
	public AudioClip	m_RespawnClip;
	public AudioClip	m_LandClip;
	public	bool		trickOverride;
	
	/// <summary>
	/// While true, or while invincibleTimer is positive, OnHit returns without any effect.
	/// </summary>
	public bool		invincible;
    /// <summary>
    /// When set, each trick or stoppie point adds 100 to the bonus bar instead of 1.
    /// </summary>
    public bool     testBonusMode; 
	
	// PRIVATE
	private bool		m_bIsAttackingRight;
	private bool		m_bIsAttackingLeft;
	private bool        m_bIsTricking;
	/// <summary>
	/// Loop state for the current trick: clip length, loop start, loop length, and a locally
	/// tracked play position that Update advances with the clip's speed sign.
	/// </summary>
	private float		m_fTrickLength;
	private float		m_fTrickLoopStartTime;
	private float		m_fTrickLoopLength;
	private float		m_fTrickCurrentTime;
	private bool		m_bIsSkiing;
	private int			m_iScore;
	private int         m_iTrickScore;
	/// <summary>
	/// True from Crash until the crash clip finishes; Update then hands over to m_bRecovering.
	/// </summary>
	public bool			m_bCrashed;
	private bool		m_bRecovering;
    private	ranking		m_Ranking;
    private Rigidbody  m_RigidBody;
	private int			m_iHitPoints;
	private bool		m_bIsHit;
	/// <summary>
	/// Adds up time while the crash clip plays and is reset when the stand-up starts.
	/// </summary>
	private float		m_fCrashTime;
	private	AudioSource  m_AudioSource;
	private pauseMenu	m_PauseMenu;
	private ACInput		input;
	private HealthBarSlider healthBar;
	private BonusBarSlider	bonusBar;
    private bool inNitro;
    private bool isAttacking;
	private bool isAttackingWithWeapon;
    private float nextWeaponAttackMoment;
    private float speed;
	/// <summary>
	/// Until set, Update only plays the first animation and the respawn sound.
	/// </summary>
	private bool isActive;
	private bool canSteer;
	private bool canDrive;
    /// <summary>
    /// Countdown to the next regenerated hit point; every setHealth call restarts it.
    /// </summary>
    private float curHealthRegenTime;
    /// <summary>
    /// Fractional point accumulators: one point is awarded each time a value exceeds 1, and 1 is
    /// then taken off.
    /// </summary>
    private float trickScore;
    private float reverseTrickScore;
    private ACPlayer acPlayer;
    /// <summary>
    /// Makes sure initAnim is played only on the first Update.
    /// </summary>
    private bool mountBikeAnimPlayed = false;
	private bool isRespawned;
	/// <summary>
	/// Set on respawn so the drop after respawning is not counted as airborne; it clears once
	/// steering or driving is reported.
	/// </summary>
	private bool needTouchGround;
	private int maxHitPoints;
	/// <summary>
	/// Hits a running trick can take without being cancelled; set from the defense stat when a
	/// trick run starts.
	/// </summary>
	private int trickHitPoints;
	/// <summary>
	/// Measured on Time.realtimeSinceStartup, so the limit runs in real time regardless of
	/// Time.timeScale.
	/// </summary>
	private float trickEndTime;
	private Animation weaponAnim;
	private string weaponAnimName;
	private float invincibleTimer;
    /// <summary>
    /// Seconds left in the weapon window; set to bonusDuration when the bonus bar reports full.
    /// </summary>
    private float bonusBarTimer;

    /// <summary>
    /// Placeholder loop lengths; Start replaces each one with its end minus its start.
    /// </summary>
    private float driftTime = 0.02f;
    private float wheelieTime = 0.05f;
    private float rideTime = 0.05f;
    private float stoppie180Time = 0.05f;
    private float drift180Time = 0.05f;
    private float highchairTime = 0.05f;
    private float flamingoTime = 0.05f;
    private float spreaderTime = 0.02f;
    private float highchairendoTime = 0.02f;
    private float end180burnTime = 0.05f;
    private float s5050Time = 0.05f;
    private float nostandupwheelieTime = 0.05f;
    private float nositdownwheelieTime = 0.05f;
    private float tankstandTime = 0.05f;
    private float apehangerTime = 0.05f;
    private float skiTime = 0.05f;
    private float switchbackTime = 0.02f;
	
    private string trickAnim = string.Empty;
    /// <summary>
    /// The first animation Update plays; SetRespawned switches it to idle, which only matters if
    /// that happens before the first Update.
    /// </summary>
    private string initAnim = "mount-bike";

	private bool		inAir;

    private float       bonusDuration = 10.0f; 
    private GameOverlayObject gameOverlay = null;
    #endregion
	
	#region CRASH
	/// <summary>
	/// Picks a reaction by remaining health. At full health it plays drive-hit1, at one point it
	/// ragdolls the player with the result of the ranking's life decrement, and otherwise it
	/// wobbles. The reaction clip is skipped while trick armour is left. Health then always drops
	/// by one. With maxHitPoints 4: the hit at 4 plays drive-hit1, hits at 3 and 2 wobble, and the
	/// hit at 1 ragdolls and leaves 0.
	/// </summary>
	public void OnHit() {
		if( invincible || invincibleTimer > 0.0f ) {
			return;
		}
        if(!HasCrashed()) {		
			Handheld.Vibrate();
			if( maxHitPoints == m_iHitPoints ) {
				if( trickHitPoints == 0 ) {
					animation.CrossFade("drive-hit1");
				}
			} else if( m_iHitPoints == 1 ) {
				if( acPlayer ) {
					acPlayer.Ragdoll(m_Ranking.decLives());
				}
				// Clearing the armour makes the step below cancel the trick on a ragdolling hit.
				trickHitPoints = 0;
			} else {
				if( trickHitPoints == 0 ) {
					animation.CrossFade("wobble");
				}
			}

			m_bIsHit = true;
            
			// Trick armour takes the hit instead of ending the trick; with none left the trick is
			// cancelled.
			if( trickHitPoints == 0 ) {
				cancelTrick();
			} else {
				trickHitPoints--;
			}

            m_AudioSource.Stop();
            setHealth(m_iHitPoints - 1);
        }
    }
    /// <summary>
    /// Clears the trick flag and its armour. If the trick clip is still playing, possibly reversed
    /// mid-loop, it sets the clip to play forward again so it runs out to its end.
    /// </summary>
    public void cancelTrick()
    {
		trickHitPoints = 0;
        m_bIsTricking = false;
        if(animation.IsPlaying(trickAnim))
        {
            animation[trickAnim].speed = 1.0f;
        }
    }
	/// <summary>
	/// Besides updating the bar, it restarts the regen countdown at (healthRegenTime -
	/// defense*0.4)*0.5. For example, 5.0 with defense 5 gives (5-2)*0.5 = 1.5 s per point.
	/// </summary>
	public void setHealth(int health) {
		m_iHitPoints = health;
		healthBar.SetHealth(m_iHitPoints, maxHitPoints);
        curHealthRegenTime = (healthRegenTime - AllStatsManager.GetDefense() * 0.4f) * 0.5f;
	}

	/// <summary>
	/// The higher drag slows the player body; recovery in Update sets it back to 0.1.
	/// </summary>
	public void Crash() {
		m_bCrashed = true;
		m_RigidBody.drag = 1.0f;
		animation.CrossFade("crash");
	}
    /// <summary>
    /// The wreck clip plays only for non-ragdoll crashes above m_WreckVelocity; otherwise the crash
    /// clip plays, if one is assigned.
    /// </summary>
    public void CrashSound(bool isRagdoll)
	{
		if( !isRagdoll && transform.parent.rigidbody.velocity.sqrMagnitude > m_WreckVelocity * m_WreckVelocity ) {
			m_AudioSource.clip = m_WreckClip;
		} else {
			m_AudioSource.clip = m_CrashClip;
		}
		if( m_AudioSource.clip ) {
			m_AudioSource.Play();
		}
	}
    #endregion // CRASH

	/// <summary>
	/// The next Update plays the respawn sound, and landing detection waits for the first ground
	/// contact.
	/// </summary>
	public void SetRespawned() {
		initAnim = "idle";
		isRespawned = true;
		needTouchGround = true;
	}

	public void RespawnSound() {
		if( m_RespawnClip ) {
			m_AudioSource.clip = m_RespawnClip;
			m_AudioSource.Play();
		}
	}

    /// <summary>
    /// True through both the crash clip and the stand-up recovery.
    /// </summary>
    public bool HasCrashed()
    {
        return (m_bCrashed || m_bRecovering);
    }

	public void MaxHeal() {
		setHealth(maxHitPoints);
	}

	public void SetInvincible(float timer) {
		invincibleTimer = timer;
	}

	public bool IsInAir() {
		return !needTouchGround && inAir;
	}

    #region UNITY CALLS
	void Start () {
		// The result is an int, so stamina/2 is integer division: stamina 5 gives 3 + 2 = 5 hit
		// points.
		maxHitPoints = 3 + AllStatsManager.GetStamina()/2;
		m_HitPoints = maxHitPoints;

        // Stamina 2 turns the 10 s default into 10 * (1 + 1) = 20 s.
        maxStuntTime = maxStuntTime * (1 + AllStatsManager.GetStamina() * 0.5f);
        // Loop lengths are end minus start; when a trick starts, Update clamps them to the clip's
        // length.
        driftTime = driftLoopEndTime - driftLoopStartTime;
        wheelieTime = wheelieLoopEndTime - wheelieLoopStartTime;
        rideTime = rideLoopEndTime - rideLoopStartTime;
        stoppie180Time = stoppie180LoopEndTime - stoppie180LoopStartTime;
        drift180Time = drift180LoopEndTime - drift180LoopStartTime;
        highchairTime = highchairLoopEndTime - highchairLoopStartTime;
        flamingoTime = flamingoLoopEndTime - flamingoLoopStartTime;
        spreaderTime = spreaderLoopEndTime - spreaderLoopStartTime;
        highchairendoTime = highchairendoLoopEndTime - highchairendoLoopStartTime;
        end180burnTime = end180burnLoopEndTime - end180burnLoopStartTime;
        s5050Time = s5050LoopEndTime - s5050LoopStartTime;
        nostandupwheelieTime = nostandupwheelieLoopEndTime - nostandupwheelieLoopStartTime;
        nositdownwheelieTime = nositdownwheelieLoopEndTime - nositdownwheelieLoopStartTime;
        tankstandTime = tankstandLoopEndTime - tankstandLoopStartTime;
        apehangerTime = apehangerLoopEndTime - apehangerLoopStartTime;
        skiTime = skiLoopEndTime - skiLoopStartTime;
        switchbackTime = switchbackLoopEndTime - switchbackLoopStartTime;

		// Punch and kick for combat setting
		if(animation["kick-right"]) {
			// Offense speeds up the melee clips: m_AttackSpeed 2 with offense 5 gives 2 * (1 + 1)
			// = 4.
			animation["kick-right"].speed = m_AttackSpeed*(1+AllStatsManager.GetOffense()/5.0f);
		}
		if(animation["punch-left"]) {
			animation["punch-left"].speed = m_AttackSpeed*(1+AllStatsManager.GetOffense()/5.0f);
		}

        // Scene lookups. BonusBarSlider is used straight away, and HealthBarSlider is used by
        // setHealth below, so both must exist in the scene.
        gameOverlay = (GameOverlayObject)FindObjectOfType(typeof(GameOverlayObject));

        GameObject levelControl = GameObject.FindWithTag("level control");
		GameObject playerObject = GameObject.FindWithTag("player");
		input = (ACInput)FindObjectOfType(typeof(ACInput));
		healthBar = (HealthBarSlider)FindObjectOfType(typeof(HealthBarSlider));
		bonusBar = (BonusBarSlider)FindObjectOfType(typeof(BonusBarSlider));
        bonusBar.ResetPoints();
		if( levelControl ) {
			m_Ranking = levelControl.GetComponentInChildren<ranking>();
		}
        if( playerObject ) 
        {
            // This rigidbody is the one whose drag Crash and recovery change.
            m_RigidBody = playerObject.GetComponentInChildren<Rigidbody>();
            acPlayer = playerObject.GetComponentInChildren<ACPlayer>();
        }
        if(levelControl)
        {
            m_PauseMenu = levelControl.GetComponent<pauseMenu>();
        }
		setHealth(m_HitPoints);
		
		// Every sound goes through this one source, so starting a clip replaces whatever was
		// playing.
		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;

        // Weapon models start hidden; FixedUpdate shows them only while their animation plays.
        if(leftWeaponAnimations != null){
            foreach(Animation animation in leftWeaponAnimations){
                Renderer[] renders = animation.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer render in renders){
                    render.enabled = false;
                }
            }
        }

        if(rightWeaponAnimations != null){
            foreach(Animation animation in rightWeaponAnimations){
                Renderer[] renders = animation.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer render in renders){
                    render.enabled = false;
                }
            }
        }
	}

    /// <summary>
    /// Each weapon's renderers are on only while its own Animation is playing, so a weapon shows
    /// only during its attack.
    /// </summary>
    void FixedUpdate(){
        if(leftWeaponAnimations != null){
            foreach(Animation animation in leftWeaponAnimations){
                Renderer[] renders = animation.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer render in renders){
                    render.enabled = animation.isPlaying;
                }
            }
        }
        if(rightWeaponAnimations != null){
            foreach(Animation animation in rightWeaponAnimations){
                Renderer[] renders = animation.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer render in renders){
                    render.enabled = animation.isPlaying;
                }
            }
        }
    }

	/// <summary>
	/// True only during a weapon attack, not during the whole bonus window.
	/// </summary>
	public bool InBonusMode() {
		return isAttackingWithWeapon;
	}
	
	void Update () {
		if(!mountBikeAnimPlayed) {
			animation.Play(initAnim);
			mountBikeAnimPlayed = true;
		}
		if( isRespawned ) {
			RespawnSound();
			isRespawned = false;
		}
		if( !isActive ) {
			return;
		}
        // Counts the weapon window down to exactly zero, clamping so the equality check below can
        // match. The label shows whole seconds only when a weapon is selected, and the bar resets
        // when time runs out.
        if(bonusBarTimer > 0){
            bonusBarTimer -= Time.deltaTime;
            if(bonusBarTimer < 0)bonusBarTimer = 0;
			if(AllStatsManager.GetSelectedWeapon() > 0){
	            gameOverlay.bonusLabel.text = Mathf.Floor(bonusBarTimer).ToString();
			}
            if(bonusBarTimer == 0)
                bonusBar.ResetPoints();
        }
		if( invincibleTimer > 0.0f ) {
			invincibleTimer -= Time.deltaTime;
			if( invincibleTimer < 0.0f ) {
				invincibleTimer = 0.0f;
			}
		}
		// Neither steering nor driving, and not waiting for a first ground contact after respawn,
		// counts as airborne.
		if( !canSteer && !canDrive && !needTouchGround ) {
			inAir = true;
		}
		// On the first grounded frame after being airborne, plays the wobble and landing clip.
		if( canSteer || canDrive ) {
			if( inAir ) {
				inAir = false;
				animation.CrossFade("wobble");
				playAudioClip(m_LandClip);
			}
		}
		// Cleared after the landing check, so the first contact after respawn ends the wait
		// without a landing wobble.
		if( canSteer || canDrive ) {
			if( needTouchGround ) {
				needTouchGround = false;
			}
		}
		// weaponAnimName stays set after an attack, so once the rider clip has ended the weapon
		// animation and its audio are stopped on every frame.
		if( weaponAnimName != null && !animation.IsPlaying(weaponAnimName) ) {
			weaponAnim.Stop();
			weaponAnim.gameObject.audio.Stop();
		}
        // hp regen
        if(m_iHitPoints < m_HitPoints) {
            curHealthRegenTime -= Time.deltaTime;
            if(curHealthRegenTime <= 0) {
                setHealth(m_iHitPoints+1);
            }
        }
        // Forward component of the parent's velocity in its local space; it is negative when
        // rolling backwards.
        speed = transform.parent.InverseTransformDirection(transform.parent.rigidbody.velocity).z;

		// convert from meters per second to kmph
		speed *= 3.6f;
		// While set, CanTurn returns false; it clears only when neither drive-hit clip is playing.
		if( m_bIsHit ) {
			if( !animation.IsPlaying("drive-hit1") && !animation.IsPlaying("drive-hit2") ) {
                	m_bIsHit = false;
			}
		}
		// While the crash clip plays, the rest of the frame is skipped. When it ends, recovery
		// starts with the stand-up clip.
		if( m_bCrashed ) {
			if( !animation.IsPlaying("crash") ) {
				m_bCrashed = false;
				m_bRecovering = true;
				m_fCrashTime = 0.0f;
				animation.CrossFade("drive-crash-standup");
			} else {
                m_fCrashTime += Time.deltaTime;
				return;
			}
		}
		// Recovery ends early on the recover input or when the stand-up clip finishes. Both paths
		// restore drag and full health directly, without setHealth, so the regen countdown is left
		// alone. Until then the frame ends here.
		if( m_bRecovering ) {
			if( input.GetRecover() ) {
				Debug.Log("We are being recovered");
                m_bRecovering = false;
				m_RigidBody.drag = 0.1f;
				m_iHitPoints = m_HitPoints;
				healthBar.SetHealth(m_iHitPoints, maxHitPoints);
			} else if( !animation.IsPlaying("drive-crash-standup") ) {
				m_bRecovering = false;
				m_RigidBody.drag = 0.1f;
				m_iHitPoints = m_HitPoints;
				healthBar.SetHealth(m_iHitPoints, maxHitPoints);
			} else {
				return;
			}
		}
		// Reads the enemy slots from the ACPlayer on the parent, so one must be there.
		ACPlayer player = transform.parent.GetComponent<ACPlayer>();
		if( m_bIsTricking && Time.realtimeSinceStartup > trickEndTime ) {
			Debug.Log("Time limit for trick reached.");
			cancelTrick();
		}
		
		// A new attack starts only when no punch, kick or weapon rider clip is playing. It aims at
		// the nearer of the left and right enemies by squared distance; a missing side counts as
		// infinitely far.
		if( input.GetAttack() ) {
			if( !animation.IsPlaying("punch-left") && !animation.IsPlaying("kick-right") ) {
				if(weaponAnimName == null || (weaponAnimName != null && !animation.IsPlaying(weaponAnimName))){
					isAttacking = true;
					float distance = Mathf.Pow(m_AttackDistance, 2.0f);
					
					float curLeftEnemyDist = float.PositiveInfinity;
					float curRightEnemyDist = float.PositiveInfinity;
					
					GameObject enemy = null; float shortestDist = 0.0f;
					bool isRightAttack = false;
					if(player.leftEnemy) {
						curLeftEnemyDist = (player.leftEnemy.transform.position - transform.position).sqrMagnitude;
					}
					if(player.rightEnemy) {
						curRightEnemyDist = (player.rightEnemy.transform.position - transform.position).sqrMagnitude;
					}
					// Ties, including no enemies at all, choose the right side. With no enemies
					// the distance stays infinite, so no hit lands.
					if(curLeftEnemyDist < curRightEnemyDist) {
						enemy = player.leftEnemy;
						shortestDist = curLeftEnemyDist;
						isRightAttack = false;
					} else {
						enemy = player.rightEnemy;
						shortestDist = curRightEnemyDist;
						isRightAttack = true;
					}

					bool hitsAtOnce = false;
					int selWeapon = AllStatsManager.GetSelectedWeapon();
					// Weapon attacks need a selected weapon, an open bonus window and a non-empty
					// array. The index is selWeapon-1 and falls back to 0 when out of range, so
					// weapon 3 with two animations uses index 0. The rider-clip and attack-moment
					// arrays must be at least as long.
					if(isRightAttack){
						if(selWeapon > 0 && bonusBarTimer > 0 && rightWeaponAnimations != null && rightWeaponAnimations.Length > 0){
							int weaponInd = selWeapon-1;
							if(weaponInd >= rightWeaponAnimations.Length){
								weaponInd = 0;
							}
							weaponAnim = rightWeaponAnimations[weaponInd];
							weaponAnim.Play();
							weaponAnim.gameObject.audio.Play();
							// Only non-looping particle systems are started here; looping ones are
							// left as they are.
							ParticleSystem[] partSystems = weaponAnim.gameObject.GetComponentsInChildren<ParticleSystem>();
							foreach(ParticleSystem partSystem in partSystems){
								if(!partSystem.loop)
									partSystem.Play();
							}
							weaponAnimName = rightWeaponRiderAnimations[weaponInd];
							animation.CrossFade(weaponAnimName);
							isAttackingWithWeapon = true;
							nextWeaponAttackMoment = rightWeaponAttackMoments[weaponInd];
						} else {
							// Melee hits are resolved in this same frame: a kick on the right, a
							// punch on the left.
							hitsAtOnce = true;
							animation.CrossFade("kick-right");
						}
					} else {
						if(selWeapon > 0 && bonusBarTimer > 0 && leftWeaponAnimations != null && leftWeaponAnimations.Length > 0){
							int weaponInd = selWeapon-1;
							if(weaponInd >= leftWeaponAnimations.Length){
								weaponInd = 0;
							}
							weaponAnim = leftWeaponAnimations[weaponInd];
							weaponAnim.Play();
							weaponAnim.gameObject.audio.Play();
							ParticleSystem[] partSystems = weaponAnim.gameObject.GetComponentsInChildren<ParticleSystem>();
							foreach(ParticleSystem partSystem in partSystems){
								if(!partSystem.loop)
									partSystem.Play();
							}
							weaponAnimName = leftWeaponRiderAnimations[weaponInd];
							animation.CrossFade(weaponAnimName);
							isAttackingWithWeapon = true;
							nextWeaponAttackMoment = leftWeaponAttackMoments[weaponInd];
						} else {
							hitsAtOnce = true;
							animation.CrossFade("punch-left");
						}
					}
					// Awards crash points if the enemy has crashed after the hit, otherwise attack
					// points.
					if( hitsAtOnce && shortestDist < distance ) {
						ACEnemy computer = enemy.GetComponentInChildren<ACEnemy>();
						
						computer.OnHit();
						if(isRightAttack)
							m_AudioSource.clip = m_KickClip;
						else
							m_AudioSource.clip = m_PunchClip;
						m_AudioSource.Play();
						if(computer.HasCrashed()){
							AwardPoints(m_CrashScore);
						}else{
							AwardPoints(m_AttackScore);
						}
					}
				}
			}
            // Any attack press cancels a running trick, even when no new attack starts.
            cancelTrick();
		}

		// The weapon hit lands once its delay has run out. Setting the moment to infinity makes it
		// fire once per attack. The nearest enemy is picked again at that moment and gets
		// OnInstaKill.
		if(isAttackingWithWeapon){
			nextWeaponAttackMoment-= Time.deltaTime;
			if(nextWeaponAttackMoment <= 0) {
				nextWeaponAttackMoment = float.PositiveInfinity;
				float distance = Mathf.Pow(m_AttackDistance, 2.0f);
					
				float curLeftEnemyDist = float.PositiveInfinity;
				float curRightEnemyDist = float.PositiveInfinity;
					
				GameObject enemy = null; float shortestDist = 0.0f;
				if(player.leftEnemy) {
					curLeftEnemyDist = (player.leftEnemy.transform.position - transform.position).sqrMagnitude;
				}
				if(player.rightEnemy) {
					curRightEnemyDist = (player.rightEnemy.transform.position - transform.position).sqrMagnitude;
				}
				if(curLeftEnemyDist < curRightEnemyDist) {
					enemy = player.leftEnemy;
					shortestDist = curLeftEnemyDist;
				} else {
					enemy = player.rightEnemy;
					shortestDist = curRightEnemyDist;
				}

				if( shortestDist < distance ) {
					ACEnemy computer = enemy.GetComponentInChildren<ACEnemy>();
					computer.OnInstaKill();
					if(computer.HasCrashed()){
						AwardPoints(m_CrashScore);
					}else{
						AwardPoints(m_AttackScore);
					}
				}
			}
		}
		
		// Attack flags clear once no attack clip is playing, which lets CanTurn and the drive-loop
		// fallback work again.
		if(isAttacking){
			if(!animation.IsPlaying("punch-left") && !animation.IsPlaying("kick-right") && 
					(weaponAnimName == null || weaponAnimName == string.Empty || !animation.IsPlaying(weaponAnimName))){
				isAttacking = false;
				isAttackingWithWeapon = false;
			}
		}
		
		// The first press above minimum speed starts a run with a time limit and armour. Every
		// press picks a new trick from a stunt-scaled prefix of the list. For example, with 10
		// tricks and stunts 4, floor(10*0.7) = 7 gives indices 0 to 6.
		if(speed > m_MinTrickSpeed && input.GetTrickDown()) {
			if( !m_bIsTricking ) {
                m_bIsTricking = true;
                trickEndTime = Time.realtimeSinceStartup + maxStuntTime;
                // Defense 5 gives floor(5/2.5) = 2 hits of armour.
                trickHitPoints = Mathf.FloorToInt(AllStatsManager.GetDefense()/2.5f);
			}
            trickScore = 0.0f;
            int randTrick = Random.Range(0, Mathf.FloorToInt(tricks.Length * (0.5f + AllStatsManager.GetStunts()/20.0f)));
			trickAnim = tricks[randTrick];
			m_AudioSource.clip = m_TrickClip;
			m_AudioSource.Play();
		}
		
		// Releasing the trick input or dropping below the minimum speed ends the trick.
		if(speed < m_MinTrickSpeed || input.GetTrickUp() ) {
            cancelTrick();
        }

        // While the stoppie clip plays, points build at m_TrickScorePerSecond. Each whole point
        // goes to the score and the bonus bar, and the bar's true return opens the weapon window.
        if(animation.IsPlaying("stoppie 180"))
        {
            reverseTrickScore += m_TrickScorePerSecond * Time.deltaTime;
            if(reverseTrickScore > 1.0f)
            {
                AwardPoints(1);
                int speedMult = 1;
                if(testBonusMode)
                {
                    speedMult = 100;	
                }
                if(bonusBar.AddPoints(speedMult)) {
                    bonusBarTimer = bonusDuration;
                    // The window still opens without a weapon, but attacks then stay melee because
                    // the weapon branch needs a selected weapon.
                    if(AllStatsManager.GetSelectedWeapon() == 0)
                    {
                        gameOverlay.bonusLabel.text = "NO WEAPON SELECTED";
                    }
                }
                reverseTrickScore-= 1.0f;
            }
        }
        else
        {
            reverseTrickScore = 0.0f;
        }

       
        // Trick scoring works like the stoppie scoring above, but runs for as long as the trick
        // flag is set.
        if(m_bIsTricking) {
            trickScore += m_TrickScorePerSecond * Time.deltaTime;
            if(trickScore > 1.0f)
            {
                AwardPoints(1);
                int speedMult = 1;
                if(testBonusMode)
                {
                    speedMult = 100;	
                }
                if(bonusBar.AddPoints(speedMult)) {
                    bonusBarTimer = bonusDuration;
                    if(AllStatsManager.GetSelectedWeapon() == 0)
                    {
                        gameOverlay.bonusLabel.text = "NO WEAPON SELECTED";
                    }
                }
                trickScore-= 1.0f;
            }
            // If the trick clip is not playing, it is restarted forward once and its loop window
            // is chosen by clip name. Otherwise the locally tracked position advances.
            if(!animation.IsPlaying(trickAnim)) {
				
				animation[trickAnim].speed = 1.0f;
				animation[trickAnim].wrapMode = WrapMode.Once;
				m_fTrickCurrentTime = 0.0f;
				animation.CrossFade(trickAnim);
				
				m_fTrickLength = animation[trickAnim].length;
				// Clip names that aren't listed fall back to a 0.01 s start and a 0.05 s length.
				switch(animation[trickAnim].name)
				{
				    case "wheelie":
					    m_fTrickLoopStartTime = wheelieLoopStartTime;
					    m_fTrickLoopLength = wheelieTime;
					    break;
				
				    case "drift":
					    m_fTrickLoopStartTime = driftLoopStartTime;
						m_fTrickLoopLength = driftTime;
					    break;
				
				    case "ride":
					    m_fTrickLoopStartTime = rideLoopStartTime;
						m_fTrickLoopLength = rideTime;
					    break;

                    case "ski":
					    m_fTrickLoopStartTime = skiLoopStartTime;
						m_fTrickLoopLength = skiTime;
					    break;

				    case "highchair":
					    m_fTrickLoopStartTime = highchairLoopStartTime;
						m_fTrickLoopLength = highchairTime;
					    break;

				    case "flamingo":
					    m_fTrickLoopStartTime = flamingoLoopStartTime;
						m_fTrickLoopLength = flamingoTime;
					    break;

				    case "spreader":
					    m_fTrickLoopStartTime = spreaderLoopStartTime;
						m_fTrickLoopLength = spreaderTime;
					    break;

                    case "highchair-endo":
					    m_fTrickLoopStartTime = highchairendoLoopStartTime;
						m_fTrickLoopLength = highchairendoTime;
					    break;

				    case "end180burn":
					    m_fTrickLoopStartTime = end180burnLoopStartTime;
						m_fTrickLoopLength = end180burnTime;
					    break;

                    case "50/50":
					    m_fTrickLoopStartTime = s5050LoopStartTime;
						m_fTrickLoopLength = s5050Time;
					    break;

                    case "no hand standup":
					    m_fTrickLoopStartTime = nostandupwheelieLoopStartTime;
						m_fTrickLoopLength = nostandupwheelieTime;
					    break;

                    case "no hand sitdown wheelie":
					    m_fTrickLoopStartTime = nositdownwheelieLoopStartTime;
						m_fTrickLoopLength = nositdownwheelieTime;
					    break;

                    case "tankstand":
					    m_fTrickLoopStartTime = tankstandLoopStartTime;
						m_fTrickLoopLength = tankstandTime;
					    break;

                    case "ape hanger":
					    m_fTrickLoopStartTime = apehangerLoopStartTime;
						m_fTrickLoopLength = apehangerTime;
					    break;

                    case "switchback":
					    m_fTrickLoopStartTime = switchbackLoopStartTime;
						m_fTrickLoopLength = switchbackTime;
					    break;

				    default:
					    m_fTrickLoopStartTime = 0.01f;
						m_fTrickLoopLength = 0.05f;
					    break;
				}

                // Fits the loop inside the clip. With a 1.0 s clip, start 0.9 and length 0.3, the
                // start moves to 0.7.
                if(m_fTrickLoopLength > m_fTrickLength) {
                    m_fTrickLoopLength = m_fTrickLength;
                }
                if(m_fTrickLoopStartTime + m_fTrickLoopLength > m_fTrickLength) {
                    m_fTrickLoopStartTime = m_fTrickLength - m_fTrickLoopLength;
                }
			} else {
				// Ping-pong: moving forward, reaching start+length reverses the clip; moving
				// backward, reaching start plays it forward again. With start 0.2 and length 0.5
				// the held trick swings between 0.2 and 0.7 s.
				m_fTrickCurrentTime = Mathf.Clamp(m_fTrickCurrentTime + animation[trickAnim].speed*Time.deltaTime, 0.0f, m_fTrickLength);

				if(animation[trickAnim].speed == -1.0f && m_fTrickCurrentTime <= m_fTrickLoopStartTime) {
						m_fTrickCurrentTime = m_fTrickLoopStartTime;
						animation[trickAnim].speed = 1.0f;
					} else if(animation[trickAnim].speed == 1.0f && m_fTrickCurrentTime >= (m_fTrickLoopStartTime+m_fTrickLoopLength)) {
						m_fTrickCurrentTime = m_fTrickLoopStartTime + m_fTrickLoopLength;
						animation[trickAnim].speed = -1.0f;
					}
			}
		}

		// Steering animations run only when no attack, trick, hit or nitro blocks CanTurn.
		if(CanTurn()) {
			float	trickhorizontal = input.GetHorizontal();
			float	trickvertical = input.GetVertical();

			// Pulling back while steering cancels actions. Moving forward with a stoppie clip
			// plays the stoppie; otherwise the backwards clip plays.
			if(trickvertical < 0.0f && canSteer) {
				CancelActions();
                if(speed > 0.0f && animation.GetClip("stoppie 180") != null)
                {
                    if(!animation.IsPlaying("stoppie 180")) {
                        animation["stoppie 180"].speed = 1.0f;
                        animation.CrossFade("stoppie 180");
                    } else {
                        // stoppie180
                        if(animation["stoppie 180"].speed > 0.0f && animation["stoppie 180"].time > 1.0f) {
							// Keeps the stoppie swinging between 0.6 and 1.0 s while the stick is
							// held back.
							animation["stoppie 180"].speed = -1.0f;
						} else if(animation["stoppie 180"].speed < 0.0f && animation["stoppie 180"].time < 0.6f) {
                            animation["stoppie 180"].speed = 1.0f;
                        }
					}
				} else if(!animation.IsPlaying("backwards")) {
						animation.CrossFade("backwards");
				}
			} else if( trickhorizontal < -0.1f && canSteer) {
				// The lean clip is frozen, speed 0, at a point set by stick strength: a -0.4 stick
				// shows drive-left 40% through. It cuts straight in from the other lean or
				// drive-loop, and cross-fades otherwise.
				CancelActions();
				if(animation["drive-left"]) {
					animation["drive-left"].normalizedTime = -trickhorizontal;
				}
				if(animation["drive-left"]) {
					animation["drive-left"].speed = 0.0f;
				}
				if(!animation.IsPlaying("drive-right") && !animation.IsPlaying("drive-loop")) {
					animation.CrossFade("drive-left");
				} else if(!animation.IsPlaying("drive-left")){
					animation.Play("drive-left");
				}
			} else if(trickhorizontal > 0.1f && canSteer) {
				CancelActions();
				if(animation["drive-right"]) {
					animation["drive-right"].normalizedTime = trickhorizontal;
				}
				if(animation["drive-right"]) {
					animation["drive-right"].speed = 0.0f;
				}
				if(!animation.IsPlaying("drive-left") && !animation.IsPlaying("drive-loop")) {
					animation.CrossFade("drive-right");
				} else if(!animation.IsPlaying("drive-right")){
					animation.Play("drive-right");
				}
			} else if(!InAction()) {
				if(!animation.IsPlaying("drive-left") && !animation.IsPlaying("drive-right")) {
						animation.CrossFade("drive-loop");
				} else if(!animation.IsPlaying("drive-loop")) {
					animation.Play("drive-loop");
				}
			}
		} else if(!InAction()) {
					if(!animation.IsPlaying("drive-left") && !animation.IsPlaying("drive-right")) {
						animation.CrossFade("drive-loop");
				} else if(!animation.IsPlaying("drive-loop")) {
					animation.Play("drive-loop");
				}
        }
    }


	/// <summary>
	/// Clears every attack flag and the trick; the steering branches call it before they take over
	/// the animation.
	/// </summary>
	public void CancelActions() {
		m_bIsAttackingRight = false;
		m_bIsAttackingLeft = false;
		isAttacking = false;
		isAttackingWithWeapon = false;
		cancelTrick();
	}

	/// <summary>
	/// While true, the drive-loop fallback won't interrupt the current clip.
	/// </summary>
	public bool InAction() {
		return isAttacking || isAttackingWithWeapon || m_bIsAttackingRight || m_bIsAttackingLeft || 
					m_bIsTricking || animation.IsPlaying("mount-bike") || 
					animation.IsPlaying("drive-hit1") || animation.IsPlaying("wobble") ||
					inNitro;
	}
	
	public float GetCrashTime() {
		return m_fCrashTime;
	}

	public bool CanTurn() {
		return (!isAttacking && !isAttackingWithWeapon && !m_bIsAttackingRight && !m_bIsAttackingLeft && !m_bIsTricking && !m_bIsHit && !inNitro);
	}

	/// <summary>
	/// Reads Unity's Horizontal axis directly, not ACInput.
	/// </summary>
	public bool IsTurning()
	{
		return (0 != Input.GetAxis("Horizontal"));
	}

    /// <summary>
    /// Points are dropped once the pause menu reports game over.
    /// </summary>
    public void AwardPoints(int iPoints)
    {
        if(m_PauseMenu.IsGameOver())
        {
            return;
        }
        m_Ranking.playerScore+=iPoints;
    }

    /// <summary>
    /// Entering nitro plays its clip and sound; leaving only clears the flag, which frees CanTurn
    /// and InAction.
    /// </summary>
    public void SetInNitro(bool b) {
		inNitro = b;
		if(inNitro) {
			Handheld.Vibrate();
			animation.CrossFade("drive-nitro");
			m_AudioSource.clip = nitroClip;
			m_AudioSource.Play();
		}
	}
    #endregion
	
    #region UTIL
	/// <summary>
	/// Uses the shared source, so it cuts off any clip already playing.
	/// </summary>
	public void playAudioClip(AudioClip clip) {
		m_AudioSource.clip = clip;
		m_AudioSource.Play();
	}
	
	public void SetActive(bool b) {
		isActive = b;
	}

	public void SetCanSteer(bool b) {
		canSteer = b;
	}

	public void SetCanDrive(bool b) {
		canDrive = b;
	}
	
	/// <summary>
	/// Stops whatever clip the shared source is playing.
	/// </summary>
	public void StopTrickAudio(){
		m_AudioSource.Stop();
	}
	
	#endregion
}
