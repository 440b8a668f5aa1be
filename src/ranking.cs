/*
 * Runs the player's race state: lives, a pre-race countdown, a checkpoint timer that ends the game
 * at zero, score, lap and waypoint progress, and rank among opponents. CheckForWaypointTrigger
 * advances progress when the next expected waypoint is hit. whoislead, invoked repeatedly from
 * Start, turns that progress into a rank and refreshes the overlay labels. Game over goes through
 * the pauseMenu on this object.
 */
using UnityEngine;

public class ranking : MonoBehaviour
{
	public GameObject playerCar;
	[HideInInspector]
	public int playerScore = 0; //Score is saved for future use, e.g. saving score.
	[HideInInspector]
	public int arrayLen;

	public int lives = 3;
	public float m_CheckpointTime = 60.0f;

	public GameObject displayText;
	private int[] checkarray;
	private float[] dotarray;
	private int[] idarray;

	public AudioClip checkpointClip;
	public AudioClip finishClip;
	public AudioSource globalSFXSource;

	//Checkpoint
	[HideInInspector]
	public float m_fCheckpointTime;

	private float preRaceTime;
	
	private int curLives;
	private pauseMenu thePauseMenu;
	private LifeSetter lifeSetter;
	private GameOverlayObject gameOverlay;

	public ACComputerControl[] opponents;
	
	public int posi;
	void Awake()
	{
		// Each race reads the upgrades and the weapon saved in the menu.
		AllStatsManager.Reload();
		if (Globals.debug)
		{
			m_CheckpointTime = 999.0f;
		}
		
		// One slot for each opponent, plus a last slot at index opponents.Length for the player.
		checkarray = new int[opponents.Length+1];
		dotarray = new float[opponents.Length+1];
		idarray = new int [opponents.Length+1];
		// Fills the timer without awarding points or playing the checkpoint sound.
		ResetCheckpointTime(false);
		preRaceTime = 3.0f;

		curLives = lives;
		lifeSetter = FindObjectOfType(typeof(LifeSetter)) as LifeSetter;
		if (lifeSetter)
		{
			lifeSetter.SetLives(curLives);
		}

		thePauseMenu = GetComponent<pauseMenu>();    

		if (globalSFXSource == null)
			Debug.LogError("ranking (Script): globalSFXSource variable not assigned");

		if (checkpointClip == null)
			Debug.LogError("ranking (Script): checkpointClip variable not assigned");

		if (finishClip == null)
			Debug.LogError("ranking (Script): finishClip variable not assigned");

		if (thePauseMenu == null)
			Debug.LogError("ranking (Script): Could not find component pauseMenu");

		ResetWaypoints();
	}

	public int GetCurrentLives()
	{
		return curLives;
	}

	public void incLives()
	{
		curLives++;
		if (lifeSetter)
		{
			lifeSetter.SetLives(curLives);
		}
	}

	public int decLives()
	{
		curLives--;
		if (lifeSetter)
		{
			lifeSetter.SetLives(curLives);
		}

		// Game over is raised on the decrement that lands exactly on zero.
		if (curLives == 0)
		{
			thePauseMenu.OnGameOver();
		}

		return curLives;
	}
	
	void Start()
	{		
		if(!ACPrefsManager.GetRemoveAds()){
			MobclixAndroid.destroyBanner();
		}
		gameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		
		// whoislead runs every 0.01 s after a 2 s delay; the position banner appears every 25 s.
		InvokeRepeating("whoislead", 2.0f, .010f);
		InvokeRepeating("display", 25.0f, 25.0f);
	}
	
	public void initialiseMobclix(){
		if(!ACPrefsManager.GetRemoveAds()){
			MobclixAndroid.createBanner(MobclixAndroidAd.AdSize_320x50, MobclixAdPlacement.Top);
		}
	}
	
	public void Update()
	{
		//leave game
		if(Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}
		
		if(playerCar == null)
		{	
			playerCar = GameObject.FindWithTag("player");
		}
		
		preRaceTime = Mathf.Max(preRaceTime-Time.deltaTime, 0.0f);
		// The timer only drains after the countdown, while unpaused, and with a player whose
		// ACAttack has not crashed. Example: with 0.01 left, a 0.02 s frame clamps it to 0 and
		// ends the game; the >0 test then stops a repeat.
		if (m_fCheckpointTime>0.0f && preRaceTime==0.0f && !gameOverlay.IsPaused() && playerCar != null)
		{
			ACAttack at = playerCar.GetComponentInChildren<ACAttack>();
			if (at && !at.HasCrashed())
			{
				m_fCheckpointTime -= Time.deltaTime;
				if (m_fCheckpointTime<0.0f)
				{
					m_fCheckpointTime = 0.0f;
					thePauseMenu.OnGameOver();
				}
			}
		}
	}

