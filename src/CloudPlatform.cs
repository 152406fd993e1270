/*
 * Decides whether the player's progress comes from the file on the device or from the cloud copy.
 * Every frame, while the active scene is "Menu" and the cloud is not disabled, the update runs a
 * comparison once toCheck is set and neither read is pending. It takes whichever copy exists, or
 * shows an account picker when both exist but differ. A second branch handles two conflicting
 * cloud copies. The local file is read here, while cloud reading, saving and conflict resolution
 * are empty virtual methods that the Android subclass overrides.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class CloudPlatform : MonoBehaviour {

	/// <summary>
	/// These hold, in order, the local progress, the cloud progress, and the second cloud version
	/// when the cloud reports a conflict.
	/// </summary>
	protected SaveFileInfo savefileInfoLocal;
	protected SaveFileInfo savefileInfoCloud;
	protected SaveFileInfo savefileInfoCloud2;

	protected GameObject GUI;

	protected string filename = "PlayerInfo";

	/// <summary>
	/// While either waiting flag is true, UpdateCloudPlatform does not compare the copies.
	/// </summary>
	protected bool waitingForLocal;
	protected bool waitingForICloud;
	/// <summary>
	/// This is cleared as soon as the comparison runs, so each check is handled only once.
	/// </summary>
	protected bool toCheck;
	/// <summary>
	/// Once true, the comparison is skipped, and the Android save refuses to run until it is set.
	/// </summary>
	protected bool sincronized;
	/// <summary>
	/// When true, most methods return without doing anything.
	/// </summary>
	protected bool desactivateCloud;
	protected bool conflict;
	protected bool saving;

	/// <summary>
	/// Clears the sync state so the next check starts fresh; clearing desactivateCloud turns cloud
	/// work back on.
	/// </summary>
	public virtual void RestartValuesSignOut(){

		savefileInfoLocal = null;
		savefileInfoCloud = null;
		savefileInfoCloud2 = null;

		waitingForLocal = false;
		waitingForICloud = false;
		toCheck = false;
		sincronized = false;
		desactivateCloud = false;
		conflict = false;
	}

	public virtual void UpdateCloudPlatform()
	{

		String currentLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; 
		if(!desactivateCloud && currentLevel.Equals("Menu", StringComparison.OrdinalIgnoreCase))
		{
			
			// The conflict branch comes before the normal comparison and needs both cloud versions
			// loaded.
			if (conflict && savefileInfoCloud.exist && savefileInfoCloud2.exist)
			{	
			
				// If the versions differ, the player picks between them; if they are equal, the
				// first one (index 0) is kept.
				if(savefileInfoCloud.exist && savefileInfoCloud2.exist &&!savefileInfoCloud.Equals(savefileInfoCloud2))
				{
					
					ShowConflict2();

				}
				else if(savefileInfoCloud.exist)
				{
					
					SetCloudSaveConflictFileProgress(0);
				}
				else
				{
					
					SetCloudSaveConflictFileProgress(1);
				}

				// Clearing this stops the picker from being rebuilt on every frame.
				conflict = false;
			}
			else if (!conflict && !sincronized && currentLevel.Equals("Menu", StringComparison.OrdinalIgnoreCase) && toCheck && !waitingForLocal && !waitingForICloud) {
				// This is cleared before branching, so even a failing branch runs only once per
				// check.
				toCheck = false;
				
				// Only the local copy exists, so it is loaded and pushed to the cloud.
				if (savefileInfoLocal.exist && !savefileInfoCloud.exist) {
					
					SetLocalSaveFileProgress ();
				} else if (!savefileInfoLocal.exist && savefileInfoCloud.exist) {
					
					// Only the cloud copy exists, so it is adopted and the Menu scene is reloaded.
					SetCloudSaveFileProgress ();
				} else if (savefileInfoLocal.exist && savefileInfoCloud.exist) {
					if (!savefileInfoLocal.Equals (savefileInfoCloud)) {
						
						ShowConflict ();
					} else {
						
						// The copies are identical, so the local one is used and saved back to the
						// cloud.
						SetLocalSaveFileProgress ();
					}
				} else {
					
					// Neither copy exists, so there is nothing to load and sync is simply marked
					// done.
					sincronized = true;
				}
			}
		}
	}

	public virtual void CheckConflicts(){

	}

	/// <summary>
	/// Reads the file synchronously, so waitingForLocal is true only for the length of this call.
	/// </summary>
	public virtual void GetLocalSaveFileInfo(){
		
		if(!desactivateCloud)
		{
			
			savefileInfoLocal = new SaveFileInfo();

			waitingForLocal = true;

			String path,data = string.Empty;
			
			if(Application.platform == RuntimePlatform.IPhonePlayer || 	Application.platform == RuntimePlatform.Android){
				path = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+ Utilities.progressFileName +".bin";
			}
			else{
				path = Application.dataPath + "/XML/"+ Utilities.progressFileName +".bin";
			}

			FileInfo f = new FileInfo(path);
			
			// If the file is missing, data stays string.Empty and is passed on unchanged.
			if(f.Exists)
			{
				StreamReader sr=File.OpenText(path);
				
				data = sr.ReadToEnd();
				
				sr.Close();

				data = Utilities.Decrypt(data);
			}

			savefileInfoLocal.LoadSaveFileInfo(data);

			waitingForLocal = false;
		}
	}

	public virtual void GetICloudSaveFileInfo(){

	}

	/// <summary>
	/// sincronized is set before SaveProgressInCloud because the Android save only proceeds when it
	/// is true.
	/// </summary>
	public virtual void SetLocalSaveFileProgress(){
		
		if(!desactivateCloud)
		{
			UserInfoManager.Instance.loadUserInfoData (savefileInfoLocal._data);

			sincronized = true;

			SaveProgressInCloud (savefileInfoLocal._data);

			Destroy(GUI);
			// Both copies are cleared so the next check has to read again.
			savefileInfoLocal = savefileInfoCloud = null;
		}
	}

	public virtual void SetCloudSaveFileProgress(){

		if (!desactivateCloud) {

			Debug.Log (savefileInfoCloud._data);
			UserInfoManager.Instance.loadUserInfoData (savefileInfoCloud._data);
			UserInfoManager.Instance.CreateXML ();


			Destroy(GUI);
			savefileInfoLocal = savefileInfoCloud = null;
			sincronized = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
		}
	}

	public virtual void SetCloudSaveConflictFileProgress(int index){
		
	}

	/// <summary>
	/// Builds the account picker from a Resources prefab and keeps it across scene loads, putting
	/// the local copy in LocalAccount and the cloud copy in RemoteAccount.
	/// </summary>
	public virtual void ShowConflict(){

		if(!desactivateCloud)
		{
			if(GUI){
				Destroy(GUI);
			}

			GUI = Instantiate(Resources.Load("GUI/Accounts")) as GameObject;
			
			DontDestroyOnLoad(GUI);

			savefileInfoLocal.SetValuesOnGUI(GUI.transform.FindChild("LocalAccount"),false);

			savefileInfoCloud.SetValuesOnGUI(GUI.transform.FindChild("RemoteAccount"),false);
		}
	}

	/// <summary>
	/// Same picker as ShowConflict, but both panels show cloud versions and are passed true.
	/// </summary>
	public virtual void ShowConflict2(){

		if(!desactivateCloud)
		{
			if(GUI){
				Destroy(GUI);
			}
			
			GUI = Instantiate(Resources.Load("GUI/Accounts")) as GameObject;
			
			DontDestroyOnLoad(GUI);
			
			
			
			savefileInfoCloud.SetValuesOnGUI(GUI.transform.FindChild("LocalAccount"),true);
			
			savefileInfoCloud2.SetValuesOnGUI(GUI.transform.FindChild("RemoteAccount"),true);

		}
	}

	public virtual void SaveProgressInCloud(string data){
		
	}

	public virtual void CheckLocalAndCloudProgress(){

	}
}
