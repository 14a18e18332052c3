/*
 * Shows the finished car on the last screen and decides what comes next. Start reads the chosen
 * car and vinyl from GameManager, shows that car with its vinyl texture, picks one of two next
 * buttons from the lock state of cars "4" and "5", and uses Invoke to schedule the sound and ad
 * calls by name. The buttons either leave through GameNavigationController or, for a locked car,
 * fill the InAppPurchases unlock fields that the video popup reads.
 */
using UnityEngine;

public class FinalPhotoPanel : BasePanel {

	public GameObject[] cars;
	public UITexture[] carBodies;
	public UITexture[] vinylsOnCars;
	public GameObject unlockNextButton;
	public GameObject lockNextButton;
	public Texture[] frame;

	void Start() {
		// The unlocked next button appears only when both car "4" and car "5" are unlocked. If
		// either is locked, the locked variant shows instead.
		if (Singleton<GameManager>.Instance.carsDictionary["5"].isLocked || Singleton<GameManager>.Instance.carsDictionary["4"].isLocked) {
			unlockNextButton.SetActive (false);
			lockNextButton.SetActive (true);
		} else {
			unlockNextButton.SetActive (true);
			lockNextButton.SetActive (false);
		}
		GoogleAnalytics.LogScreenView ("Final Screen");
		cars [Singleton<GameManager>.Instance.carSelectionIndex].SetActive (true);
		// The first two cars do not load from folders in index order: index 0 loads from Car2 and
		// index 1 from Car1. This matches how the selection panel maps its Car2 and Car1 buttons
		// to 0 and 1. With index 0 and vinyl 3 the path is "Car2/3".
		if (Singleton<GameManager>.Instance.carSelectionIndex == 0) {
			vinylsOnCars [0].mainTexture = Resources.Load<Texture>("Car2/" + Singleton<GameManager>.Instance.vinylSelectionIndex);
		} else if(Singleton<GameManager>.Instance.carSelectionIndex == 1) {
			vinylsOnCars [1].mainTexture = Resources.Load<Texture>("Car1/" + Singleton<GameManager>.Instance.vinylSelectionIndex);
		} else if(Singleton<GameManager>.Instance.carSelectionIndex == 2) {
			vinylsOnCars [2].mainTexture = Resources.Load<Texture>("Car3/" + Singleton<GameManager>.Instance.vinylSelectionIndex);
		} else if(Singleton<GameManager>.Instance.carSelectionIndex == 3) {
			vinylsOnCars [3].mainTexture = Resources.Load<Texture>("Car4/" + Singleton<GameManager>.Instance.vinylSelectionIndex);
		} else if(Singleton<GameManager>.Instance.carSelectionIndex == 4) {
			vinylsOnCars [4].mainTexture = Resources.Load<Texture>("Car5/" + Singleton<GameManager>.Instance.vinylSelectionIndex);
		} else if(Singleton<GameManager>.Instance.carSelectionIndex == 5) {
			vinylsOnCars [5].mainTexture = Resources.Load<Texture>("Car6/" + Singleton<GameManager>.Instance.vinylSelectionIndex);
		}
		Invoke("CarSound",.7f);
		Invoke("HornSound",2f);
		// The first visit waits ten seconds before the ad and later visits wait five, because the
		// flag is set just after. The selection panel also shows its ad only once this flag is
		// true.
		if (AdvertisementManager.Instance.firstSessionPlayed) {
			Invoke ("ShowAd", 5f);
		} else {
			Invoke ("ShowAd", 10f);
		}
		AdvertisementManager.Instance.firstSessionPlayed = true;
	}

	void ShowAd() {
		AdvertisementManager.Instance.ShowAd (eAdsLoop.GAMEOVER);
	}

	void CarSound() {
		// The int overload excludes its upper bound, so value is 0, 1 or 2 and exactly one engine
		// sound plays.
		int value = Random.Range (0, 3);
		if (value == 0) {
			Singleton<SoundManager>.Instance.PlayCarSound ();
		} else if (value == 1) {
			Singleton<SoundManager>.Instance.PlayCarSound2 ();
		} else if (value == 2) {
			Singleton<SoundManager>.Instance.PlayCarSound3 ();
		}
	}

	void HornSound() {
		Singleton<SoundManager>.Instance.PlayHornSound ();
		// This reschedules itself, so the horn sounds at two seconds and then every five seconds.
		// Nothing in this class cancels it.
		Invoke ("HornSound", 5f);
	}	

	public void OnNextCharacterButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		GameNavigationController.Instance.PopMenuToState (GameNavigationController.GameState.SelectionScene);
	}

	public void PLayAgainLockedButton() {
		Singleton<SoundManager>.Instance.PlayButtonSound ();
		// Car "4" is offered while it is locked, otherwise car "5"; frame[0] and frame[1] must
		// match those two cars. The fields are set before the push because the popup reads them in
		// its Start.
		if (Singleton<GameManager>.Instance.carsDictionary ["4"].isLocked) {
			Singleton<InAppPurchases>.Instance.itemToUnlock = Singleton<GameManager>.Instance.carsDictionary["4"];
			Singleton<InAppPurchases>.Instance.itemToUnlockText="Car4";
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = frame[0];
		} else {
			Singleton<InAppPurchases>.Instance.itemToUnlock = Singleton<GameManager>.Instance.carsDictionary["5"];
			Singleton<InAppPurchases>.Instance.itemToUnlockText="Car5";
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = frame[1];
		}
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
	}
		
	public void OnHomeButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		GameNavigationController.Instance.PopMenuToState (GameNavigationController.GameState.MainMenu);
	}

	public void OnShareButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		NativeShare.Instance.ShareScreenshotWithText ("Hey, Checkout this awesome game, its just amazing.");
	}

	public void OnMoreGamesButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		Singleton<GameManager>.Instance.ShowMoreApps ();
	}
}