	public bool IsDoingCountdown()
	{
		return preRaceTime>0.0f;
	}
	
	public void ResetCheckpointTime(bool bAwardPoints)
	{
		if (bAwardPoints)
		{
			// Whole seconds left become points: 12.7 s adds 12.
			playerScore += Mathf.FloorToInt(m_fCheckpointTime);
			if (globalSFXSource)
			{
				globalSFXSource.clip = checkpointClip;
				globalSFXSource.Play();
			}
		}

		m_fCheckpointTime = m_CheckpointTime;
	}
	

	public void whoislead()
	{
		int i = 0;
		int n = opponents.Length;
		// Counts the player, so with four opponents the label reads, for example, RANK 2/5.
		arrayLen = opponents.Length+1;
		for (i = 0; i < opponents.Length; i++)
		{
			// Inactive or missing opponents keep their previous slot values, which are zero at
			// first.
			if (opponents[i] && opponents[i].gameObject.activeInHierarchy)
			{
				idarray[i] = i;
				checkarray[i] = opponents[i].GetCurrentWaypoint();
				dotarray[i] = opponents[i].GetWayDist();
			}
		}
		
		idarray[n] = n;
		checkarray[n] = GetCheckpoints();
		dotarray[n] = GetCheckDist();
		
		
		// Rank starts at 1 and drops one place for each opponent with more waypoints passed, or
		// with equal waypoints and a larger distance value. Example: the player is at 5 waypoints
		// with distance 8, and the opponents are at 6, and at 5 with 10, giving rank 3.
		int c = 1;
		for (i = 0; i < opponents.Length; i++)
		{
			if (checkarray[i] > checkarray[n])
			{
				c++;
			}
			else if (checkarray[i] == checkarray[n] &&
			         dotarray[i] > dotarray[n])
			{
				c++;
			}
		}
		posi = c;

		gameOverlay.scoreLabel.text = "SCORE " + playerScore;
		gameOverlay.positionLabel.text = "RANK " + GetPlayerPosition().ToString() + "/" + arrayLen.ToString();
		gameOverlay.timerLabel.text = Mathf.Floor(m_fCheckpointTime).ToString();
	}
	
	public void display()
	{
		GameObject posInstance = (GameObject)Instantiate(displayText);
		
		// Only ranks 1 to 5 get text; other ranks keep whatever text displayText had, and the copy
		// is destroyed after 5 s.
		if(GetPlayerPosition() == 1)
		{
			posInstance.guiText.text = "First Position!";
		}
		else if(GetPlayerPosition() == 2)
		{
			posInstance.guiText.text = "Second Position";
		}
		else if(GetPlayerPosition() == 3)
		{
			posInstance.guiText.text = "Third Position";
		}
		else if(GetPlayerPosition() == 4)
		{
			posInstance.guiText.text = "Fourth Position";
		}
		else if(GetPlayerPosition() == 5)
		{
			posInstance.guiText.text = "Fifth Position";
		}
		Destroy(posInstance, 5);
	}
	
	public int GetPlayerScore()
	{			
		return playerScore;
	}
	
	public void playFinishAudio(){
		if (globalSFXSource)
		{
			globalSFXSource.clip = finishClip;
			globalSFXSource.Play();
		}
	}
	
	private ranking levelControl;
	
	private int m_iCheckpoints;

	public void ResetWaypoints()
	{
		// Checkpoint rewards go to the ranking on the object tagged "level control", which may be
		// this component.
		levelControl = GameObject.FindWithTag("level control").GetComponent<ranking>();
		posi = 0;
		m_iLap = 1;
		m_iCheckpoints = 0;
		trackCheckpoint = 0;
		GetWaypoints();
	}

