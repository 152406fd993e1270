using UnityEngine;

/// <summary>
/// Effect of a checkpoint mesh: its particles play when a racer passes the checkpoint.
/// </summary>
public class CheckpointFX : MonoBehaviour {

	public void ActivateCheckpoint()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Play();
		}
	}
}
