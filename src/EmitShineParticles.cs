using UnityEngine;

/// <summary>
/// The shine burst shown when a step or an unlock is done.
/// </summary>
public class EmitShineParticles : Singleton<EmitShineParticles> {

	public void EmitTheParticles () {
		GetComponent<ParticleEmitter> ().Emit ();
	}
}
