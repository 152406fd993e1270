/*
 * Connects the game to Google Play Games, routing Unity's Social API to it and adding quests,
 * events and incremental achievements. StartSocialPlay must run first. It sets the achievement and
 * leaderboard ids, configures and activates the platform, creates the caches and signs in.
 * ProcessAuthentication then loads the caches, registers the user and checks cloud progress. The
 * sign-in state is kept in the "StartSocialPlayAndroid" preference: 1 after success, 2 after
 * failure or sign-out. When signed out, the show methods start sign-in instead. The quest UI
 * passes accept and claim choices to AcceptQuest and ClaimMilestone.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine.SocialPlatforms;
using System.Text;

public class GooglePlaySocial : SocialPlay {

	public GooglePlaySocial() { }
	
	public override string GetUserName()
	{
		
		if(Social.localUser.authenticated)
		{
			string userName = Social.localUser.userName;
			
			// Names are cut to at most 11 characters, e.g. a 15-character name keeps its first 11;
			// signed-out users get "Username".
			int stringLenth = userName.Length;
			stringLenth = Mathf.Clamp(stringLenth,0,11);
			userName = userName.Substring (0,stringLenth);
			return userName;
		}
		else 
			return "Username";
	}

	public override void ShowAchievements()
	{
		
		// When signed out, this starts the sign-in flow instead, and the UI is not opened once
		// sign-in completes.
		if(Social.localUser.authenticated)
			Social.ShowAchievementsUI();
		else
			StartSocialPlay();
	}
	
	public override void ShowLeaderboards()
	{
		
		if(Social.localUser.authenticated)
			Social.ShowLeaderboardUI();
		else
			StartSocialPlay();
			
	}

    public override void ShowQuests()
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI((result, quest, milestone) =>
            {
                // Both results are checked separately, and each routes the quest or milestone
                // picked in the UI to the matching method.
                if (result == QuestUiResult.UserRequestsQuestAcceptance)
                {
                    Debug.Log("User Requests Quest Acceptance");
                    AcceptQuest(quest);
                }
                if (result == QuestUiResult.UserRequestsMilestoneClaiming)
                {
                    Debug.Log("User Requests Milestone Claim");
                    ClaimMilestone(milestone);
                }
            });
        } else
        {
            StartSocialPlay();
        }
    }

	public override void AcceptQuest(IQuest toAccept)
    {
		PlayGamesPlatform.Instance.Quests.Accept(toAccept, (status, quest) =>
		{
			
			if (status == QuestAcceptStatus.Success)
			{
				
				
			}
		});
	}

    public override void ClaimMilestone(IQuestMilestone toClaim)
    {
        Debug.Log( "--------------- CLAIM ____________________");
        PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, (status, quest, milestone) =>
        {

            if (status == QuestClaimMilestoneStatus.Success)
            {
                Debug.Log("--------------- CLAIMED ____________________");
                // The reward data of the quest's milestone is decoded as UTF-8 text and passed to
                // unlockCofreQuest on the Cofres component of the UserInfoManager object.
                string data = Encoding.UTF8.GetString(quest.Milestone.CompletionRewardData);
                Debug.Log(data);
                UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreQuest(data);
            }
        });
    }

    public override void IncrementEvent(string eventID, uint numIncrementEvent)
    {
        if (Social.localUser.authenticated)
        {
            // Events are only sent while signed in; otherwise the increment is dropped.
            PlayGamesPlatform.Instance.Events.IncrementEvent(eventID, numIncrementEvent);
        }
    }

    public override void StartSocialPlay()
	{
		// These ids must be set before the caches are seeded and before UpdateAchievementProgress
		// compares against them.
		_WELCOME                    = "YOUR_WELCOME_ACHIEVEMENT_ID";
        _EDITORFT                   = "YOUR_EDITORFT_ACHIEVEMENT_ID";
        _360_10				        = "YOUR_360_10_ACHIEVEMENT_ID";
		_PERFECTSTART_10            = "YOUR_PERFECTSTART_10_ACHIEVEMENT_ID";
		_PERFECTRACE                = "YOUR_PERFECTRACE_ACHIEVEMENT_ID";
		_GOLDMEDAL_5                = "YOUR_GOLDMEDAL_5_ACHIEVEMENT_ID";
		_QRSHARE_1					= "YOUR_QRSHARE_1_ACHIEVEMENT_ID";
		_UNLOCKEDTRACKSEDITOR_1 	= "YOUR_UNLOCKEDTRACKSEDITOR_1_ACHIEVEMENT_ID";
		_DAILY_5                    = "YOUR_DAILY_5_ACHIEVEMENT_ID";
		_COSMO_1                    = "YOUR_COSMO_1_ACHIEVEMENT_ID";
		_COSMO_2                    = "YOUR_COSMO_2_ACHIEVEMENT_ID";
		_COSMO_3                    = "YOUR_COSMO_3_ACHIEVEMENT_ID";
		_ONLINELEAGUEWIN_1          = "YOUR_ONLINELEAGUEWIN_1_ACHIEVEMENT_ID";
		_ONLINELEAGUEUPLOAD_1       = "YOUR_ONLINELEAGUEUPLOAD_1_ACHIEVEMENT_ID";
        _CHESTOPEN_1                = "YOUR_CHESTOPEN_1_ACHIEVEMENT_ID";

		_LEAD_HISTORIC_LEAGUE		= "YOUR_HISTORIC_LEAGUE_LEADERBOARD_ID";

		// Saved games are enabled in the configuration. InitializeInstance must come before
		// Activate so the platform starts with this configuration, and after Activate Unity's
		// Social calls go to Play Games.
		var config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.Build();

		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		
		_Achievements = new System.Collections.Generic.Dictionary<string, double>();
		_Scores = new System.Collections.Generic.Dictionary<string, long>();

		// Seeding this key makes LoadScores fetch the historic league score after sign-in.
		_Scores[_LEAD_HISTORIC_LEAGUE] = 0;
		// Sign-in is requested on every call, and its result is handed to ProcessAuthentication.
		Social.localUser.Authenticate(success => {
			ProcessAuthentication(success);
		});

	}
	
	// update the achievement progress , pass the key and the progress percentage
	public override void UpdateAchievementProgress(string achievementID, double progress)
	{

		bool incremental = false;

		// Three ids ignore the given progress and use fixed steps of 25, 35 and 25, which are
		// added to the cached percentage below.
		if (achievementID == _360_10 )
		{
			progress = 25;
			incremental = true;
		}
		else if (achievementID == _GOLDMEDAL_5)
		{
			progress = 35;
			incremental = true;
		}
		else if (achievementID == _PERFECTSTART_10 )
		{
			progress = 25;
			incremental = true;
		}
		
		if(Social.localUser.authenticated)
		{
			// Stepped ids, and any call with progress 100, go through the cache: the value is
			// added to the cached one and clamped, so cached 70 plus a 35 step gives 105, reported
			// as 100. An uncached id is reported with the value unchanged. Every other call
			// increments the achievement on Play Games by one step and leaves the cache unchanged.
			if (incremental || progress == 100)
			{
				if(_Achievements.ContainsKey(achievementID))
				{

					double previousProgress = (double)_Achievements[achievementID];
					
					progress = previousProgress + progress;
					progress = Mathf.Clamp((float)progress, 0, 100);
				}
				else
				{
					_Achievements.Add(achievementID, progress);
				}
				
				_Achievements[achievementID] = progress;
				
				// report the progress to the platform
				Social.ReportProgress(achievementID, progress, success =>
                {
					if (success)
					{
                    }
					else
					{
					}
				});
			}
			else
			{
				//Report progress
				PlayGamesPlatform.Instance.IncrementAchievement(achievementID, 1, success =>
                {
					
					if (success)
					{
                    }
					else
					{
					}
				});
			}
			
		}
	}
	
	// update the leadrboard high score
	public override void UpdateLeaderboardScore(string leaderboardID, long score, bool overwrite = false)
	{
		if(Social.localUser.authenticated)
		{
			if(_Scores.ContainsKey(leaderboardID))
			{   
				// Unless overwrite is set, the score adds to the cached total, so cached 100 plus
				// 30 reports 130; with overwrite it replaces the total, and an uncached id starts
				// at the given score.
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

	protected override void ProcessAuthentication(bool success)
	{		
		if (success)
		{
			LastSocialID = Social.localUser.id;
			// 1 marks a successful sign-in; failure below and Disconect both write 2.
			PlayerPrefs.SetInt("StartSocialPlayAndroid", 1);

			// Scores and achievements are loaded after sign-in.
			LoadScores();
			LoadAchivements();

			UserInfoManager userManager = UserInfoManager.Instance;

            if (userManager)
            {
                UserInfoManager.Instance.RegisterGameCenterOrGooglePlay();
            }

            SceneManager.Instance.gameProgressTool.cloudPlatform.CheckLocalAndCloudProgress();
            
		}
		else
		{
			PlayerPrefs.SetInt("StartSocialPlayAndroid", 2);
        }
    }

    protected override void LoadScores()
	{
		if(Social.localUser.authenticated)
		{
			foreach (System.Collections.Generic.KeyValuePair<string,long> score  in _Scores)
			{
				ILeaderboard lb = Social.CreateLeaderboard ();
				lb.id = score.Key;
				// Each callback replaces that key's cached value with the player's own score on
				// success; on failure the cached value stays.
				lb.LoadScores(success =>
                {
					
					if (success)
					{
						long scoreReward = (long)lb.localUserScore.value;
						_Scores[score.Key] = scoreReward;
					}
					else
					{
					}
				});
			}
		}
	}
	
	protected override void LoadAchivements()
	{
		if (Social.localUser.authenticated)
		{
			Social.LoadAchievements(ProcessLoadedAchievements);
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
		}
	}
	
	public override bool IsConnected()
	{
		return Social.localUser.authenticated;
	}

	public override void Disconect()
    {
		PlayGamesPlatform.Instance.SignOut();
        // Signing out also resets the cloud progress values and records the signed-out state as 2.
        SceneManager.Instance.GetComponent<GameProgressTool>().cloudPlatform.RestartValuesSignOut();
		PlayerPrefs.SetInt("StartSocialPlayAndroid", 2);
    }
	
}
