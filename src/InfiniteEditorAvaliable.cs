/*
 * Each frame, hides go and enables the purchase component while infiniteEditor is off; once it is
 * on, disables purchasing, shows go and hides the offer.
 */
using UnityEngine;

public class InfiniteEditorAvaliable : MonoBehaviour {

    public GameObject go;
    public PurchaseOnlineStoreItem posi;
    public GameObject oferta;

    void Update()
    {
        if (!UserInfoManager.Instance.GetStatsInfo().infiniteEditor)
        {
            go.SetActive(false);
            posi.enabled = true;
        }
        else
        {
            posi.enabled = false;
            go.SetActive(true);
            oferta.SetActive(false);
        }
    }

}
