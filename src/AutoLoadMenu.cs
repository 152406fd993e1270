/*
 * Waits timerChange seconds after the scene loads, then moves to the next scene. With
 * checkVersionApp off it goes straight to changeScene. Otherwise it posts a form to a
 * platform-specific endpoint, reads "versionObligatoria" from the JSON reply, stores it in
 * PlayerPrefs and compares it with the app version. A failed or timed-out request still reaches
 * that comparison, which then uses whatever value was stored on an earlier run.
 */
using System.Collections;
using Stores;
using UnityEngine;
using SimpleJSON;

public class AutoLoadMenu : MonoBehaviour 
{
	private float	timer;

	public bool		checkVersionApp = false;

	public	string changeScene = "";
	public float	timerChange = 3;
	public	bool	bChangeScenePermision = true;
	
	void	Awake()
	{

	}
	
	void	Update()
	{
		timer += Time.deltaTime;
		// bChangeScenePermision is cleared in the same block, so the routing happens once: with
		// timerChange 3 it fires on the first frame where the accumulated time reaches 3 seconds.
		if(timer >= timerChange && bChangeScenePermision == true)
		{
			if(supported())	
				StartCoroutine(IsUpdated());
			else
				SceneManager.Instance.changeScene("NOTSUPPORTED");
				
			bChangeScenePermision = false;
		}
	}
	
	bool supported()
	{
		return true;
	}
	IEnumerator	IsUpdated()
	{
		if(checkVersionApp == true)
		{
			string	url;

			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				url = "http://updates.example/Cosmic/getInfoiOS.php";
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				url = "http://updates.example/Cosmic/getInfoAndroid.php";
			}
			else
			{
				url = "http://updates.example/Cosmic/getInfoiOS.php";
			}
			
			WWWForm	form = new WWWForm();
			form.AddField("language", "en");
			WWW	www = new WWW(url,form);
			
			float	timeOut = 5;
			float	time = 0;
			
			// Polls once per frame and stops on completion, on an error, or after about 5 seconds
			// of summed frame time.
			while(!www.isDone && www.error == null && time < timeOut)
			{
				time += Time.deltaTime;
				yield return 0;
			}
			
			if( www.error != null || time > timeOut)
			{
				CheckVersionObligatoria();
			}
			else
			{
				
				JSONNode N = null;
				// A parse exception leaves N null, so nothing is stored and the previously saved
				// value stays in use.
				try { N=JSON.Parse(www.text); } catch (System.Exception) { }
				
				
				float versionObligatoria;

				
				if(N != null && float.TryParse(N ["versionObligatoria"].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out versionObligatoria))
					UpdatePlayerPrefVO(versionObligatoria);
				
				CheckVersionObligatoria();
			}
		}
		else
		{
			SceneManager.Instance.changeScene(changeScene);
		}
	}

	void	UpdatePlayerPrefVO(float val)
	{
		PlayerPrefs.SetFloat("VERSIONOBLIGATORIA",val);
	}
	
	float	GetPlayerPrefVO()
	{
		return(PlayerPrefs.GetFloat("VERSIONOBLIGATORIA",-1));
	}

	void	CheckVersionObligatoria()
	{
		float appVersion = Utilities.GetAppVersion();
		float vo = GetPlayerPrefVO();
		
		// -1 is the default when the key was never written, so the user is let through.
		if(vo == -1)
		{
			SceneManager.Instance.changeScene(changeScene);
		}
		else
		{
			// For example, app version 1.2 against a stored 1.3 leads to NOTUPDATED, while 1.3 or
			// higher proceeds to changeScene.
			if(appVersion < vo)
			{
				SceneManager.Instance.changeScene("NOTUPDATED");
			}
			else
			{
				SceneManager.Instance.changeScene(changeScene);
			}
		}
	}
}
