/*
 * Draws a menu with immediate-mode GUI buttons whose positions and images come from GUITextures
 * assigned in the inspector. Start restores the saved quality level and scales every texture's
 * pixel inset to the screen once. It then disables those textures so only the buttons built from
 * them appear, and copies the unlock XP tables into PlayerPrefs. OnGUI draws whichever panels the
 * boolean flags select, and button presses flip those flags to move between the main menu, the
 * other-options list and its submenus, bike selection and level selection. Bike and level choices
 * live in carsel as 1-based indices, and starting a race hands the chosen level to load.
 */
using UnityEngine;

public class mainmenu : MonoBehaviour 
{
    /// <summary>
    /// Holds the bike and level indices that selection and levelsel step through.
    /// </summary>
    public carselection carsel;
    
    /// <summary>
    /// Receives the level number and the start flag when a race is launched from levelsel.
    /// </summary>
    public loading load;
	
	/// <summary>
	/// Panel identifiers passed to EnableGUITextures; each one selects the set of textures toggled
	/// by one switch case.
	/// </summary>
	const int mainState = 0;
	
	const int optionsState = 1;
	
	const int helpState    = 2;
	
	const int bikeSelectState   = 3;

    const int levelSelectState = 4;
	
	public GUITexture playGameTexture;
	
	public GUITexture optionsTexture;
	
	public GUITexture otherOptionsTexture;
	
	public GUITexture helpTexture;
	
	public GUITexture websiteTexture;
	
	public GUITexture shareTexture;
	
	public GUITexture achievementsTexture;
	
	public GUITexture paidVersionTexture;
	
	public GUITexture quitTexture;
	
	public GUITexture buyTexture;
	
	public GUITexture restorePurchasesTexture;
	
	public GUITexture linksTexture;
	/// <summary>
	/// Each entry's texture is scaled and hidden in initGUIElements, then drawn as a button in
	/// linksMenu that opens its url.
	/// </summary>
	public Link[] links;
	/// <summary>
	/// Rect of the points label drawn on every OnGUI pass; it is in GUI pixels and is not scaled
	/// with the textures.
	/// </summary>
	public Rect playerXPRect = new Rect(-320, 80, 600, 40);
	public string websiteURL = "http://www.stuntteam.example";
	public string paidVersionURL = "http://itunes.apple.com/us/app/race-stunt-fight!/id463951251?mt=8";
	public string linkURL = "http://www.stuntteam.example";
	
	public string pictureURL = "http://www.stuntteam.example/game/icon.png";
	public string postTitle = "Stunt Team's iPhone Game!";
	public string postCaption = "Check out ST's motorcycle game...";
	public string postDescription = "Hey its finally out, the Stunt Team motorcycle game...sick!";
	/// <summary>
	/// Minimum per-frame touch movement for GetSwipe; it is squared before comparing, so 1 requires
	/// a squared movement above 1.
	/// </summary>
	public int swipeDistance = 1;
	public bool enableGameCenter = true;

	public GUITexture creditsTexture;
	
	public GUITexture creditsMenuTexture;
	
	public GUITexture levelSelectTitleTexture;
	
	public GUITexture backTexture;
	
	public GUITexture nextTexture;
	
	public GUITexture raceTexture;
	
	public GUITexture mainMenuTexture;
	
	public GUITexture selectLevelTexture;
	
	/// <summary>
	/// Rect of the Reset button, which OnGUI draws only while doesResetData is set.
	/// </summary>
	public Rect resetData = new Rect(-550, 140, 600, 40);
	
	public GUITexture[] helpTextures;
	
	public GUITexture highQualityTexture;

    public GUITexture mediumQualityTexture;

    public GUITexture lowQualityTexture;

	/// <summary>
	/// Panel flags read by OnGUI; maindisplay starts true so the main menu is the first panel
	/// drawn.
	/// </summary>
	bool maindisplay = true;

    bool newdisplay;

    bool optiondisplay;
	
	bool otherOptionsDisplay;

    bool creditsdisplay;

    bool shareDisplay;

    bool helpdisplay;

    bool linksDisplay;

    bool creditsDisplay;

    int steer;

    /// <summary>
    /// Reference layout size, 960x640.
    /// </summary>
    float nativeHorizontal = 960;

    float nativeVertical = 640;

    float actualHorizontal;

    float guiRatio;

    Vector3 guiScale;

    public bool doesResetData;
	
	bool carselection;
	
