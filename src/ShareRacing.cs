using UnityEngine;
using Soomla.Store;

public class ShareRacing : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs one racing event each time this scene starts.
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().racing();
    }

}
