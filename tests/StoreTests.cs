/*
 * Tests the store behaviour of the main menu scene: purchases, the remove-ads flag, the ad banner,
 * tutorial alerts and the buy-bucks screen. Each test begins from a reset host with the registered
 * scenes loaded at index 0. Buttons are built through the host and tapped through MenuTests.
 * GoogleIAB test setters decide what billing reports and whether a purchase goes through, and
 * ACPrefsManager holds the saved results the tests check.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The store jobs: billing, ads, tutorials and the buy-bucks screen, on the "Main Menu" scene.
/// Billing answers at the first frame; it answers unpaid unless the test allows a purchase.
/// </summary>
public class StoreTests {

	MenuScene menu;

	/// <summary>
	/// The host is reset before anything is registered or loaded, so no test sees objects or prefs
	/// left by an earlier one.
	/// </summary>
	public StoreTests() {
		Host.Reset();
		Scenes.Register();
		Host.Load(0);
		menu = Scenes.menu;
	}

	/// <summary>
	/// A null panel leaves the button at the scene root. The button is assigned inside the Build
	/// lambda and read after Build returns.
	/// </summary>
	static GameObject Button<T>(string name, GameObject panel = null) where T : Component {
		GameObject button = null;
		Host.Build(() => {
			button = new GameObject(name);
			button.transform.parent = panel ? panel.transform : null;
			button.AddComponent<T>();
		});
		return button;
	}

	[Fact]
	public void BillingRestoresOwnedAdsRemovalAndGrantsOnlyPaidPacks() {
		// With remove-ads reported as purchased, the flag is restored once billing answers, as
		// checked below.
		GoogleIAB.TestSetInventory("removeads", GooglePurchase.GooglePurchaseState.Purchased);
		GameObject panel = new GameObject("Buy Panel"), thanks = new GameObject("Thanks");
		int[] sizes = { 20, 75, 200 };
		GameObject[] packs = new GameObject[3];
		// Builds the packs 20bonusbucks, 75bonusbucks and 200bonusbucks. Each one switches from
		// the shared panel to the thanks object.
		for (int i = 0; i < 3; i++) {
			packs[i] = Button<OnClickBuy>(sizes[i] + " Pack", panel);
			OnClickBuy buy = packs[i].GetComponent<OnClickBuy>();
			buy.productString = sizes[i] + "bonusbucks";
			buy.currentObject = panel;
			buy.nextObject = thanks;
		}
		// Before billing answers, a click only switches the panels.
		thanks.SetActive(false);
		// A click before any step comes before billing answers, so no purchase is requested.
		Host.Click(packs[0]);
		Assert.Empty(GoogleIAB.purchaseRequests);
		Assert.True(thanks.activeSelf);
		Assert.False(panel.activeSelf);

		// Two steps give billing its first-frame answer.
		Host.Step(2);
		Assert.True(menu.billing.isBillingSupported);
		Assert.True(ACPrefsManager.GetRemoveAds());
		panel.SetActive(true);
		// Without TestAllowNextPurchase the request is recorded, but no bucks are granted.
		MenuTests.Tap(packs[0]);
		Assert.Equal(new[] { "20bonusbucks" }, GoogleIAB.purchaseRequests);
		Assert.Equal(0, ACPrefsManager.GetBonusBucks());
		int bucks = 0;
		// Each paid pack adds its size and is consumed, so the total runs 20, then 95, then 295.
		for (int i = 0; i < 3; i++) {
			GoogleIAB.TestAllowNextPurchase();
			panel.SetActive(true);
			MenuTests.Tap(packs[i]);
			bucks += sizes[i];
			Assert.Equal(bucks, ACPrefsManager.GetBonusBucks());
			Assert.Contains(sizes[i] + "bonusbucks", GoogleIAB.consumedSkus);
		}

		// A refunded remove-ads item clears the flag at the next load.
		GoogleIAB.TestSetInventory("removeads", GooglePurchase.GooglePurchaseState.Refunded);
		Host.Load(0);
		Host.Step(2);
		Assert.False(ACPrefsManager.GetRemoveAds());
	}

	[Fact]
	public void RemoveAdsButtonBuysOnlyWhenPaidThenHidesItself() {
		GameObject button = Button<OnClickBuyRemoveAds>("Remove Ads");
		Host.Step(2);
		MenuTests.Tap(button);
		Assert.Equal(new[] { "removeads" }, GoogleIAB.purchaseRequests);
		Assert.False(ACPrefsManager.GetRemoveAds());
		Assert.True(button.activeSelf);

		// Only a paid tap sets the flag and hides the button.
		GoogleIAB.TestAllowNextPurchase();
		MenuTests.Tap(button);
		Assert.True(ACPrefsManager.GetRemoveAds());
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void BannerShowsOnEnableHidesOnClickAndNothingOnceAdsAreRemoved() {
		GameObject ads = Button<ShowAdsOnEnable>("Ad Panel"), close = Button<HideAdsOnClick>("Close Ad");
		Host.Step();
		ads.SetActive(false);
		ads.SetActive(true);
		Assert.True(MobclixAndroid.bannerShown);
		MenuTests.Tap(close);
		Assert.False(MobclixAndroid.bannerShown);

		// With ads removed, neither asks anything of the ads.
		ads.SetActive(false);
		ads.SetActive(true);
		// Setting the flag after the banner is shown means the close tap must leave the banner up.
		ACPrefsManager.SetRemoveAds(true);
		MenuTests.Tap(close);
		Assert.True(MobclixAndroid.bannerShown);
		// The flag is cleared so this close tap hides the banner. The panel is then re-enabled
		// with the flag set.
		ACPrefsManager.SetRemoveAds(false);
		MenuTests.Tap(close);
		ACPrefsManager.SetRemoveAds(true);
		ads.SetActive(false);
		ads.SetActive(true);
		Assert.False(MobclixAndroid.bannerShown);
	}

	[Fact]
	public void EachTutorialAlertsOnce() {
		Host.Step();
		// Two rounds still yield only three titles, so the second round adds no alert.
		for (int round = 0; round < 2; round++) {
			MenuTests.ToWeapons(menu);
			MenuTests.Tap(menu.levelsButton);
			menu.levelScreens[0].SetActive(false);
			menu.mainScreen.SetActive(true);
		}
		Assert.Equal(new[] { "Bonus Bucks Tutorial 1", "Bonus Bucks Tutorial 2", "Bonus Bucks Tutorial 3" }, EtceteraAndroid.alertTitles);
	}

	[Fact]
	public void BuyBucksScreenHidesTheMenuAndBringsItBackAsItWas() {
		GameObject bikes = new GameObject("Bikes Fighting");
		menu.buyBucksScreen.GetComponent<BonusBucksMenuSaver>().bikesFighting = bikes;
		Host.Step();
		MenuTests.Tap(menu.playButton);
		menu.buyBucksScreen.SetActive(true);
		Assert.False(menu.riderScreens[0].activeSelf);
		Assert.True(menu.bucksLabel.transform.parent.gameObject.activeSelf);
		Assert.False(bikes.activeSelf);
		Assert.Equal("Buy Bonus Bucks!", EtceteraAndroid.lastAlertTitle);
		menu.buyBucksScreen.SetActive(false);
		Assert.True(menu.riderScreens[0].activeSelf);
		Assert.True(bikes.activeSelf);

		// From the main screen with the bikes away: both as they were, and no second alert.
		bikes.SetActive(false);
		menu.riderScreens[0].SetActive(false);
		menu.mainScreen.SetActive(true);
		menu.buyBucksScreen.SetActive(true);
		Assert.False(menu.mainScreen.activeSelf);
		menu.buyBucksScreen.SetActive(false);
		Assert.True(menu.mainScreen.activeSelf);
		Assert.False(bikes.activeSelf);
		// The total is checked rather than the last title, because a repeated alert would leave
		// the title unchanged.
		Assert.Equal(2, EtceteraAndroid.alertCount);
	}
}
