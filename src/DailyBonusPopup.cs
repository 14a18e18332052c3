/*
 * Popup with no setup; closing plays a button sound and pops it.
 */
using UnityEngine;

public class DailyBonusPopup : BasePanel {

	void Start () {
	
	}

	public void OnCloseButtonClicked(){
		Singleton<SoundManager>.Instance.PlayButtonSound();
		GameNavigationController.Instance.PopMenu ();
	}
}