	bool levelselection;

    /// <summary>
    /// Indexed by carsel.whichcar - 1 in selection, so entry 0 holds the points needed for the
    /// first bike; Start also copies it into PlayerPrefs.
    /// </summary>
    public int[] bikeUnlockXP;
    
    /// <summary>
    /// Only copied into PlayerPrefs by Start; levelsel decides level access from the separate Level
    /// unlock key.
    /// </summary>
    public int[] levelUnlockXP;

    public GUISkin s1;

    public bool isLiteVersion;

    GameObject adMobHelper;

    bool postedMessage;

    // Set by a swipe and cleared once no finger is down, so one touch swipes once.
    bool swiped;
	
	/// <summary>
	/// Only the screen width sets the ratio here, unlike initGUIElements, which also uses the
	/// height.
	/// </summary>
	public void InitializeScreenMatrix()
    {
        actualHorizontal = Screen.width;
        // Example: a 1920-pixel-wide screen gives guiRatio 1920 / 960 = 2, so guiScale is (2, 2, 1).
        guiRatio = actualHorizontal / nativeHorizontal;
        guiScale = new Vector3(guiRatio, guiRatio, 1);
    }
	
	
	/// <summary>
	/// Unity runs Awake before Start, so the GoogleIAB plugin receives the key from Globals before
	/// the menu is set up.
	/// </summary>
	public void Awake()
    {
        Debug.Log("DEBUG Initialization of android IAP goes here");
        GoogleIAB.init(Globals.androidDeveloperPortalPublicKey);
        MobclixAndroid.requestFullScreenAd();
    }
	
	
	public void Start()
    {
        if (Globals.debug)
        {
            Debug.LogWarning("Debug mode is on! Turn this off before submitting: Globals.js");
        }

        // Errors mark textures that later code uses unconditionally; the three warnings mark
        // share, achievements and paid version, which initGUIElements and the menus skip when
        // unassigned.
        if (playGameTexture == null)
        {
            Debug.LogError("mainmenu (Script): playGameTexture not assigned.");
        }

        if (optionsTexture == null)
        {
            Debug.LogError("mainmenu (Script): optionsTexture not assigned.");
        }
		
		if (otherOptionsTexture == null)
        {
            Debug.LogError("mainmenu (Script): otherOptionsTexture not assigned.");
        }
		
		if (helpTexture == null)
        {
            Debug.LogError("mainmenu (Script): helpTexture not assigned.");
        }
		
		if (websiteTexture == null)
        {
            Debug.LogError("mainmenu (Script): websiteTexture not assigned.");
        }
		
		if (levelSelectTitleTexture == null)
        {
            Debug.LogError("mainmenu (Script): levelSelectTitleTexture not assigned.");
        }
		
		if (backTexture == null)
        {
            Debug.LogError("mainmenu (Script): backTexture not assigned.");
        }
		
		if (nextTexture == null)
        {
            Debug.LogError("mainmenu (Script): nextTexture not assigned.");
        }
		
		if (raceTexture == null)
        {
            Debug.LogError("mainmenu (Script): raceTexture not assigned.");
        }
		
		if (mainMenuTexture == null)
        {
            Debug.LogError("mainmenu (Script): mainMenuTexture not assigned.");
        }
		
		if (selectLevelTexture == null)
        {
            Debug.LogError("mainmenu (Script): selectLevelTexture not assigned.");
        }
		
		if (highQualityTexture == null)
        {
            Debug.LogError("mainmenu (Script): highQualityTexture not assigned.");
        }
		
		if (mediumQualityTexture == null)
        {
            Debug.LogError("mainmenu (Script): mediumQualityTexture not assigned.");
        }
		
		if (lowQualityTexture == null)
        {
            Debug.LogError("mainmenu (Script): lowQualityTexture not assigned.");
        }
		
		if (linksTexture == null)
        {
            Debug.LogError("mainmenu (Script): linksTexture not assigned.");
        }

        if (shareTexture == null)
        {
            Debug.LogWarning("mainmenu (Script): shareTexture not assigned.");
        }

        if (achievementsTexture == null)
        {
            Debug.LogWarning("mainmenu (Script): achievementsTexture not assigned.");
        }
		
		if (paidVersionTexture == null)
        {
            Debug.LogWarning("mainmenu (Script): paidVersionTexture not assigned.");
        }
		
		if (buyTexture == null)
        {
            Debug.LogError("mainmenu (Script): buyTexture not assigned.");
        }
		
		if (restorePurchasesTexture == null)
        {
            Debug.LogError("mainmenu (Script): restorePurchasesTexture not assigned.");
        }
		
		if (creditsTexture == null)
        {
            Debug.LogError("mainmenu (Script): creditsTexture not assigned.");
        }
		
		if (creditsMenuTexture == null)
        {
            Debug.LogError("mainmenu (Script): creditsMenuTexture not assigned.");
        }
		
		// Maps the saved choice to a quality level the same way options writes it: 1 to level 0, 2
		// to level 3, 3 to level 4. Any other value, including 0 when nothing is saved, leaves the
		// current level as it is.
		if (PlayerPrefs.GetInt("Quality")==1)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else if (PlayerPrefs.GetInt("Quality")==2)
        {
            QualitySettings.SetQualityLevel(3);
        }
        else if (PlayerPrefs.GetInt("Quality")==3)
        {
            QualitySettings.SetQualityLevel(4);
        }
		
		// Must run only once, because MultiplyInset scales each inset from its current size, so a
		// second call would scale everything again.
		initGUIElements();
		InitializeScreenMatrix();
		
		// Rewrites the unlock tables from the inspector arrays on each launch; e.g. bikeUnlockXP
		// {0, 500} writes count 2, Bike unlock XP 0 = 0 and Bike unlock XP 1 = 500.
		PlayerPrefs.SetInt("Bike unlock count", bikeUnlockXP.Length);
        for (int i = 0; i < bikeUnlockXP.Length; i++)
        {
            PlayerPrefs.SetInt("Bike unlock XP " + i, bikeUnlockXP[i]);
        }

        PlayerPrefs.SetInt("Level unlock count", levelUnlockXP.Length);
        for (int i = 0; i < levelUnlockXP.Length; i++)
        {
            PlayerPrefs.SetInt("Level unlock XP " + i, levelUnlockXP[i]);
        }

        // Turning off both portrait orientations keeps autorotation to landscape.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
		MobclixAndroid.destroyBanner();
    }
	
