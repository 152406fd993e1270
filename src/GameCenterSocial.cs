/*
 * Connects the game to Game Center through Unity's Social API and keeps local caches of
 * achievement percentages in _Achievements and leaderboard scores in _Scores. StartSocialPlay must
 * run first. It creates both caches, seeds the historic league entry and signs in. On success,
 * ProcessAuthentication fills the caches and runs the user registration and the cloud progress
 * check. The update methods add to the cached values and report the totals. When the player is
 * signed out, the show methods reveal a connect panel instead of the native UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterSocial : SocialPlay {
	
	public override void ShowAchievements(){
		
		if(Social.localUser.authenticated)
			Social.ShowAchievementsUI();
		else
		{
            // The menu may exist under its scene name or, when spawned from a prefab, with Unity's
            // "(Clone)" suffix, so both names are tried; if neither exists nothing is shown.
            if (GameObject.Find("GUI MENU"))
            {
                GameObject.Find("GUI MENU").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
            }
            else if (GameObject.Find("GUI MENU(Clone)"))
            {
                GameObject.Find("GUI MENU(Clone)").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
            }
        }		
	}

	public override void ShowLeaderboards()
	{
		
		if(Social.localUser.authenticated)
			Social.ShowLeaderboardUI();
		else {
            if (GameObject.Find("GUI MENU"))
            {
                GameObject.Find("GUI MENU").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
            }
            else if (GameObject.Find("GUI MENU(Clone)"))
            {
                GameObject.Find("GUI MENU(Clone)").transform.FindChild("GameCenterConnect").gameObject.SetActive(true);
            }
        }
			
	}

    public override void ShowQuests()
    {

    }

    public override void AcceptQuest(GooglePlayGames.BasicApi.Quests.IQuest toAccept)
    {
       
    }

    public override void ClaimMilestone(GooglePlayGames.BasicApi.Quests.IQuestMilestone toClaim)
    {

    }

    public override void IncrementEvent(string eventID, uint numIncrementEvent)
    {

    }

    public override void StartSocialPlay()
	{
		
		// Creating new dictionaries drops anything cached by an earlier call, so a restart reloads
		// everything from the platform.
		_Achievements = new System.Collections.Generic.Dictionary<string, double>();
		_Scores = new System.Collections.Generic.Dictionary<string, long>();
		
		// Seeding this key is what makes LoadScores fetch the historic league score, since
		// LoadScores only loads leaderboards already present in _Scores.
		_Scores[_LEAD_HISTORIC_LEAGUE] = 0;

		// A user who is already signed in skips the platform prompt and goes straight to the
		// success path.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(ProcessAuthentication);
						
		} else
			ProcessAuthentication(true);
	}
	
	protected override void ProcessAuthentication(bool success)
	{
		if(success)
		{
			// The platform id is recorded before the caches are filled and before registration and
			// the cloud check run; a failure is only logged, leaving the caches as StartSocialPlay
			// set them.
			LastSocialID = Social.localUser.id;
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			
			LoadAchivements();
			LoadScores();

            UserInfoManager userManager = UserInfoManager.Instance;
            if (userManager)
            {
                UserInfoManager.Instance.RegisterGameCenterOrGooglePlay();
            }
           
            SceneManager.Instance.gameProgressTool.cloudPlatform.CheckLocalAndCloudProgress();

        }
		else {
			Debug.Log("Failed to authenticate");
		}
	}

	public override string GetUserName()
	{
		if(Social.localUser.authenticated)
		{
			string userName = Social.localUser.userName;
			
			int stringLenth = userName.Length;
			// Names are cut to at most 11 characters, e.g. a 15-character name keeps its first 11
			// and a shorter name is returned whole; signed-out users get the fixed text
			// "Username".
			stringLenth = Mathf.Clamp(stringLenth,0,11);
			userName = userName.Substring (0,stringLenth);
			return userName;
		}
		else 
			return "Username";
	}
	
	protected override void LoadScores()
	{
		if(Social.localUser.authenticated)
		{
			// One leaderboard request is made per cached key; each callback replaces that key's
			// value with the player's own score on success, otherwise the old value stays.
			foreach(KeyValuePair<string,long> score in _Scores)
			{
				ILeaderboard lb = Social.CreateLeaderboard ();
				lb.id = score.Key;
				lb.LoadScores(success =>
				              {
					
					if(success)
					{
						long scoreReward = (long)lb.localUserScore.value;
                        _Scores[score.Key] = scoreReward;
                    }
					else{
						Debug.LogError("ERROR RECIBIENDO SCORE ");
					}
				});
			}
		}
	}
	
	protected override void LoadAchivements()
	{
		if(Social.localUser.authenticated)
		{
			Social.LoadAchievements (ProcessLoadedAchievements);
		}
	}
	
	// called when the achievemtns are loaded
	protected override void ProcessLoadedAchievements (IAchievement[] achievements)
	{
		
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
		
		for(int i = 0; i < achievements.Length; i++)
		{
			IAchievement tmpAchievement = Social.CreateAchievement();
			tmpAchievement = achievements[i];
			// Add expects each id once against the freshly created dictionary and throws on a
			// repeated key.
			_Achievements.Add(tmpAchievement.id,tmpAchievement.percentCompleted);
		}
	}

	// update the achievement progress , pass the key and the progress percentage
	public override void UpdateAchievementProgress(string achievementID, double progress)
	{
		if(Social.localUser.authenticated)
		{
			// The given progress is a delta, added to the cached percentage and clamped to 0–100:
			// cached 80 plus 30 gives 110, which is reported as 100. An uncached id is stored and
			// reported with the given value unchanged.
			if(_Achievements.ContainsKey(achievementID))
			{
				
				double previousProgress = (double)_Achievements[achievementID];
				
				progress = previousProgress + progress;
				progress = Mathf.Clamp((float)progress,0,100);	
			}
			else
			{
				_Achievements.Add(achievementID,progress);
			}
			
			_Achievements[achievementID] = progress;
			
			// report the progress to the platform
			Social.ReportProgress(achievementID, progress,success =>
			                      {
				
				if(success)
				{
                    
                }
				else
				{
                }
			});
		}
	}
	
	public override void UpdateLeaderboardScore(string leaderboardID, long score, bool overwrite = false)
	{
		if(Social.localUser.authenticated)
		{
			if(_Scores.ContainsKey(leaderboardID))
			{
				// Unless overwrite is set, the score is added to the cached total, so cached 100
				// plus 30 reports 130; with overwrite the given score replaces it, and an uncached
				// id starts at the given score.
				if (overwrite == false)
				{
					long previousScore = (long)_Scores[leaderboardID];
					score = previousScore + score;
				}
			}
			else
			{
				_Scores.Add(leaderboardID,score);
			}
			
			_Scores[leaderboardID] = score;
			
			// report the score to the platform
			Social.ReportScore(score,leaderboardID, success =>
			                   {
				if(success)
				{
                }
				else
				{
                }
			});
		}
	}
	
	public override bool IsConnected()
	{
		return Social.localUser.authenticated;
	}
	
}
