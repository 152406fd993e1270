/*
 * Counts a displayed coin total up to targetCoins at 150 per second, sets completed when it
 * arrives, and plays a looping coin sound while the total is still behind. Callers raise the
 * target with AddToTarget, jump to it with SetFinalValue, or zero it with ResetActualCoins.
 */
using UnityEngine;

public class RewardsCoins : MonoBehaviour
{
	public TextMesh coinsTotal;
	public int targetCoins;
	public float actualCoins;
	private bool withX;

	private float speed = 150;

	private bool finish;
	private bool gold;
	public bool completed;

	// Use this for initialization
	void Start () {

		completed = false;
		coinsTotal.text = string.Empty + 0;

		// Requires racer 0 to exist when Start runs. With skin 3, the object named Rewards shows
		// double the count and the others append an x 2 marker.
		if(RacerManager.Instance.getRacer(0).getVehicle().GetComponent<SkinSelector>().skinSelected == 3)
		{
			gold = true;

			if(transform.name != "Rewards")
			{
				coinsTotal.color = new Color32(238, 188, 68, 255);
				coinsTotal.text += " x 2";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		// At 150 per second, a target of 300 takes two seconds. The clamp keeps any overshoot in
		// the last frame from showing.
		if(actualCoins < targetCoins)
		{
			if(finish)
				actualCoins = targetCoins;
			else
				actualCoins += Time.deltaTime * speed;

			if(actualCoins >= targetCoins)
			{
				actualCoins = targetCoins;
				completed = true;
			}

			actualCoins = Mathf.Clamp(actualCoins, 0, targetCoins);

			if(gold)
			{
				if(transform.name == "Rewards")
				{
					coinsTotal.text = ((int)actualCoins * 2).ToString();
				}
				else
				{
					coinsTotal.text = ((int)actualCoins).ToString();
					coinsTotal.text += " x 2";
				}
			}
			else
			{
				coinsTotal.text = ((int)actualCoins).ToString();
			}
		}
		else
		{
			actualCoins = targetCoins;
			completed = true;
		}

		// Checked every frame, so the loop sound plays only while counting is still under way.
		if(actualCoins != targetCoins)
		{
			AudioManager.Instance.playLoopFX(AudioManager.EventsType.coins);
		}
		else
		{
			AudioManager.Instance.stopLoopFX(AudioManager.EventsType.coins);
		}
	}

	public void AddToTarget(int val, bool x = false)
    {
        completed = false;
      
        targetCoins += val;
        withX = x;

    }

	public void SetFinalValue()
	{
		finish = true;
	}

	public void ResetActualCoins()
	{
		actualCoins = targetCoins = 0;
	}
}
