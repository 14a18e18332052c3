/*
 * Shows the selected car for washing, greys every screen button, and copies the materials of the
 * selected car's mobile foam mesh objects onto its body, front-tyre and rear-tyre foam widgets;
 * the next button moves on to the vinyl panel.
 */
using UnityEngine;

public class CarWashingPanel : BasePanel {
	public GameObject[] cars;
	public UITexture[] foamTex;
	public GameObject[] mobileFoamTex;
	public UITexture[] fTyresFoamTex;
	public UITexture[] rTtyresFoamTex;
	public GameObject[] mobileFTyreFoamTex;
	public GameObject[] mobileRTyreFoamTex;
	public UITexture[] screenButton;

	void Start (){
		GoogleAnalytics.LogScreenView("Car Washing Screen");

		cars [Singleton<GameManager>.Instance.carSelectionIndex].SetActive (true);
		for(int i = 0; i<screenButton.Length; i++){
			screenButton[i].color = Color.gray;
		}
		// The six arrays used here are all indexed by carSelectionIndex, and each mobile object
		// needs a MeshRenderer for its material to be read.
		foamTex[Singleton<GameManager>.Instance.carSelectionIndex].material = mobileFoamTex[Singleton<GameManager>.Instance.carSelectionIndex].GetComponent<MeshRenderer>().material;
		fTyresFoamTex[Singleton<GameManager>.Instance.carSelectionIndex].material = mobileFTyreFoamTex[Singleton<GameManager>.Instance.carSelectionIndex].GetComponent<MeshRenderer>().material;
		rTtyresFoamTex[Singleton<GameManager>.Instance.carSelectionIndex].material = mobileRTyreFoamTex[Singleton<GameManager>.Instance.carSelectionIndex].GetComponent<MeshRenderer>().material;

	}

	public void OnNextButtonClicked(){
        Singleton<SoundManager>.Instance.PlayButtonClickSound();
        GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.CarVinylPanel);
	}

}
