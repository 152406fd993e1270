/*
 * Holds one league ranking result for the player and turns it into rewards. A server dictionary
 * fills it, and ShowPrize writes the position into the PilotsResultsPopUp and picks a prize
 * display by rank band. ClaimPrize posts the claim and hands the reply to ParseClaimPlayerPrize.
 * That parser grants tokens or Kohins at once and queues Cofres actions on
 * OnlineSlotManager.prizeActionsQueue, then calls openCofres and hides the given prize object.
 */
using Match20AI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements.MiniJSON;

[Serializable]
public class OnlinePrize
{
	public int position;
	public int numWin;
	public int numPlayed;
	public string idCosmicUser;
	public int score;
	public bool builder;

	public OnlinePrize()
	{
	}
	
	/// <summary>
	/// Reads the fields from a parsed JSON object. Convert.ToInt32 accepts boxed numbers or numeric
	/// strings, and a missing key throws. builder always starts false here.
	/// </summary>
	public OnlinePrize(Dictionary<string, object> prize)
	{
		this.position = System.Convert.ToInt32(prize["position"]);
		this.numWin = System.Convert.ToInt32(prize["numWin"]);
		this.numPlayed = System.Convert.ToInt32(prize["numPlayed"]);
		this.idCosmicUser = prize["idCosmicUser"].ToString();
		this.score = System.Convert.ToInt32(prize["score"]);
		this.builder = false;
	}
	
	public virtual void ShowPrize()
	{
		GUIOnlineRewards guiOnlineReward = OnlineSlotManager.Instance.GUI.Gui.FindChild("PilotsResultsPopUp").GetComponent<GUIOnlineRewards>();
		// Stores this prize on the popup so the popup's code can reach it.
		guiOnlineReward.prize = this;
		string text = LanguageManager.Instance.getText(0x6D) + ": " + this.position;
		guiOnlineReward.transform.FindChild(guiOnlineReward.name + "Quad").FindChild("Position").GetComponent<TextMesh>().text = text;
		// Rank bands: positions 1, 2 and 3 each get their own pair, 4–10 gives (3,3), 11–50 gives
		// (3,4) and 51–100 gives (3,5). Above 100 no prize is shown, though the position text is
		// already set.
		if (this.position == 1)
		{
			guiOnlineReward.ShowPrize(0, 0);
		}
		else if (this.position == 2)
		{
			guiOnlineReward.ShowPrize(1, 1);
		}
		else if (this.position == 3)
		{
			guiOnlineReward.ShowPrize(2, 2);
		}
		else if (this.position <= 10)
		{
			guiOnlineReward.ShowPrize(3, 3);
		}
		else if (this.position <= 50)
		{
			guiOnlineReward.ShowPrize(3, 4);
		}
		else if (this.position <= 100)
		{
			guiOnlineReward.ShowPrize(3, 5);
		}
	}

	public virtual IEnumerator ClaimPrize(GameObject closePrize)
	{
		OnlineSlotManager OSM = OnlineSlotManager.Instance;
		// bool.ToString gives "True" or "False", lowered so the form value and the hashed string
		// both use lowercase.
		string builderS = builder.ToString().ToLower();

		OSM.OnlineMessages.StartLoading();

		LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
		if(LUM.isLoggedIn()) {
			WWWForm wwwForm = new WWWForm();
			wwwForm.AddField("user_id", GamedoniaFunctionsManager.myID);
			wwwForm.AddField("builder", builderS);
			// Md5Sum of the user id followed by the builder text; for example, id "42" with
			// builder false hashes "42false".
			string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID + builderS);
			wwwForm.AddField("hash", hash);
			
			WWW www = new WWW(GamedoniaFunctionsManager._CLAIMPLAYERPRIZE, wwwForm);
			yield return www;
			ParseClaimPlayerPrize(www, closePrize);
		} else {
			// When not logged in, no request is made and the error panel takes over, which also
			// clears the loading count.
			OSM.OnlineMessages.StartConnectionError();
		}
	}

	// Parses
	public virtual void ParseClaimPlayerPrize(WWW www, GameObject closePrize)
	{
		// Grants the reward only when the reply has success "1" and error not "1". A transport
		// error, non-object JSON, or any other flag combination goes to StartConnectionError. A
		// missing success or error key throws before any branch runs.
		OnlineSlotManager OSM = OnlineSlotManager.Instance;
		if (!string.IsNullOrEmpty(www.error))
		{
			OSM.OnlineMessages.StartConnectionError();
			UnityEngine.Debug.LogError(www.error);
		}
		else
		{
			Dictionary<string, object> dictionary = Json.Deserialize(www.text) as Dictionary<string, object>;
			UnityEngine.Debug.Log("parseprize");
			if (dictionary != null)
			{
				bool flag = (dictionary["success"].ToString() != "1") ? false : true;
				bool flag2 = (dictionary["error"].ToString() != "1") ? false : true;
				if (!flag && flag2)
				{
					string message = dictionary["error_msg"].ToString();
					UnityEngine.Debug.LogError(message);
					OSM.OnlineMessages.StartConnectionError();
				}
				else if (flag && !flag2)
				{
					UnityEngine.Debug.Log("ClaimPlayerPrize ok");
					if (this.position == 1)
					{
						// Cofres claims are queued as delegates rather than run now, and each one
						// looks up the Cofres component when it runs.
						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreCosmico();
						});


						// Tokens are added immediately: 100 for any rank from 1 to 10.
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, 100, true);
					}
					else if (this.position == 2)
					{
						// Rank 2 queues three actions: one claimCofreCompetitor and two
						// claimCofreRegalo.
						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreCompetitor();
							
						});

						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreRegalo();
							
						});

						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreRegalo();
							
						});

						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, 100, true);
					}
					else if (this.position == 3)
					{
						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreCompetitor();
							
						});

						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, 100, true);
					}
					else if (this.position <= 10)
					{
						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreRegalo();
							
						});
						
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, 100, true);
					}
					else if (this.position <= 50)
					{
						OSM.prizeActionsQueue.Enqueue(delegate()
						                              {
							Cofres comp_cofres = UserInfoManager.Instance.gameObject.GetComponent<Cofres>();
							comp_cofres.claimCofreRegalo();
							
						});
						
						
						// Ranks 11–50 get one queued claimCofreRegalo plus 2000 Kohins, and ranks
						// 51–100 get only 1000 Kohins. Beyond 100 nothing is granted, but the
						// claim still completes below.
						UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, 2000, true);
					}
					else if (this.position <= 100)
					{
						UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, 1000, true);
					}
					// Only this success path calls StopLoading; the error paths rely on
					// StartConnectionError resetting the loading count.
					OSM.OnlineMessages.StopLoading();
					UnityEngine.Debug.Log("Runner " + this.position);
					OSM.openCofres();
					closePrize.SetActive(false);
				}
				else
				{
					OSM.OnlineMessages.StartConnectionError();
				}
			}
			else
			{
				OSM.OnlineMessages.StartConnectionError();
			}
		}
	}
}
