/*
 * Soaps the car's wheels with a draggable brush. Pressing the brush button shows the brush and
 * starts its rotation tween, and releasing it brings the button back one second later. While the
 * brush stays inside a front- or rear-wheel soap trigger, each physics step raises both the
 * progress bar and that soap texture's alpha. When the bar passes 0.999, the brush is locked and
 * sent back to where it started, and the selected car's tyre foam is shown. One second after that,
 * the hose tool is enabled.
 */
using UnityEngine;

public class Brush : MonoBehaviour 
{

	public GameObject brushParent;
	public GameObject emptyButton;
	public GameObject brushButton;
	public UIProgressBar progressBar;
	public GameObject hoseButton;
	public GameObject hoseParent;
	public BoxCollider hoseTool;
	public GameObject[] foamOnScreen;
	public GameObject[] tyreFoamContainer;
	public GameObject[] fWheelSoap;
	public GameObject[] rWheelSoap;
	public GameObject[] tyreDirt;
	public GameObject gesture;
	public GameObject hoseGesture;

	private Vector3 initialPos;

	// Use this for initialization
	void Start () 
	{
		// Holds the brush's starting world position, which OnTyreSoapComplete uses as the target
		// of its return tween.
		initialPos = new Vector3 (brushParent.gameObject.transform.position.x, brushParent.gameObject.transform.position.y, brushParent.gameObject.transform.position.z);
	}

	void Update()
	{
	
	}

	public void OnBrushPressed()
	{
		brushButton.GetComponent<TweenScale> ().enabled = false;
		emptyButton.SetActive (true);
		GetComponent<UITexture> ().enabled = true;
		brushParent.transform.localScale = new Vector3 (1f, 1f, 1f);
		brushButton.SetActive (false);
		GetComponent<TweenRotation> ().PlayForward ();
		gesture.SetActive (false);
		// Cancels every pending Invoke on this component, so a release followed by a new press
		// within one second does not hide the button while the brush is in use.
		CancelInvoke ();
	}

	public void OnBrushReleased()
	{
		GetComponent<TweenRotation> ().enabled = false;
		Invoke("OnBrushButtonReset", 1f);
	}

	void OnBrushButtonReset()
	{
		emptyButton.SetActive (false);
		GetComponent<UITexture> ().enabled = false;
		brushButton.SetActive (true);	
	}

	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "FWheelSoap")
		{
			// The bar only grows while this soap texture is not yet opaque. Starting from alpha 0,
			// opacity takes 200 steps at 0.005 each, and those steps add 200 × 0.0025 = 0.5 to the
			// bar. Both wheels are therefore needed to fill it.
			if (other.GetComponent<UITexture> ().alpha < 0.999f) 
			{
				progressBar.value += 0.0025f;
			}

			other.GetComponent<UITexture> ().alpha += 0.005f;

			if(progressBar.value > 0.999f)
			{
				OnTyreSoapComplete();
				SoundManager.Instance.StopInGameLoop();
			}
		}

		if(other.gameObject.tag == "RWheelSoap")
		{
			if (other.GetComponent<UITexture> ().alpha < 0.999f) 
			{
				progressBar.value += 0.0025f;
			}

			other.GetComponent<UITexture> ().alpha += 0.005f;

			if(progressBar.value > 0.999f)
			{
				OnTyreSoapComplete();
				SoundManager.Instance.StopInGameLoop();
			}
		}
	}


	void OnTyreSoapComplete ()
	{
		// Turning off the colliders stops further trigger callbacks, so completion cannot fire
		// again on the next physics step.
		brushParent.GetComponent<BoxCollider> ().enabled = false;
		GetComponent<BoxCollider> ().enabled = false;
		brushParent.GetComponent<UIDragObject> ().enabled = false;
		GetComponent<TweenRotation> ().enabled = false;
		brushButton.GetComponent<UITexture> ().color = Color.gray;
		TweenPosition.Begin (brushParent.gameObject, 1f, initialPos, true);
		// The arrays are indexed by the selected car, so each one needs an entry for every
		// selectable car.
		tyreFoamContainer [GameManager.Instance.carSelectionIndex].SetActive (true);
		// Setting the wheel soap textures back to transparent leaves only the foam container
		// visible.
		fWheelSoap [GameManager.Instance.carSelectionIndex].GetComponent<UITexture> ().alpha = 0f;
		rWheelSoap [GameManager.Instance.carSelectionIndex].GetComponent<UITexture> ().alpha = 0f;

		for (int i = 0; i < tyreDirt.Length; i++) {
			tyreDirt [i].SetActive (false);
		}
		SoundManager.Instance.StopInGameLoop ();
		EmitShineParticles.Instance.EmitTheParticles ();
		// After one second, OnBrushFinished unlocks the hose stage.
		Invoke ("OnBrushFinished", 1f);
	}

	void OnBrushFinished()
	{
		hoseButton.gameObject.GetComponent<UITexture>().color = Color.white;
		hoseParent.GetComponent<BoxCollider> ().enabled = true;
		hoseParent.GetComponent<UIDragObject> ().enabled = true;
		hoseTool.enabled = true;
		hoseButton.GetComponent<TweenScale> ().enabled = true;
		// Empties the shared progress bar so the hose stage starts from zero.
		progressBar.value = 0f;
		hoseGesture.SetActive (true);

		OnBrushButtonReset ();
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "FWheelSoap" || other.gameObject.tag == "RWheelSoap") 
		{
			SoundManager.Instance.PlayBrushSound ();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "FWheelSoap" || other.gameObject.tag == "RWheelSoap") 
		{
			SoundManager.Instance.StopInGameLoop ();
		}
	}
}