	// Create checkpoint array to store values in
	private System.Collections.Generic.List<Transform> m_Waypoints = new System.Collections.Generic.List<Transform>();
	private System.Collections.Generic.List<bool> checkpoints = new System.Collections.Generic.List<bool>();
	private System.Collections.Generic.List<System.Collections.Generic.List<int>> passedWaypoints = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
	private int m_iLap = 1;
	public void GetWaypoints()
	{
		GameObject playerPath = GameObject.FindWithTag("Waypoints");
		Transform[] pathTransform = playerPath.GetComponentsInChildren<Transform> ();

		m_Waypoints.Clear();
		checkpoints.Clear();
		passedWaypoints.Clear();

		// Every descendant Transform except the root becomes a waypoint, in hierarchy order, with
		// its renderer hidden. checkpoints records in parallel which waypoints carry ACCheckpoint.
		foreach (Transform checkpoint in pathTransform)
		{
			if (checkpoint != playerPath.transform)
			{
				checkpoint.gameObject.renderer.enabled = false;
				m_Waypoints.Add(checkpoint);

				ACCheckpoint cs = checkpoint.GetComponent<ACCheckpoint>();
				if (cs != null)
				{
					checkpoints.Add(true);
				}
				else
				{
					checkpoints.Add(false);
				}
			}
		}


	}
		
	public void CheckForWaypointTrigger(Collider other)
	{
		if (m_Waypoints == null)
			return;

		// Index of the next expected waypoint within the current lap: with 10 waypoints, lap 2 and
		// 13 passed, it is 3.
		int iLapStartCheckpoint = (m_iCheckpoints-m_Waypoints.Count*(m_iLap-1));
		if (passedWaypoints.Count == m_iLap-1)
		{
			passedWaypoints.Add(new System.Collections.Generic.List<int>());
		}

		// The index is accepted if it was not yet passed this lap, or if it is index 0 once the
		// lap's list is full. Only that waypoint's collider counts, so waypoints must be hit in
		// order.
		if ( (iLapStartCheckpoint==0 && passedWaypoints[m_iLap-1].Count==m_Waypoints.Count) || (!passedWaypoints[m_iLap-1].Contains(iLapStartCheckpoint)) )
		{
			if (m_Waypoints[iLapStartCheckpoint].collider == other)
			{
				m_iCheckpoints++;
				trackCheckpoint = iLapStartCheckpoint;
				passedWaypoints[m_iLap-1].Add(iLapStartCheckpoint);
				// With 10 waypoints, passing index 9 on lap 1 makes the count 10, so lap 2 starts
				// and index 0 is expected next.
				if (m_iCheckpoints>=m_Waypoints.Count*m_iLap)
				{
					m_iLap++;
					
					if (passedWaypoints.Count == m_iLap-1)
					{
						passedWaypoints.Add(new System.Collections.Generic.List<int>());
					}
				}
				// Only ACCheckpoint waypoints refill the timer and award points.
				if (checkpoints[iLapStartCheckpoint])
				{
					levelControl.ResetCheckpointTime(true);
				}
				
			}
		}
	}
	
	/*
	 * Gets where the player is in on the track, in relation to their rivals
	 */
	public int GetPlayerPosition()
	{
		return posi;
	}
	
	public float GetCheckDist()
	{
		if (m_Waypoints.Count > 0 && playerCar != null)
		{
			// Absolute local z of the player measured from the last passed waypoint; returns 0
			// without waypoints or a player.
			return Mathf.Abs(m_Waypoints[GetTrackCheckpoint()].InverseTransformPoint(playerCar.transform.position).z);
		}
		return 0.0f;
	}
	
	public int GetLap()
	{
		return m_iLap;
	}
	
	public int GetCheckpoints()
	{
		return m_iCheckpoints;
	}
	
	private int trackCheckpoint = 0;
	public int GetTrackCheckpoint()
	{
		return trackCheckpoint;
	}
	
	//Needs to output a transform, being waypoint, rotation of target waypoint
	public void GetCheckpointTransform(Transform transform)
	{	
		if (m_Waypoints.Count > 1)
		{
			int iTrackCheckpointLook = GetTrackCheckpoint()+1;
			// Wraps past the end: with 10 waypoints and 9 as the last passed, it looks at 0.
			if (iTrackCheckpointLook>=m_Waypoints.Count) iTrackCheckpointLook-=m_Waypoints.Count;
			Transform targetpos = m_Waypoints[iTrackCheckpointLook];
			
			// Places the given transform 5 units above the last passed waypoint, aimed at the next
			// one.
			transform.position = m_Waypoints[GetTrackCheckpoint()].position + new Vector3(0, 5, 0);
			transform.LookAt(targetpos);
		}
	}
}
