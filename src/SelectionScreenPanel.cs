/*
 * Builds the car selection grid from GameManager's cars dictionary and sends a tap on a car either
 * to washing or to the unlock popup. Start logs the screen, shows the banner and plays the
 * throttle sound after half a second. It schedules an interstitial only once FinalPhotoPanel has
 * set firstSessionPlayed. Each car handler uses the tapped GameObject's name as its dictionary
 * key. An unlocked car writes a fixed carSelectionIndex that FinalPhotoPanel later reads. A locked
 * car copies its name and texture into InAppPurchases and then pushes WatchVideoPopup.
 */
using UnityEngine;

public class SelectionScreenPanel : BasePanel {

	public GameObject[] eyeBlinks;
	/// <summary>
	/// Holds the item from the most recent tap, locked or not, and is overwritten on every car
	/// click.
	/// </summary>
	private BaseItem itemsToUnlock;
	public GameObject[] carsInGrid;
	public void Start() {
		GoogleAnalytics.LogScreenView ("Selection Screen");
		AdvertisementManager.Instance.ShowBannerAd ();
		Invoke ("OnThrotleSound", .5f);
		// There is no interstitial on the first pass through this screen, because FinalPhotoPanel
		// sets this flag in its Start.
		if (AdvertisementManager.Instance.firstSessionPlayed) {
			Invoke ("ShowAd", 3f);
			Debug.Log ("add");
		} 
		InitializeCarsArray ();
	}

	public void InitializeCarsArray() {
		// The dictionary indexer throws when a key is missing, so this log and the check below
		// need a car with key "6".
		Debug.Log (Singleton<GameManager>.Instance.carsDictionary ["6"].isLocked);
		int slotIndex = 0;
		// slotIndex advances for every key, locked or not. Slot n therefore matches the nth key
		// in the dictionary's enumeration, and carsInGrid needs at least as many slots as there
		// are keys.
		foreach (string key in Singleton<GameManager>.Instance.carsDictionary.Keys) {
			if (!Singleton<GameManager>.Instance.carsDictionary [key].isLocked) {
				// An unlocked car has its first child turned off and its slot turned on. Locked
				// slots keep whatever state the scene gave them, so this pass only ever reveals
				// slots.
				carsInGrid[slotIndex].transform.GetChild(0).gameObject.SetActive(false);
				// The flag is set only while handling an unlocked key and is never cleared here.
				// When car "6" is unlocked it is itself such a key, so in that case the flag ends
				// true.
				if (!Singleton<GameManager>.Instance.carsDictionary ["6"].isLocked) {
					Singleton<GameManager>.Instance.LastCarPlayed = true;
				}
				carsInGrid [slotIndex].gameObject.SetActive (true);
			}
			slotIndex++;

		}
	}
	void ShowAd() {
		AdvertisementManager.Instance.ShowAd (eAdsLoop.MAINMENU);
	}

	void OnThrotleSound() {
		Singleton<SoundManager>.Instance.PlayThrotleSound ();
	}

	/// <summary>
	/// Car1 maps to index 1 and Car2 to index 0, while Car3 to Car6 map to 2 to 5. FinalPhotoPanel
	/// relies on this pairing when it picks the vinyl folder. The GameObject's name must equal a
	/// dictionary key or the lookup throws.
	/// </summary>
	public void OnCar1Clicked(GameObject car) {
		itemsToUnlock=Singleton<GameManager>.Instance.carsDictionary[car.name];
		if(!Singleton<GameManager>.Instance.carsDictionary[car.name].isLocked){
			Singleton<GameManager>.Instance.carSelectionIndex = 1;
			Singleton<SoundManager>.Instance.PlayCarStartSound ();
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarWashingPanel);
		}else{
			// The three unlock fields must be filled before the push, because WatchVideoPopup
			// reads them in its Start. The texture comes from the tapped car's own UITexture.
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.carsDictionary[car.name].itemName;
			Debug.Log(car.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = car.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	public void OnCar2Clicked(GameObject car) {
		itemsToUnlock=Singleton<GameManager>.Instance.carsDictionary[car.name];
		if(!Singleton<GameManager>.Instance.carsDictionary[car.name].isLocked){
			Singleton<GameManager>.Instance.carSelectionIndex = 0;
			Singleton<SoundManager>.Instance.PlayCarStartSound ();
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarWashingPanel);
		}else{
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.carsDictionary[car.name].itemName;
			Debug.Log(car.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = car.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	public void OnCar3Clicked(GameObject car) {
		itemsToUnlock=Singleton<GameManager>.Instance.carsDictionary[car.name];
		if(!Singleton<GameManager>.Instance.carsDictionary[car.name].isLocked){
			Singleton<GameManager>.Instance.carSelectionIndex = 2;
			Singleton<SoundManager>.Instance.PlayCarStartSound ();
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarWashingPanel);
		}else{
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.carsDictionary[car.name].itemName;
			Debug.Log(car.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = car.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	public void OnCar4Clicked(GameObject car) {
		itemsToUnlock=Singleton<GameManager>.Instance.carsDictionary[car.name];
		if(!Singleton<GameManager>.Instance.carsDictionary[car.name].isLocked){
			Singleton<GameManager>.Instance.carSelectionIndex = 3;
			Singleton<SoundManager>.Instance.PlayCarStartSound ();
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarWashingPanel);
		}else{
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.carsDictionary[car.name].itemName;
			Debug.Log(car.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = car.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	public void OnCar5Clicked(GameObject car) {
		itemsToUnlock=Singleton<GameManager>.Instance.carsDictionary[car.name];
		if(!Singleton<GameManager>.Instance.carsDictionary[car.name].isLocked){
			Singleton<GameManager>.Instance.carSelectionIndex = 4;
			Singleton<SoundManager>.Instance.PlayCarStartSound ();
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarWashingPanel);
		}else{
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.carsDictionary[car.name].itemName;
			Debug.Log(car.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = car.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	public void OnCar6Clicked(GameObject car) {
		itemsToUnlock=Singleton<GameManager>.Instance.carsDictionary[car.name];
		if(!Singleton<GameManager>.Instance.carsDictionary[car.name].isLocked){
			Singleton<GameManager>.Instance.carSelectionIndex = 5;
			Singleton<SoundManager>.Instance.PlayCarStartSound ();
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarWashingPanel);
		}else{
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.carsDictionary[car.name].itemName;
			Debug.Log(car.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = car.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	/// <summary>
	/// Reruns the grid pass. Because that pass only activates slots, calling it after an unlock
	/// reveals the new car without hiding any other.
	/// </summary>
	void UpdateUIChanges() {
		InitializeCarsArray ();
	}
}
