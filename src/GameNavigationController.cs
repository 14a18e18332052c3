using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens and closes the panels: a fresh instance of the state's prefab on each push, a popup over
/// the panel below and any other panel in its place.
/// </summary>
public class GameNavigationController : MonoBehaviour {

	public enum GameState {
		MainMenu, SelectionScene, CarWashingPanel, CarVinylPanel, FinalPhotoPanel, WatchVideoPopup,
		Congratulations, StoreCongratsPopup, Store, DailyBonus, PrivacyPolicy, RateUsPopup
	}

	public static GameNavigationController Instance;

	// One prefab per state, in the order of GameState.
	public BasePanel[] panelPrefabs;
	public Stack<BasePanel> navigationStack = new Stack<BasePanel> ();

	void Awake () {
		Instance = this;
	}

	void Start () {
		PushPanel (GameState.MainMenu);
	}

	void Update () {
		// The device back key closes the top panel, but never the main menu.
		if (Input.GetKeyDown (KeyCode.Escape) && navigationStack.Count > 1) {
			PopMenu ();
		}
	}

	public void PushPanel (GameState state) {
		if (!panelPrefabs [(int)state].isPopup && navigationStack.Count > 0) {
			Destroy (navigationStack.Peek ().gameObject);
		}
		navigationStack.Push (OpenPanel (state));
	}

	public void PopMenu () {
		BasePanel top = navigationStack.Pop ();
		Destroy (top.gameObject);
		// A panel under a popup is still open; one under a full panel was closed and is made anew.
		if (!top.isPopup && navigationStack.Count > 0) {
			navigationStack.Push (OpenPanel (navigationStack.Pop ().state));
		}
	}

	public void PopMenuToState (GameState state) {
		while (navigationStack.Count > 1 && navigationStack.Peek ().state != state) {
			PopMenu ();
		}
	}

	BasePanel OpenPanel (GameState state) {
		BasePanel panel = Instantiate (panelPrefabs [(int)state]);
		panel.transform.parent = transform;
		panel.gameObject.SetActive (true);
		return panel;
	}
}
