using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The player's Facebook identity as the league knows it (OnlineSlotManager.myfacebook).
/// Empty while nobody is logged in to Facebook.
/// </summary>
[Serializable]
public class FacebookUserInfo {
	public string fbID = string.Empty;					// Facebook user id
	public List<string> friends = new List<string>();	// Facebook ids of the friends
	public Texture2D picture;							// profile picture
	public string urlPic = string.Empty;				// url of the profile picture
}
