/*
 * Drives the level scene through Host, which loads scenes, steps frames, clicks buttons, feeds
 * collisions and records drawn labels, textures and logged errors, then checks race control,
 * pause, race end, the follow camera and the HUD through the objects Scenes.level exposes. Each
 * test starts from Host's reset state with the scenes registered. Load must run before a test
 * reads level, because Scenes.level points at the scene only after it has been loaded and stepped
 * once. When a button reloads the level, the test swaps level for the new Scenes.level, because
 * the old scene's objects no longer drive the game.
 */
using UnityEngine;
using Xunit;
using static Helpers;

/// <summary>
/// The race control jobs (R4 race control, R5 pause, R6 race end, R13 camera, R14 HUD), played by
/// buttons, frames and the host's physics messages on the "Level 1" scene as the example builds it.
/// </summary>
public class RaceTests {

	/// <summary>
	/// The scene under test; it is replaced after every reload so that assertions read the live
	/// scene's objects.
	/// </summary>
	LevelScene level;

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset and registration run before every
	/// test.
	/// </summary>
	public RaceTests() {
		Host.Reset();
		Scenes.Register();
	}

	/// <summary>
	/// Loads scene index 1 and steps one frame so the scene's start-up code runs before
	/// Scenes.level is read.
	/// </summary>
	void Load() {
		Host.Load(1);
		Host.Step();
		level = Scenes.level;
	}

	/// <summary>
	/// Two laps of four waypoints each, so eight checkpoints finish the race, and a waypoint
	/// reached out of order is ignored.
	/// </summary>
	[Fact]
	public void RaceControlCountsWaypointsInOrderOverTwoLapsWithCheckpointTimeAndRank() {
		Load();
		level.pause.lapCount = 2;
		// 170 frames keep the race inside its countdown, where the timer still shows its full 60.
		Host.Step(170);
		Assert.Equal("60", level.overlay.timerLabel.text);
		// RunUntil steps frames until the condition holds or the given limit runs out, and returns
		// whether it held; here it lets the countdown finish so the gas can drive.
		Host.RunUntil(() => !level.race.IsDoingCountdown(), 1);

		// The third waypoint, reached before the first, does not count.
		MoveBike(150);
		// Two frames let the trigger at z 150 fire, and the count staying at 0 shows that order is
		// enforced.
		Host.Step(2);
		Assert.Equal(0, level.race.GetCheckpoints());
		MoveBike(0);

		level.gasButton.OnPress(true);
		// left keeps the checkpoint time from the last frame before the second checkpoint counted,
		// because reaching it resets the time above 59.
		float left = 0;
		Host.RunUntil(() => {
			if (level.race.GetCheckpoints() == 2) {
				return true;
			}
			left = level.race.m_fCheckpointTime;
			return false;
		}, 30);
		// The score is the floor of the remaining checkpoint time; for example, 41.7 seconds left
		// gives 41.
		int score = Mathf.FloorToInt(left);
		Assert.InRange(score, 1, 58);
		Assert.Equal(score, level.race.GetPlayerScore());
		Assert.True(level.race.m_fCheckpointTime > 59);
		// One more frame lets the overlay labels refresh before they are read.
		Host.Step();
		Assert.Equal("SCORE " + score, level.overlay.scoreLabel.text);
		Assert.Equal("RANK 1/2", level.overlay.positionLabel.text);
		// Host.Labels lists this frame's GUI labels in draw order, and the third reads POSITION
		// where the overlay label reads RANK.
		Assert.Equal(new[] { "SCORE " + score, level.overlay.timerLabel.text, "POSITION 1/2" }, Host.Labels.ToArray());

		// Four checkpoints complete the first lap, so the lap counter reads 2 and the race goes
		// on.
		Host.RunUntil(() => level.race.GetCheckpoints() == 4, 30);
		Assert.Equal(2, level.race.GetLap());
		Assert.False(level.pause.IsGameOver());
		MoveBike(0);
		Assert.True(Host.RunUntil(() => level.pause.IsGameOver(), 30));
		Assert.Equal(8, level.race.GetCheckpoints());
		// Finishing replaces the pause panel's header with the end-of-race title.
		Assert.Equal("RACE COMPLETE", level.pauseButtons.headerLabel.text);
	}

