/*
 * Drives a hose that rinses foam off the car body and then the tyres. Pressing the button enables
 * painting on the selected car's body foam, starts the water particles and plays the shower sound,
 * and releasing it stops all three. Each hose-collider trigger the hose touches is deactivated and
 * adds to the progress bar. Once enough triggers are hit, the stage ends: body rinsing unlocks the
 * brush and shows the tyre foams, while tyre rinsing shows the next button. Entering or leaving a
 * wheel-soap trigger switches that wheel's paint component on or off.
 */
using UnityEngine;
using unitycoder_MobilePaint;

public class Hose : MonoBehaviour
{
	public GameObject hoseParent;
	public GameObject emptyButton;
	public GameObject hoseButton;
	public MobilePaint[] bodyFoamMobilePaint;
	public MobilePaint[] mobilePaintFWheel;
	public MobilePaint[] mobilePaintRWheel;
	public UIProgressBar progressBar;
	public GameObject[] foamTexOnCar;
	public GameObject[] foamClearerOnCar;
	public ParticleEmitter waterParticals;
	public GameObject brushButton;
	public GameObject brushParent;
	public GameObject[] tyreFoams;
	public GameObject[] tyreClearerFoams;
	public GameObject nextButton;
	public GameObject gesture;
	public GameObject gesture2;
	public GameObject brushGesture;

	private Vector3 initialPos;
	/// <summary>
	/// Counts the body triggers hit so far. It is reset when the body stage ends.
	/// </summary>
	private int colCounter;
	private int tyreColCounter;

	// Use this for initialization
	void Start () 
	{
		initialPos = new Vector3 (hoseParent.gameObject.transform.position.x, hoseParent.gameObject.transform.position.y, hoseParent.gameObject.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnHosePressed()
	{
		hoseButton.GetComponent<TweenScale> ().enabled = false;
		emptyButton.SetActive (true);
		GetComponent<UITexture> ().enabled = true;
		hoseParent.transform.localScale = new Vector3 (1f, 1f, 1f);
		hoseButton.SetActive (false);
		bodyFoamMobilePaint [GameManager.Instance.carSelectionIndex].enabled = true;
		waterParticals.emit = true;
		SoundManager.Instance.PlayShowerSound ();
		gesture.SetActive (false);
		gesture2.SetActive (false);
		// Cancels any pending button reset left over from an earlier release.
		CancelInvoke ();
	}


	public void OnHoseReleased()
	{
		bodyFoamMobilePaint [GameManager.Instance.carSelectionIndex].enabled = false;
		waterParticals.emit = false;
		SoundManager.Instance.StopInGameLoop ();
		Invoke("OnHoseButtonReset", 1f);
	}

	void OnHoseButtonReset()
	{
		emptyButton.SetActive (false);
		GetComponent<UITexture> ().enabled = false;
		hoseButton.SetActive (true);	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "HoseCol")
		{
			colCounter++;
			// Deactivating the object it touched makes each trigger count only once.
			other.gameObject.SetActive (false);
			progressBar.value += 0.0312f;	

			// The stage ends on the 33rd hit, where 33 × 0.0312 ≈ 1.03, so the bar is full by
			// then.
			if (colCounter > 32) 
			{
				hoseParent.GetComponent<BoxCollider> ().enabled = false;
				GetComponent<BoxCollider> ().enabled = false;
				hoseParent.GetComponent<UIDragObject> ().enabled = false;
				hoseButton.GetComponent<UITexture> ().color = Color.gray;
				TweenPosition.Begin (hoseParent.gameObject, 1f, initialPos, true);
				foamTexOnCar [GameManager.Instance.carSelectionIndex].SetActive (false);
				foamClearerOnCar [GameManager.Instance.carSelectionIndex].SetActive (false);
				waterParticals.emit = false;
				// Resets the counter so the stage does not complete again.
				colCounter = 0;
				SoundManager.Instance.StopInGameLoop ();
				EmitShineParticles.Instance.EmitTheParticles ();
				Invoke ("OnBodyRinseFinished", 1f);
			}
		}

		if(other.gameObject.tag == "Tyres")
		{
			tyreColCounter++;
			other.gameObject.SetActive (false);
			progressBar.value += 0.0909f;	

			// The stage ends on the 12th tyre hit, where 12 × 0.0909 ≈ 1.09.
			if (tyreColCounter > 11) 
			{
				hoseParent.GetComponent<BoxCollider> ().enabled = false;
				GetComponent<BoxCollider> ().enabled = false;
				hoseParent.GetComponent<UIDragObject> ().enabled = false;
				hoseButton.GetComponent<UITexture> ().color = Color.gray;
				TweenPosition.Begin (hoseParent.gameObject, 1f, initialPos, true);

				for (int i = 0; i < tyreClearerFoams.Length; i++) {
					tyreClearerFoams [i].SetActive (false);
				}

				waterParticals.emit = false;
				tyreColCounter = 0;
				SoundManager.Instance.StopInGameLoop ();
				EmitShineParticles.Instance.EmitTheParticles ();
				Invoke ("OnTyreFinished", 1f);
			}
		}

		// The wheel's paint component is enabled only while the hose overlaps that wheel's soap,
		// and OnTriggerExit disables it again.
		if (other.gameObject.tag == "RWheelSoap") 
		{
			mobilePaintRWheel[GameManager.Instance.carSelectionIndex].enabled = true;
		}
		else if (other.gameObject.tag == "FWheelSoap") 
		{
			mobilePaintFWheel[GameManager.Instance.carSelectionIndex].enabled = true;
		}

	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "RWheelSoap") 
		{
			mobilePaintRWheel[GameManager.Instance.carSelectionIndex].enabled = false;
		}
		else if (other.gameObject.tag == "FWheelSoap") 
		{
			mobilePaintFWheel[GameManager.Instance.carSelectionIndex].enabled = false;
		}
	}
		
	void OnBodyRinseFinished()
	{
		// Unlocks the brush for the tyre stage. Activating the tyre foams gives the brush its
		// wheel-soap targets.
		brushButton.gameObject.GetComponent<UITexture>().color = Color.white;
		brushParent.GetComponent<BoxCollider> ().enabled = true;
		brushButton.GetComponent<TweenScale> ().enabled = true;
		progressBar.value = 0f;

		for (int i = 0; i < tyreFoams.Length; i++) 
		{
			tyreFoams [i].SetActive (true);
		}

		brushGesture.SetActive (true);

		OnHoseButtonReset ();
	}

	void OnTyreFinished()
	{
		nextButton.SetActive (true);

		OnHoseButtonReset ();
	}
}
