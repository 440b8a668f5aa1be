using System.Reflection;
using UnityEngine;
using Xunit;
using static Helpers;

/// <summary>
/// The older OnGUI menu: mainmenu with carselection on its camera and loading, in a scene of the
/// tests' own, played by clicks at the textures' screen rects and by swipes.
/// </summary>
public class OnGuiMenuTests {

	mainmenu menu;
	carselection carsel;
	loading load;
	int slots;

	public OnGuiMenuTests() {
		Host.Reset();
		Host.Register(1, "Level 1", () => new GameObject("Track 1"));
		Host.Build(() => {
			carsel = new GameObject("Menu Camera").AddComponent<carselection>();
			carsel.mainmenu = Target("Menu View", 0, 0, 0);
			carsel.bikeTargets = new Transform[] { Target("Bike 1", 20, 0, 0), Target("Bike 2", 40, 0, 90) };
			carsel.levelTargets = new Transform[] { Target("Level 1", 0, 50, 0), Target("Level 2", 0, 100, 180) };
			carsel.loading = Target("Loading View", -50, 0, 0);
			load = new GameObject("Loading").AddComponent<loading>();
			load.loadingGUiText = load.gameObject.AddComponent<GUIText>();
			menu = new GameObject("Menu").AddComponent<mainmenu>();
			menu.carsel = carsel;
			menu.load = load;
			// Every texture field but the optional share and achievements ones gets a button of its
			// own, as the inspector would assign them.
			foreach (FieldInfo field in typeof(mainmenu).GetFields()) {
				if (field.FieldType == typeof(GUITexture) && field.Name != "shareTexture" && field.Name != "achievementsTexture") {
					field.SetValue(menu, Button(field.Name));
				}
			}
			menu.helpTextures = new GUITexture[] { Button("help 1"), Button("help 2") };
			menu.links = new mainmenu.Link[] { new mainmenu.Link { guiTexture = Button("link"), url = "http://links.example/1" } };
			menu.bikeUnlockXP = new int[] { 0, 100 };
			menu.levelUnlockXP = new int[] { 0, 500 };
			menu.doesResetData = true;
		});
		Host.Step();
	}

	Transform Target(string name, float x, float z, float yaw) {
		Transform t = new GameObject(name).transform;
		t.position = new Vector3(x, 0, z);
		t.eulerAngles = new Vector3(0, yaw, 0);
		return t;
	}

	/// <summary>A GUITexture at its own 50 x 50 place on a 960 x 640 screen, its texture named as it.</summary>
	GUITexture Button(string name) {
		GUITexture button = new GameObject(name).AddComponent<GUITexture>();
		button.texture = new Texture2D(4, 4) { name = name };
		button.pixelInset = new Rect(10 + 60 * (slots % 15), 10 + 60 * (slots / 15), 50, 50);
		slots++;
		return button;
	}

	static void Click(GUITexture button) {
		Host.ClickAt(button.GetScreenRect().center);
		Host.Step();
	}

	/// <summary>A touch moved by dx this frame: left is "Next", right is "Back".</summary>
	static void Swipe(float dx) {
		Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0) });
		Host.Step();
	}

	[Fact]
	public void BikeAndLevelChoiceHonourTheirGatesAndRaceLoadsTheLevel() {
		// Start went through to the end without the optional textures.
		Assert.Equal(500, PlayerPrefs.GetInt("Level unlock XP 1"));
		Assert.Contains("Your Points 0", Host.Labels);
		Click(menu.playGameTexture);
		Assert.Equal(carsel.bikeTargets[0], carsel.target);
		Click(menu.backTexture);
		Assert.Equal(2, carsel.whichcar);
		// Bike 2 needs 100 points: no level button, and a click there does nothing.
		Assert.DoesNotContain("selectLevelTexture", Host.Labels);
		Click(menu.selectLevelTexture);
		Assert.False(PlayerPrefs.HasKey("selectedRider"));
		// A swipe over two frames steps once; the finger is lifted before the next.
		Swipe(-5);
		Swipe(-5);
		Assert.Equal(1, carsel.whichcar);
		Host.Step();
		PlayerPrefs.SetInt("Player XP", 150);
		Swipe(5);
		Assert.Equal(carsel.bikeTargets[1], carsel.target);
		Assert.Contains("Your Points 150", Host.Labels);
		Click(menu.selectLevelTexture);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedRider"));
		Assert.Equal(carsel.levelTargets[0], carsel.target);

		// Level 2 is locked until "Level unlock" reaches 2.
		Click(menu.nextTexture);
		Assert.Equal(2, carsel.whichlevel);
		Assert.DoesNotContain("raceTexture", Host.Labels);
		Click(menu.raceTexture);
		Assert.False(load.start);
		Click(menu.nextTexture);
		Assert.Equal(carsel.levelTargets[0], carsel.target);
		Assert.Equal(string.Empty, load.loadingGUiText.text);
		Click(menu.raceTexture);
		Assert.Equal(carsel.loading, carsel.target);
		Host.Step();
		Assert.Equal("Loading", load.loadingGUiText.text);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Track 1"));
	}

	[Fact]
	public void CameraDampsBehindItsTargetAndLevelTargetsWrap() {
		PlayerPrefs.SetInt("Player XP", 100);
		Transform cam = carsel.transform;
		Click(menu.playGameTexture);
		Click(menu.backTexture);
		Host.Step();
		Assert.InRange(cam.position.y, 0.1f, 1f);
		Host.Step(600);
		Transform bike = carsel.bikeTargets[1];
		Near(bike.position - bike.forward * 10 + Vector3.up * 5, cam.position);
		Near((bike.position - cam.position).normalized, cam.forward);

		Click(menu.selectLevelTexture);
		Click(menu.backTexture);
		Host.Step(600);
		Transform level = carsel.levelTargets[1];
		Near(level.position - level.forward * 10 + Vector3.up * 5, cam.position);
		Click(menu.mainMenuTexture);
		Assert.Equal(carsel.mainmenu, carsel.target);
		Host.Step();
		Assert.Contains("playGameTexture", Host.Labels);
	}

	[Fact]
	public void OtherOptionsPagesDoTheirWorkAndFallBack() {
		Click(menu.otherOptionsTexture);
		Click(menu.optionsTexture);
		Click(menu.lowQualityTexture);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
		Click(menu.helpTexture);
		Host.Step();
		Assert.Contains("help 2", Host.Labels);
		Click(menu.mainMenuTexture);
		Click(menu.creditsTexture);
		Host.Step();
		Assert.Contains("creditsMenuTexture", Host.Labels);
		Click(menu.mainMenuTexture);
		Click(menu.linksTexture);
		Click(menu.links[0].guiTexture);
		Click(menu.mainMenuTexture);
		Click(menu.websiteTexture);
		Click(menu.mainMenuTexture);
		Click(menu.paidVersionTexture);
		Assert.Equal(new[] { "http://links.example/1", menu.websiteURL, menu.paidVersionURL }, Application.openedURLs);
		Click(menu.quitTexture);
		Assert.Equal(1, Application.quits);

		PlayerPrefs.SetInt("Player XP", 300);
		Host.ClickAt(menu.resetData.center);
		Host.Step();
		Assert.Contains("Your Points 0", Host.Labels);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Click(menu.quitTexture);
		Assert.DoesNotContain("quitTexture", Host.Labels);
		Assert.Equal(1, Application.quits);
	}
}