	/// <summary>
	/// Scales position and size together, so a button keeps its place relative to its anchor; e.g.
	/// inset (100, 50, 200, 80) with 1.5 becomes (150, 75, 300, 120).
	/// </summary>
	void MultiplyInset(GUITexture texture, float multiplier)
	{
		texture.pixelInset = new Rect(texture.pixelInset.x * multiplier, texture.pixelInset.y * multiplier, texture.pixelInset.width * multiplier, texture.pixelInset.height * multiplier);
	}
	
	public void initGUIElements()
	{
        // Uses the smaller of the two ratios so the layout fits both dimensions; e.g. 1280x720
        // gives 1.333 and 1.125, so 1.125 is used and the 960x640 layout becomes 1080x720.
        float hRatio = Screen.width / nativeHorizontal;
        float vRatio = Screen.height / nativeVertical;
        float relativeRatio = 0;
        if (hRatio < vRatio)
        {
            relativeRatio = hRatio;
        }
        else
        {
            relativeRatio = vRatio;
        }
		MultiplyInset(playGameTexture, relativeRatio);
		MultiplyInset(optionsTexture, relativeRatio);
		MultiplyInset(otherOptionsTexture, relativeRatio);
		// Textures are disabled so they do not render themselves; the menus draw their images as
		// GUI.Button content at GetScreenRect instead.
		otherOptionsTexture.enabled = false;
		if(links != null)
		{
					GUITexture texture;
					foreach( Link link in links )
					{
						texture = link.guiTexture;
						MultiplyInset(texture, relativeRatio);
						texture.enabled = false;
					}
		}

        MultiplyInset(helpTexture, relativeRatio);
        MultiplyInset(websiteTexture, relativeRatio);
        websiteTexture.enabled = false;

        if (shareTexture)
        {
            MultiplyInset(shareTexture, relativeRatio);
        }

        if (achievementsTexture)
        {
            MultiplyInset(achievementsTexture, relativeRatio);
        }
		
		if (paidVersionTexture)
        {
            MultiplyInset(paidVersionTexture, relativeRatio);
            paidVersionTexture.enabled = false;
        }
		
		MultiplyInset(quitTexture, relativeRatio);
		quitTexture.enabled = false;
		
		MultiplyInset(levelSelectTitleTexture, relativeRatio);
		MultiplyInset(backTexture, relativeRatio);
		MultiplyInset(nextTexture, relativeRatio);
		MultiplyInset(raceTexture, relativeRatio);
		MultiplyInset(mainMenuTexture, relativeRatio);
		MultiplyInset(selectLevelTexture, relativeRatio);
		for(int a=0; a<helpTextures.Length; a++)
		{
					MultiplyInset(helpTextures[a], relativeRatio);
		}
		MultiplyInset(highQualityTexture, relativeRatio);
		MultiplyInset(mediumQualityTexture, relativeRatio);
		MultiplyInset(lowQualityTexture, relativeRatio);
		MultiplyInset(linksTexture, relativeRatio);
		linksTexture.enabled = false;
		MultiplyInset(buyTexture, relativeRatio);
		buyTexture.enabled = false;
		MultiplyInset(restorePurchasesTexture, relativeRatio);
		restorePurchasesTexture.enabled = false;
		MultiplyInset(creditsTexture, relativeRatio);
		creditsTexture.enabled = false;
		
        setupGuiTexture(creditsMenuTexture);
		
		// Disables the textures of all five panel states; together with the explicit disables
		// above, every texture handled here ends up hidden.
		EnableGUITextures(0,false);
		EnableGUITextures(1,false);
		EnableGUITextures(2,false);
		EnableGUITextures(3,false);
		EnableGUITextures(4,false);
	}
	
