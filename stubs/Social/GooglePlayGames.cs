// Stand-in for the Google Play Games plug-in for Unity (GooglePlayGames, .BasicApi, .SavedGame,
// .Quests, .Events). Nobody is signed in: saved-game calls end with AuthenticationError, quest
// calls with NotAuthorized, achievement increments with false.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }
		/// <summary>
		/// Here, Activate only returns the instance. The plug-in's Activate also makes Play Games
		/// Unity's active social platform, so that UnityEngine.Social calls go to it.
		/// </summary>
		public static PlayGamesPlatform Activate() { return Instance; }

		public ISavedGameClient SavedGame { get; } = new NotSignedInSavedGameClient();
		public IQuestsClient Quests { get; } = new NotSignedInQuestsClient();
		public IEventsClient Events { get; } = new NotSignedInEventsClient();

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) { if (callback != null) callback(false); }
		public void SignOut() { }

		class NotSignedInSavedGameClient : ISavedGameClient
		{
			public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
				ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
			{ completedCallback(SavedGameRequestStatus.AuthenticationError, null); }

			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
			{ completedCallback(SavedGameRequestStatus.AuthenticationError, null); }

			public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
				Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{ callback(SavedGameRequestStatus.AuthenticationError, null); }
		}

		class NotSignedInQuestsClient : IQuestsClient
		{
			public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback) { callback(QuestUiResult.NotAuthorized, null, null); }
			public void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback) { callback(QuestAcceptStatus.NotAuthorized, null); }
			public void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback)
			{ callback(QuestClaimMilestoneStatus.NotAuthorized, null, null); }
		}

		class NotSignedInEventsClient : IEventsClient
		{
			public void IncrementEvent(string eventId, uint stepsToIncrement) { }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

	public struct PlayGamesClientConfiguration
	{
		public bool EnableSavedGames;

		public class Builder
		{
			bool savedGames;
			public Builder EnableSavedGames() { savedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { EnableSavedGames = savedGames }; }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, TimeoutError, InternalError, AuthenticationError, BadInputError }

	public interface ISavedGameMetadata { }

	public interface IConflictResolver
	{
		void ChooseMetadata(ISavedGameMetadata chosenMetadata);
	}

	public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
		ISavedGameMetadata unmerged, byte[] unmergedData);

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { return this; }
			public Builder WithUpdatedDescription(string description) { return this; }
			/// <summary>
			/// Here, the builder drops the played time and the description it was given. In the
			/// plug-in, the built update carries them to the saved game when it is committed.
			/// </summary>
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
			ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}
}

namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestUiResult { UserRequestsQuestAcceptance, UserRequestsMilestoneClaiming, BadInput, InternalError, UserCanceled, NotAuthorized }
	public enum QuestAcceptStatus { Success, BadInput, InternalError, NotAuthorized }
	public enum QuestClaimMilestoneStatus { Success, BadInput, InternalError, NotAuthorized }

	public interface IQuestMilestone
	{
		byte[] CompletionRewardData { get; }
	}

	public interface IQuest
	{
		IQuestMilestone Milestone { get; }
	}

	public interface IQuestsClient
	{
		void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback);
		void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback);
		void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback);
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEventsClient
	{
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
