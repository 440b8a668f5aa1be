using System;
using UnityEngine;
using Xunit;
using static Helpers;
using Object = UnityEngine.Object;

/// <summary>
/// The combat jobs (R7 to R12), played on the "Level 1" scene as the example builds it: the
/// controls' buttons, frames, and the trigger and collision messages the host delivers. Races run
/// two laps, so that the straight track's last waypoint does not end a fight.
/// </summary>
public class CombatTests {

	LevelScene level;

	public CombatTests() {
		Host.Reset();
		Scenes.Register();
	}

	static GameObject Player { get { return GameObject.FindWithTag("player"); } }
	static ACPlayer Bike { get { return Player.GetComponent<ACPlayer>(); } }
	static ACAttack Rider { get { return Player.GetComponentInChildren<ACAttack>(); } }
	static float Speed { get { return Player.GetComponent<Car>().GetSpeed(); } }
	static GameObject Side { get { return Bike.rightEnemy ? Bike.rightEnemy : Bike.leftEnemy; } }
	float Health { get { return level.healthBar.GetComponent<UISlider>().sliderValue; } }
	int Score { get { return level.race.playerScore; } }
	int Lives { get { return level.race.GetCurrentLives(); } }

	void Race() {
		Host.Load(1);
		Host.Step();
		level = Scenes.level;
		level.pause.lapCount = 2;
	}

	/// <summary>
	/// Plays frames with the gas held while below kmh until the condition holds; false if it has
	/// not within the seconds.
	/// </summary>
	bool Drive(float kmh, Func<bool> until, float seconds) {
		return Host.RunUntil(() => {
			level.gasButton.OnPress(Player && Speed < kmh);
			return until();
		}, seconds);
	}

	static bool InReach(GameObject enemy) {
		return enemy && (enemy.transform.position - Player.transform.position).magnitude < 2.5f;
	}

	static UISlider HealthOf(ACComputerControl opponent) {
		return opponent.GetComponentInChildren<ACEnemy>().m_HealthBar.GetComponentInChildren<UISlider>();
	}

	/// <summary>Another opponent, a copy of the scene's placed elsewhere.</summary>
	ACComputerControl Opponent(Vector3 at) {
		ACComputerControl copy = null;
		Host.Build(() => copy = (ACComputerControl)Object.Instantiate(level.opponent, at, Quaternion.identity));
		return copy;
	}

	/// <summary>
	/// Tricks at a slow pace, that draws no opponent, until the bonus bar is full; the button is
	/// pressed again every 5 s, since a trick lasts 10 s. Both buttons are let go at the end.
	/// </summary>
	void TrickUntilTheBarIsFull() {
		UISlider bar = level.bonusBar.GetComponent<UISlider>();
		int frame = 0;
		Assert.True(Drive(25, () => {
			level.trickButton.OnPress(++frame % 300 != 0);
			return bar.sliderValue == 1;
		}, 30));
		level.trickButton.OnPress(false);
		level.gasButton.OnPress(false);
	}

	[Fact]
	public void AnAttackHitsTheEnemyInReachAndTheWeaponChosenForTheNextRaceKillsInTheBonusWindow() {
		Race();
		UISlider enemyHealth = HealthOf(level.opponent);
		Assert.True(Drive(60, () => Speed > 30, 6));
		Press(level.attackButton);
		// No enemy in reach: the kick plays and hits nobody.
		Assert.True(Rider.animation.IsPlaying("kick-right"));
		Assert.Equal(0, Score);
		Assert.Equal(1, enemyHealth.sliderValue);
		Assert.True(Drive(160, () => InReach(Bike.rightEnemy), 10));
		int score = Score;
		Press(level.attackButton);
		Assert.Equal(score + 10, Score);
		Assert.Equal(2 / 3f, enemyHealth.sliderValue, 3);

		// A weapon chosen before the next race: in the bonus window it lands at its attack moment
		// (0.3 s) and kills outright.
		PlayerPrefs.SetInt("selectedWeapon", 1);
		Race();
		TrickUntilTheBarIsFull();
		Host.Step();
		Assert.Equal("9", level.overlay.bonusLabel.text);
		// Swung while the enemy is still out of reach, the weapon misses at its attack moment, and
		// the enemy that comes into reach later in the swing is not hit.
		Assert.True(Drive(200, () => Side && Vector3.Distance(Side.transform.position, Player.transform.position) < 5, 8));
		score = Score;
		Press(level.attackButton);
		string swing = Bike.leftEnemy ? "weapon-left" : "weapon-right";
		Assert.True(Rider.animation.IsPlaying(swing));
		Assert.True(Drive(200, () => !Rider.animation.IsPlaying(swing), 2));
		Assert.True(InReach(Side));
		Assert.False(level.enemy.HasCrashed());
		Assert.Equal(score, Score);
		Press(level.attackButton);
		Assert.True(Rider.animation.IsPlaying(swing));
		Host.Step(12);
		Assert.False(level.enemy.HasCrashed());
		Host.Step(8);
		Assert.True(level.enemy.HasCrashed());
		Assert.Equal(score + 50, Score);
	}