	/// <summary>
	/// Applies the same smaller-ratio scaling as initGUIElements to one texture and then hides it;
	/// calling it again on the same texture scales it again.
	/// </summary>
	public void setupGuiTexture(GUITexture texture)
	{
		float hRatio = Screen.width / nativeHorizontal;
		float vRatio = Screen.height / nativeVertical;
		float relativeRatio = 0;
		if (hRatio < vRatio)
		{
			relativeRatio = hRatio;
		}
		else
		{
			relativeRatio = vRatio;
		}
		MultiplyInset(texture, relativeRatio);
		texture.enabled = false;
	}

    public void Update()
    {
        // On Android the back button arrives as the escape key, so it quits from any panel.
        if (Input.GetKeyDown("escape"))
        {

            Application.Quit();
        }
    }

    public void OnGUI()
    {
        // OnGUI runs once per GUI event, several times a frame, so every panel and its buttons are
        // rebuilt on each call. The flags are checked independently, so two panels draw together
        // if both flags are set.
        GUI.skin = s1;

        if (maindisplay)
        {
            mainMenu();
        }

        if(otherOptionsDisplay)
        {
					otherOptions();
		}

        if (carselection)
        {
            selection();
        }

        if (levelselection)
        {
            levelsel();
        }

        if (doesResetData)
        {
            // Reset clears the saved points and unlock progress; the Level unlock value of 1
            // matches the default that levelsel reads.
            if (GUI.Button(resetData, "Reset"))
            {
                PlayerPrefs.SetInt("Player XP", 0);

                PlayerPrefs.SetInt("Bike unlock XP ", 0);
                PlayerPrefs.SetInt("Bike unlock count", 1);

                PlayerPrefs.SetInt("Level unlock XP ", 0);
                PlayerPrefs.SetInt("Level unlock count", 0);

                PlayerPrefs.SetInt("Level unlock", 1);
            }
        }

        // Drawn whatever panel is showing; GetInt returns 0 when the key has never been saved.
        GUI.Label(playerXPRect, "Your Points " + PlayerPrefs.GetInt("Player XP"));
    }
	
