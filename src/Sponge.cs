/*
 * Spreads soap over the car body with a sponge. Progress counts only while the sponge button is
 * held, tracked by isSpongePressed, and while the sponge is inside a Soap-tagged trigger. Each
 * step raises both the progress bar and the soap texture's alpha by 0.005. Past 0.999, the shampoo
 * object is hidden, the selected car's foam and hose-collider objects are shown, the dirt is
 * cleared, and one second later the hose is enabled.
 */
using UnityEngine;

public class Sponge : MonoBehaviour
{
	public GameObject spongeParent;
	public GameObject emptyButton;
	public GameObject spongeButton;
	public UIProgressBar progressBar;
	public GameObject hoseParent;
	public TweenScale hoseButton;
	public GameObject[] foamTexOnCar;
	public GameObject[] foamClearerOnCar;
	public GameObject[] soapOnCar;
	public GameObject[] hoseColiderOnCar;
	public GameObject[] carDirt;
	public GameObject gesture;
	public GameObject hoseGesture;

	/// <summary>
	/// Set on press and cleared on release. It stops progress while the sponge merely rests inside
	/// a trigger without being held.
	/// </summary>
	private bool isSpongePressed;
	private Vector3 initialPos;

	// Use this for initialization
	void Start () 
	{
		initialPos = new Vector3 (spongeParent.gameObject.transform.position.x, spongeParent.gameObject.transform.position.y, spongeParent.gameObject.transform.position.z);	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnSpongePressed()
	{
		spongeButton.GetComponent<TweenScale> ().enabled = false;
		GetComponent<TweenRotation>().PlayForward();
		emptyButton.SetActive (true);
		GetComponent<UITexture> ().enabled = true;
		spongeParent.transform.localScale = new Vector3 (1f, 1f, 1f);
		spongeButton.SetActive (false);
		isSpongePressed = true;
		gesture.SetActive (false);
		CancelInvoke ();
	}

	public void OnSpongeReleased()
	{
		GetComponent<TweenRotation> ().enabled = false;
		isSpongePressed = false;
		Invoke("OnSpongeButtonReset", 1f);
	}

	void OnSpongeButtonReset()
	{
		emptyButton.SetActive (false);
		GetComponent<UITexture> ().enabled = false;
		spongeButton.SetActive (true);	
	}

	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "Soap" && isSpongePressed)
		{
			// 0.005 per step fills the bar in about 200 physics steps of held contact.
			progressBar.value += 0.005f;
			other.GetComponent<UITexture> ().alpha += 0.005f;

			if(progressBar.value > 0.999f)
			{
				// FindWithTag returns null when no active object has the tag, so this line expects
				// the shampoo object to still be active.
				GameObject.FindWithTag ("Shampoo").SetActive (false);
				spongeParent.GetComponent<BoxCollider> ().enabled = false;
				GetComponent<BoxCollider> ().enabled = false;
				spongeParent.GetComponent<UIDragObject> ().enabled = false;
				GetComponent<TweenRotation> ().enabled = false;
				spongeButton.GetComponent<UITexture>().color = Color.gray;
				TweenPosition.Begin (spongeParent.gameObject, 1f, initialPos, true);
				foamTexOnCar [GameManager.Instance.carSelectionIndex].SetActive (true);
				foamClearerOnCar [GameManager.Instance.carSelectionIndex].SetActive (true);
				soapOnCar [GameManager.Instance.carSelectionIndex].SetActive (false);
				// Activates the selected car's hose-collider objects, which the hose counts to
				// measure rinsing.
				hoseColiderOnCar [GameManager.Instance.carSelectionIndex].SetActive (true);

				for (int i = 0; i < carDirt.Length; i++) 
				{
					carDirt [i].SetActive (false);
				}

				SoundManager.Instance.StopInGameLoop ();
				EmitShineParticles.Instance.EmitTheParticles ();
				Invoke ("OnSpongeFinished", 1f);
			}
		}
	}

	void OnSpongeFinished()
	{
		hoseButton.gameObject.GetComponent<UITexture>().color = Color.white;
		hoseParent.GetComponent<BoxCollider> ().enabled = true;
		hoseButton.GetComponent<TweenScale> ().enabled = true;
		// Empties the shared progress bar before the hose stage starts.
		progressBar.value = 0f;
		hoseGesture.SetActive (true);
		OnSpongeButtonReset ();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Soap") 
		{
			SoundManager.Instance.PlayTowelSound ();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Soap") 
		{
			SoundManager.Instance.StopInGameLoop ();
		}
	}
}
