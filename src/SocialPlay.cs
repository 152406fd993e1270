using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;


public class SocialPlay {
    #region Achievement list
    public string _WELCOME = "com.CosmicChallenge.Achievement01";
    public string _EDITORFT = "com.CosmicChallenge.Achievement02";
    public string _360_10 = "com.CosmicChallenge.Achievement03";
    public string _PERFECTSTART_10 = "com.CosmicChallenge.Achievement04";
    public string _PERFECTRACE = "com.CosmicChallenge.Achievement05";
    public string _GOLDMEDAL_5 = "com.CosmicChallenge.Achievement06";
    public string _QRSHARE_1 = "com.CosmicChallenge.Achievement07";
    public string _UNLOCKEDTRACKSEDITOR_1 = "com.CosmicChallenge.Achievement08";
    public string _DAILY_5 = "com.CosmicChallenge.Achievement09";
    public string _CHESTOPEN_1 = "com.CosmicChallenge.Achievement15";
    public string _COSMO_1 = "com.CosmicChallenge.Achievement10";
    public string _COSMO_2 = "com.CosmicChallenge.Achievement11";
    public string _COSMO_3 = "com.CosmicChallenge.Achievement12";
    public string _ONLINELEAGUEWIN_1 = "com.CosmicChallenge.Achievement13";
    public string _ONLINELEAGUEUPLOAD_1 = "com.CosmicChallenge.Achievement14";

    public string _LEAD_HISTORIC_LEAGUE = "com.CosmicChallenge.Leaderboards01";

    #endregion

    #region Event List

    public string _EVENT_MEDAL = "EVENT_MEDAL_ID"; // IdEvento de medallas

    #endregion


	protected string LastSocialID;
	protected Dictionary<string, double> _Achievements;
	protected Dictionary<string, long> _Scores;
	public virtual void StartSocialPlay(){}
	protected virtual void ProcessAuthentication(bool success){}
	public virtual string GetUserName(){ return "Username";}
	protected virtual void LoadScores(){}
	protected virtual void LoadAchivements(){}
	protected virtual void ProcessLoadedAchievements(IAchievement[] achievements){}
	public void RefreshLoginSocial()
	{
		#if UNITY_ANDROID
		if (Social.localUser.authenticated)
		{
			if (Social.localUser.id != LastSocialID)
			{
				ProcessAuthentication(true);
				return;
			}
		}
		#endif
	}
	public virtual void UpdateAchievementProgress(string achievementID, double progress){}
	public virtual void UpdateLeaderboardScore(string leaderboardID, long score, bool overwrite){}
	
	public virtual void ShowAchievements()
	{
		if (GameObject.Find("GUI MENU") != null)
		{
			GameObject.Find("GUI MENU").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
		}
		else if (GameObject.Find("GUI MENU(Clone)") != null)
		{
			GameObject.Find("GUI MENU(Clone)").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
		}
	}
	public virtual void ShowLeaderboards()
	{
		if (GameObject.Find("GUI MENU") != null)
		{
			GameObject.Find("GUI MENU").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
		}
		else if (GameObject.Find("GUI MENU(Clone)") != null)
		{
			GameObject.Find("GUI MENU(Clone)").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
		}
	}
	
	
	public virtual void ShowQuests()
	{}
	public virtual void AcceptQuest(GooglePlayGames.BasicApi.Quests.IQuest toAccept)
	{}
	public virtual void ClaimMilestone(GooglePlayGames.BasicApi.Quests.IQuestMilestone toClaim)
	{}
	public virtual void IncrementEvent(string eventID, uint numIncrementEvent)
	{}
   
	
    public virtual bool IsConnected()
    {
        return false;
    }
    public virtual void Disconect()
    {}
}
