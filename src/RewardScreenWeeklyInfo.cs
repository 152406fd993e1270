/*
 * Fills a reward screen with the kohins and tokens rewards for tournament ranks 1 to 6, read once
 * at Start from the WeekendTournamentManager on the UserInfoManager singleton. Each rank has its
 * own TextMesh arrays, and every element of an array gets the same value, so one reward can be
 * shown in several places.
 */
using UnityEngine;

public class RewardScreenWeeklyInfo : MonoBehaviour {

    /// <summary>
    /// One array per rank for kohins labels, filled in the inspector; an empty array just leaves
    /// that rank unshown.
    /// </summary>
    public TextMesh[] rank1Kohins;
    public TextMesh[] rank2Kohins;
    public TextMesh[] rank3Kohins;
    public TextMesh[] rank4Kohins;
    public TextMesh[] rank5Kohins;
    public TextMesh[] rank6Kohins;

    public TextMesh[] rank1Tokens;
    public TextMesh[] rank2Tokens;
    public TextMesh[] rank3Tokens;
    public TextMesh[] rank4Tokens;
    public TextMesh[] rank5Tokens;
    public TextMesh[] rank6Tokens;

    void Start()
    {
        // Fetched only at Start, so the labels keep these values even if the rewards change later.
        WeekendTournamentManager wtm = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();

        // getVariableRewardRango is called again for every label, with the rank number and reward
        // kind string as keys, and its result is shown through ToString.
        for (int i = 0; i < rank1Kohins.Length; ++i)
        {
            rank1Kohins[i].text = wtm.getVariableRewardRango(1,"kohins").ToString();
        }

        for (int i = 0; i < rank2Kohins.Length; ++i)
        {
            rank2Kohins[i].text = wtm.getVariableRewardRango(2, "kohins").ToString();
        }

        for (int i = 0; i < rank3Kohins.Length; ++i)
        {
            rank3Kohins[i].text = wtm.getVariableRewardRango(3, "kohins").ToString();
        }

        for (int i = 0; i < rank4Kohins.Length; ++i)
        {
            rank4Kohins[i].text = wtm.getVariableRewardRango(4, "kohins").ToString();
        }

        for (int i = 0; i < rank5Kohins.Length; ++i)
        {
            rank5Kohins[i].text = wtm.getVariableRewardRango(5, "kohins").ToString();
        }

        for (int i = 0; i < rank6Kohins.Length; ++i)
        {
            rank6Kohins[i].text = wtm.getVariableRewardRango(6, "kohins").ToString();
        }

        // Tokens labels follow the same pattern with the "tokens" key.
        for (int i = 0; i < rank1Tokens.Length; ++i)
        {
            rank1Tokens[i].text = wtm.getVariableRewardRango(1, "tokens").ToString();
        }

        for (int i = 0; i < rank2Tokens.Length; ++i)
        {
            rank2Tokens[i].text = wtm.getVariableRewardRango(2, "tokens").ToString();
        }

        for (int i = 0; i < rank3Tokens.Length; ++i)
        {
            rank3Tokens[i].text = wtm.getVariableRewardRango(3, "tokens").ToString();
        }

        for (int i = 0; i < rank4Tokens.Length; ++i)
        {
            rank4Tokens[i].text = wtm.getVariableRewardRango(4, "tokens").ToString();
        }

        for (int i = 0; i < rank5Tokens.Length; ++i)
        {
            rank5Tokens[i].text = wtm.getVariableRewardRango(5, "tokens").ToString();
        }

        for (int i = 0; i < rank6Tokens.Length; ++i)
        {
            rank6Tokens[i].text = wtm.getVariableRewardRango(6, "tokens").ToString();
        }
    }
}
