using UnityEngine;
using ChartboostSDK;

public enum eAdsLoop { MAINMENU, INCENTIVIZED, GAMEOVER }

/// <summary>
/// Interstitials, the banner and the rewarded video. Ads-free mode, stored under the key
/// GameManager reads, stops the interstitials and the banner; a watched video rewards the user.
/// </summary>
public class AdvertisementManager : Singleton<AdvertisementManager> {

	public bool firstSessionPlayed;
	public bool isBannerShown;

	void Awake () {
		Chartboost.didCompleteRewardedVideo += OnRewardedVideoCompleted;
	}

	void OnDestroy () {
		Chartboost.didCompleteRewardedVideo -= OnRewardedVideoCompleted;
	}

	public void ShowAd (eAdsLoop adsLoop) {
		if (adsLoop == eAdsLoop.INCENTIVIZED) {
			Chartboost.showRewardedVideo (CBLocation.Default);
		} else if (!GameManager.Instance.isItemsPurchased) {
			Chartboost.showInterstitial (CBLocation.Default);
		}
	}

	void OnRewardedVideoCompleted (CBLocation location, int reward) {
		NGUITools.Broadcast ("RewardUser");
	}

	public void ShowBannerAd () {
		isBannerShown = !GameManager.Instance.isItemsPurchased;
	}

	public void HideBannerAd () {
		isBannerShown = false;
	}

	public void SetAdsFreeModeEnabled () {
		PlayerPrefs.SetString ("IsItemsPurchased", "True");
		GameManager.Instance.isItemsPurchased = true;
	}
}
