using UnityEngine;
using System.Collections;

public class LoadSelectedLevel : MonoBehaviour {

	private bool isRunning = false;
	private AssetBundle levelBundle;
	private int selectedLevel;
	private string levelName;
	private string levelURLName;
	private UILabel label;
	
	int totalBundledLevels = 5;

	public void OnEnable() {		
		// First set the application to wait to download
		isRunning = true;

		// Get the label
		label = gameObject.GetComponentInChildren<UILabel>();
		
		//Checks the current selected level on enable and sets the appropriate level to loading screen info
		selectedLevel = PlayerPrefs.GetInt("selectedLevel",1);
		
		// The scene name has a space and the download files do not, e.g. "Level 7" and "Level7".
		levelName = "Level " + selectedLevel;
		levelURLName = "Level" + selectedLevel;
		
		// Levels up to totalBundledLevels are in the build; higher ones must be downloaded as an
		// asset bundle first.
		if(selectedLevel > totalBundledLevels)
		{
			label.text = "DOWNLOADING...";
			// The coroutine only fetches the bundle; Update does the actual load once levelBundle
			// is set.
			StartCoroutine("LoadLevel");
		}
		else
		{
			label.text = "LOADING...";
		}
		
	}
	
	/// <summary>
	/// This stops Update from starting a load after the screen has been hidden.
	/// </summary>
	public void OnDisable() {
		// Set that we are no longer wishing to load the level
		isRunning = false;
	}
	
	public void Update() {
		// If we are running, load once the level is ready
		if (isRunning) {
			// The level is already bundled if the level value is at most totalBundledLevels and the streaming has reached 1, OR the download level has finished and the asset bundle is not null.
			if((selectedLevel <= totalBundledLevels && Application.GetStreamProgressForLevel(selectedLevel) == 1) || (levelBundle != null))
			{
				// Cleared before loading so the load is requested only once.
				isRunning = false;
				Debug.Log("Attempting to trigger the load!");
				//This is a synchronous call but it won't freeze since the download has already complete
				//there may be a one or two frame gap per the delay from loadLevel call plus the model loading
				Application.LoadLevel(levelName);
				
			}
		}
	}
	
	public IEnumerator LoadLevel()
	{
		//Could be updated to retrieve the data from somewhere
		string baseURL = "http://www.game-levels.example/levels/"; 
	
		// For level 7 this fetches Level7.txt, then Level7.unity3d from the same base.
		string versionURL = baseURL + levelURLName + ".txt";	
		WWW versionWWW = new WWW(versionURL);
		yield return versionWWW;
		if (versionWWW.error != null) {
			Debug.LogError(versionWWW.error);
			label.text = "CAN'T DOWNLOAD. EXIT GAME AND RETRY.";
			yield break;
		}
		// int.Parse throws on non-numeric text; the number keys the bundle cache, so raising it
		// forces a fresh download.
		int version = int.Parse(versionWWW.text);
	
		// String containing the URL to our asset bundle.
		string url = baseURL + levelURLName + ".unity3d";
		Debug.Log("Downloading level from " + url);
		// Start a download of the given URL.
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
	
		// Wait for the download to finish.
		yield return www;
	
		// If there was an error when downloading, show it and exit
		if (www.error != null) {
			Debug.LogError(www.error);
			label.text = "CAN'T DOWNLOAD. EXIT GAME AND RETRY.";
			yield break;
		}
	
		// Retrieve the asset bundle from the download
		levelBundle = www.assetBundle;
	
		// Not needed, but let the user know we are loading
		label.text = "LOADING...";
	
	}
	
}
