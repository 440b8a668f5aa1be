/*
 * The "Main Menu" scene is driven through Host by clicks and frame steps, and each test checks
 * what that leaves in PlayerPrefs, in ACPrefsManager's bonus bucks, in EtceteraAndroid's alert
 * record and in the labels' texts. The tests run one at a time because they share the static Host,
 * PlayerPrefs and Application records, and DownloadLevel6 also shares HttpClient.DefaultProxy
 * while its loopback server is alive. Tap and ToWeapons are the common ways into the screens. Make
 * and Host.Build put together extra objects for the components that the scene doesn't wire itself.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu jobs, played by clicks on the "Main Menu" scene as the example builds it.
/// </summary>
public class MenuTests {

	MenuScene menu;

	/// <summary>
	/// xUnit creates a new instance for each Fact, so every test starts from Host.Reset with scene
	/// 0 loaded and one frame stepped before Scenes.menu is read.
	/// </summary>
	public MenuTests() {
		Host.Reset();
		Scenes.Register();
		Host.Load(0);
		Host.Step();
		menu = Scenes.menu;
	}

	[Fact]
	public void RiderChoiceStepsWithWrapAndShowsOnlyThatRidersScreen() {
		// The first Play grants the 5 bonus bucks and raises the first tutorial alert, and it
		// opens rider 1's screen.
		Host.Click(menu.playButton);
		Assert.True(menu.riderScreens[0].activeSelf);
		Assert.False(menu.mainScreen.activeSelf);
		Assert.Equal(5, ACPrefsManager.GetBonusBucks());
		Assert.Equal("Bonus Bucks Tutorial 1", EtceteraAndroid.lastAlertTitle);

		// Riders wrap over 1 to 3, and screen index is rider minus 1: Previous from 1 gives 3
		// (screen 2), Next from 3 gives 1, and Next from 1 gives 2 (screen 1).
		Host.Click(menu.previousRiderButtons[0]);
		Assert.Equal(3, PlayerPrefs.GetInt("selectedRider"));
		Assert.True(menu.riderScreens[2].activeSelf);
		Assert.False(menu.riderScreens[0].activeSelf);
		Host.Click(menu.nextRiderButtons[2]);
		Assert.Equal(1, PlayerPrefs.GetInt("selectedRider"));
		Host.Click(menu.nextRiderButtons[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedRider"));
		Assert.True(menu.riderScreens[1].activeSelf);
		Assert.False(menu.riderScreens[0].activeSelf);

		// Back on the main screen, the saved rider opens, with no second grant or alert.
		menu.riderScreens[1].SetActive(false);
		menu.mainScreen.SetActive(true);
		Host.Click(menu.playButton);
		Assert.True(menu.riderScreens[1].activeSelf);
		Assert.Equal(5, ACPrefsManager.GetBonusBucks());
		Assert.Equal(1, EtceteraAndroid.alertCount);
	}

	/// <summary>A click, then the frames that show its result (starts, invokes, fixed updates).</summary>
	internal static void Tap(GameObject button) {
		// Host.Click is used on its own where a test must see or change the state before these
		// frames run, as with the locked level and the loading label.
		Host.Click(button);
		Host.Step(2);
	}

	/// <summary>
	/// An inactive object is created switched off, so a panel's on-enable components act only when
	/// the test turns it on.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// This reads the count afresh on each use, so every assert sees the value after the latest
	/// tap.
	/// </summary>
	static int Bucks { get { return ACPrefsManager.GetBonusBucks(); } }

	/// <summary>Rider 1 picked, its bike picked, on to the weapon screen.</summary>
	internal static void ToWeapons(MenuScene menu) {
		Tap(menu.playButton);
		Tap(menu.pickBikeButtons[0]);
		Tap(menu.weaponButton);
	}

	[Fact]
	public void RiderPointsCostABuckEachStopAtTenAndAreSavedOnPick() {
		// The test expects 5 bucks from Play, 4 spent on rider 1's stamina, and leaving the rider
		// to refund them.
		Tap(menu.playButton);
		for (int i = 0; i < 4; i++) {
			Tap(menu.statButtons[0]);
		}
		Assert.Equal(1, Bucks);
		Assert.Equal(0.7f, menu.riderStats[0].staminaSlider.sliderValue, 3);
		// Leaving the rider refunds the unconfirmed points.
		Tap(menu.nextRiderButtons[0]);
		Assert.Equal(5, Bucks);

		// With 7 bucks the later taps must all end up spent, leaving stamina at 10 and defense at
		// 2. A tap made with no bucks left changes nothing.
		ACPrefsManager.SetBonusBucks(7);
		for (int i = 0; i < 7; i++) {
			Tap(menu.statButtons[4]);
		}
		Tap(menu.statButtons[7]);
		Tap(menu.statButtons[7]);
		Assert.Equal(0, Bucks);
		Assert.Equal(0.2f, menu.riderStats[1].defenseSlider.sliderValue, 3);

		// Picking the bike is what saves r_sta and r_def. The test expects the first arrival on
		// the bike screen to add 5 bucks, taking the count from 0 to 5.
		Tap(menu.pickBikeButtons[1]);
		Assert.Equal(5, Bucks);
		Assert.Equal(10, PlayerPrefs.GetInt("r_sta"));
		Assert.Equal(2, PlayerPrefs.GetInt("r_def"));
	}

	[Fact]
	public void PickBuysALockedRiderFirstThenShowsItsBikeWithItsTextures() {
		// Previous from rider 1 wraps to rider 3, whose pick button is locked at 10 bucks.
		Tap(menu.playButton);
		Tap(menu.previousRiderButtons[0]);
		GameObject pick = menu.pickBikeButtons[2];
		// The first tap only shows the price. A second tap with 5 bucks buys nothing and the rider
		// screen stays.
		Tap(pick);
		UILabel lockLabel = pick.GetComponentInChildren<OnClickBuyWithBucks>().GetComponent<UILabel>();
		Assert.Equal("10 BONUS $", lockLabel.text);
		Tap(pick);
		Assert.True(menu.riderScreens[2].activeSelf);
		Assert.Equal(5, Bucks);

		ACPrefsManager.IncrementBonusBucks(5);
		// With 10 bucks the purchase spends all of them. Only the tap after that opens the bike
		// screen, where the first-arrival 5 bucks are added.
		Tap(pick);
		Assert.Equal(0, Bucks);
		Tap(pick);
		Assert.True(menu.bikeScreen.activeSelf);
		Assert.Equal(5, Bucks);
		Assert.False(menu.bikeModels[1].gameObject.activeSelf);
		// Rider 3 rides model 0 wearing its own rider texture, riderTextures[2], and the first
		// bike colour.
		Assert.Same(menu.riderTextures[2], menu.bikeModels[0].riderRenderer.material.mainTexture);
		Assert.Same(menu.bikeTextures[0], menu.bikeModels[0].bikeRenderers[0].material.mainTexture);

		// Rider 2 rides the other model; the starting bucks came once.
		menu.bikeScreen.SetActive(false);
		menu.riderScreens[2].SetActive(true);
		Tap(menu.previousRiderButtons[2]);
		Tap(menu.pickBikeButtons[1]);
		Assert.False(menu.bikeModels[0].gameObject.activeSelf);
		Assert.True(menu.bikeModels[1].gameObject.activeSelf);
		Assert.Equal(5, Bucks);
	}

	[Fact]
	public void BikeColourStepsWithWrapForTheSelectedRider() {
		Tap(menu.playButton);
		Tap(menu.pickBikeButtons[0]);
		Renderer body = menu.bikeModels[0].bikeRenderers[0];
		Tap(menu.nextColorButton);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedBike1"));
		Assert.Same(menu.bikeTextures[1], body.material.mainTexture);
		Tap(menu.nextColorButton);
		Assert.Equal(1, PlayerPrefs.GetInt("selectedBike1"));
		Assert.Same(menu.bikeTextures[0], body.material.mainTexture);
		Tap(GameObject.Find("Previous Colour"));
		Assert.Equal(2, PlayerPrefs.GetInt("selectedBike1"));
		Assert.Same(menu.bikeTextures[1], body.material.mainTexture);
		Assert.False(PlayerPrefs.HasKey("selectedBike2"));
	}

	[Fact]
	public void BikePointsCostABuckEachStopAtTenAndAreSavedOnWeapon() {
		Tap(menu.playButton);
		Tap(menu.pickBikeButtons[0]);
		ACPrefsManager.SetBonusBucks(8);
		// The plus buttons: engine, nitro, handling, exhaust, tires.
		Tap(menu.bikeStatButtons[0]);
		Assert.Equal(7, Bucks);
		menu.bikeScreen.SendMessage("OnClickReset");
		Assert.Equal(8, Bucks);
		// The 8 bucks go on handling and tires until none are left, and taps after that change
		// nothing. The weapon button is what saves the b_ keys.
		for (int i = 0; i < 8; i++) {
			Tap(menu.bikeStatButtons[2]);
		}
		Tap(menu.bikeStatButtons[4]);
		Tap(menu.bikeStatButtons[4]);
		Assert.Equal(0, Bucks);
		Assert.Equal(0.3f, menu.bikeStats.tiresSlider.sliderValue, 3);

		Tap(menu.weaponButton);
		Assert.Equal(10, PlayerPrefs.GetInt("b_han"));
		Assert.Equal(3, PlayerPrefs.GetInt("b_tir"));
		Assert.Equal(2, PlayerPrefs.GetInt("b_eng"));
	}

	[Fact]
	public void WeaponScreenOpensOnTheRidersFirstWeaponAndStepsWithWrap() {
		ToWeapons(menu);
		Assert.Equal("Bonus Bucks Tutorial 2", EtceteraAndroid.lastAlertTitle);
		Assert.True(menu.streetbikeWeapons[0].activeSelf);
		Assert.True(menu.streetbikeWeapons[0].animation.IsPlaying("spin"));
		// Weapons wrap over three: for i = 3 the saved choice is 0, weapon 0 shows and weapon 2,
		// at (3 + 2) % 3, is hidden.
		for (int i = 1; i <= 3; i++) {
			Tap(menu.nextWeaponButton);
			Assert.Equal(i % 3, PlayerPrefs.GetInt("selectedWeapon"));
			Assert.True(menu.streetbikeWeapons[i % 3].activeSelf);
			Assert.False(menu.streetbikeWeapons[(i + 2) % 3].activeSelf);
		}

		// Rider 2 gets the other group, from its first weapon; no second tutorial.
		Tap(menu.nextWeaponButton);
		menu.weaponScreen.SetActive(false);
		menu.riderScreens[0].SetActive(true);
		Tap(menu.nextRiderButtons[0]);
		Tap(menu.pickBikeButtons[1]);
		Tap(menu.weaponButton);
		// The extra tap left selectedWeapon at 1, so a 0 here shows that rider 2 starts again from
		// its first weapon.
		Assert.Equal(0, PlayerPrefs.GetInt("selectedWeapon"));
		Assert.True(menu.harleyWeapons[0].activeSelf);
		Assert.Equal(2, EtceteraAndroid.alertCount);
	}

	[Fact]
	public void WeaponPackIsFreeForTheFirstWeaponAndSoldForTwentyBucks() {
		// After ToWeapons there are 10 bucks: 5 from Play and 5 from the bike screen.
		ToWeapons(menu);
		Tap(menu.pickWeaponButton);
		Assert.True(menu.levelScreens[0].activeSelf);

		menu.levelScreens[0].SetActive(false);
		menu.weaponScreen.SetActive(true);
		// The second weapon is locked. The first tap shows the price, and a tap with only 10 bucks
		// leaves everything as it was.
		Tap(menu.nextWeaponButton);
		UILabel label = menu.pickWeaponButton.GetComponentInChildren<UILabel>();
		Assert.Equal("UNLOCK", label.text);
		Tap(menu.pickWeaponButton);
		Assert.Equal("20 BONUS $", label.text);
		Tap(menu.pickWeaponButton);
		Assert.Equal(10, Bucks);
		Assert.Equal("20 BONUS $", label.text);

		ACPrefsManager.SetBonusBucks(25);
		// Buying with 25 bucks leaves 5 and turns the label to PICK, and the next tap goes on to
		// the levels.
		Tap(menu.pickWeaponButton);
		Assert.Equal(5, Bucks);
		Assert.Equal("PICK", label.text);
		Tap(menu.pickWeaponButton);
		Assert.True(menu.levelScreens[0].activeSelf);
	}

	[Fact]
	public void LevelChoiceStepsWithWrapAndShowsTheLevelsBestScore() {
		// The scores are saved before the menu reads them. "\\n" in the expected text is a
		// backslash and an n, not a line break.
		ACPrefsManager.SetScore(1, 700);
		ACPrefsManager.SetScore(2, 1500);
		ToWeapons(menu);
		Tap(menu.levelsButton);
		Assert.True(menu.levelScreens[0].activeSelf);
		Assert.Equal("Bonus Bucks Tutorial 3", EtceteraAndroid.lastAlertTitle);
		Assert.Equal("BEST SCORE:\\n700", menu.levelScoreLabels[0].text);
		// Levels wrap over two: Next from 1 gives 2, Next from 2 gives 1, and Previous from 1
		// gives 2.
		Tap(menu.nextLevelButtons[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
		Assert.False(menu.levelScreens[0].activeSelf);
		// StartsWith is used because level 2 is locked, and a locked level's label gets more text
		// after its score.
		Assert.StartsWith("BEST SCORE:\\n1500", menu.levelScoreLabels[1].text);
		Tap(menu.nextLevelButtons[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
		Tap(menu.previousLevelButtons[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
		Assert.True(menu.levelScreens[1].activeSelf);

		// The weapon screen's LEVELS opens the saved level, with no second tutorial.
		menu.levelScreens[1].SetActive(false);
		menu.weaponScreen.SetActive(true);
		Tap(menu.levelsButton);
		Assert.True(menu.levelScreens[1].activeSelf);
		// Three alerts in all means the level screen raised only its first tutorial.
		Assert.Equal(3, EtceteraAndroid.alertCount);
	}

	[Fact]
	public void LockedLevelShowsLockedTakesTwoClicksToBuyThenRaces() {
		ToWeapons(menu);
		Tap(menu.levelsButton);
		// No frames are stepped yet, so the preview and light can be attached before the two
		// frames that apply the lock.
		Host.Click(menu.nextLevelButtons[0]);
		// The lock hides a preview and turns a light off, as a scene may wire it.
		OnClickBuyWithBucks buy = menu.levelPlayButtons[1].GetComponentInChildren<OnClickBuyWithBucks>();
		buy.gameObjectToHide = new GameObject("Level 2 Preview");
		buy.lightToDisable = new GameObject("Level 2 Light").AddComponent<Light>();
		UILabel label = buy.GetComponent<UILabel>(), best = menu.levelScoreLabels[1];
		Host.Step(2);
		Assert.Equal("UNLOCK", label.text);
		// After the escaped "\\n0" comes a real newline and then LOCKED.
		Assert.Equal("BEST SCORE:\\n0\nLOCKED", best.text);
		Assert.False(buy.gameObjectToHide.activeSelf);
		Assert.False(buy.lightToDisable.enabled);

		GameObject race = menu.levelPlayButtons[1];
		// The first tap shows the 20-buck price, and the second, with 10 bucks, buys nothing.
		Tap(race);
		Assert.Equal("20 BONUS $", label.text);
		Tap(race);
		Assert.Equal(10, Bucks);
		Assert.True(menu.levelScreens[1].activeSelf);

		ACPrefsManager.IncrementBonusBucks(15);
		// With 25 bucks the purchase leaves 5, records "l2" as bought, clears LOCKED and restores
		// the preview and light. The tap after that starts the race.
		Tap(race);
		Assert.Equal(5, Bucks);
		Assert.True(ACPrefsManager.GetItemPurchased("l2"));
		Assert.Equal("BUY", label.text);
		Assert.Equal("BEST SCORE:\\n0", best.text);
		Assert.True(buy.gameObjectToHide.activeSelf);
		Assert.True(buy.lightToDisable.enabled);
		Tap(race);
		Assert.True(menu.loadingScreen.activeSelf);
		Assert.False(menu.levelScreens[1].activeSelf);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Level 2", 2));
	}

	/// <summary>Opens the loading screen for level 6 with the level server answering these files.</summary>
	static string[] DownloadLevel6(Dictionary<string, byte[]> files) {
		// The using block puts back the previous default proxy and stops the server once the
		// requests have been read. maxRequests of 4 is more than the two GETs a download makes.
		using (LoopbackServer server = new LoopbackServer(files, 4)) {
			PlayerPrefs.SetInt("selectedLevel", 6);
			Scenes.menu.loadingScreen.SetActive(true);
			Assert.Equal("DOWNLOADING...", Scenes.menu.loadingLabel.text);
			// The wait ends as soon as the label leaves DOWNLOADING..., whether the download
			// succeeded or failed.
			Assert.True(Host.RunUntil(() => Scenes.menu.loadingLabel.text != "DOWNLOADING...", 10));
			return server.Requests;
		}
	}

	[Fact]
	public void RaceLoadsABundledLevelAndDownloadsAHigherOne() {
		ToWeapons(menu);
		Tap(menu.levelsButton);
		// Level 1 is bundled, so the label reads LOADING... at once and one frame loads it.
		Host.Click(menu.levelPlayButtons[0]);
		Assert.Equal("LOADING...", menu.loadingLabel.text);
		Host.Step();
		Assert.Equal("Level 1", Application.loadedLevelName);

		// Level 6 has to be registered with Host before the menu is reloaded, so that a download
		// has a scene to load.
		Host.Register(6, "Level 6", () => new GameObject("Level 6 Track"));
		Host.Load(0);
		Host.Step();
		string server = "http://www.game-levels.example/levels/";
		// The requests reach the server as absolute URIs because it is the proxy, and the files
		// are keyed by the URI's path.
		string[] asked = DownloadLevel6(new Dictionary<string, byte[]> { { "/levels/Level6.txt", Encoding.ASCII.GetBytes("3") }, { "/levels/Level6.unity3d", new byte[8] } });
		Assert.Equal(new[] { "GET " + server + "Level6.txt", "GET " + server + "Level6.unity3d" }, asked);
		Assert.Equal("LOADING...", Scenes.menu.loadingLabel.text);
		Host.Step();
		Assert.NotNull(GameObject.Find("Level 6 Track"));
	}

	[Fact]
	public void FailedDownloadSaysSoAndLoadsNothing() {
		// Only the .txt file is served, so the .unity3d GET gets a 404.
		DownloadLevel6(new Dictionary<string, byte[]> { { "/levels/Level6.txt", Encoding.ASCII.GetBytes("3") } });
		Assert.Equal("CAN'T DOWNLOAD. EXIT GAME AND RETRY.", menu.loadingLabel.text);
		// Ten more frames still leave the menu in place.
		Host.Step(10);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LabelsShowTheBucksAndTheCareerScore() {
		ACPrefsManager.SetScore(4200);
		ACPrefsManager.SetBonusBucks(7);
		// Reloading the scene after saving lets the labels read the new score and bucks. The Play
		// tap's grant of 5 takes the bucks from 7 to 12.
		Host.Load(0);
		Host.Step(2);
		Assert.Equal("CAREER SCORE:\\n4200", Scenes.menu.scoreLabel.text);
		Assert.Equal("7", Scenes.menu.bucksLabel.text);
		Tap(Scenes.menu.playButton);
		Assert.Equal("12", Scenes.menu.bucksLabel.text);
	}

	[Fact]
	public void PanelsShowAndHideWhatTheyName() {
		GameObject panel = null, close = null, shown = null, hidden = null, more = null;
		GameObject[] tips = new GameObject[3];
		Host.Build(() => {
			panel = Make("Options", null, false);
			close = Make("Close", panel);
			close.AddComponent<DisableMenu>().currentObject = panel;
			shown = Make("Back", null, false);
			hidden = Make("Bikes Fighting", null);
			more = Make("More", null);
			for (int i = 0; i < 3; i++) {
				tips[i] = Make("Tip " + i, panel);
			}
			panel.AddComponent<SetActiveOnEnable>().gameObj = shown;
			panel.AddComponent<SetInactiveOnlyOnEnable>().gameObj = hidden;
			panel.AddComponent<SetInactiveOnEnableActiveOnClick>().gameObj = more;
			panel.AddComponent<RandomOnEnable>().gameObjs = tips;
		});
		// Two rounds check that opening the panel again applies its on-enable effects again after
		// Close. Exactly one of the three tips shows each time.
		for (int round = 0; round < 2; round++) {
			panel.SetActive(true);
			Assert.True(shown.activeSelf && !hidden.activeSelf && !more.activeSelf);
			Assert.Single(tips, t => t.activeSelf);
			Tap(panel);
			Assert.True(more.activeSelf);
			Tap(close);
			Assert.True(!panel.activeSelf && hidden.activeSelf && shown.activeSelf);
		}

		Tap(menu.playButton);
		GameObject plus = menu.statButtons[0];
		// The press is sent with no frame stepped, so the scale changes while the message is
		// handled.
		plus.SendMessage("OnPress", true);
		Assert.Equal(new Vector3(0.98f, 0.98f, 1), plus.transform.localScale);
		plus.SendMessage("OnPress", false);
		Assert.Equal(Vector3.one, plus.transform.localScale);
	}

	[Fact]
	public void QualityButtonsInitAndExits() {
		GameObject options = null, done = null, gameCenter = null, quit = null, site = null;
		GameObject[] qualities = new GameObject[3];
		MainMenuManager manager = null;
		Host.Build(() => {
			options = Make("Quality", null);
			done = Make("Options", null, false);
			for (int i = 0; i < 3; i++) {
				qualities[i] = Make("Quality " + i, options);
				SetQuality set = qualities[i].AddComponent<SetQuality>();
				set.quality = (SetQuality.ACQuality)i;
				set.currentObject = options;
				set.nextObject = done;
			}
			gameCenter = Make("Game Center", menu.mainScreen);
			gameCenter.AddComponent<OnClickGameCenter>();
			quit = Make("Quit", menu.mainScreen);
			quit.AddComponent<OnClickQuit>();
			site = Make("Website", menu.mainScreen);
			site.AddComponent<OnClickURL>().URL = "http://example.com/";
			manager = Make("Main Menu Manager", null).AddComponent<MainMenuManager>();
		});
		// The three SetQuality buttons map to quality levels 4, 3 and 0 and save Quality as 3 - i.
		// Each then hides the current object and shows the next.
		int[] levels = { 4, 3, 0 };
		for (int i = 0; i < 3; i++) {
			done.SetActive(false);
			options.SetActive(true);
			Tap(qualities[i]);
			Assert.Equal(levels[i], QualitySettings.GetQualityLevel());
			Assert.Equal(3 - i, PlayerPrefs.GetInt("Quality"));
			Assert.True(done.activeSelf && !options.activeSelf);
		}
		string[] presses = { "OnPressedHigh", "OnPressMedium", "OnPressedLow" };
		for (int i = 0; i < 3; i++) {
			// The manager's three messages set the levels 3, 2 and 1.
			manager.SendMessage(presses[i]);
			Assert.Equal(3 - i, QualitySettings.GetQualityLevel());
		}

		Assert.False(gameCenter.activeSelf);
		Tap(quit);
		Tap(site);
		Assert.Equal(1, Application.quits);
		Assert.Equal(new[] { "http://example.com/" }, Application.openedURLs);
		// On the iPhone platform Quit is hidden after two frames, while escape still quits.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Host.Step(2);
		Assert.False(quit.activeSelf);
		Input.Hold("escape", true);
		Host.Step();
		Input.Hold("escape", false);
		Host.Step();
		Assert.Equal(2, Application.quits);

		// The menu applies the saved quality, starts the services and takes the banner down.
		Globals.showAds();
		Host.Load(0);
		Host.Step();
		// The Quality of 1 saved by the last button gives level 0 again. The counts of 2 are
		// expected after two menu loads, the constructor's and this one.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(Globals.androidDeveloperPortalPublicKey, GoogleIAB.lastInitKey);
		Assert.Equal(2, MobclixAndroid.fullScreenRequested);
		Assert.Equal(2, FlurryAndroid.sessionCount);
		Assert.Equal(0, PlayerPrefs.GetInt("enableGameCenter"));
		Assert.False(MobclixAndroid.bannerShown);
	}
}
