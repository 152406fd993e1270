/*
 * Shows one reward frame. It reveals a medal if the frame was won, shows the coin counter, and
 * credits coinsValue both to a shared rewards counter and to the frame's own counter. When that
 * counting finishes, it sets completed for whatever polls the frame.
 */
using UnityEngine;
using System.Collections;

public class BonusFrame : MonoBehaviour
{
	public TextMesh coins;
	public ButtonScriptQuad medal;
	public bool completed;

	public bool win;
	public int coinsValue;

	/// <summary>
	/// Waits timeini seconds before revealing, then time seconds before counting. completed is set
	/// only after the frame's own coin counter reports that it has finished.
	/// </summary>
	public IEnumerator Animate(float timeini, float time, Transform rewards, bool bPlayAudio = true, bool bSuperMedal  = false)
	{
		yield return new WaitForSeconds(timeini);

		if(win && bPlayAudio)
		{
			if(bSuperMedal)
			{
				AudioManager.Instance.playFX(AudioManager.EventsType.superMedal);
			}
			else
			{
				AudioManager.Instance.playFX(AudioManager.EventsType.medal);
			}
		}

		medal.gameObject.SetActive(win);

		// The counter's grandparent is the container that SetValues hides, so it is shown again
		// here.
		coins.transform.parent.parent.gameObject.SetActive(true);

		gameObject.SetActive(true);

		yield return new WaitForSeconds(time);

		rewards.GetComponent<RewardsCoins>().AddToTarget(coinsValue);
		// The second argument passes true only to the frame's own counter, not to the shared one.
		coins.GetComponent<RewardsCoins>().AddToTarget(coinsValue, true);

		while(!coins.GetComponent<RewardsCoins>().completed)
		{
			yield return null;
		}

		completed = true;
	}

	public void CompleteAnimation(Transform rewards)
	{
		medal.gameObject.SetActive(win);
		
		coins.transform.parent.parent.gameObject.SetActive(true);
		
		gameObject.SetActive(true);
		
		// AddToTarget adds to the existing target, so this counter is zeroed first to keep
		// coinsValue from being counted twice after a partly run Animate.
		coins.GetComponent<RewardsCoins>().ResetActualCoins();

		rewards.GetComponent<RewardsCoins>().AddToTarget(coinsValue);
		coins.GetComponent<RewardsCoins>().AddToTarget(coinsValue, true);
		
		// SetFinalValue makes each counter's next Update jump straight to its target.
		rewards.GetComponent<RewardsCoins>().SetFinalValue();
		coins.GetComponent<RewardsCoins>().SetFinalValue();
		
		completed = true;
	}

	void Awake ()
	{
	
	}

	void Start()
	{
	}

	public void SetValues(TextMesh _coins, ButtonScriptQuad _bsq, bool _win, int _coinsVal)
	{
		coins = _coins;
		medal = _bsq;
		win = _win;
		coinsValue = _coinsVal;
		// The medal is deselected and hidden until Animate or CompleteAnimation reveals it.
		medal.isSelected = false;
		medal.gameObject.SetActive(false);
		coins.transform.parent.parent.gameObject.SetActive(false);
	}
}
