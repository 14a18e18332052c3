using System.Linq;
using UnityEngine;
using Xunit;
using GameState = GameNavigationController.GameState;

/// <summary>
/// Covers startup, restarts, sound, menu navigation, pause and the scrolling background.
/// </summary>
public class MenuTests : GameTest {
	[Fact]
	public void StartOpensTheMenuWithTheFreeItemsTheBillerAndTheFirstVisit() {
		Assert.Equal(GameState.MainMenu, Top);
		Assert.False(AdvertisementManager.Instance.isBannerShown);
		// Cars 1 and 2 start free and the rest locked; vinyls and colours start with three free.
		Assert.Equal(new[] { false, false, true, true, true, true }, Game.carsDictionary.Values.Select(c => c.isLocked));
		Assert.Equal(new[] { false, false, false, true, true, true, true, true }, Game.vinylsDictionary.Values.Select(v => v.isLocked));
		Assert.Equal(new[] { false, false, false, true, true, true, true, true }, Game.colorsDictionary.Values.Select(c => c.isLocked));
		Assert.Contains("Unibill Init SUCCESS", Printed());
		Assert.Contains("Unibill OnTransactionsRestored SUCCESS", Printed());
		Assert.NotEqual("", PlayerPrefs.GetString("GameLastOpened"));
		Assert.Contains("Notification", Printed());
	}

	[Fact]
	public void UnlocksAndPurchasesOfAnEarlierStartStillHold() {
		Game.carsDictionary["4"].isLocked = false;
		AdvertisementManager.Instance.SetAdsFreeModeEnabled();
		// Saved before the rebuild so the new game reads this state.
		PlayerPrefs.Save();
		Host.Build();
		Assert.False(Game.carsDictionary["4"].isLocked);
		Assert.True(Game.carsDictionary["5"].isLocked);
		Assert.True(Game.isItemsPurchased);
	}

	[Fact]
	public void WithoutTheInventoryTheBillerIsSwitchedOff() {
		string folder = Resources.folder;
		// With no inventory file under the temp path, the biller finds nothing to sell.
		Resources.folder = System.IO.Path.GetTempPath();
		try {
			Host.Build();
		} finally {
			// Restored in finally so later tests still find the inventory even if the build
			// throws.
			Resources.folder = folder;
		}
		Assert.Contains("You must define your purchasable inventory", Printed());
		Assert.False(PlayerLoop.Objects.Single(go => go.name == "InAppPurchases").activeSelf);
	}

