using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu jobs, played by clicks on the "Main Menu" scene as the example builds it.
/// </summary>
public class MenuTests {

	MenuScene menu;

	public MenuTests() {
		Host.Reset();
		Scenes.Register();
		Host.Load(0);
		Host.Step();
		menu = Scenes.menu;
	}

	[Fact]
	public void RiderChoiceStepsWithWrapAndShowsOnlyThatRidersScreen() {
		Host.Click(menu.playButton);
		Assert.True(menu.riderScreens[0].activeSelf);
		Assert.False(menu.mainScreen.activeSelf);
		Assert.Equal(5, ACPrefsManager.GetBonusBucks());
		Assert.Equal("Bonus Bucks Tutorial 1", EtceteraAndroid.lastAlertTitle);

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
}
