/*
 * Persistent singleton for state shared across the whole game: the selected car and vinyl, the
 * pause and sound flags, the purchase flag, and item dictionaries loaded in Awake. It also shows
 * Chartboost's more-apps page when one is available.
 */
using UnityEngine;
using unitycoder_MobilePaint;
using System.Collections.Generic;
using ChartboostSDK;

public class GameManager : Singleton<GameManager> 
{
	public bool isItemsPurchased;
	public Player player;
	public bool onUnlockCharacterClicked;
	public MobilePaint mobilePaint;
	public int carSelectionIndex;
	public string vinylSelectionIndex;
	public bool LastCarPlayed;
	public bool isPaused;
	public bool isSoundPaused;
	public Dictionary<string, BaseItem> vinylsDictionary;
	public Dictionary<string, BaseItem> colorsDictionary;
	public Dictionary<string, BaseItem> carsDictionary;

	public void PauseGame()
	{
		isPaused = true;
		// A time scale of 0 halts Time.deltaTime-based movement until UnPauseGame sets it back to
		// 1.
		Time.timeScale = 0f;
	}

	public void UnPauseGame()
	{
		isPaused = false;
		Time.timeScale = 1f;
	}

	void Awake ()
	{
		// Destroy only takes effect at the end of the frame, so a duplicate still runs the rest of
		// Awake.
		if (GameObject.FindGameObjectsWithTag("GameManager").Length > 1) 
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}

		GameManager.Instance.isSoundPaused = false;

		vinylsDictionary = DataProvider.GetVynilsDictionary ();
		colorsDictionary = DataProvider.GetColorsDictionary ();
		carsDictionary = DataProvider.GetCarsDictionary ();

		// The flag is true only when the stored string is exactly "True". A missing key returns an
		// empty string and gives false.
		if (PlayerPrefs.GetString ("IsItemsPurchased") != "True") 
		{
			isItemsPurchased = false;
		} 
		else 
		{
			isItemsPurchased = true;
		}
	}

	public void OnDestroy() 
	{
		if (GameObject.FindGameObjectsWithTag("GameManager").Length < 1) 
		{
			Singleton<GameManager>.applicationIsQuitting = true;
		}
	}

	public void ShowMoreApps()
	{
		if (Chartboost.hasMoreApps (CBLocation.Default)) 
		{
			Chartboost.showMoreApps (CBLocation.Default);
		}
	}
}
