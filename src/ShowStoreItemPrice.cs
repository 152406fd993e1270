/*
 * On Start, looks up the store tier for id and writes its price text into priceText, or "--" when
 * that text is null or empty.
 */
using UnityEngine;

public class ShowStoreItemPrice : MonoBehaviour
{
    public string id;
    public TierInfoConsultClassBase tier;
    public TextMesh priceText;

    // Use this for initialization
    void Start ()
    {
        tier = UserInfoManager.Instance.tierInfoOnlineStore[id];

        // While storeSeted is false, priceText keeps whatever text it already had.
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
    }
}
