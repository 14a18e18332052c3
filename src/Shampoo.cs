/*
 * Pours shampoo onto the car. Entering a Shampoo-tagged trigger plays the pour tweens, bubbles and
 * soap sound, and fades that trigger in. Leaving it reverses them. While the bottle stays inside,
 * each physics step adds 0.003 to the progress bar. Past 0.999, the bottle is locked and returned
 * to its start, and one second later the sponge is enabled.
 */
using UnityEngine;

public class Shampoo : MonoBehaviour 
{

	public GameObject shampooParent;
	public GameObject emptyButton;
	public GameObject shampooButton;
	public ParticleEmitter bubbles;
	public UIProgressBar progressBar;
	public GameObject spongeParent;
	public TweenScale spongeButton;
	public GameObject gesture;
	public GameObject spongeGesture;

	private Vector3 initialPos;

	// Use this for initialization
	void Start () 
	{
		// Holds the bottle's starting world position, the target of the return tween on
		// completion.
		initialPos = new Vector3 (shampooParent.gameObject.transform.position.x, shampooParent.gameObject.transform.position.y, shampooParent.gameObject.transform.position.z);
	
	}

	void Update()
	{
	
	}

	public void OnShampooPressed()
	{
		shampooButton.GetComponent<TweenScale> ().enabled = false;
		emptyButton.SetActive (true);
		GetComponent<UITexture> ().enabled = true;
		shampooParent.transform.localScale = new Vector3 (1f, 1f, 1f);
		shampooButton.SetActive (false);
		gesture.SetActive (false);
		// Cancels a pending button reset left over from an earlier release.
		CancelInvoke ();
	}

	public void OnShampooReleased()
	{
		Invoke("OnShampooButtonReset", 1f);
	}

	void OnShampooButtonReset()
	{
		emptyButton.SetActive (false);
		GetComponent<UITexture> ().enabled = false;
		shampooButton.SetActive (true);	
	}

	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "Shampoo")
		{
			// At 0.003 per physics step, the bar needs about 334 steps inside the trigger to pass
			// 0.999.
			progressBar.value += 0.003f;	

			if(progressBar.value > 0.999f)
			{
				// Turning off the colliders stops further trigger callbacks, so this block runs
				// once.
				shampooParent.GetComponent<BoxCollider> ().enabled = false;
				GetComponent<BoxCollider> ().enabled = false;
				shampooParent.GetComponent<UIDragObject> ().enabled = false;
				GetComponent<TweenRotation> ().PlayReverse();
				GetComponent<TweenPosition> ().enabled = false;
				shampooButton.GetComponent<UITexture>().color = Color.gray;
				TweenPosition.Begin (shampooParent.gameObject, 1f, initialPos, true);
				bubbles.emit = false;
				SoundManager.Instance.StopInGameLoop ();
				EmitShineParticles.Instance.EmitTheParticles ();
				Invoke ("OnShampooFinished", 1f);
			}
		}
	}

	void OnShampooFinished()
	{
		spongeButton.gameObject.GetComponent<UITexture>().color = Color.white;
		spongeParent.GetComponent<BoxCollider> ().enabled = true;
		spongeButton.GetComponent<TweenScale> ().enabled = true;
		// Empties the shared progress bar before the sponge stage starts.
		progressBar.value = 0f;
		spongeGesture.SetActive (true);
		OnShampooButtonReset ();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Shampoo") 
		{
			GetComponent<TweenRotation> ().PlayForward();
			GetComponent<TweenPosition> ().PlayForward();
			bubbles.emit = true;
			other.GetComponent<TweenAlpha> ().PlayForward ();
			SoundManager.Instance.PlaySoapSound ();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Shampoo") 
		{
			GetComponent<TweenRotation>().PlayReverse();
			GetComponent<TweenPosition> ().enabled = false;
			bubbles.emit = false;
			other.GetComponent<TweenAlpha> ().enabled = false;
			SoundManager.Instance.StopInGameLoop ();
		}
	}
}