	[Fact]
	public void AnAttackHitsTheNearerOfTwoEnemies() {
		// A rider with full stamina, who takes the hits of two enemies.
		PlayerPrefs.SetInt("r_sta", 10);
		Race();
		// A second opponent starts beside the player and rides closer on its left.
		ACComputerControl second = Opponent(new Vector3(-6, 0.5f, 10));
		second.attackOffset = 1;
		Assert.True(Drive(160, () => InReach(Bike.leftEnemy) && InReach(Bike.rightEnemy), 10));
		Press(level.attackButton);
		Assert.True(Rider.animation.IsPlaying("punch-left"));
		Assert.Equal(2 / 3f, HealthOf(second).sliderValue, 3);
		Assert.Equal(1, HealthOf(level.opponent).sliderValue);
	}

	[Fact]
	public void TricksAndStoppiesPayAndAFullBonusBarOpensATenSecondWindow() {
		Race();
		UISlider bar = level.bonusBar.GetComponent<UISlider>();
		Host.Step(200);
		// Standing still is below the trick speed: no trick.
		Press(level.trickButton);
		Host.Step(60);
		Assert.Equal(0, Score);
		// Pulling back at speed: a stoppie.
		Assert.True(Drive(60, () => Speed > 55, 6));
		level.gasButton.OnPress(false);
		level.brakeButton.OnPress(true);
		Host.Step(60);
		Assert.True(Rider.animation.IsPlaying("stoppie 180"));
		level.brakeButton.OnPress(false);
		Assert.InRange(Score, 8, 10);
		// A trick: 10 points a second, each one a point on the bonus bar.
		int score = Score;
		level.trickButton.OnPress(true);
		Drive(25, () => false, 5);
		Assert.InRange(Score - score, 48, 50);
		Assert.Equal(Score, Mathf.RoundToInt(bar.sliderValue * 200));

		// The full bar opens the 10 s window, with no weapon chosen here, and then empties.
		TrickUntilTheBarIsFull();
		Assert.Equal("NO WEAPON SELECTED", level.overlay.bonusLabel.text);
		Host.Step(590);
		Assert.Equal(1, bar.sliderValue);
		Host.Step(20);
		Assert.Equal(0, bar.sliderValue);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(5, true)]
	public void AnEnemyHitCancelsATrickUnlessDefenseAllows(int defense, bool trickGoesOn) {
		PlayerPrefs.SetInt("r_def", defense);
		Race();
		Assert.True(Drive(160, () => Speed > 30, 6));
		level.trickButton.OnPress(true);
		Assert.True(Drive(160, () => Health < 1, 10));
		int score = Score;
		Drive(160, () => false, 0.3f);
		Assert.Equal(trickGoesOn, Score > score);
	}

	[Fact]
	public void AnEnemyAtTheSideHitsInReachHealthRegeneratesAndTheLastHitRagdolls() {
		Race();
		// The opponent takes the side from afar and swings at once: out of reach, no harm.
		Assert.True(Drive(160, () => level.enemy.animation.IsPlaying("punch-left"), 8));
		Assert.True((level.opponent.transform.position - Player.transform.position).magnitude > 20);
		Assert.Equal(1, Health);
		Assert.True(Drive(160, () => Health < 1, 6));
		Assert.Equal(2 / 3f, Health, 3);
		// An invincibility just ahead: the next hits do no harm while health comes back.
		Host.Build(() => Box("Trigger", Player.transform.position + new Vector3(0, 0, 12)).AddComponent<ACItemInvincibleTrigger>().invincibleTimer = 4);
		Drive(160, () => false, 3);
		Assert.Equal(1, Health);
		Assert.True(Drive(160, () => !Player, 6));
		Assert.Equal(2, Lives);
	}

