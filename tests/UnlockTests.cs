/*
 * Drives the car-wash game through the test host to check how locked cars, vinyls and colors get
 * unlocked. The routes are a rewarded video from an item's popup or from the store, a paid "unlock
 * everything" purchase, the daily bonus after a day away, and the timed surprise box. Each test
 * plays scripted taps and waits, then reads the top navigation state, the active panels, the
 * game's item dictionaries and the printed log. A second Host.Build mid-test rebuilds the scene,
 * so the asserts after it show what persisted.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using GameState = GameNavigationController.GameState;

public class UnlockTests : GameTest {
	[Fact]
	public void AWatchedVideoUnlocksTheCarForGoodAndReturnsToTheSelection() {
		// Car 4 starts locked, so tapping it opens the watch-video popup; after unlocking, the
		// same tap goes straight to the washing panel.
		Play(ToSelection, "tap SelectionScreenPanel OnCar4Clicked 4", "tap WatchVideoPopup OnWatchVideoButtonClicked");
		Assert.Contains("Chartboost: rewarded video", Printed());
		Assert.False(Game.carsDictionary["4"].isLocked);
		// carsInGrid is indexed from zero, so car "4" sits at index 3; LockShown reads the
		// button's first child, the lock overlay.
		Assert.False(LockShown(Active<SelectionScreenPanel>().carsInGrid[3]));
		Assert.Equal(GameState.Congratulations, Top);
		CongratzPopup congratulations = Active<CongratzPopup>();
		Assert.Equal("Car4", congratulations.imageName.text);
		// The selection-screen unlock shows car 4's image at 180 by 120, while the store route
		// expects 290 by 150.
		Assert.Equal((180, 120), (congratulations.imageHolder.width, congratulations.imageHolder.height));
		// The popup is fully opaque at 4.5 s, fading by 5.5 s, and gone by 6.5 s with the
		// selection scene back on top.
		Play("wait 4.5");
		Assert.Equal(1f, congratulations.GetComponent<TweenAlpha>().value);
		Play("wait 1");
		Assert.True(congratulations.GetComponent<TweenAlpha>().value < 1f);
		Play("wait 1");
		Assert.Equal(GameState.SelectionScene, Top);
		// The car is still unlocked after the rebuild, so the unlock was saved and not only held
		// in memory.
		Host.Build();
		Assert.False(Game.carsDictionary["4"].isLocked);
		Play(ToSelection, "tap SelectionScreenPanel OnCar4Clicked 4");
		Assert.Equal(GameState.CarWashingPanel, Top);
	}

	[Fact]
	public void AVideoUnlockedVinylDropsItsOverlayInTheOpenGrid() {
		Play(ToSelection, "tap SelectionScreenPanel OnCar1Clicked 1", "tap CarWashingPanel OnNextButtonClicked");
		CarVinylPanel vinyl = Active<CarVinylPanel>();
		// Index 4 of the vinyl grid starts locked; the same index is passed to
		// OnVinylButtonSelection.
		Assert.True(LockShown(vinyl.vynilsInGrid[4]));
		Play("tap CarVinylPanel OnVinylButtonSelection 4", "tap WatchVideoPopup OnWatchVideoButtonClicked");
		Assert.False(LockShown(vinyl.vynilsInGrid[4]));
		Assert.Equal("Vinyl", Active<CongratzPopup>().imageName.text);
		Play("wait 7");
		Assert.Equal(GameState.CarVinylPanel, Top);
		// Same instance: the popup returns to the existing vinyl panel.
		Assert.Same(vinyl, Active<CarVinylPanel>());
	}

	[Fact]
	public void UnlockPopupOpensTheStoreAndItsCancelClearsTheSurpriseBoxClick() {
		Play(ToSelection, "tap SelectionScreenPanel OnCar5Clicked 5", "tap WatchVideoPopup OnStoreButtonClicked");
		Assert.Equal(GameState.Store, Top);
		// The three-second wait lets the surprise box appear; cancelling its popup must also drop
		// the box click.
		Play("tap StorePanel OnCloseButtonClicked", "wait 3", "tap SurprizeBox OnSurprizeBoxClicked", "tap WatchVideoPopup OnCancelButtonClicked");
		Assert.Equal(GameState.SelectionScene, Top);
		// Car 5 gets unlocked and the box stays visible, so the earlier cancel left no pending box
		// item.
		Play("tap SelectionScreenPanel OnCar5Clicked 5", "tap WatchVideoPopup OnWatchVideoButtonClicked");
		Assert.False(Game.carsDictionary["5"].isLocked);
		Assert.True(Active<SurprizeBox>().gameObject.activeSelf);
	}

	[Fact]
	public void UnlockEverythingIsRefusedUnpaidAndWhenPaidUnlocksAllAndStopsTheAds() {
		// answersPaid is still false, so the purchase fails and nothing unlocks.
		Play("tap MainMenuPanel OnClickStore", "tap StorePanel OnUnlockEverythingClicked", "wait 0.1");
		Assert.Contains("Unibill OnPurchaseFailed : iap_all_g92", Printed());
		Assert.True(Game.carsDictionary["3"].isLocked);
		Assert.False(Game.isItemsPurchased);
		Unibiller.answersPaid = true;
		Play(ToSelection, "tap SelectionScreenPanel OnCar3Clicked 3", "tap WatchVideoPopup OnUnlockEverythingClicked", "wait 0.1");
		Assert.Equal(GameState.StoreCongratsPopup, Top);
		// DoesNotContain with a predicate passes only when no element matches.
		Assert.DoesNotContain(Active<SelectionScreenPanel>().carsInGrid, LockShown);
		Assert.DoesNotContain(Game.carsDictionary.Values.Concat(Game.vinylsDictionary.Values).Concat(Game.colorsDictionary.Values), item => item.isLocked);
		Assert.True(InAppPurchases.Instance.EverythingUnlocked);
		Host.Build();
		Assert.True(Game.isItemsPurchased);
		Assert.DoesNotContain(Game.carsDictionary.Values.Concat(Game.vinylsDictionary.Values).Concat(Game.colorsDictionary.Values), item => item.isLocked);
		// The mark is taken after the rebuild, so the interstitial check covers only this session.
		int mark = Mark;
		Play("tap MainMenuPanel OnClickStore");
		Assert.False(Active<StorePanel>().buyButton.isEnabled);
		Assert.Equal("buyButtonGreyed", Active<StorePanel>().buyButton.GetComponent<UITexture>().mainTexture.name);
		Play("tap StorePanel OnCloseButtonClicked", ToSelection);
		Assert.False(AdvertisementManager.Instance.isBannerShown);
		Play(ToFinalPhoto);
		// The log since the mark must not mention an interstitial.
		Play("wait 11");
		Assert.DoesNotContain("interstitial", Printed(mark));
	}

	[Fact]
	public void StoreUnlocksCarsByVideoRestoresAndCloses() {
		// Category one plays a rewarded video and unlocks car 4.
		Play("tap MainMenuPanel OnClickStore", "tap StorePanel OnCategoryOneClicked");
		Assert.Contains("Chartboost: rewarded video", Printed());
		Assert.False(Game.carsDictionary["4"].isLocked);
		Assert.Equal(GameState.Congratulations, Top);
		CongratzPopup congratulations = Active<CongratzPopup>();
		Assert.Equal("Car4", congratulations.imageName.text);
		Assert.Equal((290, 150), (congratulations.imageHolder.width, congratulations.imageHolder.height));
		Play("wait 7", "tap MainMenuPanel OnClickStore");
		StorePanel store = Active<StorePanel>();
		// After that the first watch button is greyed and disabled, the second stays enabled, and
		// tapping category one plays no video.
		Assert.False(store.watchVideoButtons[0].GetComponent<UIButton>().isEnabled);
		Assert.Equal("watchButtonGreyed", store.watchVideoButtons[0].mainTexture.name);
		Assert.True(store.watchVideoButtons[1].GetComponent<UIButton>().isEnabled);
		int mark = Mark;
		Play("tap StorePanel OnCategoryOneClicked");
		Assert.DoesNotContain("rewarded video", Printed(mark));
		// Restore succeeds yet leaves car 5 locked.
		Play("tap MainMenuPanel OnClickStore", "tap StorePanel OnRestoreButtonClicked", "wait 0.1");
		Assert.Contains("Unibill: restore", Printed(mark));
		Assert.Contains("Unibill OnTransactionsRestored SUCCESS", Printed(mark));
		Assert.True(Game.carsDictionary["5"].isLocked);
		Play("tap StorePanel OnCloseButtonClicked");
		Assert.Equal(GameState.MainMenu, Top);
		// Category three opens nothing and plays no video; the main menu stays on top.
		Play("tap MainMenuPanel OnClickStore", "tap StorePanel OnCategoryThreeClicked");
		Assert.Equal(GameState.MainMenu, Top);
		Assert.DoesNotContain("rewarded video", Printed(mark));
	}

	[Fact]
	public void DailyBonusUnlocksTheNextItemOnlyAfter24Hours() {
		// The stamp is 25 hours back before building, so startup sees more than a day since the
		// last open.
		PlayerPrefs.SetString("GameLastOpened", DateTime.Now.AddHours(-25).ToString());
		PlayerPrefs.Save();
		int mark = Mark;
		Host.Build();
		Assert.False(Game.vinylsDictionary["3"].isLocked);
		Assert.Contains("You have just unlocked Color3 Play", Printed(mark));
		// The congratulations popup for the bonus item appears within two seconds.
		Play("wait 2");
		Assert.Equal(GameState.Congratulations, Top);
		Assert.Equal("Vinyl3", Active<CongratzPopup>().imageName.text);
		// Only 23 hours back: no bonus, color 3 stays locked and the main menu stays on top.
		PlayerPrefs.SetString("GameLastOpened", DateTime.Now.AddHours(-23).ToString());
		PlayerPrefs.Save();
		Host.Build();
		Play("wait 2.5");
		Assert.True(Game.colorsDictionary["3"].isLocked);
		Assert.False(Game.vinylsDictionary["3"].isLocked);
		Assert.Equal(GameState.MainMenu, Top);
		// 24 hours back is enough to unlock the next item, color 3.
		PlayerPrefs.SetString("GameLastOpened", DateTime.Now.AddHours(-24).ToString());
		PlayerPrefs.Save();
		Host.Build();
		Assert.False(Game.colorsDictionary["3"].isLocked);
	}

	[Fact]
	public void SurpriseBoxOffersCar6UntilItIsOpen() {
		// The box, child 1 of the selection panel, is hidden at 2.9 s and shown by 3.1 s with
		// shine particles.
		Play(ToSelection, "wait 2.9");
		GameObject box = Active<SelectionScreenPanel>().transform.GetChild(1).gameObject;
		Assert.False(box.activeSelf);
		int mark = Mark;
		Play("wait 0.2");
		Assert.True(box.activeSelf);
		Assert.Contains("Particles: Shine", Printed(mark));
		// It stays up through 23.6 s and is hidden by 24.2 s.
		Play("wait 20.5");
		Assert.True(box.activeSelf);
		Play("wait 0.6");
		Assert.False(box.activeSelf);
		// Leaving and re-entering the selection restarts the box timer.
		Play("back", ToSelection, "wait 3.1", "tap SurprizeBox OnSurprizeBoxClicked");
		box = Active<SelectionScreenPanel>().transform.GetChild(1).gameObject;
		Assert.Equal("Car6", Active<WatchVideoPopup>().itemToUnloclText.text);
		Assert.Equal((90, 47), (Active<WatchVideoPopup>().itemToUnlockTexture.width, Active<WatchVideoPopup>().itemToUnlockTexture.height));
		Play("tap WatchVideoPopup OnWatchVideoButtonClicked");
		Assert.False(Game.carsDictionary["6"].isLocked);
		Assert.False(box.activeSelf);
		// After opening the box it does not return, even 4 s into a rebuilt session.
		Assert.Equal(1, PlayerPrefs.GetInt("SBOX_ITEMS"));
		Host.Build();
		Play(ToSelection, "wait 4");
		Assert.False(Active<SelectionScreenPanel>().transform.GetChild(1).gameObject.activeSelf);
	}
}