	public void otherOptions()
	{
			// Submenu flags are tested in a fixed order, so only the first one that is set draws.
			// Each submenu's main menu button clears just its own flag, which brings this list of
			// buttons back.
			if (optiondisplay)
	        {
	            options();
	        }
			else if (helpdisplay)
	        {
	            help();
	        }
			else if (creditsDisplay)
	        {
	            credits();
	        }
			else if (linksDisplay)
	        {
	            linksMenu();
	        }
			else
			{
					Rect screenRect = optionsTexture.GetScreenRect();
				    if (GUI.Button(screenRect, optionsTexture.texture))
				    {
				        optiondisplay = true;
				    }
				
					screenRect = helpTexture.GetScreenRect();
				    if (GUI.Button(screenRect, helpTexture.texture))
				    {
				        helpdisplay = true;
				    }
					
					screenRect = websiteTexture.GetScreenRect();
				    if (GUI.Button(screenRect, websiteTexture.texture))
				    {
				        Application.OpenURL(websiteURL);
				    }
				
					screenRect = creditsTexture.GetScreenRect();
				    if (GUI.Button(screenRect, creditsTexture.texture))
				    {
				        creditsDisplay = true;
				    }
				
					screenRect = linksTexture.GetScreenRect();
				    if (GUI.Button(screenRect, linksTexture.texture))
				    {
				        linksDisplay = true;
				    }
				
					screenRect = restorePurchasesTexture.GetScreenRect();
				    if (GUI.Button(screenRect, restorePurchasesTexture.texture))
				    {
				        
				    }
				
					// The else branch runs only when every submenu flag is false, so this leaves
					// the list and shows the main menu again.
					screenRect = mainMenuTexture.GetScreenRect();
				    if (GUI.Button(screenRect, mainMenuTexture.texture))
				    {
				        otherOptionsDisplay = false;
				        maindisplay = true;
				    }
			}
	}
	
	public void linksMenu()
	{
		// Each link button opens its url, and with no links only the return button is drawn;
		// clearing linksDisplay returns to the otherOptions list.
		if(links != null)
		{
				foreach( Link link in links )
				{
					    Rect sR = link.guiTexture.GetScreenRect();
					    if (GUI.Button(sR, link.guiTexture.texture))
					    {
					        Application.OpenURL (link.url);					        
					    }
				}
		}
	
	    Rect screenRect = mainMenuTexture.GetScreenRect();
	    if (GUI.Button(screenRect, mainMenuTexture.texture))
	    {
	        linksDisplay = false;
	    }
	}

