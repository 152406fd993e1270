/*
 * Shows one online-store tier, looked up by id in UserInfoManager, by filling its price, amount
 * and discount labels in Awake. When its button is pressed it either opens a confirmation popup or
 * starts the purchase at once.
 */
using UnityEngine;

public class PurchaseOnlineStoreItem : MonoBehaviour {

    public string id;
    public int consumBase;
    public string consumType;

    public TierInfoConsultClassBase tier;

    public TextMesh consumText;
    public TextMesh priceText;
    public GameObject discountIcon;
    private TextMesh discountText;

    public GameObject confirmationPopUp;

    public TextMesh pricePopUpText;
    public TextMesh consumPopUpText;

    ButtonScriptQuad bsq;
    public bool setTierOnStart = false;

    void Awake()
    {
        this.bsq = GetComponent<ButtonScriptQuad>();
        if (discountIcon)
        {
            // The discount label must be the first child of the icon's first child.
            this.discountText = discountIcon.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>();
        }
        this.SetValues();
        // Runs after SetValues, because tier is assigned there.
        if (setTierOnStart)
        {
            UserInfoManager.Instance.setIdTierSelected(this.tier.id);
        }
        
        
    }

    /// <summary>
    /// The price shows only when the store is set and has a price text, otherwise "--". The amount
    /// and discount come from the server only when it is set. The amount label is left unchanged
    /// when the count is zero or less.
    /// </summary>
    void SetValues()
    {
        this.tier = UserInfoManager.Instance.tierInfoOnlineStore[this.id];
        if (tier.storeSeted)
        {
            if(string.IsNullOrEmpty(tier.priceText))
            {
                priceText.text = "--";
            }
            else
            {
                priceText.text = tier.priceText;
            }

            if(pricePopUpText)
                pricePopUpText.text = priceText.text;

            if (tier.serverSeted)
            {
                if (tier.numConsumables > 0)
                {
                    consumText.text = tier.numConsumables.ToString() + " " + consumType.ToUpper();
                    if(consumPopUpText)
                        consumPopUpText.text = consumText.text;

                }

                if (discountIcon)
                {

                    if (tier.discount > 0)
                    {

                        discountIcon.SetActive(true);
                        discountText.text = "-" + tier.discount.ToString();
                    }
                    else
                    {
                        discountIcon.SetActive(false);
                    }
                }
            }
            else
            {
                // Without server data the shared tier object is given consumBase, so other readers
                // of that tier see this value as well.
                tier.numConsumables = consumBase;
                if (tier.numConsumables > 0)
                {
                    consumText.text = tier.numConsumables.ToString() + " " + consumType.ToUpper();
                    if (consumPopUpText)
                        consumPopUpText.text = consumText.text;

                }
            }
            
        }
        else
        {
            if (tier.serverSeted)
            {
                if (tier.numConsumables > 0)
                {
                    consumText.text = tier.numConsumables.ToString() + " " + consumType.ToUpper();
                    if (consumPopUpText)
                        consumPopUpText.text = consumText.text;

                }

                if (discountIcon)
                {
                    if (tier.discount > 0)
                    {

                        discountIcon.SetActive(true);
                        discountText.text = "-" + tier.discount.ToString();
                    }
                    else
                    {
                        discountIcon.SetActive(false);
                    }
                }
            }
            else
            {
                tier.numConsumables = consumBase;
                if (tier.numConsumables > 0)
                {
                    consumText.text = tier.numConsumables.ToString() + " " + consumType.ToUpper();
                    if (consumPopUpText)
                        consumPopUpText.text = consumText.text;

                }
            }
            priceText.text = "--";
            if (pricePopUpText)
                pricePopUpText.text = priceText.text;
        }
    }

	// Use this for initialization
	void Start () {
        
	}

    void Update()
    {
        // The selection flag is cleared after it is handled, so one press acts only once.
        if (bsq.isSelected)
        {
            // With a popup the purchase is left to the popup; without one the purchase starts
            // immediately.
            if (confirmationPopUp)
            {
                confirmationPopUp.SetActive(true);
                UserInfoManager.Instance.setIdTierSelected(this.tier.id);
            }
            else
            {
                UserInfoManager.Instance.setIdTierSelected(this.tier.id);
                UserInfoManager.Instance.StartPurchaseStore();
            }
            bsq.isSelected = false;
        }

        //Selecionar y mandar a inner store
    }
}
