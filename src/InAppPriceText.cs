/*
 * Fills a TextMesh once, in Awake, with the store price of the tier looked up by id in
 * UserInfoManager, showing "--" when the store isn't set or the price text is empty.
 */
using UnityEngine;

public class InAppPriceText : MonoBehaviour {

    public TierInfoConsultClassBase tier;
    public TextMesh priceText;

    public string id = "TPN";


    void Awake()
    {
        priceText = this.transform.GetComponent<TextMesh>();
        tier = UserInfoManager.Instance.tierInfoOnlineStore[id];
        if (tier.storeSeted)
        {
            if (string.IsNullOrEmpty(tier.priceText))
                priceText.text = "--";
            else
                priceText.text = tier.priceText;
        }
        else
        {
            priceText.text = "--";
        }
        
    }

}