	[Fact]
	public void ASecondGameManagerDestroysItself() {
		GameManager first = Game;
		new GameObject("GameManager") { tag = "GameManager" }.AddComponent<GameManager>();
		// One step runs the newcomer's startup, where it destroys itself; the first manager stays.
		PlayerLoop.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
		Assert.Same(first, Game);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutesAndAMenuRebuiltWhileMutedUnmutesOnOneTap() {
		Play("tap MainMenuPanel OnSoundButtonClickecd");
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Active<MainMenuPanel>().soundOff.activeSelf);
		// Muting silences the button's own click.
		Assert.DoesNotContain("Sound: buttonClick", Printed());
		Play("tap MainMenuPanel OnSoundButtonClickecd");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Active<MainMenuPanel>().soundOn.activeSelf);
		// Mute, leave and come back: the rebuilt menu must show the muted state and unmute on a
		// single tap.
		Play("tap MainMenuPanel OnSoundButtonClickecd", ToSelection, "back");
		Assert.True(Active<MainMenuPanel>().soundOff.activeSelf);
		Play("tap MainMenuPanel OnSoundButtonClickecd");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Active<MainMenuPanel>().soundOn.activeSelf);
	}

	[Fact]
	public void PlayOpensTheSelectionWithBannerThrottleAndInterstitialOnlyAfterTheFinalScreen() {
		int mark = Mark;
		Play(ToSelection, "wait 0.4");
		Assert.Equal(GameState.SelectionScene, Top);
		Assert.True(AdvertisementManager.Instance.isBannerShown);
		Assert.DoesNotContain("Sound: throtle", Printed(mark));
		Play("wait 0.2");
		// The throttle sounds between 0.4 s and 0.6 s after the selection opens.
		Assert.Contains("Sound: throtle", Printed(mark));
		Assert.Equal(new[] { false, false, true, true, true, true }, Active<SelectionScreenPanel>().carsInGrid.Select(LockShown));
		Play("wait 4");
		Assert.DoesNotContain("interstitial", Printed(mark));
		Play(ToFinalPhoto);
		Play("tap FinalPhotoPanel OnNextCharacterButtonClicked", "wait 2.9");
		mark = Mark;
		Play("wait 0.2");
		// The interstitial follows leaving the final photo between 2.9 s and 3.1 s, never on the
		// first visit.
		Assert.Contains("Chartboost: interstitial", Printed(mark));
	}

	[Fact]
	public void DailyBonusButtonOpensAndClosesThePopup() {
		Play("tap MainMenuPanel OnClickDailyBonus");
		Assert.Equal(GameState.DailyBonus, Top);
		Play("tap DailyBonusPopup OnCloseButtonClicked");
		Assert.Equal(GameState.MainMenu, Top);
	}

	[Fact]
	public void PrivacyPolicyAndRateUsOpenFromTheMenuAndTheBackKeyClosesThem() {
		MainMenuPanel menu = Active<MainMenuPanel>();
		Play("tap MainMenuPanel OnPrivacyPolicyButtonClicked");
		Assert.Equal(GameState.PrivacyPolicy, Top);
		// The privacy page replaces the menu, whose object is destroyed; Unity's == null catches
		// that.
		Assert.True(menu == null);
		Play("back");
		Assert.Equal(GameState.MainMenu, Top);
		menu = Active<MainMenuPanel>();
		Play("tap MainMenuPanel OnFeedBackClicked");
		Assert.Equal(GameState.RateUsPopup, Top);
		Assert.True(menu != null);
		// The first back closes the rate-us popup, which sat over the same menu instance; after
		// the second the menu is still that instance.
		Play("back", "back");
		Assert.Equal(GameState.MainMenu, Top);
		Assert.Same(menu, Active<MainMenuPanel>());
	}

	[Fact]
	public void MoreGamesShowsTheMoreAppsPage() {
		Play("tap MainMenuPanel OnMoreGamesButtonClicked");
		Assert.Contains("Chartboost: more apps", Printed());
	}

	[Fact]
	public void PauseStopsTimersTweensAndMovementUntilUnpaused() {
		Transform background = Active<background_movement>().transform;
		int mark = Mark;
		Play(ToSelection, "tap GameManager PauseGame", "wait 2");
		Assert.DoesNotContain("Sound: throtle", Printed(mark));
		Play("tap GameManager UnPauseGame", "wait 0.5");
		Assert.Contains("Sound: throtle", Printed(mark));
		Play("back", "tap GameManager PauseGame");
		background = Active<background_movement>().transform;
		float x = background.localPosition.x;
		Play("wait 1");
		// While paused, the background must not move.
		Assert.Equal(x, background.localPosition.x);
	}

	[Fact]
	public void BackgroundScrollsWrapsAndCarriesTheLinkedCamera() {
		background_movement background = Active<background_movement>();
		float x = background.transform.localPosition.x;
		Play("wait 1");
		// The background scrolls left at 2 units a second.
		Assert.Equal(x - 2f, background.transform.localPosition.x, 3);
		background.transform.localPosition = new Vector3(-1367f, 0f, 0f);
		background.isLinkedToCamera = true;
		Play("wait 1");
		// From -1367, one second reaches -1369, which wraps 4042 units right to 2673.
		Assert.Equal(2673f, background.transform.localPosition.x, 3);
		// A linked camera takes the same 2-unit step.
		Assert.Equal(-2f, Camera.main.transform.localPosition.x, 3);
	}
}
