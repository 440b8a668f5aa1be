using UnityEngine;

public class MainMenuInit : MonoBehaviour {
	
	public bool enableGameCenter = true;
	
	/// <summary>
	/// Awake runs before any Start, so billing is set up before other scripts' Start code.
	/// </summary>
	public void Awake() {
		string[] productArray = {
			"removeads",
			"20bonusbucks",
			"75bonusbucks",
			"200bonusbucks"
		};
		
		GoogleIAB.init(Globals.androidDeveloperPortalPublicKey);
		
		if (!ACPrefsManager.GetRemoveAds()) {
			MobclixAndroid.requestFullScreenAd();
		}
		
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
		
		
	}
	
	public void Start() {
		// If the timescale is changed, fix the physics accordingly
		Time.timeScale = 1;
		// 0.02 s is the physics step at normal speed, scaled by timeScale, which is reset to 1
		// first.
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		
		if (Globals.debug) {
			Debug.LogWarning("Debug mode is on! Turn this off before submitting: Globals.cs");
		}
		
		if (ACPrefsManager.IsDebugMode()) {
			Debug.LogWarning("Debug mode is on! Turn this off before submitting: ACPrefsManager.cs");
		}

		// Changes the quality settings when starting a level
		if(PlayerPrefs.GetInt("Quality") == 1)
		{
			QualitySettings.SetQualityLevel(0,true);
		}
		else if(PlayerPrefs.GetInt("Quality") == 2)
		{
			QualitySettings.SetQualityLevel(3,true);
		}
		else if(PlayerPrefs.GetInt("Quality") == 3)
		{
			QualitySettings.SetQualityLevel(4,true);
		}
		
		// Landscape only
    	Screen.autorotateToPortrait = false;
    	Screen.autorotateToPortraitUpsideDown = false;
		
		// Some, sketchy ways to force disable game center.
		PlayerPrefs.SetInt("enableGameCenter", 0);
		
		if (!ACPrefsManager.GetRemoveAds()) {
			MobclixAndroid.destroyBanner();
		}
	}
	
	public void Update() {
		// Quit the game on the 'esc' button.
		if (Input.GetKeyUp("escape")) {
			// On Android the back button arrives as escape.
			Application.Quit();
		}
	}
}
