/*
 * Shows the unlocked item's name and texture from InAppPurchases, fades out after 5 seconds, and
 * pops itself 1 second after the fade starts.
 */
using UnityEngine;

public class CongratzPopup : BasePanel {
	public UITexture imageHolder;
	public UILabel imageName;

	void Start () {
		imageName.text = Singleton<InAppPurchases> .Instance.itemToUnlockText;
		imageHolder.mainTexture = Singleton<InAppPurchases> .Instance.itemToUnlockTexture;

		imageHolder.MakePixelPerfect ();
		// Caps the longer side at 290 and lets the other follow the aspect; for example, a 580x400
		// texture takes the width branch and shows 290 wide, as does a square one.
		if(Singleton<InAppPurchases> .Instance.itemToUnlockTexture.height>Singleton<InAppPurchases> .Instance.itemToUnlockTexture.width){
			if(Singleton<InAppPurchases> .Instance.itemToUnlockTexture.height>290){
				imageHolder.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				imageHolder.height = 290;
			}
		}else{
			if(Singleton<InAppPurchases> .Instance.itemToUnlockTexture.width>290){
				imageHolder.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				imageHolder.width = 290;
			}
		}


		Invoke("HidePopup", 5f);
	}

	void HidePopup () {
		gameObject.GetComponent<TweenAlpha>().PlayForward();
		Invoke ("PopPanel", 1f);
	}

	void PopPanel () {
		GameNavigationController.Instance.PopMenu ();
	}
}