	[Fact]
	public void ACrashCostsALifeAndTheBikeRespawnsAtTheLastWaypointUntilNoLivesAreLeft() {
		Race();
		Host.Build(() => {
			Box("Trigger", new Vector3(0, 1, 30)).AddComponent<ACItemNitroTrigger>();
			Box("Trigger", new Vector3(0, 1, 60)).AddComponent<ACRagdollTrigger>().MinSpeed = 200;
			Box("Trigger", new Vector3(0, 1, 130)).AddComponent<ACRagdollTrigger>();
		});
		// Passed below its speed, a ragdoll trigger does nothing; above it, the rider ragdolls.
		Assert.True(Drive(300, () => Player.transform.position.z > 70, 10));
		Assert.Equal(3, Lives);
		Assert.True(Drive(300, () => !Player, 3));
		level.gasButton.OnPress(false);
		Assert.Equal(2, Lives);
		Assert.True(level.follow.isTargetRagdolling);
		for (int lives = 2; lives > 0; lives--) {
			Host.Step(170);
			Assert.Null(Player);
			Host.Step(15);
			Assert.True(Vector3.Distance(new Vector3(0, 6, 100), Player.transform.position) < 0.01f);
			Assert.True(Player.transform.forward.z > 0.99f);
			Assert.Equal(1, Player.GetComponent<Car>().GetNitro());
			Assert.Same(Player.transform, level.follow.target.parent);
			// Tipped over in the air.
			foreach (WheelCollider wheel in Player.GetComponentsInChildren<WheelCollider>()) {
				wheel.isGrounded = false;
			}
			Host.Step(2);
			Player.transform.rotation = Quaternion.Euler(0, 0, 90);
			Host.Step();
			Assert.Null(Player);
			Assert.Equal(lives - 1, Lives);
		}
		Host.Step(240);
		Assert.Null(Player);
		Assert.True(level.pause.IsGameOver());
	}