    public void mainMenu()
    {
        Rect playScreenRect = playGameTexture.GetScreenRect();
        // Play starts bike selection at the first bike; whichcar is set before carselections is
        // called so carsel sees index 1.
        if (GUI.Button(playScreenRect, playGameTexture.texture))
        {
            carselection = true;
            maindisplay = false;
            carsel.whichcar = 1;
            carsel.carselections();
        }

		Rect otherOptionsScreenRect = otherOptionsTexture.GetScreenRect();
        if (GUI.Button(otherOptionsScreenRect, otherOptionsTexture.texture))
        {
			maindisplay = false;
            otherOptionsDisplay = true;
        }
		
		if(paidVersionTexture)
		{
			Rect paidVersionScreenRect = paidVersionTexture.GetScreenRect();
	        if (GUI.Button(paidVersionScreenRect, paidVersionTexture.texture))
	        {
	            Application.OpenURL(paidVersionURL);
	        }
		}
		
        // The quit button is left out on the iPhone player.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Rect quitScreenRect = quitTexture.GetScreenRect();
            if (GUI.Button(quitScreenRect, quitTexture.texture))
            {
                Application.Quit();
            }
        }
    }

    public void levelsel()
    {
        Rect labelScreenRect = levelSelectTitleTexture.GetScreenRect();
        // The title is drawn as a label, so it takes no clicks.
        GUI.Label(labelScreenRect, levelSelectTitleTexture.texture);

        Rect backScreenRect = backTexture.GetScreenRect();
        // A press or a rightward swipe steps back one level. If the swipe counts, GetSwipe sets
        // swiped, so the Next check below returns false in the same pass.
        if (GUI.Button(backScreenRect, backTexture.texture) || GetSwipe("Back"))
        {
            carsel.whichlevel--;
            carsel.levelselections();
        }

        Rect nextScreenRect = nextTexture.GetScreenRect();
        if (GUI.Button(nextScreenRect, nextTexture.texture) || GetSwipe("Next"))
        {
            carsel.whichlevel++;
            carsel.levelselections();
        }
		
		// Level unlock is 1 when unsaved, and the race button shows when whichlevel - 1 <
		// levelUnlock: with 1, level 1 passes (0 < 1) and level 2 does not (1 < 1).
		int levelUnlock = PlayerPrefs.GetInt("Level unlock", 1);
		
		// Any non-zero PurchasedLevels value shows the race button for every level and hides the
		// buy button.
		int purchasedLevels = PlayerPrefs.GetInt("PurchasedLevels", 0);

        if (Globals.debug  || purchasedLevels!=0 || carsel.whichlevel - 1 < levelUnlock)
        {
            Rect raceScreenRect = raceTexture.GetScreenRect();
            if (GUI.Button(raceScreenRect, raceTexture.texture))
            {
                // Hands the chosen level to load and clears levelselection; maindisplay stays
                // false, so no menu panel is drawn after this.
                load.whichlevel = carsel.whichlevel;
                load.start = true;
                levelselection = false;
                carsel.setLoading();
            }
        }
		
		// The buy press only logs which purchase, chosen by isLiteVersion, and changes no flag.
		if (purchasedLevels==0)
        {
            Rect buyScreenRect = buyTexture.GetScreenRect();
            if (GUI.Button(buyScreenRect, buyTexture.texture))
            {
                print ("Purchasing all levels");

                if (isLiteVersion)
                {
                    Debug.Log("DEBUG android IAB purchase alllevels");
                }
                else
                {
                    Debug.Log("DEBUG android IAB purchase alllevelsfull");
                }
            }
        }
		
		
		Rect screenRect = mainMenuTexture.GetScreenRect();
        if (GUI.Button(screenRect, mainMenuTexture.texture))
        {
            // carsel.setmainmenu is called before the flags switch back to the main menu.
            carsel.setmainmenu();
            maindisplay = true;
            levelselection = false;
        }
    }

    public void selection()
    {
        Rect backScreenRect = backTexture.GetScreenRect();
        // A press or a rightward swipe moves to the previous bike, then carselections is called
        // with the new index.
        if (GUI.Button(backScreenRect, backTexture.texture) || GetSwipe("Back"))
        {
            carsel.whichcar--;
            carsel.carselections();
        }

        Rect nextScreenRect = nextTexture.GetScreenRect();
        if (GUI.Button(nextScreenRect, nextTexture.texture) || GetSwipe("Next"))
        {
            carsel.whichcar++;
            carsel.carselections();
        }

        // whichcar is 1-based, so bike 1 reads bikeUnlockXP[0]; e.g. with {0, 500} and 300 points,
        // bike 1 can go on and bike 2 cannot.
        int XPNeeded = bikeUnlockXP[carsel.whichcar - 1];
		
		int purchasedBikes = PlayerPrefs.GetInt("PurchasedBikes", 0);

        // Debug mode or any non-zero PurchasedBikes value skips the points check.
        if (Globals.debug || purchasedBikes!=0 || PlayerPrefs.GetInt("Player XP") >= XPNeeded)
        {
            Rect selectLevelScreenRect = selectLevelTexture.GetScreenRect();
            if (GUI.Button(selectLevelScreenRect, selectLevelTexture.texture))
            {
                // Level selection starts at level 1 each time, and the chosen bike is saved under
                // selectedRider.
                carsel.whichlevel = 1;
                carsel.levelselections();

                levelselection = true;
                carselection = false;

                PlayerPrefs.SetInt("selectedRider", carsel.whichcar);
            }
        }
		
		if (purchasedBikes==0)
        {
            Rect buyScreenRect = buyTexture.GetScreenRect();
            if (GUI.Button(buyScreenRect, buyTexture.texture))
            {
                print ("Purchasing all bikes");

                if (isLiteVersion)
                {
                    Debug.Log("DEBUG android IAB purchase allbikes");
                }
                else
                {
                    Debug.Log("DEBUG android IAB purchase allbikesfull");
                }
            }
        }

        Rect screenRect = mainMenuTexture.GetScreenRect();
        if (GUI.Button(screenRect, mainMenuTexture.texture))
        {
            carsel.setmainmenu();
            maindisplay = true;
            carselection = false;
        }
    }

    public void help()
    {
        // Help images are drawn as labels, so only the return button reacts; clearing helpdisplay
        // returns to the otherOptions list.
        for (int i = 0; i < helpTextures.Length; i++)
        {
            GUITexture helpTexture = helpTextures[i];
            Rect screenRect = helpTexture.GetScreenRect();
            GUI.Label(screenRect, helpTexture.texture);
        }

        Rect aScreenRect = mainMenuTexture.GetScreenRect();
        if (GUI.Button(aScreenRect, mainMenuTexture.texture))
        {
            helpdisplay = false;
        }
    }
	
	public void credits()
	{
	        // The credits image is a label; the return button clears creditsDisplay to go back to
	        // the list.
	        Rect screenRect = creditsMenuTexture.GetScreenRect();
	        GUI.Label(screenRect, creditsMenuTexture.texture);

	        Rect aScreenRect = mainMenuTexture.GetScreenRect();
	        if (GUI.Button(aScreenRect, mainMenuTexture.texture))
	        {
	            creditsDisplay = false;
	        }
	}

    public void options()
    {
        // Each quality button applies its level at once and saves the value that Start reads back
        // on the next launch, then closes the panel.
        Rect highScreenRect = highQualityTexture.GetScreenRect();
        if (GUI.Button(highScreenRect, highQualityTexture.texture))
        {
            QualitySettings.SetQualityLevel(4);
            PlayerPrefs.SetInt("Quality", 3);
            optiondisplay = false;
        }

        Rect mediumScreenRect = mediumQualityTexture.GetScreenRect();
        if (GUI.Button(mediumScreenRect, mediumQualityTexture.texture))
        {
            QualitySettings.SetQualityLevel(3);
            PlayerPrefs.SetInt("Quality", 2);
            optiondisplay = false;
        }

        Rect lowScreenRect = lowQualityTexture.GetScreenRect();
        if (GUI.Button(lowScreenRect, lowQualityTexture.texture))
        {
            QualitySettings.SetQualityLevel(0);
            PlayerPrefs.SetInt("Quality", 1);
            optiondisplay = false;
        }

        Rect screenRect = mainMenuTexture.GetScreenRect();
        if (GUI.Button(screenRect, mainMenuTexture.texture))
        {
            optiondisplay = false;
        }
    }
	
	public void EnableGUITextures(int state, bool enable)
	{
		// An unmatched state changes nothing. mainMenuTexture belongs to four of the states, so
		// disabling any one of them hides it.
		switch(state)
		{
			case mainState:
				playGameTexture.enabled = enable;
				optionsTexture.enabled = enable;
				helpTexture.enabled = enable;
				
				if (shareTexture)
				{
					shareTexture.enabled = enable;
				}
				
				if (achievementsTexture)
				{
					achievementsTexture.enabled = enable;
				}
				break;
			case optionsState:
				highQualityTexture.enabled = enable;
				mediumQualityTexture.enabled = enable;
				lowQualityTexture.enabled = enable;
				mainMenuTexture.enabled = enable;
				break;
			case helpState:
				mainMenuTexture.enabled = enable;
				for( int a=0; a<helpTextures.Length; a++)
				{
					GUITexture texture = helpTextures[a];
					texture.enabled = enable;
				}
				break;
			case bikeSelectState:
				backTexture.enabled = enable;
				nextTexture.enabled = enable;
				selectLevelTexture.enabled = enable;
				mainMenuTexture.enabled = enable;
				break;
			case levelSelectState:
				levelSelectTitleTexture.enabled = enable;
				backTexture.enabled = enable;
				nextTexture.enabled = enable;
				raceTexture.enabled = enable;
				mainMenuTexture.enabled = enable;
				break;
		}
	}

    /// <summary>
    /// Reads only the first touch and only in a frame where it moved. deltaPosition is the movement
    /// since the last frame, so a slow drag may never pass the threshold. A touch counts once,
    /// however many frames and OnGUI calls it moves through.
    /// </summary>
    public bool GetSwipe(string dir)
    {
        int touchCount = Input.touchCount;

        if (touchCount > 0)
        {
            // Only a touch in the Moved phase counts, and none counts after a swipe until every
            // finger is lifted.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && !swiped)
            {
                // This is the squared movement since the last frame; e.g. swipeDistance 1 gives a
                // threshold of 1, so a move of (1, 1), squared 2, passes while (1, 0) does not.
                float distance = Input.GetTouch(0).deltaPosition.sqrMagnitude;

                // compare the squared distance to avoid sqrRoot calculation

                if (distance > Mathf.Pow(swipeDistance * 1f, 2))
                {
                    // the swipe has gone beyond the minimum swipe distance
                    if ("Next" == dir)
                    {
                        // Next needs leftward movement, a negative x.
                        if (Input.GetTouch(0).deltaPosition.x < 0)
                        {
                            swiped = true;
                            return true;
                        }
                    }

                    if ("Back" == dir)
                    {
                        // Back needs rightward movement, a positive x.
                        if (Input.GetTouch(0).deltaPosition.x > 0)
                        {
                            swiped = true;
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            // No finger is down, so the next touch may swipe again.
            swiped = false;
        }

        return false;
    }

    /// <summary>
    /// Pairs a button texture with the url that linksMenu opens when it is pressed.
    /// </summary>
    public class Link
    {
        public GUITexture guiTexture;

        public string url;
    }
}
