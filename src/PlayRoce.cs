/*
 * Each LateUpdate passes this particle system's playing state to EngineSound, starting the scrape
 * sound while particles play and stopping it otherwise.
 */
using UnityEngine;

public class PlayRoce : MonoBehaviour {

	public EngineSound eS;

	private ParticleSystem	ps;

	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem>();
	}

	void	LateUpdate()
	{
		if(ps.isPlaying == true)
		{
			eS.playRoce();
		}
		else
		{
			eS.stopRoce();
		}
	}
}
