/*
 * Wraps Unibill in-app billing and single-item rewards for the game. Start checks for the
 * inventory resource, subscribes the handlers and initialises the biller, which restores earlier
 * transactions once ready. A completed purchase of the all-items SKU unlocks every vinyl, colour
 * and car. Any completed purchase also turns on ad-free mode and sets the persisted
 * EverythingUnlocked flag. RewardUser unlocks the single itemToUnlock and routes navigation by
 * item name and stack depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppPurchases : Singleton<InAppPurchases> {

	public const string SKU_PURCHASE_EVERYTHING = "iap_all_g92";

	public Texture itemToUnlockTexture;
	public string itemToUnlockText = string.Empty;
	/// <summary>
	/// Stored as 0 or 1 under its own key, and any nonzero value reads as true; the setter does not
	/// save, and OnPurchaseComplete calls PlayerPrefs.Save right after setting it.
	/// </summary>
	public bool EverythingUnlocked {
		get {
			return PlayerPrefs.GetInt("EverythingUnlocked", 0) == 0 ? false : true;
		}
		set {
			PlayerPrefs.SetInt("EverythingUnlocked", value ? 1 : 0);
		}
	}

	public BaseItem itemToUnlock;

	void Start () {
		// Without the inventory resource, the object deactivates before subscribing, so no billing
		// event reaches these handlers.
		if(Resources.Load ("unibillInventory.json") == null) {
			Debug.LogError( "You must define your purchasable inventory within the inventory editor!" );
			gameObject.SetActive (false);
			return;
		}

		Unibiller.onBillerReady += OnBillerReady;
		Unibiller.onTransactionsRestored += OnTransactionsRestored;
		
		Unibiller.onPurchaseCompleteEvent += OnPurchaseComplete;
		Unibiller.onPurchaseFailed += OnPurchaseFailed;
		Unibiller.onPurchaseRefunded += OnPurchaseRefunded;

		//We call initialise with null, which will pick up the inventory data from the auto-generated inventory file.
		//However, you can provide a populate inventory object here if you wish.
		Unibiller.Initialise(null);

	}
	
	void OnDisable () {
	}

	static Dictionary<string,int> ck;

	void OnBillerReady(UnibillState state) {
		switch ( state ) {
		// Both success states restore earlier purchases, while a critical error only logs.
		case UnibillState.SUCCESS:
			Debug.Log("Unibill Init SUCCESS");
			Unibiller.restoreTransactions();
			return;
		case UnibillState.SUCCESS_WITH_ERRORS:
			Debug.Log("Unibill Init SUCCESS with ERRORS");
			Unibiller.restoreTransactions();
			return;
		case UnibillState.CRITICAL_ERROR:
			Debug.Log("Unibill Init ERROR");
			return;
		}
	}

	void OnPurchaseCancelled ( PurchasableItem purchase ) {
		Debug.Log("Unibill OnPurchaseCancelled : " + purchase.Id);
	}
	
	void OnPurchaseFailed ( Unibill.PurchaseFailedEvent purchase ) {
		Debug.Log("Unibill OnPurchaseFailed : " + purchase.PurchasedItem.Id);
	}
	
	void OnPurchaseRefunded ( PurchasableItem purchase ) {
		Debug.Log("Unibill OnPurchaseRefunded : " + purchase.Id);
	}
	
	void OnTransactionsRestored (bool isRestored) {
		if ( isRestored == false ) {
			Debug.Log("Unibill OnTransactionsRestored FAILED");
			return;
		} 
		if ( isRestored == true ) {
			Debug.Log("Unibill OnTransactionsRestored SUCCESS");
			return;
		}
	}

	/// <summary>
	/// The panel push and every step after the switch run for any purchased id, not only the
	/// all-items SKU.
	/// </summary>
	void OnPurchaseComplete(Unibill.PurchaseEvent purchase) {
		Debug.Log("Unibill OnPurchaseComplete : " + purchase.PurchasedItem.Id);
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.StoreCongratsPopup);
		switch(purchase.PurchasedItem.Id)
		{
			case SKU_PURCHASE_EVERYTHING:
				GoogleAnalytics.LogEvent(Constants.GA_CATEGORY_IAP,Constants.GA_ACTION_TYPE_IAP_SUCCESS,SKU_PURCHASE_EVERYTHING,0);

				foreach (string key in GameManager.Instance.vinylsDictionary.Keys) {
					GameManager.Instance.vinylsDictionary[key].isLocked = false;
				}
				
				foreach (string key in GameManager.Instance.colorsDictionary.Keys) {
					GameManager.Instance.colorsDictionary[key].isLocked = false;
				}
				
				foreach (string key in GameManager.Instance.carsDictionary.Keys) {
					GameManager.Instance.carsDictionary[key].isLocked = false;
				}
				
				break;
			}

		NGUITools.Broadcast("UpdateUIChanges");
		AdvertisementManager.Instance.SetAdsFreeModeEnabled ();
		AdvertisementManager.Instance.HideBannerAd ();
		EmitShineParticles.Instance.EmitTheParticles ();
		EverythingUnlocked = true;
		PlayerPrefs.Save ();
		// Clearing this flag means a later RewardUser call skips the NavigateToSelection broadcast
		// unless something sets it again.
		GameManager.Instance.onUnlockCharacterClicked = false;
	}

	public void purchaseEverything()
	{
		Unibiller.initiatePurchase(Unibiller.GetPurchasableItemById(SKU_PURCHASE_EVERYTHING),string.Empty);
	}

	public void restorePurchases()
	{
		Unibiller.restoreTransactions ();
	}

	/// <summary>
	/// Every step that touches itemToUnlock checks it against null, while the UI broadcast,
	/// particle burst and Congratulations panel run regardless.
	/// </summary>
	public void RewardUser() {
		if (itemToUnlock != null) {
			itemToUnlock.isLocked=false;
		}
		NGUITools.Broadcast("UpdateUIChanges");
		if(itemToUnlock != null && itemToUnlock.itemName == "Car6") {
			GameManager.Instance.LastCarPlayed = true;

		}
		EmitShineParticles.Instance.EmitTheParticles ();
		PlayerPrefs.Save ();
		if (itemToUnlock != null && (itemToUnlock.itemName == "Car4" || itemToUnlock.itemName == "Car5")) {
            // Car4 and Car5 return to the selection screen: at a stack depth of 2 right away, at 4
            // after four seconds, and at any other depth not at all.
            if (GameNavigationController.Instance.navigationStack.Count == 2)
            {
                SelectionScreenPanel();
            }
            else if (GameNavigationController.Instance.navigationStack.Count == 4)
            {
                // Invoked by method name, so renaming SelectionScreenPanel breaks this delayed
                // call without a compile error.
                Invoke("SelectionScreenPanel", 4f);
            }
        }
		if (GameManager.Instance.onUnlockCharacterClicked) {
			NGUITools.Broadcast("NavigateToSelection");
		}
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.Congratulations);
	}

    private void SelectionScreenPanel()
    {
        print("callselection");
        // Pops the navigation stack back down to the selection scene state.
        GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.SelectionScene);
    }
}