	[Fact]
	public void PauseButtonStopsTimeOnceAndResumeRestartAndMainMenuWork() {
		Load();
		Host.Step(10);
		// The release reaches no button, since pausing hides it.
		Press(level.pauseButton);
		PauseButtonsObject panel = level.pauseButtons;
		// Pausing shows the panel, hides the gas button and drops timeScale to a tiny non-zero
		// value instead of 0.
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal("PAUSE", panel.headerLabel.text);
		Assert.Equal(new[] { "MAIN MENU", "RESTART", "RESUME" }, new[] { Text(panel.leftButton), Text(panel.middleButton), Text(panel.rightButton) });
		Assert.False(level.gasButton.gameObject.activeSelf);
		Assert.Equal(0.000001f, Time.timeScale);
		// The first pause sets the banner flag on MobclixAndroid and records a How To Play alert
		// on EtceteraAndroid.
		Assert.True(MobclixAndroid.bannerShown);
		Assert.Equal("How To Play", EtceteraAndroid.lastAlertTitle);

		// A second press while paused changes nothing.
		Press(level.pauseButton);
		Assert.True(level.pause.IsActive());

		// The right button resumes, and two frames let that finish before timeScale is checked to
		// be 1 again with the banner hidden.
		Host.Click(panel.rightButton.gameObject);
		Host.Step(2);
		Assert.False(level.pause.IsActive());
		Assert.False(panel.gameObject.activeSelf);
		Assert.True(level.gasButton.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MobclixAndroid.bannerShown);
		// One tap pauses again.
		Press(level.pauseButton);
		Assert.True(level.pause.IsActive());
		Host.Click(panel.rightButton.gameObject);
		Host.Step(2);

		// The key pauses too: the banner shows again, the alert does not.
		Input.Hold("Pause", true);
		Host.Step();
		Input.Hold("Pause", false);
		Host.Step();
		Assert.True(level.pause.IsActive());
		Assert.True(MobclixAndroid.bannerShown);
		// alertCount stays at 1, so only the first pause showed the alert.
		Assert.Equal(1, EtceteraAndroid.alertCount);

		// The middle button restarts; the new scene is detected by Scenes.level changing, and the
		// level name stays Level 1.
		LevelScene first = level;
		Host.Click(panel.middleButton.gameObject);
		Assert.True(Host.RunUntil(() => Scenes.level != first, 1));
		Assert.Equal("Level 1", Application.loadedLevelName);
		level = Scenes.level;
		Host.Step();
		// On the restarted scene, the left button, MAIN MENU, loads scene 0.
		Press(level.pauseButton);
		Host.Click(level.pauseButtons.leftButton.gameObject);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == 0, 1));
	}

	/// <summary>
	/// A first-place finish adds a 2000 bonus, beats the stored high score of 100 and unlocks the
	/// next level.
	/// </summary>
	[Fact]
	public void FirstPlaceWinsWithBonusSavesTheBeatenHighScoreAndUnlocksTheNextLevel() {
		// Level 1's high score is seeded before loading so that the end panel shows it as the
		// score that was beaten.
		ACPrefsManager.SetScore(1, 100);
		Load();
		level.gasButton.OnPress(true);
		Assert.True(Host.RunUntil(() => level.pause.IsGameOver(), 30));
		// A race score of 45, for example, shows as SCORE: 2045.
		int score = level.race.GetPlayerScore() + 2000;
		PauseButtonsObject panel = level.pauseButtons;
		Assert.Equal("RACE COMPLETE", panel.headerLabel.text);
		Assert.Equal("SCORE: " + score, panel.scoreLabel.text);
		Assert.Equal("HIGH SCORE: 100", panel.highScoreLabel.text);
		Assert.Equal("CAREER SCORE: " + score, panel.careerScoreLabel.text);
		Assert.Equal("You got a new high score!\nYou unlocked a new level!", panel.notificationLabel.text);
		Assert.Equal(score, ACPrefsManager.GetScore(1));
		// GetScore() with no level is the career score, which here holds only this race's score.
		Assert.Equal(score, ACPrefsManager.GetScore());
		// Bonus bucks use integer division by 1000, so 2045 gives 2.
		Assert.Equal(score / 1000, ACPrefsManager.GetBonusBucks());
		// Item l2 marked purchased is what the notification calls the unlocked level.
		Assert.True(ACPrefsManager.GetItemPurchased("l2"));
		Assert.Same(level.finishClip, level.race.globalSFXSource.clip);
		Assert.True(level.race.globalSFXSource.isPlaying);

		// The button comes back a quarter of a second of slowed time after the ad.
		Assert.False(panel.middleButton.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => panel.middleButton.gameObject.activeSelf, 10));
		Assert.Equal("MAIN MENU", Text(panel.middleButton));
		Host.Click(panel.middleButton.gameObject);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == 0, 1));
	}

	/// <summary>
	/// Second place adds a 1000 bonus, leaves the stored 5000 as level 1's high score and unlocks
	/// nothing.
	/// </summary>
	[Fact]
	public void SecondPlaceGetsTheSmallerBonusUnlocksNothingAndKeepsTheHigherScore() {
		ACPrefsManager.SetScore(1, 5000);
		Load();
		// The player waits until the opponent has stopped at the last waypoint.
		Host.RunUntil(() => false, 22);
		Assert.Equal("RANK 2/2", level.overlay.positionLabel.text);
		level.gasButton.OnPress(true);
		// A GameObject converts to bool, so the condition turns true once an object named Position
		// Banner exists.
		Assert.True(Host.RunUntil(() => GameObject.Find("Position Banner"), 5));
		Assert.Equal("Second Position", GameObject.Find("Position Banner").guiText.text);
		Assert.True(Host.RunUntil(() => level.pause.IsGameOver(), 30));
		int score = level.race.GetPlayerScore() + 1000;
		Assert.Equal("SCORE: " + score, level.pauseButtons.scoreLabel.text);
		Assert.Equal("HIGH SCORE: 5000", level.pauseButtons.highScoreLabel.text);
		// The notification is empty because neither a new high score nor an unlock happened.
		Assert.Equal("", level.pauseButtons.notificationLabel.text);
		Assert.Equal(5000, ACPrefsManager.GetScore(1));
		// The career score still gains the race score plus the bonus.
		Assert.Equal(score, ACPrefsManager.GetScore());
		Assert.False(ACPrefsManager.GetItemPurchased("l2"));
	}

	[Fact]
	public void TimerOutBoundsAndTheLastLifeEndInGameOverWithRestartAndMainMenu() {
		// The level high score of 300 and the career score of 700 are seeded so that the game-over
		// panel shows them unchanged.
		ACPrefsManager.SetScore(1, 300);
		ACPrefsManager.IncrementScore(700);
		Load();
		// With no gas the 60-second timer runs out, and the limit of 64 covers the countdown as
		// well.
		Assert.True(Host.RunUntil(() => level.pause.IsGameOver(), 64));
		Assert.Equal("0", level.overlay.timerLabel.text);
		PauseButtonsObject panel = level.pauseButtons;
		Assert.Equal("GAME OVER", panel.headerLabel.text);
		Assert.Equal(new[] { "SCORE: 0", "HIGH SCORE: 300", "CAREER SCORE: 700" }, new[] { panel.scoreLabel.text, panel.highScoreLabel.text, panel.careerScoreLabel.text });
		// Game over shows one full-screen ad, and the panel's buttons appear only after a delay.
		Assert.Equal(1, MobclixAndroid.fullScreenShown);
		Assert.False(panel.rightButton.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => panel.rightButton.gameObject.activeSelf && panel.leftButton.gameObject.activeSelf, 10));
		Assert.Equal(new[] { "MAIN MENU", "RESTART" }, new[] { Text(panel.leftButton), Text(panel.rightButton) });
		// On this panel RESTART is the right button, not the middle one it is on the pause panel.
		Restart(panel.rightButton);

		// A trigger box named bounds ahead of the start ends the race as game over once the bike
		// drives into it.
		Box("bounds", new Vector3(0, 1, 20));
		level.gasButton.OnPress(true);
		Assert.True(Host.RunUntil(() => level.pause.IsGameOver(), 10));
		Assert.Equal("GAME OVER", level.pauseButtons.headerLabel.text);
		// The result is ignored here because Restart asserts the reload itself.
		Host.RunUntil(() => level.pauseButtons.rightButton.gameObject.activeSelf, 10);
		Restart(level.pauseButtons.rightButton);

		// Each crash into a wall costs a life; the third ends the game and no bike comes back.
		GameObject wall = Box("Wall", new Vector3(0, 1, 5), trigger: false);
		// With IsTrigger false, the ragdoll trigger reacts to a collision instead of a trigger
		// entry.
		wall.AddComponent<ACRagdollTrigger>().IsTrigger = false;
		for (int lives = 2; lives >= 0; lives--) {
			// Each pass waits for the bike that comes back after a crash before hitting the wall
			// again.
			Assert.True(Host.RunUntil(() => GameObject.FindWithTag("player"), 5));
			Host.Step(2);
			Assert.False(level.pause.IsGameOver());
			Host.Collide(GameObject.FindWithTag("player"), wall, new Vector3(0, 0, 20));
			Host.Step();
			// Lives count down 2, 1, 0 across the three crashes.
			Assert.Equal(lives, level.race.GetCurrentLives());
		}
		Assert.True(level.pause.IsGameOver());
		Assert.Equal("GAME OVER", level.pauseButtons.headerLabel.text);
		// RunUntil returning false shows that no new bike spawned within the limit.
		Assert.False(Host.RunUntil(() => GameObject.FindWithTag("player"), 5));
		Assert.True(Host.RunUntil(() => level.pauseButtons.leftButton.gameObject.activeSelf, 5));
		Host.Click(level.pauseButtons.leftButton.gameObject);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == 0, 1));
		// Host.Errors collects logged errors, and none may appear across all the restarts and
		// crashes.
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CameraSpawnsTheSavedRidersBikeFollowsItCyclesSlotsAndWatchesTheRagdoll() {
		// Rider 2 and bike 2 are saved in prefs, and the assertions expect the spawned bike to
		// carry the rider 2 and bike blue textures.
		PlayerPrefs.SetInt("selectedRider", 2);
		PlayerPrefs.SetInt("selectedBike2", 2);
		Load();
		GameObject bike = GameObject.FindWithTag("player");
		// The bike spawns at the scene's Respawn object.
		Assert.Equal(level.respawn.transform.position, bike.transform.position);
		RiderBikeSelector looks = bike.GetComponent<RiderBikeSelector>();
		Assert.Equal("rider 2", looks.riderRenderer.material.mainTexture.name);
		Assert.Equal("bike blue", looks.bikeRenderers[0].material.mainTexture.name);
		ACPlayer player = bike.GetComponent<ACPlayer>();
		Transform camera = level.cameraObject.transform;
		// Camera slot 0 is the default follow target, and the camera starts on it.
		Assert.Same(player.cameraPos[0], level.follow.target);
		Near(player.cameraPos[0].position, camera.position, 0.01f);

		// The countdown drifts the camera forward of its slot, and it comes back once driving.
		Host.RunUntil(() => !level.race.IsDoingCountdown(), 4);
		Assert.InRange(camera.position.z - player.cameraPos[0].position.z, 0.8f, 1.3f);
		level.gasButton.OnPress(true);
		// 240 frames of gas let the camera settle back onto its slot to within 0.001.
		Host.Step(240);
		Near(player.cameraPos[0].position, camera.position, 0.001f);
		Assert.True(bike.transform.position.z > 20);

		// The camera button cycles between slots 0 and 1 and saves the choice as CameraPosition.
		Press(level.cameraButton);
		Assert.Same(player.cameraPos[1], level.follow.target);
		Assert.Equal(1, PlayerPrefs.GetInt("CameraPosition"));
		Press(level.cameraButton);
		Assert.Same(player.cameraPos[0], level.follow.target);
		Assert.Equal(0, PlayerPrefs.GetInt("CameraPosition"));
		// While held, reverse camera targets slot 2; released, it goes back to the saved slot 0.
		level.reverseCameraButton.OnPress(true);
		Host.Step(2);
		Assert.Same(player.cameraPos[2], level.follow.target);
		level.reverseCameraButton.OnPress(false);
		Host.Step();
		Assert.Same(player.cameraPos[0], level.follow.target);

		GameObject wall = Box("Wall", new Vector3(0, 1, 0), trigger: false);
		wall.AddComponent<ACRagdollTrigger>().IsTrigger = false;
		// The crash turns the rider into a ragdoll, and the camera follows it from more than 2
		// units above.
		Host.Collide(bike, wall, new Vector3(0, 0, 20));
		Host.Step();
		Assert.True(level.follow.isTargetRagdolling);
		Assert.Equal("Rider Ragdoll", level.follow.target.name);
		Assert.True(camera.position.y > level.follow.target.position.y + 2);
		// After the respawn the follow target goes back to slot 0 of the new bike.
		Assert.True(Host.RunUntil(() => GameObject.FindWithTag("player"), 5));
		Host.Step();
		Assert.False(level.follow.isTargetRagdolling);
		Assert.Same(GameObject.FindWithTag("player").GetComponent<ACPlayer>().cameraPos[0], level.follow.target);

		// A Respawn that appears only after the start gets the saved rider's bike then; until
		// then the speed meter waits for a bike.
		Host.Load(1);
		level = Scenes.level;
		// Deactivating Respawn before the first frame leaves no bike and must log no error.
		level.respawn.SetActive(false);
		Host.Step();
		Assert.Null(GameObject.FindWithTag("player"));
		Assert.Empty(Host.Errors);
		// Once Respawn is active, the next frame spawns the saved rider.
		level.respawn.SetActive(true);
		Host.Step();
		looks = GameObject.FindWithTag("player").GetComponent<RiderBikeSelector>();
		Assert.Equal("rider 2", looks.riderRenderer.material.mainTexture.name);
	}

	[Fact]
	public void HudShowsSpeedHealthBonusNitroAndLives() {
		Load();
		// Nine laps keep the race running through the whole test.
		level.pause.lapCount = 9;
		Box("Nitro", new Vector3(0, 1, 30)).AddComponent<ACItemNitroTrigger>();
		UISlider health = level.healthBar.GetComponent<UISlider>();
		UISlider bonus = level.bonusBar.GetComponent<UISlider>();
		// The HUD starts with three extra-life icons, no nitro icons, full health and an empty
		// bonus bar.
		Assert.Equal(3, Shown(level.lives.extraLives));
		Assert.Equal(0, Shown(level.nitros.nitros));
		Assert.Equal(1f, health.sliderValue);
		Assert.Equal(0f, bonus.sliderValue);

		level.gasButton.OnPress(true);
		Host.RunUntil(() => level.race.GetCheckpoints() == 1, 10);
		Assert.Equal(1, Shown(level.nitros.nitros));
		Assert.True(level.nitroButton.gameObject.activeSelf);
		Assert.True(speedMeter.speed > 50);
		// The speed text is the meter's speed rounded down, so 63.8 shows as 63.
		Assert.Equal(Mathf.Floor(speedMeter.speed).ToString(), GameObject.Find("speedText").guiText.text);
		// Host.Textures lists the textures drawn, the dial and then the needle.
		Assert.Equal(new Texture[] { level.speedMeter.dialTex, level.speedMeter.needleTex }, Host.Textures.ToArray());

		// The opponent catches up and hits; tricks (pressed anew after a hit) fill the bonus bar.
		bool hit = false;
		// Up to 20 trick presses, each released with a frame in between, until the bonus bar is
		// full; hit records whether health ever dropped below full.
		for (int i = 0; i < 20 && bonus.sliderValue < 1f; i++) {
			level.trickButton.OnPress(true);
			Host.RunUntil(() => {
				hit |= health.sliderValue < 1f;
				return bonus.sliderValue == 1f;
			}, 3);
			level.trickButton.OnPress(false);
			Host.Step();
		}
		Assert.True(hit);
		Assert.Equal(1f, bonus.sliderValue);
		UISlicedSprite bar = bonus.foreground.GetComponent<UISlicedSprite>();
		// A full bonus bar animates its blue channel, which stays between 0.5 and 1.
		float blue = bar.color.b;
		Host.Step(30);
		Assert.NotEqual(blue, bar.color.b);
		Assert.InRange(bar.color.b, 0.5f, 1f);

		// The life count is read after the earlier hits, so the crash is checked as a drop of one
		// icon.
		int lives = Shown(level.lives.extraLives);
		Assert.True(Host.RunUntil(() => GameObject.FindWithTag("player"), 5));
		GameObject wall = Box("Wall", new Vector3(0, 1, 0), trigger: false);
		wall.AddComponent<ACRagdollTrigger>().IsTrigger = false;
		Host.Collide(GameObject.FindWithTag("player"), wall, new Vector3(0, 0, 20));
		Host.Step();
		Assert.Equal(lives - 1, Shown(level.lives.extraLives));
	}

	/// <summary>
	/// Teleports the player's bike to z on the track's centre line at height 1.
	/// </summary>
	void MoveBike(float z) {
		GameObject.FindWithTag("player").transform.position = new Vector3(0, 1, z);
	}

	/// <summary>
	/// Clicks a restart button, waits for the new scene, then steps once so its start-up code runs,
	/// as Load does.
	/// </summary>
	void Restart(ACInputButton button) {
		LevelScene old = level;
		Host.Click(button.gameObject);
		Assert.True(Host.RunUntil(() => Scenes.level != old, 1));
		level = Scenes.level;
		Host.Step();
	}

	/// <summary>
	/// A button's caption is the text of the first UILabel among its children.
	/// </summary>
	static string Text(ACInputButton button) {
		return button.GetComponentInChildren<UILabel>().text;
	}

	/// <summary>
	/// Counts the icons whose own active flag is set, since activeSelf ignores parents.
	/// </summary>
	static int Shown(GameObject[] icons) {
		return System.Array.FindAll(icons, icon => icon.activeSelf).Length;
	}
}
