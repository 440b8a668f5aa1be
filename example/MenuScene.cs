/*
 * Creates the main menu's objects, wires their click components and managers, and returns them on
 * one MenuScene so the driver can click the buttons. Build goes screen by screen in the order a
 * player meets them: main, three rider screens, bike, weapon, loading, two level screens, then the
 * buy-bucks screen. Each manager on Managers receives the screens and models built just before it.
 * Of the screens under the camera, only the main screen starts active. The internal helpers Make,
 * Button and Texture are also used by LevelScene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the "Main Menu" scene in code, wired as its scene file would wire it: the screens hang
/// under the camera, one shown at a time, and the managers sit on one object.
/// </summary>
public class MenuScene {

	public GameObject managers, cameraObject, mainScreen, bikeScreen, weaponScreen, loadingScreen, buyBucksScreen;
	public GameObject[] riderScreens, levelScreens;
	public GameObject playButton, pickWeaponButton, nextWeaponButton, levelsButton, nextColorButton, weaponButton;
	/// <summary>
	/// Per-screen arrays hold one entry per rider or level screen, indexed from 0; statButtons
	/// instead holds every rider stat button in one run.
	/// </summary>
	public GameObject[] nextRiderButtons, previousRiderButtons, pickBikeButtons, statButtons, bikeStatButtons, nextLevelButtons, previousLevelButtons, levelPlayButtons;
	public RiderStatsManager[] riderStats;
	public BikeStatsManager bikeStats;
	public RiderBikeSelector[] bikeModels;
	public GameObject[] streetbikeWeapons, harleyWeapons, copWeapons;
	public UILabel bucksLabel, scoreLabel, loadingLabel;
	public UILabel[] levelScoreLabels;
	public ACIABAndroidEventListener billing;
	public Texture[] riderTextures, bikeTextures;

	/// <summary>
	/// The loading screen is built before the level screens because each RACE button names it as
	/// its next object, and the rider textures exist before the bike models that share them.
	/// </summary>
	public static MenuScene Build() {
		MenuScene s = new MenuScene();
		s.managers = Make("Managers", null);
		s.managers.AddComponent<MainMenuInit>();
		s.billing = s.managers.AddComponent<ACIABAndroidEventListener>();
		s.cameraObject = Make("Main Camera", null);
		s.cameraObject.tag = "MainCamera";
		s.cameraObject.AddComponent<Camera>();
		Transform cam = s.cameraObject.transform;

		GameObject labels = Make("Global Labels", cam);
		// Each global label object gets its own label script, and the UILabel on that same object
		// is kept for reading its text.
		s.bucksLabel = Make("Bonus Bucks", labels.transform).AddComponent<BonusBucksLabel>().GetComponent<UILabel>();
		s.scoreLabel = Make("Career Score", labels.transform).AddComponent<ScoreLabel>().GetComponent<UILabel>();

		s.mainScreen = Make("Main Screen", cam);
		s.playButton = Button("Play", s.mainScreen, "PLAY");
		// The PLAY button is told the main screen is its current screen.
		s.playButton.AddComponent<SelectRider>().currentScreen = s.mainScreen;

		s.riderTextures = new Texture[] { Texture("rider 1"), Texture("rider 2"), Texture("rider 3") };
		s.bikeTextures = new Texture[] { Texture("bike red"), Texture("bike blue") };
		// The rider count sizes every per-rider array and is also given to RiderManager as
		// totalRiders.
		int riders = 3;
		s.riderScreens = new GameObject[riders];
		s.riderStats = new RiderStatsManager[riders];
		s.nextRiderButtons = new GameObject[riders];
		s.previousRiderButtons = new GameObject[riders];
		s.pickBikeButtons = new GameObject[riders];
		List<GameObject> statButtons = new List<GameObject>();
		string[] statFunctions = { "OnClickStamina", "OnClickStunts", "OnClickOffense", "OnClickDefense" };
		for (int i = 0; i < riders; i++) {
			// Rider screens start inactive, as Make's third argument is false.
			GameObject screen = Make("Rider " + (i + 1) + " Screen", cam, false);
			s.riderScreens[i] = screen;
			RiderStatsManager stats = screen.AddComponent<RiderStatsManager>();
			// Stats differ only in stamina and offense: rider 1 gets 3 and 4, rider 2 gets 4 and
			// 3, rider 3 gets 5 and 2.
			stats.stamina = 3 + i;
			stats.stunts = 2;
			stats.offense = 4 - i;
			stats.defense = 1;
			stats.staminaSlider = Slider("Stamina", screen);
			stats.stuntsSlider = Slider("Stunts", screen);
			stats.offenseSlider = Slider("Offense", screen);
			stats.defenseSlider = Slider("Defense", screen);
			s.riderStats[i] = stats;
			// Four stat buttons per rider in statFunctions order, so statButtons ends with 12
			// entries and rider r's stat s sits at 4 times r plus s, counting from 0; index 4 is
			// rider 2's stamina button.
			foreach (string function in statFunctions) {
				statButtons.Add(StatButton(function, screen, stats));
			}
			s.nextRiderButtons[i] = Button("Next Rider", screen, ">");
			s.nextRiderButtons[i].AddComponent<SelectNextRider>().currentScreen = screen;
			s.previousRiderButtons[i] = Button("Previous Rider", screen, "<");
			s.previousRiderButtons[i].AddComponent<SelectPreviousRider>().currentScreen = screen;
			s.pickBikeButtons[i] = Button("Pick Rider", screen, "PICK");
			// Each PICK button knows its own screen and that rider's stats manager.
			SelectBike pick = s.pickBikeButtons[i].AddComponent<SelectBike>();
			pick.currentScreen = screen;
			pick.riderStatsManager = stats;
		}
		s.statButtons = statButtons.ToArray();
		// The third rider is sold for bonus bucks.
		Lock(s.pickBikeButtons[2], "r3", 10);
		RiderManager riderManager = s.managers.AddComponent<RiderManager>();
		riderManager.riderScreens = s.riderScreens;
		riderManager.totalRiders = riders;

		s.bikeScreen = Make("Bike Screen", cam, false);
		s.bikeModels = new RiderBikeSelector[2];
		for (int i = 0; i < 2; i++) {
			// Two models: index 0 is "Street Bike", used for riders 1 and 3; index 1 is "Heavy
			// Bike", used for rider 2.
			GameObject model = Make(i == 0 ? "Street Bike" : "Heavy Bike", s.bikeScreen.transform);
			RiderBikeSelector selector = model.AddComponent<RiderBikeSelector>();
			selector.riderRenderer = Make("Rider", model.transform).AddComponent<MeshRenderer>();
			selector.bikeRenderers = new Renderer[] { Make("Body", model.transform).AddComponent<MeshRenderer>() };
			// Both models share the same texture arrays rather than copies.
			selector.riderTextures = s.riderTextures;
			selector.bikeTextures = s.bikeTextures;
			selector.applicableRiders = i == 0 ? new int[] { 1, 3 } : new int[] { 2 };
			s.bikeModels[i] = selector;
		}
		BikeManager bikeManager = s.managers.AddComponent<BikeManager>();
		bikeManager.bikeScreen = s.bikeScreen;
		bikeManager.bikeModels = s.bikeModels;
		BikeColorSelector colors = s.bikeScreen.AddComponent<BikeColorSelector>();
		// With two bike textures, totalBikes is 2, so BikeColorSelector cycles the colour between
		// 1 and 2: next from 2 gives 1, and previous from 1 gives 2.
		colors.totalBikes = s.bikeTextures.Length;
		colors.bikeModels = s.bikeModels;
		s.bikeStats = s.bikeScreen.AddComponent<BikeStatsManager>();
		s.bikeStats.engine = 2;
		s.bikeStats.nitro = 1;
		s.bikeStats.handling = 3;
		s.bikeStats.exhaust = 1;
		s.bikeStats.tires = 2;
		s.bikeStats.engineSlider = Slider("Engine", s.bikeScreen);
		s.bikeStats.nitroSlider = Slider("Nitro", s.bikeScreen);
		s.bikeStats.handlingSlider = Slider("Handling", s.bikeScreen);
		s.bikeStats.exhaustSlider = Slider("Exhaust", s.bikeScreen);
		s.bikeStats.tiresSlider = Slider("Tires", s.bikeScreen);
		string[] bikeFunctions = { "OnClickEngine", "OnClickNitro", "OnClickHandling", "OnClickExhaust", "OnClickTires" };
		// ConvertAll keeps bikeFunctions order, so bikeStatButtons[0] adds engine and
		// bikeStatButtons[4] adds tires.
		s.bikeStatButtons = System.Array.ConvertAll(bikeFunctions, function => StatButton(function, s.bikeScreen, s.bikeStats));
		s.nextColorButton = Button("Next Colour", s.bikeScreen, ">");
		s.nextColorButton.AddComponent<SelectNextBike>().bikeColorSelector = colors;
		// The previous-colour button is kept in no field; it shares the colour selector with the
		// next-colour button.
		Button("Previous Colour", s.bikeScreen, "<").AddComponent<SelectPreviousBike>().bikeColorSelector = colors;
		s.weaponButton = Button("Weapons", s.bikeScreen, "WEAPON");
		SelectWeapon toWeapons = s.weaponButton.AddComponent<SelectWeapon>();
		toWeapons.currentScreen = s.bikeScreen;
		toWeapons.bikeStatsManager = s.bikeStats;

		s.weaponScreen = Make("Weapon Screen", cam, false);
		// Three weapon sets of 3, 2 and 2 objects, all direct children of the weapon screen.
		s.streetbikeWeapons = Weapons(s.weaponScreen, "Bat", "Chain", "Pipe");
		s.harleyWeapons = Weapons(s.weaponScreen, "Axe", "Wrench");
		s.copWeapons = Weapons(s.weaponScreen, "Baton", "Taser");
		s.nextWeaponButton = Button("Next Weapon", s.weaponScreen, ">");
		// The next-weapon button uses the same SelectWeapon component as the bike screen's WEAPON
		// button, with the weapon screen as its current screen.
		s.nextWeaponButton.AddComponent<SelectWeapon>().currentScreen = s.weaponScreen;
		s.pickWeaponButton = Button("Pick Weapon", s.weaponScreen, "PICK");
		s.pickWeaponButton.AddComponent<OnClickBuyWeapon>().currentScreen = s.weaponScreen;
		s.levelsButton = Button("Levels", s.weaponScreen, "LEVELS");
		s.levelsButton.AddComponent<SelectLevel>().currentScreen = s.weaponScreen;
		WeaponManager weaponManager = s.managers.AddComponent<WeaponManager>();
		weaponManager.weaponScreen = s.weaponScreen;
		weaponManager.pickWeaponButton = s.pickWeaponButton;
		weaponManager.streetbikeWeapons = s.streetbikeWeapons;
		weaponManager.harleyWeapons = s.harleyWeapons;
		weaponManager.copWeapons = s.copWeapons;
		// Each number list gets a single entry, 1, 2 or 3, in the same order as the three weapon
		// sets above.
		weaponManager.streetbikeNumbers = new List<int> { 1 };
		weaponManager.harleyNumbers = new List<int> { 2 };
		weaponManager.copNumbers = new List<int> { 3 };

		s.loadingScreen = Make("Loading Screen", cam, false);
		s.loadingLabel = Make("Loading Label", s.loadingScreen.transform).AddComponent<UILabel>();
		s.loadingScreen.AddComponent<LoadSelectedLevel>();

		// The level count sizes every per-level array and is given to LevelManager as totalLevels.
		int levels = 2;
		s.levelScreens = new GameObject[levels];
		s.levelScoreLabels = new UILabel[levels];
		s.nextLevelButtons = new GameObject[levels];
		s.previousLevelButtons = new GameObject[levels];
		s.levelPlayButtons = new GameObject[levels];
		for (int i = 0; i < levels; i++) {
			GameObject screen = Make("Level " + (i + 1) + " Screen", cam, false);
			s.levelScreens[i] = screen;
			s.levelScoreLabels[i] = Make("Best Score", screen.transform).AddComponent<LevelScoreLabel>().GetComponent<UILabel>();
			s.nextLevelButtons[i] = Button("Next Level", screen, ">");
			s.nextLevelButtons[i].AddComponent<SelectNextLevel>().currentScreen = screen;
			s.previousLevelButtons[i] = Button("Previous Level", screen, "<");
			s.previousLevelButtons[i].AddComponent<SelectPreviousLevel>().currentScreen = screen;
			s.levelPlayButtons[i] = Button("Race", screen, "RACE");
			// RACE is wired from this level screen to the loading screen, which carries
			// LoadSelectedLevel.
			SwitchMenus race = s.levelPlayButtons[i].AddComponent<SwitchMenus>();
			race.currentObject = screen;
			race.nextObject = s.loadingScreen;
		}
		// The second level is sold for bonus bucks, or unlocked by first place in the first.
		Lock(s.levelPlayButtons[1], "l2", 20).otherLabel = s.levelScoreLabels[1];
		LevelManager levelManager = s.managers.AddComponent<LevelManager>();
		levelManager.levelScreens = s.levelScreens;
		levelManager.totalLevels = levels;

		// This screen has no parent, so it is not under the camera and Program's screen listing
		// never shows it; its saver gets the camera object.
		s.buyBucksScreen = Make("Buy Bucks Screen", null, false);
		BonusBucksMenuSaver saver = s.buyBucksScreen.AddComponent<BonusBucksMenuSaver>();
		saver.cameraObject = s.cameraObject;
		return s;
	}

	/// <summary>
	/// Sets the parent before the active flag; a null parent leaves the object at the root. Both
	/// scenes create every object through here.
	/// </summary>
	internal static GameObject Make(string name, Transform parent, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// An NGUI button: an object that takes the clicks, with its label under it.
	/// </summary>
	internal static GameObject Button(string name, GameObject parent, string text) {
		// The label child is named after the button plus " Label" and holds the given text.
		GameObject button = Make(name, parent.transform);
		Make(name + " Label", button.transform).AddComponent<UILabel>().text = text;
		return button;
	}

	/// <summary>
	/// An item sold for bonus bucks, under the button that buys it before it does its own work.
	/// </summary>
	static OnClickBuyWithBucks Lock(GameObject button, string purchaseKey, int price) {
		// The lock is a child of the button, named after it with " Lock", showing "BUY" and
		// holding the purchase key and price; the caller may set more on the returned component.
		GameObject item = Make(button.name + " Lock", button.transform);
		item.AddComponent<UILabel>().text = "BUY";
		OnClickBuyWithBucks buy = item.AddComponent<OnClickBuyWithBucks>();
		buy.purchaseKey = purchaseKey;
		buy.bonusBucksPrice = price;
		return buy;
	}

	/// <summary>
	/// A "+" button that calls a stats manager's method by its name.
	/// </summary>
	static GameObject StatButton(string function, GameObject screen, MonoBehaviour stats) {
		// The same string names the object and goes to RiderStatClick as the function; the target
		// can be either stats manager, since the rider and bike screens both use this.
		GameObject plus = Button(function, screen, "+");
		RiderStatClick click = plus.AddComponent<RiderStatClick>();
		click.target = stats;
		click.function = function;
		plus.AddComponent<ButtonResizer>();
		return plus;
	}

	static UISlider Slider(string name, GameObject parent) {
		return Make(name + " Slider", parent.transform).AddComponent<UISlider>();
	}

	/// <summary>
	/// Each call makes a new 4 by 4 texture carrying only the name, so two calls with one name give
	/// two distinct objects.
	/// </summary>
	internal static Texture Texture(string name) {
		return new Texture2D(4, 4) { name = name };
	}

	/// <summary>
	/// Each weapon gets an Animation with a looping "spin" clip of length 1, and the array keeps
	/// the order of the names.
	/// </summary>
	static GameObject[] Weapons(GameObject screen, params string[] names) {
		return System.Array.ConvertAll(names, n => {
			GameObject weapon = Make(n, screen.transform);
			Host.AddClip(weapon.AddComponent<Animation>(), "spin", 1, WrapMode.Loop);
			return weapon;
		});
	}
}
