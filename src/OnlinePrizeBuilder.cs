/*
 * Represents a builder league prize read from a server dictionary, shows it in the creators
 * results pop-up, and claims it. ClaimPrize posts the user id, the builder flag and an MD5 hash to
 * the claim endpoint, then passes the response to ParseClaimPlayerPrize. On success, that method
 * grants tokens or kohins and queues chest actions according to position, then closes the pop-up
 * and opens the chests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class OnlinePrizeBuilder : OnlinePrize
{
	//Properties
	public int likes;  				//	Number of likes of the builder
	public int downloads; 			//	Number of downloads of the builder
	
	//Constructor
	public OnlinePrizeBuilder(Dictionary<string,object> prize)
		{
			// Every key must be present, since the dictionary indexer throws on a missing one.
			position	= Convert.ToInt32(prize["position"]);
			numWin		= Convert.ToInt32(prize["numWin"]);
			numPlayed	= Convert.ToInt32(prize["numPlayed"]);
			idCosmicUser= prize["idCosmicUser"].ToString();
			score		= Convert.ToInt32(prize["score"]);
			// ClaimPrize sends this flag as the lowercase string "true".
			builder		= true;		//it is a builder
			likes		= Convert.ToInt32(prize["likes"]);
			downloads	= Convert.ToInt32(prize["downloads"]);
		}
		
	//Methods
	/// <summary>
	/// Shows all the information of the prizes.
	/// </summary>
	public override void ShowPrize()
	{
		GUIOnlineRewards OnlinePrizes = (GUIOnlineRewards)OnlineSlotManager.Instance.GUI.Gui.FindChild("CreatorsResultsPopUp").GetComponent<GUIOnlineRewards>();
		OnlinePrizes.prize = this;
		
		// Localized text 109 is followed by the position, so position 7 ends in ": 7".
		string text = LanguageManager.Instance.getText(109) + ": " + position;
		TextMesh position_tx =  (TextMesh) OnlinePrizes.transform.FindChild(OnlinePrizes.name + "Quad").FindChild("Position").GetComponent<TextMesh>();
		position_tx.text = text;
		
		// The tiers are 1, 2 and 3 to (0,0), (1,1) and (2,2), then up to 10 to (3,3), up to 50 to
		// (3,4) and up to 100 to (3,5); position 42 gives (3,4), and above 100 shows nothing.
		if(position == 1) OnlinePrizes.ShowPrize(0,0);
		else if(position == 2) OnlinePrizes.ShowPrize(1,1);
		else if(position == 3) OnlinePrizes.ShowPrize(2,2);
		else if(position <= 10) OnlinePrizes.ShowPrize(3,3);
		else if(position <= 50) OnlinePrizes.ShowPrize(3,4);
		else if(position <= 100) OnlinePrizes.ShowPrize(3,5);
	}
	
	/// <summary>
	/// Claims the prize.
	/// </summary>
	/// <returns>The prize.</returns>
	public override IEnumerator ClaimPrize(GameObject closePrize)
	{
		OnlineSlotManager OSM = OnlineSlotManager.Instance;
		// The same string goes into the form field and the hash, so both carry "true".
		string builderS = builder.ToString().ToLower();
		OSM.OnlineMessages.StartLoading();
		
		LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();  
		
		if(LUM.isLoggedIn()){
			WWWForm form = new WWWForm();
			form.AddField("user_id", GamedoniaFunctionsManager.myID);
			form.AddField("builder", builderS);
			
			// The hash covers the id followed by the builder string, so it must use exactly the
			// values sent in the form.
			string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID+builderS);
			form.AddField("hash", hash);
			
			WWW www = new WWW(GamedoniaFunctionsManager._CLAIMPLAYERPRIZE, form);
			// Being an iterator, this method only runs when driven as a coroutine, and it pauses
			// here until the request completes.
			yield return www;
			
			ParseClaimPlayerPrize(www,closePrize);
		}
		else{OSM.OnlineMessages.StartConnectionError(); }
	}
	
	/// <summary>
	/// Parses the claim player prize.
	/// </summary>
	/// <param name="www">The www.</param>
	public override void ParseClaimPlayerPrize(WWW www,GameObject closePrize)
	{
		OnlineSlotManager OSM = OnlineSlotManager.Instance;
		if (!String.IsNullOrEmpty(www.error)) 
		{ 
			OSM.OnlineMessages.StartConnectionError();
			Debug.LogError(www.error);
		}	
		else 
		{
			// If the text does not deserialize to a dictionary, no branch below runs.
			Dictionary<string,object> jsonS = (Dictionary<string,object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text); 
			Debug.Log("parseprize");
			if (jsonS != null) 
			{
				// Both keys must exist, and only success "1" with error other than "1" grants the
				// prize.
				bool success = (jsonS["success"].ToString()=="1")?true:false;
				bool error = (jsonS["error"].ToString()=="1")?true:false;
				if(!success && error)
				{
					string error_msg = jsonS["error_msg"].ToString();
					Debug.LogError(error_msg);
					OSM.OnlineMessages.StartConnectionError();
				}
				else if(success && !error)
				{
					Debug.Log("ClaimPlayerPrize ok");
					
					if(position == 1)
					{
						// Chest claims are queued on prizeActionsQueue rather than run now, while
						// tokens are granted at once.
						OSM.prizeActionsQueue.Enqueue(delegate {UserInfoManager.Instance.gameObject.GetComponent<Cofres>().claimCofreCosmico();});
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,100,true);	
					}
					else if(position == 2) 
					{
						OSM.prizeActionsQueue.Enqueue(delegate {UserInfoManager.Instance.gameObject.GetComponent<Cofres>().claimCofreConstructor();});
						// Second place unlocks the first available slot four times.
						for(int i = 0; i < 4; i++)
						{
							UserInfoManager.Instance.UnlockFirstSlotAvaliable();	
						}
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,100,true);	

					}
					else if(position == 3) 
					{
						
						OSM.prizeActionsQueue.Enqueue(delegate {UserInfoManager.Instance.gameObject.GetComponent<Cofres>().claimCofreConstructor();});
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,100,true);	
					}
					else if(position <= 10){
						OSM.prizeActionsQueue.Enqueue(delegate {UserInfoManager.Instance.gameObject.GetComponent<Cofres>().claimCofreRegalo();});
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,100,true);	
					}
					else if(position <= 50)
					{
						//Dar 2000 kohins
						OSM.prizeActionsQueue.Enqueue(delegate {UserInfoManager.Instance.gameObject.GetComponent<Cofres>().claimCofreRegalo();});
						// Positions 11 to 50 get 2000 kohins in place of tokens, plus the gift
						// chest.
						UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,2000,true);
					}
					else if(position <= 100)
					{
						//Dar 1000 kohins
						UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,1000,true);
					}
					
					// This runs for every successful claim, so a position above 100 grants nothing
					// but still closes the pop-up and opens the chests.
					OSM.OnlineMessages.StopLoading();
					Debug.Log("Builder " + position);
					closePrize.SetActive(false);
					OSM.openCofres();
				}
				else
				{
					// This covers both flags "1" or neither "1".
					OSM.OnlineMessages.StartConnectionError(); 
				}
			}
		}
	}
}
