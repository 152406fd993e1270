/*
 * Plays the reward frames one after another. Start animates the first frame, and Update starts the
 * next once the current one reports completed, with the last frame played without audio.
 * EndAnimations jumps straight to the final totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rewards : MonoBehaviour
{
	public int actual;
	public List<BonusFrame> framesRewards = new List<BonusFrame>();

	// Use this for initialization
	void Start()
	{
		// Start needs at least one frame in the list, since it indexes the list at actual.
		StartCoroutine(framesRewards[actual].Animate(1, 0.75f, transform, true, true));
	}

	// Update is called once per frame
	void Update()
	{
		if(actual < framesRewards.Count && framesRewards[actual].completed)
		{
			actual++;

			if(actual < framesRewards.Count)
			{
				if(actual == (framesRewards.Count - 1))
				{
					StartCoroutine(framesRewards[actual].Animate(0.15f, 0.5f, transform, false, false));
				}
				else
				{
					StartCoroutine(framesRewards[actual].Animate(0.15f, 0.5f, transform));
				}
			}
		}
	}

	public void EndAnimations()
	{
		StopAllCoroutines();

		// Setting actual to the count stops Update from starting any more frames.
		actual = framesRewards.Count;

		// The shared counter is zeroed once here because each CompleteAnimation adds its coins to
		// it again.
		transform.GetComponent<RewardsCoins>().ResetActualCoins();

		for(int i = 0; i < framesRewards.Count; i++)
		{
			framesRewards[i].CompleteAnimation(transform);
		}
	}

	public bool isEnded()
	{
		if(framesRewards.Count > 0)
			return actual >= framesRewards.Count && framesRewards[framesRewards.Count - 1].completed;
		else return true;
	}
}
