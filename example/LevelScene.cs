/*
 * Creates every object of a race level and returns them on one LevelScene, so the driver can press
 * buttons and read labels straight from fields. Build makes the ground and four waypoint triggers,
 * then the start point and level control object. It then calls BuildControlsAndHud, BuildPrefabs
 * and BuildOpponent. Last, it attaches the race and pause components, which point back at what
 * those calls made. The static helpers at the bottom each create a named child and add one or two
 * components, and all object creation goes through MenuScene.Make. The shared riderClips list
 * feeds the animation setup of both riders.
 */
using UnityEngine;

/// <summary>
/// Builds the "Level 1" scene (and "Level 2" alike) in code, wired as its scene file would wire
/// it: a straight track of waypoint triggers along +z over flat ground, the race control on
/// "LevelControl", the camera that spawns the player's bike prefab at "Respawn", one opponent,
/// the controls and the HUD.
/// </summary>
public class LevelScene {

	/// <summary>
	/// Fields expose each built object and component, so callers such as Program reach buttons,
	/// labels and race state directly from the returned instance.
	/// </summary>
	public GameObject levelControl, waypoints, respawn, ground, cameraObject, controls, overlayObject;
	public GameObject bikePrefab, ragdollPrefab, looseBikePrefab, bannerPrefab;
	public GameObject[] waypointObjects;
	public ranking race;
	public pauseMenu pause;
	public SmoothFollowNew follow;
	public ACInput input;
	public ACInputButton gasButton, brakeButton, attackButton, trickButton, nitroButton, pauseButton, cameraButton, reverseCameraButton;
	public GameOverlayObject overlay;
	public PauseButtonsObject pauseButtons;
	public HealthBarSlider healthBar;
	public BonusBarSlider bonusBar;
	public LifeSetter lives;
	public NitroSetter nitros;
	public speedMeter speedMeter;
	public ACComputerControl opponent;
	public ACEnemy enemy;
	public AudioClip checkpointClip, finishClip;

	/// <summary>The rider clips the scripts play, with their lengths in seconds.</summary>
	public static readonly string[] riderClips = { "mount-bike", "idle", "drive-loop", "drive-left", "drive-right", "drive-nitro", "drive-hit1", "drive-hit2", "wobble", "crash", "drive-crash-standup", "kick-right", "punch-left", "stoppie 180", "backwards", "wheelie", "drift", "weapon-right", "weapon-left" };

	/// <summary>
	/// Order matters here: the waypoints exist before BuildOpponent hands their container to the
	/// opponent, the bike prefab exists before the camera's follow list takes it, and the opponent
	/// and banner exist before the ranking component stores them; moving the race setup above those
	/// calls would store nulls.
	/// </summary>
	public static LevelScene Build() {
		LevelScene s = new LevelScene();
		s.ground = Make("Ground", null);
		// The ground box is 1 high and centred at y -0.5, so its top is at y 0; it is 2000 long
		// around z 500, covering z -500 to 1500, which holds every waypoint and the opponent's
		// start at z -10.
		s.ground.transform.position = new Vector3(0, -0.5f, 500);
		s.ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 2000);

		s.waypoints = Make("Waypoints", null);
		s.waypoints.tag = "Waypoints";
		// Four waypoints at z 50, 100, 150 and 200 (50 times i+1), each 1 above the ground top.
		s.waypointObjects = new GameObject[4];
		for (int i = 0; i < s.waypointObjects.Length; i++) {
			GameObject w = Make("Waypoint " + (i + 1), s.waypoints.transform);
			w.transform.position = new Vector3(0, 1, 50 * (i + 1));
			BoxCollider box = w.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// Each trigger is 60 wide and 20 tall across the track but only 4 deep along it, a
			// gate the bikes drive through.
			box.size = new Vector3(60, 20, 4);
			w.AddComponent<MeshRenderer>().material = new Material();
			// Odd indices only, so Waypoint 2 at z 100 and Waypoint 4 at z 200 also carry an
			// ACCheckpoint.
			if (i % 2 == 1) {
				w.AddComponent<ACCheckpoint>();
			}
			s.waypointObjects[i] = w;
		}
		s.respawn = Make("Respawn", null);
		// The start point is tagged Respawn and sits at the origin, 1 above the ground top.
		s.respawn.tag = "Respawn";
		s.respawn.transform.position = new Vector3(0, 1, 0);

