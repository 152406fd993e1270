// Stand-in for Unity's built-in Social API (UnityEngine.Social, UnityEngine.SocialPlatforms,
// UnityEngine.SocialPlatforms.GameCenter). Nobody is signed in: every call answers as a service
// that is not signed in (callbacks get false, nothing is loaded or reported).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	public interface IScore
	{
		long value { get; set; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string id { get { return ""; } }
		public string userName { get { return ""; } }
		/// <summary>
		/// Here, sign-in always fails. Unity's built-in local platform, used when no other platform
		/// is active, signs in a local user and reports true.
		/// </summary>
		public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
	}

	internal class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
	}

	internal class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public IScore localUserScore { get { return null; } }
		public void LoadScores(Action<bool> callback) { if (callback != null) callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		public static IAchievement CreateAchievement() { return new Achievement(); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
	}
}
