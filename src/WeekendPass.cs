/*
 * Drives a store button for the pass with id TPN. Awake caches the tournament manager, the
 * ButtonScriptQuad and the optional Check child, remembers the button's starting type and looks up
 * the store tier. Every frame Update hides the check, puts the button type back and shows the tier
 * price again, using "--" until the store is set or while the price text is empty.
 */
using UnityEngine;

public class WeekendPass : MonoBehaviour {

    string id = "TPN";
    public TierInfoConsultClassBase tier;

    ButtonScriptQuad bsq;
    WeekendTournamentManager WTM;
    GameObject checker;
    int buttonStartSettedNum;

    public bool bchecker = true;

    public TextMesh priceText;

    void Awake()
    {
        WTM = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
        bsq = GetComponent<ButtonScriptQuad>();
        
        if(bchecker)
        {
            // Looked up only when bchecker is true, and Update checks the same flag, so it must
            // not go from false to true after Awake.
            checker = transform.FindChild("Check").gameObject;
        }

        // Saved so Update can put the starting type back each frame if something else changes it.
        buttonStartSettedNum = bsq.buttonType;

        priceText = transform.GetChild(0).FindChild("Price").GetComponent<TextMesh>();
        tier = UserInfoManager.Instance.tierInfoOnlineStore[id];

        if (tier.storeSeted)
        {
            if (string.IsNullOrEmpty(tier.priceText))
            {
                priceText.text = "--";
            }
            else
            {

                priceText.text = tier.priceText;
            }
        }
        else
        {
            priceText.text = "--";
        }
    }

    void Update()
    {
        if(bchecker)
        {
            checker.SetActive(false);
        }

        bsq.buttonType = buttonStartSettedNum;
        // Repeats the Awake price logic each frame, so the label shows the price once the store
        // becomes set.
        if (tier.storeSeted)
        {
            if (string.IsNullOrEmpty(tier.priceText))
            {
                priceText.text = "--";
            }
            else
            {

                priceText.text = tier.priceText;
            }
        }
        else
        {
            priceText.text = "--";
        }
    }
}