		// The banner becomes the ranking component's display text, starting with the text
		// "Position".
		s.bannerPrefab = Host.Prefab(Make("Position Banner", null));
		s.bannerPrefab.AddComponent<GUIText>().text = "Position";
		s.levelControl = Make("LevelControl", null);
		s.levelControl.tag = "level control";
		// This one source is passed to the ranking component below as its global sound source,
		// next to the checkpoint and finish clips.
		AudioSource sfx = s.levelControl.AddComponent<AudioSource>();
		s.checkpointClip = new AudioClip("checkpoint");
		s.finishClip = new AudioClip("finish");

		s.BuildControlsAndHud();
		s.BuildPrefabs();

		s.cameraObject = Make("Main Camera", null);
		s.cameraObject.tag = "MainCamera";
		s.cameraObject.AddComponent<Camera>();
		s.follow = s.cameraObject.AddComponent<SmoothFollowNew>();
		s.follow.playerBikes = new GameObject[] { s.bikePrefab };

		s.BuildOpponent();

		s.race = s.levelControl.AddComponent<ranking>();
		s.race.opponents = new ACComputerControl[] { s.opponent };
		s.race.displayText = s.bannerPrefab;
		s.race.globalSFXSource = sfx;
		s.race.checkpointClip = s.checkpointClip;
		s.race.finishClip = s.finishClip;
		s.pause = s.levelControl.AddComponent<pauseMenu>();
		s.pause.lapCount = 1;
		s.levelControl.AddComponent<ACGameTextHUD>().hudStyle = new GUIStyle();
		return s;
	}

	/// <summary>
	/// Builds the input buttons, the overlay with its labels and pause panel, the health and bonus
	/// bars, the life and nitro icons and the speed meter, storing each in the matching field.
	/// </summary>
	void BuildControlsAndHud() {
		controls = Make("Controls", null);
		input = controls.AddComponent<ACInput>();
		// Each chained assignment puts the same button both on the ACInput component and in this
		// scene's field, so the driver presses exactly the button ACInput holds.
		input.gasButton = gasButton = InputButton("Gas", controls);
		input.brakeButton = brakeButton = InputButton("Brake", controls);
		input.attackButton = attackButton = InputButton("Attack", controls);
		input.trickButton = trickButton = InputButton("Trick", controls);
		input.nitroButton = nitroButton = InputButton("Nitro", controls);
		input.pauseButton = pauseButton = InputButton("Pause", controls);
		input.cameraButton = cameraButton = InputButton("Camera", controls);
		input.reverseCameraButton = reverseCameraButton = InputButton("Reverse Camera", controls);

		overlayObject = Make("Game Overlay", null);
		overlay = overlayObject.AddComponent<GameOverlayObject>();
		// The overlay gets the whole Controls object as its inputs, not a single button.
		overlay.inputs = controls;
		overlay.overlayBG = Make("Overlay Background", overlayObject.transform);
		overlay.scoreLabel = Label("Score", overlayObject);
		overlay.timerLabel = Label("Timer", overlayObject);
		overlay.positionLabel = Label("Position", overlayObject);
		overlay.bonusLabel = Label("Bonus", overlayObject);
		// The panel starts inactive, which hides every button and label under it while their own
		// active flags stay set.
		GameObject panel = Make("Pause Buttons", overlayObject.transform, false);
		pauseButtons = panel.AddComponent<PauseButtonsObject>();
		pauseButtons.leftButton = LabelledButton("Left Button", panel);
		pauseButtons.middleButton = LabelledButton("Middle Button", panel);
		pauseButtons.rightButton = LabelledButton("Right Button", panel);
		pauseButtons.musicButton = LabelledButton("Music Button", panel);
		// The music button is the only pause button given a MusicButton component as well.
		pauseButtons.musicButton.gameObject.AddComponent<MusicButton>();
		pauseButtons.headerLabel = Label("Header", panel);
		pauseButtons.scoreLabel = Label("Score", panel);
		pauseButtons.highScoreLabel = Label("High Score", panel);
		pauseButtons.careerScoreLabel = Label("Career Score", panel);
		pauseButtons.notificationLabel = Label("Notification", panel);
		overlay.pauseButtons = pauseButtons;

		GameObject health = Make("Health Bar", overlayObject.transform);
		health.AddComponent<UISlider>();
		healthBar = health.AddComponent<HealthBarSlider>();
		GameObject bonus = Make("Bonus Bar", overlayObject.transform);
		// Only the bonus bar's slider gets a foreground sprite assigned; the health bar's slider
		// has none set here.
		UISlider bonusSlider = bonus.AddComponent<UISlider>();
		GameObject foreground = Make("Foreground", bonus.transform);
		foreground.AddComponent<UISlicedSprite>();
		bonusSlider.foreground = foreground.transform;
		bonusBar = bonus.AddComponent<BonusBarSlider>();
		lives = Make("Lives", overlayObject.transform).AddComponent<LifeSetter>();
		// Five life icons and three nitro icons, named "Life Icon 1" to "Life Icon 5" and "Nitro
		// Icon 1" to "Nitro Icon 3".
		lives.extraLives = Icons("Life", lives.gameObject, 5);
		nitros = Make("Nitros", overlayObject.transform).AddComponent<NitroSetter>();
		nitros.nitros = Icons("Nitro", nitros.gameObject, 3);

		// No field keeps this text object; it is known only by its name "speedText".
		Make("speedText", null).AddComponent<GUIText>();
		speedMeter = Make("Speed Meter", null).AddComponent<speedMeter>();
		speedMeter.dialTex = new Texture2D(256, 256) { name = "dial" };
		speedMeter.needleTex = new Texture2D(128, 16) { name = "needle" };
		// stopAngle -30 and topSpeedAngle 210 lie 240 apart, and topSpeed 300 is the speed paired
		// with the latter.
		speedMeter.topSpeed = 300;
		speedMeter.stopAngle = -30;
		speedMeter.topSpeedAngle = 210;
	}

	/// <summary>
	/// Makes three prefabs: a ragdoll with one tagged pelvis body, a loose bike, and the player
	/// bike, which links to the other two and carries the car, player, sound, rider animation,
	/// attack and look components.
	/// </summary>
	void BuildPrefabs() {
		ragdollPrefab = Host.Prefab(Make("Rider Ragdoll", null));
		GameObject pelvis = Make("Pelvis", ragdollPrefab.transform);
		pelvis.tag = "ragdoll rigidbody";
		pelvis.AddComponent<Rigidbody>();
		pelvis.AddComponent<SkinnedMeshRenderer>();
		looseBikePrefab = Host.Prefab(Make("Loose Bike", null));
		looseBikePrefab.AddComponent<Rigidbody>();
		looseBikePrefab.AddComponent<MeshRenderer>();

		bikePrefab = Host.Prefab(Make("Player Bike", null));
		bikePrefab.tag = "player";
		Rigidbody body = bikePrefab.AddComponent<Rigidbody>();
		// Freezing the Y position keeps physics from moving the bike up or down, so it stays at
		// the height it is placed at.
		body.constraints = RigidbodyConstraints.FreezePositionY;
		body.drag = 0.1f;
		bikePrefab.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		Car car = bikePrefab.AddComponent<Car>();
		// Four wheels at 0.3 either side, 0.5 below and 0.8 ahead or behind the centre, inside the
		// 1 by 2 box collider.
		car.FrontLeftWheel = Wheel("Wheel FL", bikePrefab, new Vector3(-0.3f, -0.5f, 0.8f));
		car.FrontRightWheel = Wheel("Wheel FR", bikePrefab, new Vector3(0.3f, -0.5f, 0.8f));
		car.RearLeftWheel = Wheel("Wheel RL", bikePrefab, new Vector3(-0.3f, -0.5f, -0.8f));
		car.RearRightWheel = Wheel("Wheel RR", bikePrefab, new Vector3(0.3f, -0.5f, -0.8f));
		ACPlayer player = bikePrefab.AddComponent<ACPlayer>();
		player.isHonda = true;
		player.m_HondaRagdoll = ragdollPrefab.transform;
		player.m_HondaStaticBike = looseBikePrefab.transform;
		player.ragdollMaterial = new Material();
		player.bikeMaterial = new Material();
		// Three camera slots under the bike: i 0 gives (0, 3, -8) and i 1 gives (0, 4, -12), both
		// behind, while i 2 is set ahead at (0, 3, 8).
		player.cameraPos = new Transform[3];
		for (int i = 0; i < 3; i++) {
			player.cameraPos[i] = Make("Camera Slot " + i, bikePrefab.transform).transform;
			player.cameraPos[i].localPosition = i == 2 ? new Vector3(0, 3, 8) : new Vector3(0, 3 + i, -8 - 4 * i);
		}
		SoundController sound = bikePrefab.AddComponent<SoundController>();
		sound.tunnelAudio = bikePrefab.AddComponent<AudioSource>();

		GameObject rider = Make("Rider", bikePrefab.transform);
		Animation clips = rider.AddComponent<Animation>();
		foreach (string clip in riderClips) {
			// Every clip is 1 long; idle and drive-loop loop, the rest play once.
			Host.AddClip(clips, clip, 1, clip == "drive-loop" || clip == "idle" ? WrapMode.Loop : WrapMode.Once);
		}
		ACAttack attack = rider.AddComponent<ACAttack>();
		attack.tricks = new string[] { "wheelie", "drift" };
		attack.rightWeaponAnimations = new Animation[] { Weapon("Right Weapon", rider) };
		attack.rightWeaponRiderAnimations = new string[] { "weapon-right" };
		// Each side has one weapon, and its rider clip name and attack moment 0.3 sit at the same
		// index 0 in the parallel arrays.
		attack.rightWeaponAttackMoments = new float[] { 0.3f };
		attack.leftWeaponAnimations = new Animation[] { Weapon("Left Weapon", rider) };
		attack.leftWeaponRiderAnimations = new string[] { "weapon-left" };
		attack.leftWeaponAttackMoments = new float[] { 0.3f };
		attack.m_AttackPosition = rider.transform;

		RiderBikeSelector looks = bikePrefab.AddComponent<RiderBikeSelector>();
		looks.riderRenderer = rider.AddComponent<SkinnedMeshRenderer>();
		looks.bikeRenderers = new Renderer[] { bikePrefab.AddComponent<MeshRenderer>() };
		// MenuScene.Texture makes a new texture on each call, so these share only names with the
		// menu's textures, not objects.
		looks.riderTextures = new Texture[] { MenuScene.Texture("rider 1"), MenuScene.Texture("rider 2"), MenuScene.Texture("rider 3") };
		looks.bikeTextures = new Texture[] { MenuScene.Texture("bike red"), MenuScene.Texture("bike blue") };
		looks.applicableRiders = new int[] { 1, 2, 3 };
	}

	/// <summary>
	/// Builds the single opponent bike: physics body, four wheels at the player's wheel offsets, a
	/// rider with the shared clips, an ACEnemy with three sound sources and a health slider.
	/// </summary>
	void BuildOpponent() {
		GameObject bike = Make("Opponent", null);
		bike.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		bike.AddComponent<Rigidbody>().drag = 0.1f;
		opponent = bike.AddComponent<ACComputerControl>();
		// The opponent gets the same Waypoints container that the checkpoint triggers hang under.
		opponent.waypointContainer = waypoints;
		opponent.waypointAcceleration = 3;
		opponent.FrontLeftWheel = Wheel("Wheel FL", bike, new Vector3(-0.3f, -0.5f, 0.8f));
		opponent.FrontRightWheel = Wheel("Wheel FR", bike, new Vector3(0.3f, -0.5f, 0.8f));
		opponent.RearLeftWheel = Wheel("Wheel RL", bike, new Vector3(-0.3f, -0.5f, -0.8f));
		opponent.RearRightWheel = Wheel("Wheel RR", bike, new Vector3(0.3f, -0.5f, -0.8f));
		GameObject rider = Make("Opponent Rider", bike.transform);
		rider.AddComponent<BoxCollider>();
		Animation clips = rider.AddComponent<Animation>();
		foreach (string clip in riderClips) {
			// Here only drive-loop loops; idle plays once, unlike on the player's rider.
			Host.AddClip(clips, clip, 1, clip == "drive-loop" ? WrapMode.Loop : WrapMode.Once);
		}
		enemy = rider.AddComponent<ACEnemy>();
		enemy.tricks = new string[] { "wheelie", "drift" };
		enemy.m_PunchSound = rider.AddComponent<AudioSource>();
		enemy.m_KickSound = rider.AddComponent<AudioSource>();
		enemy.m_CrashSound = rider.AddComponent<AudioSource>();
		enemy.m_HealthBar = Make("Opponent Health", bike.transform);
		Make("Opponent Health Slider", enemy.m_HealthBar.transform).AddComponent<UISlider>();
		// Placed after its children exist: 6 to the side and 10 behind the respawn at the origin,
		// at height 0.5 so the 1-high box's bottom meets the ground top at y 0.
		bike.transform.position = new Vector3(6, 0.5f, -10);
	}

	/// <summary>
	/// Every object in this scene is created by the menu scene's Make, so parenting and the active
	/// flag follow one rule.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool active = true) {
		return MenuScene.Make(name, parent, active);
	}

	/// <summary>
	/// Makes a child at the given local offset holding a WheelCollider and a CarWheel, and returns
	/// the collider for the caller's wheel field.
	/// </summary>
	static WheelCollider Wheel(string name, GameObject bike, Vector3 at) {
		GameObject wheel = Make(name, bike.transform);
		wheel.transform.localPosition = at;
		WheelCollider collider = wheel.AddComponent<WheelCollider>();
		collider.isGrounded = true;
		wheel.AddComponent<CarWheel>();
		return collider;
	}

	/// <summary>
	/// A weapon child with a renderer, a sound source and an Animation holding one "swing" clip of
	/// length 1.
	/// </summary>
	static Animation Weapon(string name, GameObject rider) {
		GameObject weapon = Make(name, rider.transform);
		weapon.AddComponent<MeshRenderer>();
		weapon.AddComponent<AudioSource>();
		Animation swing = weapon.AddComponent<Animation>();
		Host.AddClip(swing, "swing", 1);
		return swing;
	}

	/// <summary>
	/// Control buttons get a " Button" suffix, so "Gas" becomes "Gas Button", and carry a UIAnchor
	/// besides the input component.
	/// </summary>
	static ACInputButton InputButton(string name, GameObject controls) {
		GameObject button = Make(name + " Button", controls.transform);
		button.AddComponent<UIAnchor>();
		return button.AddComponent<ACInputButton>();
	}

	/// <summary>
	/// Uses the menu button builder with empty text, so the label child exists but starts empty;
	/// Program later reads that label's text.
	/// </summary>
	static ACInputButton LabelledButton(string name, GameObject panel) {
		GameObject button = MenuScene.Button(name, panel, string.Empty);
		return button.AddComponent<ACInputButton>();
	}

	static UILabel Label(string name, GameObject parent) {
		// Labels get a " Label" suffix, so "Score" becomes "Score Label"; the overlay and the
		// pause panel each get their own.
		return Make(name + " Label", parent.transform).AddComponent<UILabel>();
	}

	/// <summary>
	/// Returns count children numbered from 1; a count of 0 gives an empty array.
	/// </summary>
	static GameObject[] Icons(string name, GameObject parent, int count) {
		GameObject[] icons = new GameObject[count];
		for (int i = 0; i < count; i++) {
			icons[i] = Make(name + " Icon " + (i + 1), parent.transform);
		}
		return icons;
	}
}
