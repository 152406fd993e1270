/*
 * Picks one of four graphics profiles set in the inspector and applies it when the game starts. A
 * choice saved in PlayerPrefs takes priority; otherwise each platform has its own default, and on
 * Android that default depends on RAM. Applying a profile saves its letter ID and can show a
 * loading object for two seconds. It also changes the quality level after half a second, caps the
 * screen resolution by aspect ratio and sets hard or no shadows on the scene's lights. Other
 * components read the active profile through the getters once Awake has chosen one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SetResolution compares the screen height with a maxResolution field's y, and uses that field's x
/// and y as the new size when the height is larger.
/// </summary>
[System.Serializable]
public class GraphicProfile
{
	public bool withShadows;
	public int farClipping;
	/// <summary>
	/// This is cast to int and passed to QualitySettings.SetQualityLevel, so the enum values must
	/// match positions in the project's quality level list.
	/// </summary>
	public GraphicQuality quality;
	public bool withPostProcessing = false;
	public GameObject gameObjectToActivate;
	public GameObject gameObjectToDeactivate;
	public bool changeScreenQuality;
	public Vector2 maxResolution_16_9=Vector2.zero;
	public Vector2 maxResolution_16_10=Vector2.zero;
	public Vector2 maxResolution_3_2=Vector2.zero;
	public Vector2 maxResolution_4_3=Vector2.zero;

}

public class GraphicProfilesManager : MonoBehaviour {

	public GUIText textTest;
	
	public GraphicProfile LOW;
	public GraphicProfile MEDIUM;
	public GraphicProfile HIGHT;
	public GraphicProfile ULTRA;
	
	/// <summary>
	/// Set only by the SetGraphicProfile methods and null until one of them runs; SetResolution,
	/// SetShadows and the getters all read it.
	/// </summary>
	private GraphicProfile selectedProfile;
	private string selectedProfileID;
	private Camera guicam;
	
	/// <summary>
	/// Captured in Awake before any resolution change, so every later profile switch measures
	/// against the starting screen size, not a size that was already reduced.
	/// </summary>
	public Vector2 originalRes = new Vector2();
	
	public bool GetShadowProfile(){return this.selectedProfile.withShadows;}


	/// <summary>
	/// Maps system RAM in MB to a profile letter: below 512 gives "L", 512 to 999 gives "M", and
	/// 1000 or more gives "H". For example, 1536 MB returns "H", and "U" is never returned.
	/// </summary>
	public string GetAndroidDeviceProfile()
	{
		string profile = string.Empty;
		int ram= SystemInfo.systemMemorySize;
		if(ram<512)
		{
			return "L";
		}
		else if(ram<1000)
		{
			return "M";
		}
		else if(ram<2000)
		{
			return "H";
		}
		else if(ram>=2000)
		{
			return "H";
		}
		else
		{
			profile=ram.ToString();
		}
		return profile;
	}

	public string GetIOSDeviceProfile()
	{
		return "L";
	}

	public string GetSelectedProfileID()
	{
		return this.selectedProfileID;
	}

	public void  Awake ()
	{
		originalRes.x=Screen.width;//Custom values
		originalRes.y=Screen.height;//Custom values


		string profile;

			// The saved "GraphicProfile" value takes priority over the device default, except on
			// tvOS, which always uses "U". Platforms not listed fall back to "M".
			if(Application.platform==RuntimePlatform.IPhonePlayer){
				profile = PlayerPrefs.GetString("GraphicProfile",GetIOSDeviceProfile());
			}
			else if(Application.platform==RuntimePlatform.tvOS)
			{
				profile= "U";
			}
			else if(Application.platform==RuntimePlatform.Android){
				profile = PlayerPrefs.GetString("GraphicProfile",GetAndroidDeviceProfile());
			}
			else
			{
				profile = PlayerPrefs.GetString("GraphicProfile",string.Empty);
				if(profile == string.Empty)
				{
					profile = "M";
				} 
			}
		
		
		// An ID other than L, M, H or U matches no case, so no profile is applied and
		// selectedProfile stays null.
		switch(profile)
		{
			case "L":
			this.SetGraphicProfileLow();
			break;
			
			case "M":
			this.SetGraphicProfileMedium();
			break;
			
			case "H":
			this.SetGraphicProfileHight();
			break;
			
			case "U":
			this.SetGraphicProfileUltra();
			break;
		}

		// On iOS a saved shadow choice of 1 or 0 overrides the flag of the profile just applied.
		// The default -1 means nothing was saved, so the profile's own setting stays.
		if(Application.platform==RuntimePlatform.IPhonePlayer){
			int shadowState = PlayerPrefs.GetInt("shadows",-1);

			if(shadowState == 1)
			{
				SetShadowsIOS(true);
			}
			else if(shadowState == 0)
			{
				SetShadowsIOS(false);
			}
		}
		// Needs an object named exactly "GUI Camera" in the scene.
		this.guicam=GameObject.Find("GUI Camera").GetComponent<Camera>();
	}


	/// <summary>
	/// Picks a cap from the starting aspect ratio w/h. A ratio of 1.9 or more keeps the full size.
	/// Bands starting at 1.7, 1.6, 1.5 and 1.3 use the 16:9, 16:10, 3:2 and 4:3 caps, and a ratio
	/// below 1.3 changes nothing. Example: 2560x1440 gives 1.78, the 16:9 band; with a 1920x1080
	/// cap, 1440 exceeds 1080, so the screen is set to fullscreen 1920x1080.
	/// </summary>
	public void SetResolution()
	{
		float w=originalRes.x;//Custom values
		float h=originalRes.y;//Custom values
		float sr=w/h;
		
		if(sr>=1.9f)
		{
			Screen.SetResolution((int)w,(int)h,true);
		}
		else if(sr>=1.7f)
		{
			if(h>this.selectedProfile.maxResolution_16_9.y)
			{
				Screen.SetResolution((int)this.selectedProfile.maxResolution_16_9.x,(int)this.selectedProfile.maxResolution_16_9.y,true);
			}
			else
			{
				Screen.SetResolution((int)w,(int)h,true);
			}
		}
		else if(sr>=1.6f)
		{
			if(h>this.selectedProfile.maxResolution_16_10.y)
			{
				Screen.SetResolution((int)this.selectedProfile.maxResolution_16_10.x,(int)this.selectedProfile.maxResolution_16_10.y,true);
			}
			else
			{
				Screen.SetResolution((int)w,(int)h,true);
			}
		}
		else if(sr>=1.5)
		{
			if(h>this.selectedProfile.maxResolution_3_2.y)
			{
				Screen.SetResolution((int)this.selectedProfile.maxResolution_3_2.x,(int)this.selectedProfile.maxResolution_3_2.y,true);
			}
			else
			{
				Screen.SetResolution((int)w,(int)h,true);
			}
		}
		else if(sr>=1.3f)
		{
			if(h>this.selectedProfile.maxResolution_4_3.y)
			{
				Screen.SetResolution((int)this.selectedProfile.maxResolution_4_3.x,(int)this.selectedProfile.maxResolution_4_3.y,true);
			}
			else
			{
				Screen.SetResolution((int)w,(int)h,true);
			}
		}
		
	}



	IEnumerator stopLoadingGraphics(Transform t)
	{
		yield return new WaitForSeconds(2f);
		t.gameObject.SetActive(false);
	}



	/// <summary>
	/// selectedProfile refers to the same object as one of the four profile fields, so writing
	/// withShadows here changes that profile for later switches too. The saved 1 or 0 is read back
	/// in Awake on iOS.
	/// </summary>
	public void SetShadowsIOS(bool b)
	{
		Light[] allLights;
		// FindObjectsOfType skips inactive objects, so lights that are enabled later keep their
		// own shadow mode.
		allLights = FindObjectsOfType(typeof(Light)) as Light[];
		LightShadows lshS = LightShadows.None;

		if(b)
			lshS = LightShadows.Hard;
		else
			lshS = LightShadows.None;

		foreach (Light lt in allLights)
		{
			lt.shadows=lshS;
		}

		this.selectedProfile.withShadows = b;

		int ld;
		if(b)
			ld=1; 
		else
			ld=0;

		PlayerPrefs.SetInt("shadows",ld);
	}




	public void SetShadows()
	{
		Light[] allLights;
		allLights = FindObjectsOfType(typeof(Light)) as Light[];

		LightShadows lshS = LightShadows.None;
		if(this.selectedProfile.withShadows)
			lshS = LightShadows.Hard;
		else
			lshS = LightShadows.None;

		foreach (Light lt in allLights)
		{
			lt.shadows=lshS;
		}
	}





	/// <summary>
	/// Each profile setter follows the same order: save the ID, show the optional loading object,
	/// make the profile current, then apply quality, resolution and shadows. SetResolution and
	/// SetShadows read selectedProfile, so the assignment must come first.
	/// </summary>
	public void  SetGraphicProfileLow (Transform loading=null)
	{
		PlayerPrefs.SetString("GraphicProfile","L");


		// A Transform tests false when it is null, so callers can leave out the loading object.
		if(loading)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(stopLoadingGraphics(loading));
		}

		this.selectedProfile=LOW;
		this.selectedProfileID="L";

		// The quality change waits half a second in a coroutine, so it takes effect after this
		// call has already set resolution and shadows.
		StartCoroutine(this.SetQualityLevel((int)this.LOW.quality));
		
		this.SetResolution();

		this.SetShadows();
	}




	public void  SetGraphicProfileMedium (Transform loading=null)
	{
		PlayerPrefs.SetString("GraphicProfile","M");
		
		if(loading)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(stopLoadingGraphics(loading));
		}
		
		this.selectedProfile=MEDIUM;
		this.selectedProfileID="M";
		
		StartCoroutine(this.SetQualityLevel((int)this.MEDIUM.quality));
		
		this.SetResolution();

		this.SetShadows();
	}




	public void  SetGraphicProfileHight (Transform loading=null)
	{
		
		PlayerPrefs.SetString("GraphicProfile","H");
		
		if(loading)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(stopLoadingGraphics(loading));
		}
		
		this.selectedProfile=HIGHT;
		this.selectedProfileID="H";
		
		StartCoroutine(this.SetQualityLevel((int)this.HIGHT.quality));
		
		// High and Ultra skip the resolution change on iOS, while Low and Medium apply it on every
		// platform.
		if(Application.platform!=RuntimePlatform.IPhonePlayer)
		{
			this.SetResolution();
		}

		this.SetShadows();
	}
	
	
	public void  SetGraphicProfileUltra (Transform loading=null)
	{
		
		PlayerPrefs.SetString("GraphicProfile","U");
		
		if(loading)
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(stopLoadingGraphics(loading));
		}
		
		this.selectedProfile=ULTRA;
		this.selectedProfileID="U";
		
		StartCoroutine(this.SetQualityLevel((int)this.ULTRA.quality));
		
		if(Application.platform!=RuntimePlatform.IPhonePlayer)
		{
			this.SetResolution();
		}

		this.SetShadows();
	}	

	/// <summary>
	/// A coroutine stops if this object is disabled or destroyed first, and then the quality level
	/// is never changed.
	/// </summary>
	IEnumerator SetQualityLevel(int quality)
	{
		yield return new WaitForSeconds(0.5f);
		QualitySettings.SetQualityLevel(quality);
	}
	
	public int GetCameraFarValueProfile()
	{
		return this.selectedProfile.farClipping;
	}
	
	public GraphicProfile getSelectedProfile()
	{
		return this.selectedProfile;
	}
}