	[Fact]
	public void DefenseRaisesARagdollTriggersSpeedAndATipOnTheGroundCrashesWithoutALife() {
		PlayerPrefs.SetInt("r_def", 2);
		Race();
		Host.Build(() => Box("Trigger", new Vector3(0, 1, 40)).AddComponent<ACRagdollTrigger>());
		Assert.True(Drive(70, () => Player.transform.position.z > 45, 10));
		Assert.InRange(Speed, 60, 90);
		// Tipped on the ground: a crash with no drive while the crash clip plays, then the
		// stand-up, that the Remount key ends before its end.
		level.gasButton.OnPress(true);
		for (int tip = 0; tip < 2; tip++) {
			Player.transform.rotation = Quaternion.Euler(0, 0, 90);
			Host.Step();
			Player.transform.rotation = Quaternion.identity;
			float crashSpeed = Speed;
			Host.Step(55);
			Assert.True(Rider.animation.IsPlaying("crash"));
			Assert.True(Speed < crashSpeed);
			Host.Step(10);
			Assert.True(Rider.animation.IsPlaying("drive-crash-standup"));
			Assert.True(Rider.HasCrashed());
			if (tip == 0) {
				Input.Hold("Remount", true);
				Host.Step();
				Input.Hold("Remount", false);
			} else {
				Host.Step(60);
			}
			Assert.False(Rider.HasCrashed());
			Assert.Equal(0.1f, Player.rigidbody.drag);
		}
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void OpponentsDriveFromWaypointToWaypointAndGoPastTheLastOnlyWithDoLaps() {
		Race();
		ACComputerControl lapper = Opponent(new Vector3(6, 0.5f, -40));
		lapper.doLaps = true;
		// A starting waypoint outside the track: that opponent does nothing.
		ACComputerControl lost = Opponent(new Vector3(-6, 0.5f, -10));
		lost.startingWaypoint = 9;
		Host.Step(170);
		Assert.Equal(-10, level.opponent.transform.position.z);
		Assert.True(Host.RunUntil(() => lapper.GetLap() == 3, 90));
		Assert.Equal(3, level.opponent.GetCurrentWaypoint());
		float parked = level.opponent.transform.position.z;
		Host.Step(60);
		Assert.Equal(parked, level.opponent.transform.position.z);
		Assert.Equal(new Vector3(-6, 0.5f, -10), lost.transform.position);
	}

	[Fact]
	public void AnOpponentTakesAFreeSideWhenCloseAndFastAndLeavesWhenSlowOrCrashed() {
		Race();
		Assert.True(Drive(160, () => Bike.rightEnemy, 8));
		Assert.True(Speed > 100);
		level.gasButton.OnPress(false);
		level.brakeButton.OnPress(true);
		Assert.True(Host.RunUntil(() => !Bike.rightEnemy, 3));
		Assert.True(Speed < 100);
		level.brakeButton.OnPress(false);
		Assert.True(Drive(160, () => InReach(Bike.rightEnemy), 8));
		level.opponent.transform.rotation = Quaternion.Euler(0, 0, 90);
		Host.Step(2);
		Assert.True(level.enemy.HasCrashed());
		Assert.False(Bike.rightEnemy);
		float crashSpeed = level.opponent.rigidbody.velocity.magnitude;
		Drive(300, () => false, 3);
		Assert.True(level.opponent.rigidbody.velocity.magnitude < crashSpeed / 2);
		Assert.True((level.opponent.transform.position - Player.transform.position).magnitude > 20);

		// In a new race, it leaves at once when the player's nitro fires.
		Race();
		Assert.True(Drive(160, () => InReach(Bike.rightEnemy), 12));
		Host.Build(() => Box("Nitro", Player.transform.position + new Vector3(0, 0, 5)).AddComponent<ACItemNitroTrigger>());
		Assert.True(Drive(160, () => level.nitroButton.gameObject.activeSelf, 2));
		Assert.True(Bike.rightEnemy);
		Press(level.nitroButton);
		Assert.False(Bike.rightEnemy);
	}

	[Fact]
	public void ACarTriggerWakesItsParkedCarAndAStuntTriggerMakesTheEnemyTrick() {
		Race();
		ACComputerControl parked = Opponent(new Vector3(10, 0.5f, 120));
		parked.isCar = true;
		Host.Build(() => {
			Box("Trigger", new Vector3(0, 1, 10)).AddComponent<ACCarTrigger>();
			Box("Trigger", new Vector3(0, 1, 20)).AddComponent<ACCarTrigger>().target = parked;
			Box("Trigger", new Vector3(3, 1, 30)).AddComponent<ACStuntTrigger>();
		});
		// The first car trigger has no car: nothing wakes.
		Assert.True(Drive(60, () => Player.transform.position.z > 15, 10));
		Assert.Equal(120, parked.transform.position.z);
		Assert.True(Drive(60, () => level.enemy.animation.IsPlaying("wheelie") || level.enemy.animation.IsPlaying("drift"), 10));
		Assert.InRange(level.opponent.transform.position.z, 27, 31);
		Drive(60, () => false, 2);
		Assert.NotEqual(120, parked.transform.position.z);
	}

	[Fact]
	public void HitsAnimateTheEnemyTheThirdCrashesItAndItComesBackAfterItsCrashTime() {
		Race();
		UISlider health = HealthOf(level.opponent);
		foreach (string clip in new string[] { "drive-hit1", "drive-hit2", "crash" }) {
			Assert.True(Drive(160, () => InReach(Bike.rightEnemy) && !Rider.animation.IsPlaying("kick-right"), 12));
			Press(level.attackButton);
			Assert.True(level.enemy.animation.IsPlaying(clip));
		}
		Assert.Equal(0, health.sliderValue);
		Assert.False(health.gameObject.activeSelf);
		Drive(160, () => false, 4.8f);
		Assert.True(level.enemy.HasCrashed());
		Drive(160, () => false, 0.3f);
		Assert.False(level.enemy.HasCrashed());
		Assert.True(health.gameObject.activeSelf);
		Assert.Equal(1, health.sliderValue);
	}

	[Fact]
	public void TwoEnemiesCrashTogetherAboveTheirSpeedAndComeBackAfterTheirCrashTimeWhileRespawnsRemain() {
		Race();
		ACComputerControl second = Opponent(new Vector3(6, 0.5f, -13));
		ACEnemy other = second.GetComponentInChildren<ACEnemy>();
		Host.Step(300);
		// A slow bump crashes nobody.
		Host.Collide(level.enemy.gameObject, other.gameObject, new Vector3(0, 0, 25));
		Assert.False(level.enemy.HasCrashed() || other.HasCrashed());
		for (int round = 1; round <= 3; round++) {
			Host.Collide(level.enemy.gameObject, other.gameObject, new Vector3(0, 0, 40));
			Assert.True(level.enemy.HasCrashed() && other.HasCrashed());
			// A bump while down does not make the crash last longer.
			Host.Step(150);
			Host.Collide(level.enemy.gameObject, other.gameObject, new Vector3(0, 0, 40));
			Host.Step(145);
			Assert.True(level.enemy.HasCrashed() && other.HasCrashed());
			Host.Step(10);
			Assert.Equal(round == 3, level.enemy.HasCrashed() && other.HasCrashed());
			Host.Step(60);
		}
	}
}
