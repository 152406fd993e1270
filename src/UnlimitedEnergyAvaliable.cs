/*
 * Each frame mirrors the infiniteEnergy stat: without it, go is hidden and posi enabled; with it,
 * go is shown, posi disabled and oferta hidden.
 */
using UnityEngine;

public class UnlimitedEnergyAvaliable : MonoBehaviour {

    public GameObject go;
    public PurchaseOnlineStoreItem posi;

    public GameObject oferta;

    void Update()
    {
        if (!UserInfoManager.Instance.GetStatsInfo().infiniteEnergy)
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
