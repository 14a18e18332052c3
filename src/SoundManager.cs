/*
 * Plays the game's audio through two AudioSources that Awake adds to this object, so Awake must
 * run before any Play or Stop call. Each one-shot mixes over the others on the effects source.
 * Each looping clip takes the loop source's single slot, so at most one of soap, towel, shower or
 * brush plays at a time. Callers reach it through the shared Singleton instance.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds: one-shots on one source; brush, shower, soap and towel loop on another
/// until StopInGameLoop.
/// </summary>
public class SoundManager : Singleton<SoundManager> {

	public AudioClip buttonClickSound;
	public AudioClip buttonSound;
	public AudioClip tapButtonSound;
	public AudioClip nosSound;
	public AudioClip throtleSound;
	public AudioClip carStartSound;
	public AudioClip carSound;
	public AudioClip carSound2;
	public AudioClip carSound3;
	public AudioClip hornSound;
	public AudioClip soapSound;
	public AudioClip towelSound;
	public AudioClip showerSound;
	public AudioClip brushSound;

	/// <summary>
	/// Created in Awake rather than assigned in the scene, so both are unset until Awake has run.
	/// </summary>
	private AudioSource effectsSource;
	private AudioSource loopSource;

	void Awake () {
		effectsSource = gameObject.AddComponent<AudioSource> ();
		loopSource = gameObject.AddComponent<AudioSource> ();
		// Set once here, so every clip handed to this source repeats until stopped or replaced.
		loopSource.loop = true;
	}

	/// <summary>
	/// PlayOneShot lets a repeated click overlap the previous one and leaves whatever is looping
	/// untouched.
	/// </summary>
	public void PlayButtonClickSound () { effectsSource.PlayOneShot (buttonClickSound); }
	public void PlayButtonSound () { effectsSource.PlayOneShot (buttonSound); }
	public void PlayTapButtonSound () { effectsSource.PlayOneShot (tapButtonSound); }
	public void PlayNosSound () { effectsSource.PlayOneShot (nosSound); }
	public void PlayThrotleSound () { effectsSource.PlayOneShot (throtleSound); }
	public void PlayCarStartSound () { effectsSource.PlayOneShot (carStartSound); }
	public void PlayCarSound () { effectsSource.PlayOneShot (carSound); }
	public void PlayCarSound2 () { effectsSource.PlayOneShot (carSound2); }
	public void PlayCarSound3 () { effectsSource.PlayOneShot (carSound3); }
	public void PlayHornSound () { effectsSource.PlayOneShot (hornSound); }
	public void PlaySoapSound () { PlayInGameLoop (soapSound); }
	public void PlayTowelSound () { PlayInGameLoop (towelSound); }
	public void PlayShowerSound () { PlayInGameLoop (showerSound); }
	public void PlayBrushSound () { PlayInGameLoop (brushSound); }

	/// <summary>
	/// Stops whichever loop is current, and only that one.
	/// </summary>
	public void StopInGameLoop () {
		loopSource.Stop ();
	}

	/// <summary>
	/// Swapping the clip and calling Play restarts the source, so starting the shower while soap
	/// loops cuts the soap sound off instead of mixing the two.
	/// </summary>
	void PlayInGameLoop (AudioClip clip) {
		loopSource.clip = clip;
		loopSource.Play ();
	}
}
