/*
 * Counts a TextMesh number toward a target each frame with Lerp, three times faster downward,
 * playing a looping particle effect and a coin sound while the shown value still differs.
 */
using UnityEngine;
using System;

public class NumberAnimation : MonoBehaviour
{
	private TextMesh tm;
	private float actualNumber;
	private float targetNumber;

	public ParticleSystem particleFX = null;

	void Start()
	{
		tm = GetComponent<TextMesh>();
	}

	void Update()
	{	
		float step = Time.deltaTime;

		if(actualNumber > targetNumber)
			step *= 3;

		actualNumber = Mathf.Lerp(actualNumber, targetNumber, step);

		// Snaps when within 1/step of the target: at deltaTime 0.02 that is 50 going up, about
		// 16.7 going down.
		if(Mathf.Abs(actualNumber - targetNumber) < 1.0f/step)
			actualNumber = targetNumber;

		if(actualNumber != targetNumber)
		{
			if(particleFX != null)
			{
				if (particleFX.isPlaying == false)
				{
					particleFX.Play();
					particleFX.loop = true;
				}
				AudioManager.Instance.playFX(AudioManager.EventsType.coins );//Lo reproduce mientras este apilando
			}
		}
		else
		{
			if(particleFX != null)
				particleFX.loop = false;
		}

		tm.text = Convert.ToInt32(actualNumber).ToString();
	}

	public void SetActualNumber(int number)
	{
		actualNumber = targetNumber = number;
	}

	public void SetTargetNumber(int number)
	{
		targetNumber = number;
	}
}
