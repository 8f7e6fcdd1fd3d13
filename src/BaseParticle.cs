using UnityEngine;

/// <summary>
/// Plays or stops the ParticleSystem on its object.
/// </summary>
public class BaseParticle : MonoBehaviour {
	public void StartParticle (bool isStart) {
		ParticleSystem particle = GetComponent<ParticleSystem> ();
		if (isStart && !particle.isPlaying) {
			particle.Play ();
		} else if (!isStart) {
			particle.Stop ();
		}
	}
}
