/*
 * Runs the race's pause, finish and game-over flow. Update toggles pause from ACInput, detects the
 * final lap and the end of the death countdown, sets Time.timeScale with a matching fixed step,
 * and carries out requested scene loads. OnGUI reads the overlay buttons and only sets flags such
 * as loadLevel for Update to act on. End scores come from ranking and are saved through
 * ACPrefsManager before the overlay shows them.
 */
using UnityEngine;

public class pauseMenu : MonoBehaviour {
	
	public bool display;
	private static int steer = 10;
	public int lapCount = 3;
	public GameObject playerCar;
	public bool displayRaceOver;
	
	public bool leaveTimeScaleAlone;
	
	public float deathTime = 5f;
	private bool m_bDisplayGameOver;
	
	/// <summary>
	/// Placement bonus added to the finish score: first place gets 2000, second 1000, and any other
	/// position gets none.
	/// </summary>
	private int firstPlacePoints = 2000;
	private int secondPlacePoints = 1000;
	
	
	/// <summary>
	/// Seconds left before game over after OnPlayerDeath; zero means no countdown is running.
	/// </summary>
	private float curDeathTime;
	
	private ACInput input;
	private bool isLoadingLevel;
	private bool showAdsOnPause;
	/// <summary>
	/// Pending scene load: -1 means none, 0 loads the first scene in the build list, and 1 reloads
	/// the current level.
	/// </summary>
	private int loadLevel = -1;
	
	private int currentlyLoadedLevel = 1;
	
	public float physicsTimeStep = 0.02f;
	
	public void Start() {
		// Time.timeScale is global and outlives scene loads, so each level starts back at normal
		// speed.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
	}
	
	private GameObject adMobHelper;
	ranking rankScript;
	
	public void Awake(){
		adMobHelper = GameObject.Find("AdMobEventListener");
		if(Application.loadedLevelName != null && Application.loadedLevelName != string.Empty) {
			// Scene names are read as a word, a space and a number, so "Level 3" gives 3; a name
			// without a numeric second word throws here.
			currentlyLoadedLevel = int.Parse(Application.loadedLevelName.Split(' ')[1]);
		} else {
			currentlyLoadedLevel = PlayerPrefs.GetInt("selectedLevel", 1);
		}
		
		input = (ACInput)FindObjectOfType(typeof(ACInput));
		
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		
		gameOverlayObject = (GameOverlayObject)FindObjectOfType(typeof(GameOverlayObject));
	}
	
	
	private GameOverlayObject gameOverlayObject;

	public void Update() {
		
		if(playerCar == null) {
			playerCar = GameObject.FindWithTag("player");
		} else {
			// The race ends when GetLap() is one past lapCount, e.g. lap 4 with lapCount 3;
			// displayRaceOver makes this run only once.
			if(rankScript != null && !displayRaceOver && lapCount == rankScript.GetLap()-1){
				displayRaceOver = true;
				CalculateWinScreen();
				ranking theRank = GameObject.FindWithTag("level control").GetComponent<ranking> ();
				theRank.playFinishAudio();
				if(!ACPrefsManager.GetRemoveAds()) {
					Globals.showAds();	
				}
			}	
		}
		
		if( input.GetPause() ) {
			showAdsOnPause = false;
			display = !display;
			
			gameOverlayObject.SetPauseMode(display);
			
			if (display) {
				gameOverlayObject.pauseButtons.ShowPause();
			}
		}
		
		if(display && !isLoadingLevel) {
			// Pause freezes the game with a near-zero scale; a pending level load overrides it so
			// the load runs at full speed.
			Time.timeScale=0.000001f;	
		} else Time.timeScale=1;
		
		Time.fixedDeltaTime = physicsTimeStep * Time.timeScale;
		
		// Time.deltaTime is scaled, so the death countdown practically halts while paused.
		if(curDeathTime != 0) {
			curDeathTime = Mathf.Max(curDeathTime - Time.deltaTime, 0);
			if(curDeathTime == 0) {
				OnGameOver();
			}
		}
		
		if(loadLevel > -1){
			isLoadingLevel = true;
			
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			
			if(loadLevel == 0) {
				Application.LoadLevel(0);
			} else if(loadLevel == 1) {
				// Reloads the open scene by name or, if no name is available, "Level " plus the
				// saved selection, e.g. "Level 2".
				if(Application.loadedLevelName != null && Application.loadedLevelName != string.Empty) {
					Application.LoadLevel(Application.loadedLevelName);
				} else {
					Application.LoadLevel("Level " + PlayerPrefs.GetInt("selectedLevel", 1));
				}
			}
		}
	}	
	
	
	public void OnGUI(){
		if(display)
		{
			if(!showAdsOnPause) {
				showAdsOnPause = true;
				Globals.showAds();
			}
			
			// Left goes to the first scene, middle restarts the level and right resumes; each only
			// sets state that Update acts on.
			if(gameOverlayObject.pauseButtons.leftButton.IsClicked()) {
				Time.timeScale = 1f;
				Time.fixedDeltaTime = 0.02F * Time.timeScale;
				loadLevel = 0;
				Globals.hideAds();
			}
			
			if(gameOverlayObject.pauseButtons.middleButton.IsClicked()) {
				staticscript.goStatic = false;
				loadLevel = 1;
				Globals.hideAds();
			}
			
			if(gameOverlayObject.pauseButtons.rightButton.IsClicked()) {
				showAdsOnPause = false;
				display = false;
				gameOverlayObject.SetPauseMode(false);
				Globals.hideAds();
			}
		}
		// End screens take over from the pause menu by forcing display off on every GUI pass.
		if(displayRaceOver){
			display = false;
			raceOver();
		}
		if(m_bDisplayGameOver) {
			display = false;
			GameOver();
		}
	}
	
