/*
 * Tests that drive the car flow through scripted taps, drags, waits and a back step, covering
 * selection, washing, vinyl and colour decoration, the final photo and the viewport camera. Each
 * test checks the navigation top, the state on the game object and fields of the active screens.
 * Several tests also search the printed output that the stubs write: sounds, particles, share text
 * and ad lines. Some tests take a mark first, so that they search only the output printed after
 * it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GameState = GameNavigationController.GameState;

public class CarTests : GameTest {
	[Fact]
	public void AFreeCarOpensTheWashingScreenByItsButtonsOwnIndex() {
		// The tap for car 2 must give index 0, and car 1 below must give index 1, so the index
		// follows the button's order and not the number in the tap.
		Play(ToSelection, "tap SelectionScreenPanel OnCar2Clicked 2");
		Assert.Equal(GameState.CarWashingPanel, Top);
		Assert.Equal(0, Game.carSelectionIndex);
		Assert.True(Active<CarWashingPanel>().cars[0].activeSelf);
		Play("back", "tap SelectionScreenPanel OnCar1Clicked 1");
		Assert.Equal(1, Game.carSelectionIndex);
		Assert.Contains("Sound: carStart", Printed());
	}

	[Fact]
	public void ALockedCarOpensTheUnlockPopupWithItsPictureCappedAt90() {
		Play(ToSelection, "tap SelectionScreenPanel OnCar4Clicked 4");
		Assert.Equal(GameState.WatchVideoPopup, Top);
		WatchVideoPopup popup = Active<WatchVideoPopup>();
		Assert.Equal("Car4", popup.itemToUnloclText.text);
		Assert.Equal("car4", popup.itemToUnlockTexture.mainTexture.name);
		// A locked car's picture is shown at 90 by 60, its long side capped at 90; the colour
		// popup below expects 60 by 90.
		Assert.Equal((90, 60), (popup.itemToUnlockTexture.width, popup.itemToUnlockTexture.height));
		// The selection screen stays active behind the popup.
		Assert.NotNull(Active<SelectionScreenPanel>());
	}

	[Fact]
	public void WashingRunsEachToolInTurnOverTheSharedBar() {
		Play(ToSelection, "tap SelectionScreenPanel OnCar1Clicked 1");
		CarWashingPanel washing = Active<CarWashingPanel>();
		UIProgressBar bar = Active<Shampoo>().progressBar;
		// Tools used out of turn (sponge, hose and brush before the shampoo) must leave the bar at
		// zero.
		Play("tap Sponge OnSpongePressed", "drag Sponge Soap 50", "drag Hose HoseCol 1", "drag Brush FWheelSoap 50");
		Assert.Equal(0f, bar.value);
		Vector3 home = Active<Shampoo>().shampooParent.transform.position;
		// The shampoo is moved away so the check after release shows it going back to its starting
		// place.
		Active<Shampoo>().shampooParent.transform.position = new Vector3(200f, 100f, 0f);
		Play("tap Shampoo OnShampooPressed", "drag Shampoo Shampoo 400");
		Assert.True(bar.value > 0.999f);
		Assert.Contains("Sound: soap (loop)", Printed());
		Play("tap Shampoo OnShampooReleased", "wait 1.1");
		Assert.Equal(0f, bar.value);
		Assert.Equal(home, Active<Shampoo>().shampooParent.transform.position);
		// The bright (r == 1) mark moves one button on with each tool: after the shampoo it is on
		// button 0, after the sponge on 1, after the hose on 2.
		Assert.True(washing.screenButton[0].color.r == 1f && washing.screenButton[1].color.r < 1f);
		Play("tap Sponge OnSpongePressed", "drag Sponge Soap 250", "tap Sponge OnSpongeReleased", "wait 1.1");
		Assert.Null(GameObject.FindWithTag("Shampoo"));
		Assert.True(washing.screenButton[0].color.r < 1f && washing.screenButton[1].color.r == 1f);
		Play("tap Hose OnHosePressed", "drag Hose HoseCol 1", "tap Hose OnHoseReleased", "wait 1.1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("HoseCol"));
		Assert.True(washing.screenButton[1].color.r < 1f && washing.screenButton[2].color.r == 1f);
		Play("tap Brush OnBrushPressed", "drag Brush FWheelSoap 250");
		// A 250 drag on the front wheel alone fills half the bar, to two decimal places; the rear
		// wheel fills the rest.
		Assert.Equal(0.5f, bar.value, 2);
		Play("drag Brush RWheelSoap 250", "tap Brush OnBrushReleased", "wait 1.1");
		Assert.Equal(12, GameObject.FindGameObjectsWithTag("Tyres").Length);
		Play("tap Hose OnHosePressed", "drag Hose Tyres 1", "tap Hose OnHoseReleased", "wait 1.1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Tyres"));
		// The particle stub prints one line per Emit, so this counts five shine emits by exact
		// line match.
		Assert.Equal(5, Printed().Split('\n').Count(l => l == "Particles: Shine"));
		Play("tap CarWashingPanel OnNextButtonClicked");
		Assert.Equal(GameState.CarVinylPanel, Top);
	}

	[Fact]
	public void DecorationPutsVinylsAndColoursOnTheChosenCar() {
		Play(ToSelection, "tap SelectionScreenPanel OnCar2Clicked 2", "tap CarWashingPanel OnNextButtonClicked");
		CarVinylPanel vinyl = Active<CarVinylPanel>();
		Play("tap CarVinylPanel OnVinylButtonSelection 1");
		Assert.Equal("1", Game.vinylSelectionIndex);
		Assert.Equal(32, vinyl.vinylsOnCars[0].mainTexture.width);
		Play("tap CarVinylPanel OnDeleteButtonClicked");
		// Deleting sets the vinyl index to "20" and clears the texture on the car.
		Assert.Equal("20", Game.vinylSelectionIndex);
		Assert.Null(vinyl.vinylsOnCars[0].mainTexture);
		Play("tap CarVinylPanel OnColorButtonClicked", "tap CarVinylPanel OnColorButtonSelection 0");
		Assert.False(vinyl.sideGrids[0].activeSelf);
		Material body = vinyl.carBodies[0].material;
		// Colour 0 writes hue shift 80, saturation 4 and value 1.2 into the body material; the bin
		// below sets all three to 1.
		Assert.Equal((80f, 4f, 1.2f), (body.GetFloat("_HueShift"), body.GetFloat("_Sat"), body.GetFloat("_Val")));
		Play("tap CarVinylPanel OnColorButtonSelection bin");
		Assert.Equal((1f, 1f, 1f), (body.GetFloat("_HueShift"), body.GetFloat("_Sat"), body.GetFloat("_Val")));
		Play("tap CarVinylPanel OnColorButtonSelection 5");
		Assert.Equal(GameState.WatchVideoPopup, Top);
		Assert.Equal("Color", Active<WatchVideoPopup>().itemToUnloclText.text);
		Assert.Equal((60, 90), (Active<WatchVideoPopup>().itemToUnlockTexture.width, Active<WatchVideoPopup>().itemToUnlockTexture.height));
		Play("tap WatchVideoPopup OnCancelButtonClicked", "tap CarVinylPanel OnVinylButtonClicked", "tap CarVinylPanel OnVinylButtonSelection 6");
		// Locked vinyl 6 becomes the in-app purchase's item to unlock, as the very same dictionary
		// entry.
		Assert.Same(Game.vinylsDictionary["6"], InAppPurchases.Instance.itemToUnlock);
		Play("tap WatchVideoPopup OnCancelButtonClicked", "tap CarVinylPanel OnVinylButtonSelection 2", "tap CarVinylPanel OnNextButtonClicked");
		Assert.Equal(GameState.FinalPhotoPanel, Top);
		Assert.Equal(32, Active<FinalPhotoPanel>().vinylsOnCars[0].mainTexture.width);
	}

	[Fact]
	public void FinalPhotoPlaysItsSoundsAdsAndButtons() {
		int mark = Mark;
		Play(ToSelection);
		Play(ToFinalPhoto);
		FinalPhotoPanel photo = Active<FinalPhotoPanel>();
		Assert.True(photo.cars[1].activeSelf);
		Assert.True(photo.lockNextButton.activeSelf && !photo.unlockNextButton.activeSelf);
		Play("wait 0.8");
		// Within 0.8 s one car sound is printed: "car", "car2" or "car3".
		Assert.Matches("Sound: car[23]?\n", Printed(mark));
		Play("wait 1.3");
		Assert.Contains("Sound: horn", Printed(mark));
		Play("wait 5");
		// By 7.1 s in all, two horns have played and no interstitial has appeared yet; one appears
		// by 10.1 s.
		Assert.Equal(2, Printed(mark).Split('\n').Count(l => l == "Sound: horn"));
		Assert.DoesNotContain("interstitial", Printed(mark));
		Play("wait 3");
		Assert.Contains("Chartboost: interstitial", Printed(mark));
		Play("tap FinalPhotoPanel OnShareButtonClicked", "tap FinalPhotoPanel OnMoreGamesButtonClicked");
		Assert.Contains("Share: ", Printed(mark));
		Assert.Contains("Chartboost: more apps", Printed(mark));
		Play("tap FinalPhotoPanel OnNextCharacterButtonClicked");
		Assert.Equal(GameState.SelectionScene, Top);
		Play(ToFinalPhoto);
		mark = Mark;
		// On the second visit the interstitial comes within 5.1 s of the mark.
		Play("wait 5.1");
		Assert.Contains("Chartboost: interstitial", Printed(mark));
		Play("tap FinalPhotoPanel OnHomeButtonClicked");
		Assert.Equal(GameState.MainMenu, Top);
		// Going home leaves the main menu as the only entry on the navigation stack.
		Assert.Single(GameNavigationController.Instance.navigationStack);
	}

	[Fact]
	public void TheLockedNextButtonOffersCar4ThenCar5() {
		Play(ToSelection);
		Play(ToFinalPhoto);
		Play("tap FinalPhotoPanel PLayAgainLockedButton");
		Assert.Equal("Car4", Active<WatchVideoPopup>().itemToUnloclText.text);
		Play("tap WatchVideoPopup OnWatchVideoButtonClicked");
		Assert.False(Game.carsDictionary["4"].isLocked);
		// Once car 4 is unlocked, the same locked button offers car 5 with its frame picture.
		Play("tap FinalPhotoPanel PLayAgainLockedButton");
		Assert.Equal("Car5", Active<WatchVideoPopup>().itemToUnloclText.text);
		Assert.Equal("car5Frame", Active<WatchVideoPopup>().itemToUnlockTexture.mainTexture.name);
		Play("tap WatchVideoPopup OnWatchVideoButtonClicked", "wait 7", "tap FinalPhotoPanel OnNextCharacterButtonClicked");
		Play(ToFinalPhoto);
		// With car 5 unlocked too, the final photo shows the unlocked next button.
		Assert.True(Active<FinalPhotoPanel>().unlockNextButton.activeSelf);
	}

	[Fact]
	public void ViewportCameraFollowsTheCornersAndTurnsOffWhileTheyAreHidden() {
		Play(ToSelection);
		Play(ToFinalPhoto);
		UIViewport viewport = Active<UIViewport>();
		Camera camera = viewport.GetComponent<Camera>();
		// The rects are compared as strings, so fields that differ only in float rounding still
		// match.
		Assert.Equal(new Rect(0.1f, 0.2f, 0.4f, 0.6f).ToString(), camera.rect.ToString());
		Assert.Equal(0.6f, camera.orthographicSize, 3);
		viewport.topLeft.gameObject.SetActive(false);
		Play("wait 0.1");
		// Hiding one corner turns the camera off within 0.1 s.
		Assert.False(camera.enabled);
	}
}
