using UnityEngine;
using Xunit;
using static Helpers;

/// <summary>
/// The riding jobs, played on the "Level 1" scene as the example builds it: the player's bike
/// driven by the scene's buttons, axes and tilt through pickups, sounds and a tunnel built on the
/// track, and small vehicles of the tests' own beside it.
/// </summary>
public class RidingTests {

	LevelScene level;

	public RidingTests() {
		Host.Reset();
		Scenes.Register();
		Host.Load(1);
		level = Scenes.level;
	}

	[Fact]
	public void DrivingStartsAfterTheCountdownSteersOnTheGroundAndIsCappedInReverse() {
		level.bikePrefab.GetComponent<Car>().topSpeed = 20;
		Host.Step();
		Car car = PlayerCar();
		Transform bike = car.transform;
		level.gasButton.OnPress(true);
		Input.SetAxis("Horizontal", 1);
		// The gas button's input comes in smoothly over smoothTime (0.2 s).
		Host.Step(6);
		Assert.InRange(level.input.GetVertical(), 0.1f, 0.9f);
		Host.Step(164);
		Assert.InRange(car.GetSpeed(), -1, 1);
		Assert.Equal(0, bike.eulerAngles.y);

		Host.Step(40);
		Assert.InRange(car.GetSpeed(), 10, 30);
		float yaw = bike.eulerAngles.y;
		Assert.InRange(yaw, 10, 30);

		// In the air the bike neither speeds up nor turns.
		WheelCollider[] wheels = bike.GetComponentsInChildren<WheelCollider>();
		foreach (WheelCollider wheel in wheels) {
			wheel.isGrounded = false;
		}
		float speed = car.GetSpeed();
		Host.Step(30);
		Assert.InRange(car.GetSpeed(), speed * 0.9f, speed);
		Assert.Equal(yaw, bike.eulerAngles.y, 3);

		// Back on the ground, the Vertical axis pulled back goes into reverse, capped at 10
		// (36 km/h); on a phone the tilt steers, the other way round in reverse.
		foreach (WheelCollider wheel in wheels) {
			wheel.isGrounded = true;
		}
		level.gasButton.OnPress(false);
		Input.SetAxis("Vertical", -1);
		Input.SetAxis("Horizontal", 0);
		Host.Step(180);
		Assert.InRange(car.GetSpeed(), -37, -35);
		Application.platform = RuntimePlatform.Android;
		Input.acceleration = new Vector3(1, 0, 0);
		Host.Step(30);
		Assert.InRange(Mathf.DeltaAngle(yaw, bike.eulerAngles.y), -30, -10);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EachRaceScalesTheBikeBySavedUpgrades() {
		Car car = RaceWithGasFor(0.5f);
		Assert.InRange(car.GetSpeed(), 17, 19);
		Host.Step(60);
		Assert.InRange(car.GetSpeed(), 35, 37);
		// At its cap the bike coasts down without the gas, and slows faster on the brake.
		level.gasButton.OnPress(false);
		Host.Step(30);
		Assert.InRange(car.GetSpeed(), 24, 31);
		float coasting = car.GetSpeed();
		level.brakeButton.OnPress(true);
		Host.Step(30);
		Assert.InRange(car.GetSpeed(), 0, coasting - 15);
		level.brakeButton.OnPress(false);

		// Upgraded in the menu between races, as BikeStatsManager saves them.
		PlayerPrefs.SetInt("b_eng", 5);
		PlayerPrefs.SetInt("b_nit", 5);
		PlayerPrefs.SetInt("b_han", 5);
		PlayerPrefs.SetInt("b_tir", 5);
		Host.Load(1);
		level = Scenes.level;
		car = RaceWithGasFor(0.5f);
		Assert.InRange(car.GetSpeed(), 22, 24);
		Host.Step(60);
		Assert.InRange(car.GetSpeed(), 41, 43);
		Assert.Equal(4.5f, car.nitroTime, 3);
		Assert.Equal(9, car.minimumTurn);
		Assert.Equal(16, car.maximumTurn);
		Assert.Equal(7.5f, car.deceleration, 3);
	}

	[Fact]
	public void NitroPickupsAddChargesThatBoostOneAtATime() {
		level.bikePrefab.GetComponent<Car>().topSpeed = 10;
		Host.Build(() => {
			Pickup<ACItemNitroTrigger>(10);
			Pickup<ACItemNitroTrigger>(14);
		});
		Host.Step();
		Car car = PlayerCar();
		level.gasButton.OnPress(true);
		Host.RunUntil(() => car.transform.position.z > 16, 10);
		Assert.True(level.nitroButton.gameObject.activeSelf);
		Assert.Equal(2, ShownNitros());
		Assert.InRange(car.GetSpeed(), 35, 37);

		Press(level.nitroButton);
		float boosted = Time.time;
		Assert.True(car.IsInNitro());
		Assert.Equal(1, ShownNitros());
		Host.Step(30);
		Assert.InRange(car.GetSpeed(), 45, 55);

		// A second press while boosting waits until the boost has drained over nitroTime.
		Press(level.nitroButton);
		Assert.Equal(1, ShownNitros());
		Host.RunUntil(() => !car.IsInNitro(), 4);
		Assert.InRange(Time.time - boosted, 2.9f, 3.1f);
		Press(level.nitroButton);
		Assert.True(car.IsInNitro());
		Assert.Equal(0, ShownNitros());
		Assert.False(level.nitroButton.gameObject.activeSelf);

		// With no charge left the nitro key does nothing.
		Host.RunUntil(() => !car.IsInNitro(), 4);
		PressNitroKey();
		Assert.False(car.IsInNitro());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PickupsHealShieldAndAddLivesAndComeBackWhileUsesRemain() {
		ACItemInvincibleTrigger shield = null;
		ACItemHeartTrigger heart = null;
		ACItemLifeTrigger life = null;
		Host.Build(() => {
			shield = Pickup<ACItemInvincibleTrigger>(6);
			shield.invincibleTimer = 1;
			heart = Pickup<ACItemHeartTrigger>(14);
			life = Pickup<ACItemLifeTrigger>(22);
			life.maxTimesObtainable = 2;
			life.respawnTime = 0.5f;
		});
		Host.Step();
		Car car = PlayerCar();
		ACAttack rider = car.GetComponentInChildren<ACAttack>();
		UISlider health = level.healthBar.GetComponent<UISlider>();
		level.gasButton.OnPress(true);
		Host.RunUntil(() => car.GetSpeed() > 5, 4);
		rider.OnHit();
		Assert.Equal(2 / 3f, health.sliderValue, 3);

		// An enemy's hit while shielded does nothing; the heart heals fully.
		Host.RunUntil(() => !shield.collider.enabled, 3);
		rider.OnHit();
		Assert.Equal(2 / 3f, health.sliderValue, 3);
		Host.RunUntil(() => !heart.collider.enabled, 3);
		Assert.Equal(1, health.sliderValue, 3);

		Host.RunUntil(() => !life.collider.enabled, 3);
		Assert.Equal(4, ShownLives());
		Assert.False(life.renderer.enabled);
		rider.OnHit();
		Assert.Equal(2 / 3f, health.sliderValue, 3);
		Host.Step(31);
		Assert.True(life.collider.enabled && life.renderer.enabled);

		// Back through it in reverse: the second and last use; it stays hidden, like the heart.
		level.gasButton.OnPress(false);
		level.brakeButton.OnPress(true);
		Host.RunUntil(() => !life.collider.enabled, 10);
		Assert.Equal(5, ShownLives());
		Host.RunUntil(() => car.transform.position.z < 10, 5);
		Assert.False(life.collider.enabled || life.renderer.enabled);
		Assert.False(heart.collider.enabled || heart.renderer.enabled);
		Assert.Equal(5, level.race.GetCurrentLives());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SoundsPlayAsTheBikePassesAndTheTunnelSoundRunsWhileInside() {
		ACAudioTrigger horn = null, crowd = null, fence = null;
		Host.Build(() => {
			horn = Sound(Box("Horn", new Vector3(0, 1, 8), 4, 1), false);
			crowd = Sound(Box("Crowd", new Vector3(0, 1, 14), 4, 1), true);
			Box("Tunnel", new Vector3(0, 1, 30), 4, 10).AddComponent<ACTunnelAudioTrigger>();
			fence = Sound(Box("Fence", new Vector3(2, 1, 0), 4, 1, false), true);
			fence.IsTrigger = false;
		});
		Host.Step();
		Car car = PlayerCar();
		AudioSource tunnel = car.GetComponent<SoundController>().tunnelAudio;
		level.gasButton.OnPress(true);
		Host.RunUntil(() => crowd.audio.isPlaying, 6);
		Assert.True(horn.audio.isPlaying);
		Host.RunUntil(() => !crowd.audio.isPlaying, 2);
		Assert.InRange(car.transform.position.z, 14.5f, 16);
		Assert.True(horn.audio.isPlaying);

		Host.RunUntil(() => tunnel.isPlaying, 2);
		Assert.True(tunnel.loop);
		Assert.InRange(car.transform.position.z, 23, 26);
		Host.RunUntil(() => !tunnel.isPlaying, 2);
		Assert.InRange(car.transform.position.z, 35, 37);

		// Sounds for collisions play on contact and stop when it ends; a trigger's sound ignores
		// a bump.
		Host.Collide(car.gameObject, fence.gameObject, Vector3.forward);
		Assert.True(fence.audio.isPlaying);
		Host.Separate(car.gameObject, fence.gameObject);
		Assert.False(fence.audio.isPlaying);
		Host.Collide(car.gameObject, crowd.gameObject, Vector3.forward);
		Assert.False(crowd.audio.isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BikeControlTakesInputOnlyAfterTheCountdownAndWhileUprightOnTheGround() {
		BikeControl bike = null;
		Host.Build(() => bike = Bike(50));
		Host.Step();
		CarControl control = bike.GetComponent<CarControl>();
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", 0.5f);
		Host.Step(170);
		Assert.Equal(0, control.motorInput);
		Host.Step(20);
		Assert.Equal(1, control.motorInput);
		Assert.Equal(0.5f, control.steerInput);

		bike.transform.Rotate(0, 0, 90);
		AssertNoInputFor(control);
		bike.transform.Rotate(0, 0, -90);
		Host.Step(2);
		Assert.Equal(1, control.motorInput);
		WheelCollider[] wheels = bike.GetComponentsInChildren<WheelCollider>();
		foreach (WheelCollider wheel in wheels) {
			wheel.isGrounded = false;
		}
		AssertNoInputFor(control);
		foreach (WheelCollider wheel in wheels) {
			wheel.isGrounded = true;
		}
		// A crash lasts while the rider's crash clip and then its stand-up clip play.
		ACAttack rider = bike.GetComponentInChildren<ACAttack>();
		rider.Crash();
		AssertNoInputFor(control);
		Host.Step(100);
		AssertNoInputFor(control);
		Host.Step(30);
		Assert.Equal(1, control.motorInput);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BikeControlAndTempCarTakeNitroChargesFromNitroPickups() {
		BikeControl bike = null;
		TempCar car = null;
		Host.Build(() => {
			bike = Bike(50);
			car = Vehicle("Temp Car", 70).AddComponent<TempCar>();
			foreach (float x in new float[] { 50, 70 }) {
				Box("Nitro", new Vector3(x, 1, 5), 4, 1);
				Box("Nitro", new Vector3(x, 1, 8), 4, 1);
			}
		});
		Host.Step();
		bike.rigidbody.velocity = car.rigidbody.velocity = new Vector3(0, 0, 10);
		Host.Step(60);
		Assert.True(level.nitroButton.gameObject.activeSelf);
		Host.Step(130);

		PressNitroKey();
		Assert.True(bike.IsInNitro() && car.IsInNitro());
		// Pressed again while boosting: TempCar refills with its last charge and hides the
		// button; BikeControl keeps its charge until its boost has drained.
		Host.Step(60);
		PressNitroKey();
		Assert.False(level.nitroButton.gameObject.activeSelf);
		Host.Step(126);
		Assert.False(bike.IsInNitro());
		Assert.True(car.IsInNitro());
		PressNitroKey();
		Assert.True(bike.IsInNitro());
		Host.Step(60);
		Assert.False(car.IsInNitro());

		// Neither has a charge left now.
		Host.Step(180);
		PressNitroKey();
		Assert.False(bike.IsInNitro() || car.IsInNitro());
		Assert.Empty(Host.Errors);
	}

	Car PlayerCar() {
		return GameObject.FindWithTag("player").GetComponent<Car>();
	}

	Car RaceWithGasFor(float seconds) {
		level.bikePrefab.GetComponent<Car>().topSpeed = 10;
		Host.Step();
		level.gasButton.OnPress(true);
		Host.Step(Mathf.RoundToInt((3 + seconds) * 60));
		return PlayerCar();
	}

	int ShownNitros() {
		return System.Array.FindAll(level.nitros.nitros, icon => icon.activeSelf).Length;
	}

	int ShownLives() {
		return System.Array.FindAll(level.lives.extraLives, icon => icon.activeSelf).Length;
	}

	static void PressNitroKey() {
		Input.Hold("Nitro", true);
		Host.Step();
		Input.Hold("Nitro", false);
	}

	static void AssertNoInputFor(CarControl control) {
		Host.Step(2);
		Assert.False(control.readUserInput);
		Assert.Equal(0, control.motorInput);
		Assert.Equal(0, control.steerInput);
		Assert.Equal(1, control.brakeInput);
	}

	/// <summary>
	/// A vehicle of the test's own beside the track at x: a body with a rider that can attack.
	/// </summary>
	static GameObject Vehicle(string name, float x) {
		GameObject body = new GameObject(name);
		body.transform.position = new Vector3(x, 1, 0);
		body.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		body.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		GameObject rider = new GameObject("Rider");
		rider.transform.parent = body.transform;
		Animation clips = rider.AddComponent<Animation>();
		foreach (string clip in LevelScene.riderClips) {
			Host.AddClip(clips, clip, 1);
		}
		rider.AddComponent<ACAttack>();
		return body;
	}

	static BikeControl Bike(float x) {
		GameObject bike = Vehicle("Test Bike", x);
		CarControl control = bike.AddComponent<CarControl>();
		CarWheel[] wheels = new CarWheel[4];
		for (int i = 0; i < wheels.Length; i++) {
			GameObject wheel = new GameObject("Wheel " + i);
			wheel.transform.parent = bike.transform;
			wheel.AddComponent<WheelCollider>().isGrounded = true;
			wheels[i] = wheel.AddComponent<CarWheel>();
		}
		control.WheelFL = wheels[0];
		control.WheelFR = wheels[1];
		control.WheelRL = wheels[2];
		control.WheelRR = wheels[3];
		return bike.AddComponent<BikeControl>();
	}

	static ACAudioTrigger Sound(GameObject box, bool loop) {
		ACAudioTrigger sound = box.AddComponent<ACAudioTrigger>();
		sound.soundEffect = new AudioClip(box.name);
		sound.LoopUntilExit = loop;
		return sound;
	}

	/// <summary>
	/// A pickup on the track at z: a trigger box with a renderer, obtainable once.
	/// </summary>
	static T Pickup<T>(float z) where T : ACItemTrigger {
		T item = Box(typeof(T).Name, new Vector3(0, 1, z), 4, 1).AddComponent<T>();
		item.gameObject.AddComponent<MeshRenderer>();
		item.maxTimesObtainable = 1;
		return item;
	}
}
