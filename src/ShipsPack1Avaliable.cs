/*
 * Each frame, shows go and disables the purchase component once navesFromPackUnlocked is true,
 * also hiding oferta; otherwise it reverses both.
 */
using UnityEngine;

public class ShipsPack1Avaliable : MonoBehaviour {
	public GameObject go;
	public PurchaseOnlineStoreItem posi;
	public GameObject oferta;
	void Update () {
		if(UserInfoManager.Instance.navesFromPackUnlocked() == false){
			go.SetActive(false);
			posi.enabled = true;
		}else{
			posi.enabled = false;
			go.SetActive(true);
			oferta.SetActive(false);
		}
	}
}
