using UnityEngine;

/// <summary>
/// Base of every panel: the state it stands for, and whether it opens over the panel below (a
/// popup) or in its place.
/// </summary>
public class BasePanel : MonoBehaviour {
	public GameNavigationController.GameState state;
	public bool isPopup;
}