	public void OnGameOver() {
		m_bDisplayGameOver = true;
		CalculateGameOverScreen();
		if(!ACPrefsManager.GetRemoveAds()) {
			Globals.showAds();
			MobclixAndroid.displayFullScreenAd();
		}
	}
	
	
	public void CalculateGameOverScreen() {
		GameObject theRank = GameObject.FindWithTag("level control"); 
		if(theRank) {
			ranking rankscript = theRank.GetComponent<ranking>();
			int playerScore = rankscript.GetPlayerScore();
			
			gameOverlayObject.SetPauseMode(true);
			gameOverlayObject.pauseButtons.ShowGameOver(playerScore, ACPrefsManager.GetScore(currentlyLoadedLevel), ACPrefsManager.GetScore());
			if(!ACPrefsManager.GetRemoveAds()) {
				gameOverlayObject.pauseButtons.HideButtonsOnAd();
				// The buttons are hidden while the ad appears and restored by ShowPauseButtons a
				// quarter second later.
				Invoke("ShowPauseButtons", 0.25f);
			}
		}
	}
	
	public void CalculateWinScreen() {
		GameObject theRank = GameObject.FindWithTag("level control"); 
		if(theRank) {
			int totalPlacementPoints = 0;
			
			if(rankScript.GetPlayerPosition() == 1) {
				totalPlacementPoints = firstPlacePoints;
			} else if(rankScript.GetPlayerPosition() == 2) {
				totalPlacementPoints = secondPlacePoints;
			}
			
			ranking rankscript = theRank.GetComponent<ranking>();
			// Example: a ranking score of 1500 in first place totals 3500, which adds 3 bonus
			// bucks below (3500/1000 floored).
			int playerScore = rankscript.GetPlayerScore() + totalPlacementPoints;
			
			
			//Set the level high score
			int originalLevelScore = ACPrefsManager.GetScore(currentlyLoadedLevel);
			bool isNewLevelScore = false;
			if(playerScore > originalLevelScore) {
				ACPrefsManager.SetScore(currentlyLoadedLevel, playerScore);
				isNewLevelScore = true;
			}
			
			//Increment our overall score
			ACPrefsManager.IncrementScore(playerScore);
			
			//Add our bonus bucks
			ACPrefsManager.IncrementBonusBucks(Mathf.FloorToInt(playerScore / 1000f));
			
			//Unlock a new level
			bool showNextLevelUnlock = false;
			int nextLevel = currentlyLoadedLevel+1;
			// Only a first-place finish unlocks the next level, stored under keys like "l3" after
			// winning level 2, and only the first time.
			if(rankScript.GetPlayerPosition() == 1 && !ACPrefsManager.GetItemPurchased("l" + nextLevel)) {
				ACPrefsManager.SetItemPurchased("l" + nextLevel, true);
				showNextLevelUnlock = true;
			}
			
			
			//Display our overlay
			gameOverlayObject.SetPauseMode(true);
			gameOverlayObject.pauseButtons.ShowWin(playerScore, originalLevelScore, ACPrefsManager.GetScore(), isNewLevelScore, showNextLevelUnlock);
			if(!ACPrefsManager.GetRemoveAds()) {
				gameOverlayObject.pauseButtons.HideButtonsOnAd();
				Invoke("ShowPauseButtons", 0.25f);
			}
		}
	}
	
	public void ShowPauseButtons(){
		gameOverlayObject.pauseButtons.ShowButtonsOnAd();
	}
	
	public void GameOver(){
		// Holds the game-over screen in slow motion, at 0.05 speed with a 0.001 fixed step, until
		// left (first scene) or right (restart) is clicked.
		Time.timeScale = 0.05f;
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		
		if(gameOverlayObject.pauseButtons.leftButton.IsClicked()){
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			
			loadLevel = 0;
			
			if(!ACPrefsManager.GetRemoveAds()) {
				Globals.hideAds();
			}
		}
		
		
		if(gameOverlayObject.pauseButtons.rightButton.IsClicked()){
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			
			loadLevel = 1;
			
			if(!ACPrefsManager.GetRemoveAds()) {
				Globals.hideAds();
			}
		}
	}
	
	public void raceOver(){
		Time.timeScale = 0.05f;
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		
		if(gameOverlayObject.pauseButtons.middleButton.IsClicked()){
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			
			loadLevel = 0;
			
			if(!ACPrefsManager.GetRemoveAds()) {
				Globals.hideAds();
			}
		}
	}
	
	public bool IsGameOver(){
		return displayRaceOver || m_bDisplayGameOver;
	}
	
	public void OnPlayerDeath() {
		// Starts the countdown that Update turns into OnGameOver after deathTime seconds, 5 by
		// default.
		curDeathTime = deathTime;
	}
	
	public bool IsActive() {
		return display;	
	}
}
