/*
 * Shows a timed surprise icon that offers car "6" for a video. Start stores the position of the
 * first locked item under SBOX_ITEMS and hides the box. If an item is still locked, it shows the
 * box three seconds later; twenty seconds after that the box shrinks and hides for good. A click
 * fills the InAppPurchases unlock fields, and RewardUser saves the next position only while the
 * click flag is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurprizeBox : MonoBehaviour {

	private int itemsToUnlockCount;
	public string[] categoriesText;
	public Texture[] categoriesTextures;
	private bool surprizeBoxUsed;
	private bool surprizeBoxClick;
	private int surprizeBoxItemIndex;
	private List<BaseItem> itemsToUnlock;
	void Start() {
		itemsToUnlock = new List<BaseItem> ();
		itemsToUnlock.Add (Singleton<GameManager>.Instance.carsDictionary ["6"]);
		itemsToUnlockCount = itemsToUnlock.Count;
		int nextItem = 0;
		// The scan stops at the first locked item. With car "6" locked, nextItem is 0. With it
		// unlocked, the loop ends at 1, equal to the count, and no icon is scheduled.
		for (; nextItem < itemsToUnlockCount; nextItem++) {
			if (itemsToUnlock [nextItem].isLocked) {
				break;
			}
		}
		PlayerPrefs.SetInt ("SBOX_ITEMS", nextItem);
		PlayerPrefs.Save ();
		gameObject.SetActive (false);
		if (nextItem < itemsToUnlockCount) {
			if (!surprizeBoxUsed) {
				if (AdvertisementManager.Instance.firstSessionPlayed) {
					Invoke ("TurnOnIcon", 3f);
				} else {
					Invoke ("TurnOnIcon", 3f);
				}
			}
		} else {
			gameObject.SetActive (false);
		}
	}

	void TurnOnIcon() {
		EmitShineParticles.Instance.EmitTheParticles();
		gameObject.SetActive (true);
		Invoke ("TurnOffIcon", 20f);
	}

	void TurnOffIcon() {
		gameObject.GetComponent<TweenScale> ().PlayReverse ();
		Invoke ("TurnOffSurprizeBox", 1f);
	}

	public void OnSurprizeBoxClicked() 
	{
		Singleton<SoundManager>.Instance.PlayButtonSound();
		surprizeBoxClick = true;
		int nextItem = PlayerPrefs.GetInt ("SBOX_ITEMS", 0);
		for (; nextItem < itemsToUnlockCount; nextItem++) {
			if (itemsToUnlock [nextItem].isLocked) {
				break;
			}
		}
		PlayerPrefs.SetInt ("SBOX_ITEMS", nextItem);
		PlayerPrefs.Save ();
		if (nextItem < itemsToUnlockCount) {
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock [nextItem];
			Singleton<InAppPurchases>.Instance.itemToUnlockText=categoriesText [nextItem];
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = categoriesTextures [nextItem];
			// This is the position after the offered item, for example 1 for car "6". RewardUser
			// saves it so the next scan starts past that item.
			surprizeBoxItemIndex = nextItem + 1;
			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.WatchVideoPopup);
		}
	}

	public void TurnOffSurprizeBox() 
	{
		surprizeBoxUsed = true;
		gameObject.SetActive (false);
	}

	public void RewardUser() 
	{
		if (surprizeBoxClick) {
			PlayerPrefs.SetInt ("SBOX_ITEMS", surprizeBoxItemIndex);
			TurnOffSurprizeBox ();
		}
	}

	public void ToggleSurprizeBoxClicked() 
	{
		// The video popup's cancel broadcasts this, so after a declined offer RewardUser does
		// nothing until the box is clicked again.
		if (surprizeBoxClick) {
			surprizeBoxClick = false;
		}
	}
}
