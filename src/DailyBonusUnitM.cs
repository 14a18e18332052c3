/*
 * Grants one locked item per visit once enough hours have passed, keeping the last grant time and
 * the next item index in PlayerPrefs. Start fills a nine-item list and then runs three steps in
 * order. It writes first-run state. IsBonusReady recomputes the index from lock flags and, when an
 * item is due, hands its texture and name to InAppPurchases. Finally, every item below the saved
 * index is unlocked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyBonusUnitM : MonoBehaviour {
	
	//Access to the other scripts
	private static DailyBonusUnitM instance;

	public static DailyBonusUnitM Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<DailyBonusUnitM>();
			}
			return instance;
		}
		set
		{
			instance = value;
		}
	}
	private const string GAME_LAST_OPENED = "GameLastOpened";
	private const string Daily_Bonus_Index = "DailyBonusIndex";

	/// <summary>
	/// hoursSlots, itemsName and itemsTextures are read by the same index, so each needs at least
	/// DBitemsCount entries, and DBitemsCount must not exceed the nine items added in Start.
	/// </summary>
	public int[] hoursSlots;
	public string[] itemsName;
	public Texture2D[] itemsTextures;
	public int DBitemsCount;
	private List<BaseItem> dailyBonusItems;

	void Start()
	{
		dailyBonusItems=new List<BaseItem>();
		AddDailyBonusItem(GameManager.Instance.vinylsDictionary["3"]);
		AddDailyBonusItem(GameManager.Instance.colorsDictionary["3"]);
		AddDailyBonusItem(GameManager.Instance.vinylsDictionary["4"]);
		AddDailyBonusItem(GameManager.Instance.colorsDictionary["4"]);
		AddDailyBonusItem(GameManager.Instance.vinylsDictionary["5"]);
		AddDailyBonusItem(GameManager.Instance.colorsDictionary["5"]);
		AddDailyBonusItem(GameManager.Instance.colorsDictionary["6"]);
		AddDailyBonusItem(GameManager.Instance.colorsDictionary["7"]);
		AddDailyBonusItem(GameManager.Instance.vinylsDictionary["6"]);
		
		// IsBonusReady saves the index that UnlockDailyBonusItems then reads, so these calls must
		// stay in this order.
		InitializeDailyGameBonus();
		IsBonusReady();
		UnlockDailyBonusItems();
	}

	void InitializeDailyGameBonus()
	{
		DateTime timeToCompare = System.DateTime.Now;
		// With no stored time, the default is the current time's string, so the comparison below
		// matches and the first-run state and first notification are written.
		DateTime aDate = Convert.ToDateTime(PlayerPrefs.GetString(GAME_LAST_OPENED,timeToCompare.ToString()));

		if(aDate.ToString().CompareTo(timeToCompare.ToString())==0) {
			SaveCurrentTime();
		}
	}

	void SaveCurrentTime()
	{
		PlayerPrefs.SetString(GAME_LAST_OPENED, System.DateTime.Now.ToString());
		PlayerPrefs.SetInt(Daily_Bonus_Index, 0);
		PlayerPrefs.Save();
		ScheduleDailyBonusNotification("Congratulations","You have just unlocked "+itemsName[0]+". Play "+Constants.GAME_NAME+" daily to unlock more items",hoursSlots[0]);
	}
	
	public void IsBonusReady()
	{
		DateTime timeNow = System.DateTime.Now;
		DateTime lastVisit = Convert.ToDateTime(PlayerPrefs.GetString(GAME_LAST_OPENED,timeNow.ToString()));
		
		TimeSpan timeSpan = timeNow.Subtract(lastVisit);
		int dailyBonusItemUnlockIndex = PlayerPrefs.GetInt(Daily_Bonus_Index, 0);
		
		int j=0;
		// Finds the first still-locked item; if none of the first DBitemsCount items is locked, j
		// ends at DBitemsCount and no bonus is granted.
		for(j=0;j<DBitemsCount;j++) {
			if(dailyBonusItems[j].isLocked) {
				break;
			}
			else {
				continue;
			}
		}
		dailyBonusItemUnlockIndex = j;
		print(dailyBonusItemUnlockIndex);
		PlayerPrefs.SetInt(Daily_Bonus_Index,dailyBonusItemUnlockIndex);
		PlayerPrefs.Save();
		// Example: items 0 and 1 unlocked, hoursSlots[2] = 48 and a last grant 50 hours ago give
		// index 2 with 50 >= 48, so item 2 is granted and index 3 is stored.
		if (dailyBonusItemUnlockIndex < DBitemsCount && timeSpan.TotalHours >= hoursSlots[dailyBonusItemUnlockIndex])
		{
			PlayerPrefs.SetString(GAME_LAST_OPENED, timeNow.ToString());

			InAppPurchases.Instance.itemToUnlockTexture = itemsTextures[dailyBonusItemUnlockIndex];
			InAppPurchases.Instance.itemToUnlockText = itemsName[dailyBonusItemUnlockIndex];

			// Invoked by method name, so renaming PushCongratsPopup stops the popup without a
			// compile error; the delay is in seconds.
			Invoke("PushCongratsPopup",2);
			//Schedules next notification
			if(dailyBonusItemUnlockIndex < DBitemsCount-1) {
				ScheduleDailyBonusNotification("Congratulations","You have just unlocked "+itemsName[dailyBonusItemUnlockIndex+1]+ 
				                               			" Play "+Constants.GAME_NAME+" daily to unlock more items",hoursSlots[dailyBonusItemUnlockIndex+1]);
			}

			dailyBonusItemUnlockIndex++;
			
			PlayerPrefs.SetInt(Daily_Bonus_Index,dailyBonusItemUnlockIndex);
		}
	}

	void PushCongratsPopup () {
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.Congratulations);

	}
	
	void UnlockDailyBonusItems()
	{
		int unlockLimit = PlayerPrefs.GetInt(Daily_Bonus_Index);
		
		// A stored index above DBitemsCount unlocks nothing rather than being clamped.
		if(unlockLimit <= DBitemsCount) {
			for(int i=0; i < unlockLimit; i++) {
				dailyBonusItems[i].isLocked = false;
			}
		}
	}

	
	void AddDailyBonusItem(BaseItem item)
	{
		dailyBonusItems.Add(item);
	}
	
	void AddDailyBonusItems(BaseItem[] items)
	{
		
	}
	
	void ScheduleDailyBonusNotification(string title, string notificationMessage,int nextScheduleHours) {
		// Hours become a delay in seconds, for example 24 hours gives 86400; the notification id
		// comes from NGUITools.RandomRange(2000,3000).
		TimeSpan nextScheduleSpan = new TimeSpan(nextScheduleHours, 0, 0);
		UnityLocalNotification.SendNotification(NGUITools.RandomRange(2000,3000), (long)nextScheduleSpan.TotalSeconds , title, 
		                                        notificationMessage, new Color32(0xff, 0xff, 0xff, 0xff), 
		                                        true,true,true,string.Empty, UnityLocalNotification.NotificationExecuteMode.Inexact);
		
	}
}
