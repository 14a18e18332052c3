/*
 * Mirrors the global AudioListener volume in a pair of sound icons and hides the banner ad on
 * entry. It pushes the selection, privacy, rating, daily bonus and store panels onto
 * GameNavigationController.
 */
using UnityEngine;

public class MainMenuPanel : BasePanel {

	public GameObject soundOn;
	public GameObject soundOff;
	bool isPressed=true;

	void Start() {
		GoogleAnalytics.LogScreenView ("MainMenu Screen");
		// Icons and the button's state follow the global listener volume, so a mute set earlier
		// still shows when the menu is rebuilt and the next tap unmutes.
		isPressed = AudioListener.volume != 0f;
		if (AudioListener.volume == 0f) {
			soundOff.SetActive (true);
			soundOn.SetActive (false);
		} else {
			soundOff.SetActive (false);
			soundOn.SetActive (true);
		}
		// The selection panel turns the banner on in its Start, and this menu hides it again.
		AdvertisementManager.Instance.HideBannerAd ();
	}

	void Update() {
	}

	public void OnPlayButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.SelectionScene);
	}

	public void OnPrivacyPolicyButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.PrivacyPolicy);
	}

	public void OnSoundButtonClickecd() {
		// isPressed true means sound is on. Each tap flips the volume between 0 and 1 and swaps
		// the active icon, so the flag and the icons must change together to stay in step.
		if (isPressed) {
			AudioListener.volume = 0f;
			Singleton<SoundManager>.Instance.PlayButtonClickSound ();
			soundOff.SetActive (true);
			soundOn.SetActive (false);
			isPressed = false;
		} else {
			// Volume is restored before the click sound plays, so the unmute tap can be heard.
			AudioListener.volume = 1f;
			Singleton<SoundManager>.Instance.PlayButtonClickSound ();
			soundOn.SetActive (true);
			soundOff.SetActive (false);
			isPressed = true;
		}
	}

	public void OnMoreGamesButtonClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		Singleton<GameManager>.Instance.ShowMoreApps ();
	}

	public void OnFeedBackClicked() {
		Singleton<SoundManager>.Instance.PlayButtonClickSound ();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.RateUsPopup);
	}
	public void OnClickDailyBonus(){
		Singleton<SoundManager>.Instance.PlayButtonSound ();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.DailyBonus);
	}
	public void OnClickStore(){
		Singleton<SoundManager>.Instance.PlayButtonSound ();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.Store);
	}
}
