/*
 * Implements the cloud side of the sync with Google Play Games saved games. A check opens the
 * saved game named by filename with manual conflict resolution. On success it reads the local file
 * and starts an asynchronous read of the cloud bytes, and the base update compares them once
 * waitingForICloud clears. When the service reports a conflict, both versions and the resolver are
 * stored so the base update can offer a choice; the chosen version is then handed back to the
 * resolver. Saving opens the same game again and commits the bytes there.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class CloudPlatformAndroid : CloudPlatform {

	ISavedGameMetadata dataGameCloud;

	ISavedGameMetadata cloud1Metadata;
	ISavedGameMetadata cloud2Metadata;
	IConflictResolver resolverConflict;

	string dataToSave;

	public override void CheckLocalAndCloudProgress(){
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

			// Passing true asks the client to prefetch conflict data, so ConflictResolutionAndroid
			// receives both byte arrays.
			savedGameClient.OpenWithManualConflictResolution(filename,DataSource.ReadCacheOrNetwork, true,ConflictResolutionAndroid, OnSavedGameOpenedToCheck);
	}

	public void OnSavedGameOpenedToCheck(SavedGameRequestStatus status, ISavedGameMetadata game) {
		if (status == SavedGameRequestStatus.Success) {
			
			sincronized = false;

			dataGameCloud = game;
			
			// The local read finishes during the call, but the cloud read is asynchronous, so the
			// base update still waits for waitingForICloud even after toCheck is set.
			GetLocalSaveFileInfo ();
			
			GetICloudSaveFileInfo ();
			
			toCheck = true;
			
		} else {
			
			dataGameCloud = null;

		}
	}
		
	/// <summary>
	/// Only the first conflict is recorded; later callbacks are ignored while conflict stays true,
	/// until the base update clears it.
	/// </summary>
	public void ConflictResolutionAndroid(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData){
		sincronized = false;
		if (!desactivateCloud) 
		{
			if(!conflict)
			{

				conflict = true;

				savefileInfoCloud = new SaveFileInfo();
				savefileInfoCloud2 = new SaveFileInfo();
				string original_result = Utilities.GetString(originalData);
				
				string unmerged_result = Utilities.GetString(unmergedData);
				
				
				savefileInfoCloud.LoadSaveFileInfo(Utilities.GetString(originalData));
				
				savefileInfoCloud2.LoadSaveFileInfo(Utilities.GetString(unmergedData));
				
				cloud1Metadata = original;
				
				cloud2Metadata = unmerged;
				
				resolverConflict = resolver;

			}
		}
	}

	public override void SetCloudSaveConflictFileProgress(int index){
		SaveFileInfo save;
		ISavedGameMetadata cloud;
		
		// Index 0 selects the original version and index 1 selects the unmerged one.
		if(index == 0)
		{
			save = savefileInfoCloud;
			
			cloud = cloud1Metadata;
		}
		else
		{
			save = savefileInfoCloud2;
			
			cloud = cloud2Metadata;
		}
		
		try{

			resolverConflict.ChooseMetadata(cloud);

			Destroy(GUI);

		}
		catch
		{
		}
	}

	public override void GetICloudSaveFileInfo(){
		if(!desactivateCloud)
		{
			savefileInfoCloud = new SaveFileInfo();
			
			waitingForICloud = true;

			// If no game metadata was opened, no read starts and waitingForICloud stays true, so
			// the base comparison does not run.
			if(dataGameCloud != null)
				LoadGameData(dataGameCloud);


		}
	}

	private void LoadGameData(ISavedGameMetadata game) {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(game,OnSavedGameDataRead);
    }

	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data) {
        if (status == SavedGameRequestStatus.Success) {	
			if (!desactivateCloud) 
			{
				// Data is accepted only while a cloud read is pending.
				if (waitingForICloud) {
					
					savefileInfoCloud.LoadSaveFileInfo (Utilities.GetString (data));
					
					waitingForICloud = false;

				} 
			}
		}
    }

	public override void SaveProgressInCloud(string data){

		if(!desactivateCloud)
		{
			// Saves only when the user is signed in, after sync has finished, and when no other
			// save is open; the data is kept in dataToSave because it is written later, in the
			// open callback.
			if(Social.localUser.authenticated && sincronized && !saving)
			{
				saving = true;

				dataToSave = data;

				ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

				savedGameClient.OpenWithManualConflictResolution(filename,DataSource.ReadCacheOrNetwork, true,ConflictResolutionAndroid, OnSavedGameOpenedToSave);

			}
		}
	}

	public void OnSavedGameOpenedToSave(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {

			dataGameCloud = game;

			// The played time is sent as zero.
			SaveGame(game, Utilities.GetBytes(dataToSave),TimeSpan.Zero);
			
			
        } else {

			dataGameCloud = null;

			// When the open fails, this releases the flag so a later save can start.
			saving = false;
        }
	}

	private void SaveGame (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) {
			
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
		
		// The description includes the current local time.
		builder = builder.WithUpdatedPlayedTime(totalPlaytime)
			
			.WithUpdatedDescription("Saved game at " + DateTime.Now);
		
		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
		
		// Cleared immediately after CommitUpdate is requested, not when the write callback
		// arrives. If the open fails, this line is never reached and the open callback clears it.
		saving = false;
	}

	/// <summary>
	/// The result of the write is not used.
	/// </summary>
	public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) {
	}
}
