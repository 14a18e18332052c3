/*
 * Offers cars "4" and "5" for a rewarded video, plus an unlock-everything purchase. Awake creates
 * the list and Start fills it, greys and disables each unlocked car's video button, and greys the
 * buy button once everything is unlocked. A category tap first closes the store. If that car is
 * still locked, the tap fills the InAppPurchases unlock fields and shows an incentivized ad
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorePanel : BasePanel {

	public Texture[] itemsTextures;
	public UITexture[] watchVideoButtons;
	private List<BaseItem> categoriesList;
	public UIButton buyButton;
	public Texture watchButtonGreyed;
	public Texture buyButtonGreyed;
	void Awake()
	{
		categoriesList = new List<BaseItem> ();
	}
	void Start()
	{
		GoogleAnalytics.LogScreenView ("StoreScreen");
		// List positions 0 and 1 pair by index with watchVideoButtons and itemsTextures, so those
		// arrays need at least two entries in the same order.
		categoriesList.Add (Singleton<GameManager>.Instance.carsDictionary["4"]);
		categoriesList.Add (Singleton<GameManager>.Instance.carsDictionary["5"]);
		for (int i = 0; i < categoriesList.Count; i++) {
			if (!categoriesList [i].isLocked) {
				watchVideoButtons [i].mainTexture = watchButtonGreyed;
				watchVideoButtons [i].transform.GetComponent<UIButton> ().isEnabled = false;
			}
		}
		if (Singleton<InAppPurchases>.Instance.EverythingUnlocked) {
			buyButton.isEnabled = false;
			buyButton.transform.GetComponent<UITexture> ().mainTexture = buyButtonGreyed;
		}
	}

	public void OnCategoryOneClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
		// An already unlocked car just closes the store and shows no ad.
		if (categoriesList [0].isLocked) {
			Singleton<InAppPurchases>.Instance.itemToUnlockText = "Car4";
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = itemsTextures[0];
			Singleton<InAppPurchases>.Instance.itemToUnlock=categoriesList[0];
			AdvertisementManager.Instance.ShowAd (eAdsLoop.INCENTIVIZED);
		}
	}

	public void OnCategoryTwoClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
		if (categoriesList [1].isLocked) {
			Singleton<InAppPurchases>.Instance.itemToUnlockText = "Car5";
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = itemsTextures[1];
			Singleton<InAppPurchases>.Instance.itemToUnlock=categoriesList[1];
			AdvertisementManager.Instance.ShowAd (eAdsLoop.INCENTIVIZED);
		}
	}

	public void OnCategoryThreeClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
		// The list holds two items, so this guard is false and the third category only closes the
		// store.
		if (categoriesList.Count > 2 && categoriesList [2].isLocked) {
			Singleton<InAppPurchases>.Instance.itemToUnlockText = "Bacons Category";
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = itemsTextures[2];
			Singleton<InAppPurchases>.Instance.itemToUnlock=categoriesList[2];
			AdvertisementManager.Instance.ShowAd (eAdsLoop.INCENTIVIZED);
		}
	}

	public void OnUnlockEverythingClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
		Singleton<InAppPurchases>.Instance.purchaseEverything ();
	}

	public void OnCloseButtonClicked()
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
	}
		
	/// <summary>
	/// Unlike the other buttons, restore leaves the store open.
	/// </summary>
	public void OnRestoreButtonClicked(){
		Singleton<SoundManager>.Instance.PlayButtonSound();
		Singleton<InAppPurchases>.Instance.restorePurchases ();
	}
}
