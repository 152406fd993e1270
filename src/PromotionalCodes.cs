using System.Collections;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Promotions and version notices, on the persistent UserInfoManager object: promotional codes
/// (checked by the game's server), the Facebook and cross promotion pop-ups (each new promotion
/// key shown once), the rate-app pop-up and the notices for an out-of-date version. The version
/// information (ControlVersion) comes from the version server at start.
/// Pop-ups are the prefabs Resources/Promotionals/&lt;name&gt;, made on first use under this object.
/// </summary>
public class PromotionalCodes : MonoBehaviour
{
	public static string _PROMOCODEURL = "https://api.game-backend.example/api/promo_code";

	public ControlVersion controlVersion = new ControlVersion();

	//popups
	public GameObject promoCodePopUp;
	public GameObject facebookPromoPopUp;
	public GameObject crossPromoPopUp;
	public GameObject rateAppPopUp;
	public GameObject updateNotificationPopUp;
	public GameObject updateNotificationScanQRPopUp;

	//a promotional code is being checked
	public bool waitingPromoCode = false;

	void Start()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
		StartCoroutine(GetControlVersion());
	}

	void OnDestroy()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		if (scene.name == "Menu")
		{
			CheckPromos();
		}
	}

	//Version information, from the same server the start checks the required version with
	IEnumerator GetControlVersion()
	{
		string url;
		if (Application.platform == RuntimePlatform.Android)
		{
			url = "http://updates.example/Cosmic/getInfoAndroid.php";
		}
		else
		{
			url = "http://updates.example/Cosmic/getInfoiOS.php";
		}

		WWWForm form = new WWWForm();
		form.AddField("language", "en");
		WWW www = new WWW(url, form);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
		}
		else
		{
			controlVersion.Parse(www.text);
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu")
			{
				CheckPromos();
			}
		}
	}

	GameObject ShowPopUp(GameObject popUp, string prefabName)
	{
		if (popUp == null)
		{
			popUp = Instantiate(Resources.Load("Promotionals/" + prefabName)) as GameObject;
			popUp.transform.parent = this.transform;
		}
		popUp.SetActive(true);
		return popUp;
	}

	void ClosePopUp(GameObject popUp)
	{
		if (popUp != null)
		{
			popUp.SetActive(false);
		}
	}

	//the installed version is older than the published one
	bool isOldVersion()
	{
		return Utilities.GetAppVersion() < controlVersion.versionActual;
	}

	//the installed version is the one the store is reviewing
	public bool isRevisionVersion()
	{
		return controlVersion.versionRevision > 0 && Utilities.GetAppVersion() == controlVersion.versionRevision;
	}

	////////////////////////////////////////////////////// PROMOTIONAL CODES
	public void ShowPromoCodePopUp()
	{
		promoCodePopUp = ShowPopUp(promoCodePopUp, "PromoCodePopUp");
		promoCodePopUp.transform.FindChild("Error").gameObject.SetActive(false);
	}

	public void ClosePromoCodePopUp()
	{
		ClosePopUp(promoCodePopUp);
	}

	public void GetPromotionalCode(string code)
	{
		if (!waitingPromoCode && !string.IsNullOrEmpty(code))
		{
			StartCoroutine(CheckPromotionalCode(code.Trim()));
		}
	}

	IEnumerator CheckPromotionalCode(string code)
	{
		LoginUserManager lum = GetComponent<LoginUserManager>();
		if (!lum.isLoggedIn())
		{
			PromoCodeError("not logged in");
			yield break;
		}

		waitingPromoCode = true;

		WWWForm form = new WWWForm();
		form.AddField("user_id", lum.GetUserID());
		form.AddField("token", lum.GetUserToken());
		form.AddField("code", code);
		form.AddField("hash", Utilities.Md5Sum(lum.GetUserID() + lum.GetUserToken() + code));
		WWW www = new WWW(_PROMOCODEURL, form);
		yield return www;

		waitingPromoCode = false;
		ParsePromotionalCode(www);
	}

	//the server answers the reward of a valid code: data.promo.kohins and data.promo.tokens
	void ParsePromotionalCode(WWW www)
	{
		if (!string.IsNullOrEmpty(www.error))
		{
			PromoCodeError(www.error);
			return;
		}

		JSONNode jsonResults = JSON.Parse(www.text);
		if (jsonResults == null)
		{
			PromoCodeError("no answer");
			return;
		}

		bool success = (jsonResults["success"].Value == "1") ? true : false;
		bool error = (jsonResults["error"].Value == "1") ? true : false;

		if (!success && error)
		{
			PromoCodeError(jsonResults["error_msg"].Value);
		}
		else if (success && !error)
		{
			JSONNode promo = jsonResults["data"]["promo"];
			int kohins = promo["kohins"].AsInt;
			int tokens = promo["tokens"].AsInt;

			string playerName = UserInfoManager.Instance.GetPlayerInfo().name;
			if (kohins != 0)
			{
				UserInfoManager.Instance.UpdatePlayerKohins(playerName, kohins, true);
			}
			if (tokens != 0)
			{
				UserInfoManager.Instance.UpdatePlayerTokens(playerName, tokens, true);
			}
			SceneManager.Instance.bSavingAvaliable = true;

			ClosePromoCodePopUp();
		}
	}

	void PromoCodeError(string msg)
	{
		Debug.LogError(msg);
		if (promoCodePopUp != null)
		{
			promoCodePopUp.transform.FindChild("Error").gameObject.SetActive(true);
		}
	}

	////////////////////////////////////////////////////// FACEBOOK AND CROSS PROMOTION
	//a promotion whose key the player has not seen yet is shown once
	void CheckPromos()
	{
		PromoInfo promoInfo = UserInfoManager.Instance.GetPromoInfo();

		if (!string.IsNullOrEmpty(controlVersion.facebookPromoKey) && controlVersion.facebookPromoKey != promoInfo.lastFbPromoKey)
		{
			facebookPromoPopUp = ShowPopUp(facebookPromoPopUp, "FacebookPromoPopUp");
			promoInfo.lastFbNotification = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			SceneManager.Instance.bSavingAvaliable = true;
		}
		else if (!string.IsNullOrEmpty(controlVersion.crossPromoKey) && controlVersion.crossPromoKey != promoInfo.lastCrossPromoKey)
		{
			crossPromoPopUp = ShowPopUp(crossPromoPopUp, "CrossPromoPopUp");
		}
	}

	public void OkFacebookPromoPopUp()
	{
		Application.OpenURL(controlVersion.urlFacebook);
		CloseFacebookPromoPopUp();
	}

	public void CloseFacebookPromoPopUp()
	{
		UserInfoManager.Instance.GetPromoInfo().lastFbPromoKey = controlVersion.facebookPromoKey;
		SceneManager.Instance.bSavingAvaliable = true;
		ClosePopUp(facebookPromoPopUp);
	}

	public void OkCrossPromo()
	{
		Application.OpenURL(controlVersion.urlCrossPromo);
		CloseCrossPromoPopUp();
	}

	public void CloseCrossPromoPopUp()
	{
		UserInfoManager.Instance.GetPromoInfo().lastCrossPromoKey = controlVersion.crossPromoKey;
		SceneManager.Instance.bSavingAvaliable = true;
		ClosePopUp(crossPromoPopUp);
	}

	////////////////////////////////////////////////////// RATE APP
	public void DisplayRateAppPopUp()
	{
		if (!UserInfoManager.Instance.GetPromoInfo().isRateApp)
		{
			rateAppPopUp = ShowPopUp(rateAppPopUp, "RateAppPopUp");
		}
	}

	public void OkRateAppPopUp()
	{
		Application.OpenURL(controlVersion.urlStore);
		UserInfoManager.Instance.GetPromoInfo().isRateApp = true;
		SceneManager.Instance.bSavingAvaliable = true;
		ClosePopUp(rateAppPopUp);
	}

	public void CloseRateAppPopUp()
	{
		ClosePopUp(rateAppPopUp);
	}

	////////////////////////////////////////////////////// UPDATE NOTIFICATIONS
	//online modes need the published version: an older one gets the notice instead (true)
	public bool DisplayUpdateNotification()
	{
		if (isOldVersion())
		{
			updateNotificationPopUp = ShowPopUp(updateNotificationPopUp, "UpdateNotificationPopUp");
			return true;
		}
		return false;
	}

	public void OkUpdateNotification()
	{
		Application.OpenURL(controlVersion.urlStore);
		CloseUpdateNotification();
	}

	public void CloseUpdateNotification()
	{
		ClosePopUp(updateNotificationPopUp);
	}

	//codes made with a newer version may not read on an older one: warned once per published
	//version for each way of scanning (0 camera, 1 gallery); the pop-up goes on by camera or gallery
	public bool DisplayUpdateNotificationScanQR(int i)
	{
		if (isOldVersion() && PlayerPrefs.GetFloat("UpdateNotificationScanQR" + i, 0) < controlVersion.versionActual)
		{
			PlayerPrefs.SetFloat("UpdateNotificationScanQR" + i, controlVersion.versionActual);
			updateNotificationScanQRPopUp = ShowPopUp(updateNotificationScanQRPopUp, "UpdateNotificationScanQRPopUp");
			return true;
		}
		return false;
	}

	public void CloseUpdateNotificationScanQRPopUp()
	{
		ClosePopUp(updateNotificationScanQRPopUp);
	}
}
