using UnityEngine;

/// <summary>
/// Asks the server for each named global setting at startup, and for the in-game products and the
/// tournament's prize ranges (fetched again an hour after). Each request runs in its own
/// coroutine, so they finish in no fixed order.
/// </summary>
public class GlobalServerVariablesCheck : MonoBehaviour {

	void Start () {
        
        StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().GetGlobal("christmas_gift"));
        StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().GetGlobal("maxenergyvideo"));
        StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().GetGlobal("energytoadd"));
        StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().GetGlobal("numcosmoramawinsbox"));
        StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().GetGlobal("tournamentpassn"));
        StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().GetGlobal("tournamentpassactivation"));
        UserInfoManager.Instance.GetComponent<LoginUserManager>().getProductsInGame();
        
	}
	
	
}
