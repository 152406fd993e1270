/*
 * Shows the rewards panel with just the medal and reward at the given indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIOnlineRewards : MonoBehaviour {

    public List<Transform> Medals;
    public List<Transform> Rewards;

    public OnlinePrize prize;

    /// <summary>
    /// An index outside a list's range hides every entry of that list.
    /// </summary>
    public void ShowPrize(int prizeMedal, int prizeReward)
    {
        transform.gameObject.SetActive(true);
        for (int i = 0; i < Medals.Count; i++)
        {
            bool active = prizeMedal == i;
            Medals[i].gameObject.SetActive(active);
        }
        for (int i = 0; i < Rewards.Count; i++)
        {
            bool active = prizeReward == i;
            Rewards[i].gameObject.SetActive(active);
        }

    }
}
