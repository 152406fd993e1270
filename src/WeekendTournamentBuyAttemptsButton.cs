/*
 * Sets the labels of a buy-attempts button once in Awake from WeekendTournamentManager constants:
 * the token price and token attempts when tokens is true, otherwise only the number of attempts a
 * video grants.
 */
using UnityEngine;

public class WeekendTournamentBuyAttemptsButton : MonoBehaviour {

    public TextMesh priceTokensText;
    public TextMesh amountAttemptsText;
    public bool tokens;

    WeekendTournamentManager WTM;

    void Awake()
    {
        if (tokens)
        {
            priceTokensText.text = WeekendTournamentManager._PRICETOKENSBUYATTEMPTS.ToString();
            amountAttemptsText.text = "x"+WeekendTournamentManager._NUMATTEMPTSBUYTOKENS.ToString();
        }
        else
        {
            amountAttemptsText.text = "x" + WeekendTournamentManager._NUMATTEMPTSBUYVIDEO.ToString();
        }
    }
}
