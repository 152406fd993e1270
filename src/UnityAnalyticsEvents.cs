using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom events to Unity Analytics. Sits on the persistent UserInfoManager object.
/// </summary>
public class UnityAnalyticsEvents : MonoBehaviour
{
	//chest opened: regalo, regalo2, constructor, competidor, cosmico, recompensa, hangar, quest
	public void unlockCofre(string cofre)
	{
		Analytics.CustomEvent("unlockCofre", new Dictionary<string, object> { { "cofre", cofre } });
	}

	//a race reached its end
	public void finishRace()
	{
		Analytics.CustomEvent("finishRace", new Dictionary<string, object>());
	}

	//main menu section entered: Cosmorama, Editor, Online
	public void menuSelected(string menu)
	{
		Analytics.CustomEvent("menuSelected", new Dictionary<string, object> { { "menu", menu } });
	}

	//furthest world and level reached, each time the menu starts
	public void lastLevelUnlocked()
	{
		Analytics.CustomEvent("lastLevelUnlocked", new Dictionary<string, object>
		{
			{ "world", UserInfoManager.Instance.getLastWorld() },
			{ "level", UserInfoManager.Instance.getLastLevel() }
		});
	}

	//a career level started with a ship ("Nave_skin")
	public void play(string level, string nave)
	{
		Analytics.CustomEvent("play", new Dictionary<string, object> { { "level", level }, { "nave", nave } });
	}

	//the racing scene started
	public void racing()
	{
		Analytics.CustomEvent("racing", new Dictionary<string, object>());
	}

	//ship picked in the hangar ("Nave_skin")
	public void selectShip(string nave)
	{
		Analytics.CustomEvent("selectShip", new Dictionary<string, object> { { "nave", nave } });
	}

	//tap to start on the main menu
	public void tapToStart()
	{
		Analytics.CustomEvent("tapToStart", new Dictionary<string, object>());
	}

	//rewarded video watched, with what it was for
	public void videoWatched(string video)
	{
		Analytics.CustomEvent("videoWatched", new Dictionary<string, object> { { "video", video } });
	}
}
