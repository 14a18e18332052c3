/*
 * Shows whichever item the opening panel left in InAppPurchases, using its texture and text, and
 * offers a rewarded video, the store or a full unlock.
 */
using UnityEngine;

public class WatchVideoPopup : BasePanel {

	public UITexture itemToUnlockTexture;
	public UILabel itemToUnloclText;
	void Start()
	{
		itemToUnlockTexture.mainTexture = Singleton<InAppPurchases>.Instance.itemToUnlockTexture;
		itemToUnloclText.text = Singleton<InAppPurchases>.Instance.itemToUnlockText;
		// The widget first takes the texture's own size, then its longer side is capped at 90 with
		// the aspect ratio kept: a 180 by 120 texture becomes 90 by 60. Square textures take the
		// width branch.
		itemToUnlockTexture.MakePixelPerfect ();
		if (Singleton<InAppPurchases>.Instance.itemToUnlockTexture.height > Singleton<InAppPurchases>.Instance.itemToUnlockTexture.width) {
			if (Singleton<InAppPurchases>.Instance.itemToUnlockTexture.height > 90) {
				itemToUnlockTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				itemToUnlockTexture.height = 90;
			}
		} else {
			if (Singleton<InAppPurchases>.Instance.itemToUnlockTexture.width > 90) {
				itemToUnlockTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				itemToUnlockTexture.width = 90;
			}
		}
	}
	public void OnWatchVideoButtonClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
		AdvertisementManager.Instance.ShowAd (eAdsLoop.INCENTIVIZED);
	}
	public void OnStoreButtonClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.Store);
	}
	public void OnUnlockEverythingClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		Singleton<InAppPurchases>.Instance.purchaseEverything ();
		GameNavigationController.Instance.PopMenu ();
	}
	public void OnCancelButtonClicked()
	{
		if (Singleton<GameManager>.Instance.onUnlockCharacterClicked) {
			Singleton<GameManager>.Instance.onUnlockCharacterClicked = false;
		}
		Singleton<SoundManager>.Instance.PlayButtonSound();
		// This is sent by message name, so the surprise box drops its pending click and gives no
		// reward after this cancel.
		NGUITools.Broadcast ("ToggleSurprizeBoxClicked");
		GameNavigationController.Instance.PopMenu ();
	}
}
