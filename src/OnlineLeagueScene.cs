/*
 * Drives the online league menu. On Awake it binds itself as the GUI of the shared
 * OnlineSlotManager and starts the match check and the player, circuit and rival loads. The
 * manager's data is then shown through the public Update methods, which fill the matchmaking,
 * history and two leaderboard panels. Every panel is reached by child names below Gui, so renaming
 * a child in the scene breaks the matching lookup. Three tab handlers switch between the
 * Matchmaking, Creators and Pilots panels, selecting the clicked tab button and deselecting the
 * other two. Rival pictures are not loaded while the panel is filled; a flag defers them to the
 * next OnEnable.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class OnlineLeagueScene : MonoBehaviour {
	public Transform Gui;
	/// <summary>
	/// Cached singleton. Every Update method reads the data it shows from here, so Awake must run
	/// before any of them.
	/// </summary>
	private OnlineSlotManager OSM;

	/// <summary>
	/// Set by UpdateMatchmaking when any shown rival has a non-empty facebookid. OnEnable consumes
	/// it and clears it, so the pictures are requested once per refresh.
	/// </summary>
	private bool onEnablePhotomark;
	void Awake(){
		OSM = OnlineSlotManager.Instance;
		// Registration comes before the loads start; other code, such as OnlinePrize.ShowPrize,
		// reaches this scene's Gui through OSM.GUI.
		OSM.GUI = this;
		StartCoroutine(OSM.CheckMatches());
		OSM.LoadRunnerPlayerInfo();
		OSM.LoadBuilderPlayerInfo();
		OSM.GetCircuitsToPlay();
	}
	void Start () {
		// The literal "Username" is treated as the unset default name, and such players must pick
		// a nickname before rewards are fetched.
		if(UserInfoManager.Instance.GetPlayerName() == "Username"){			
			StartCoroutine(ShowNicknamePopUp());
		}else{
			OSM.getPlayerRewards();
		}
	}
	
	/// <summary>
	/// Waits one second and opens the NickName popup found under the "GUI MENU(Clone)" object. It
	/// then polls every frame until the popup deactivates itself, so rewards are requested only
	/// after the nickname step ends.
	/// </summary>
	IEnumerator ShowNicknamePopUp(){
		yield return new WaitForSeconds(1f);
		Transform t = GameObject.Find("GUI MENU(Clone)").transform.FindChild("NickName");
		t.gameObject.SetActive(true);
		while(t.gameObject.activeSelf){
			yield return null;
		}
		OSM.getPlayerRewards();
	}

	/// <summary>
	/// Writes the player's R_rank into the PilotPos text of both the Rivals and History profile
	/// windows, which carry the same header.
	/// </summary>
	public void UpdatePlayerInfoRunner(){
		Transform transRival = Gui.FindChild("Matchmaking").FindChild("Rivals").FindChild("ProfileWindow").FindChild("ProfileWindowQuad");
		Transform transHistory = Gui.FindChild("Matchmaking").FindChild("History").FindChild("ProfileWindow").FindChild("ProfileWindowQuad");

		transRival.FindChild("PilotPos").GetComponent<TextMesh>().text = OSM.myrunner.R_rank.ToString();
		transHistory.FindChild("PilotPos").GetComponent<TextMesh>().text = OSM.myrunner.R_rank.ToString();
	}
	/// <summary>
	/// Toggles creator options by whether the player has an uploaded circuit. When circuitSlot is
	/// null, both profile windows show UploadCircuitButton and Creators shows NoCircuitPopUp;
	/// otherwise MyCircuitButton and the leaderboard show. Awards is always hidden here, and B_rank
	/// fills CreatorPos.
	/// </summary>
	public void UpdateOptionsBuilder(){
		Transform transRival = Gui.FindChild("Matchmaking").FindChild("Rivals").FindChild("ProfileWindow");
		Transform transHistory = Gui.FindChild("Matchmaking").FindChild("History").FindChild("ProfileWindow");
		Transform transCreators = Gui.FindChild("Creators");

		bool noCircuit = OSM.myOnlineCircuit.circuitSlot == null;

		transRival.FindChild("MyCircuitButton").gameObject.SetActive(!noCircuit);
		transRival.FindChild("UploadCircuitButton").gameObject.SetActive(noCircuit);

		transHistory.FindChild("MyCircuitButton").gameObject.SetActive(!noCircuit);
		transHistory.FindChild("UploadCircuitButton").gameObject.SetActive(noCircuit);
	
		transCreators.FindChild("NoCircuitPopUp").gameObject.SetActive(noCircuit);

		transCreators.FindChild("Leaderboard").gameObject.SetActive(!noCircuit);
		transCreators.FindChild("Awards").gameObject.SetActive(false);

		Transform transRivalQuad = transRival.FindChild("ProfileWindowQuad");
		Transform transHistoryQuad = transHistory.FindChild("ProfileWindowQuad");
		transRivalQuad.FindChild("CreatorPos").GetComponent<TextMesh>().text = OSM.myrunner.B_rank.ToString();
		transHistoryQuad.FindChild("CreatorPos").GetComponent<TextMesh>().text = OSM.myrunner.B_rank.ToString();
	}
	private void UpdateOptionsRunner(){
		Transform trans = Gui.FindChild("Pilots");
		trans.FindChild("Leaderboard").gameObject.SetActive(true);
		trans.FindChild("Awards").gameObject.SetActive(false);
	}
	/// <summary>
	/// Fills the Creators leaderboard row "Leader"+num from a server dictionary, or hides it when
	/// leader is null. The row is first reset to deselected with light text, so a row selected on
	/// an earlier fill does not stay selected. If the entry belongs to the current user, the row is
	/// selected, the text turns dark and the label shows pnum instead of num. For example, num 3
	/// with pnum 17 labels row Leader3 as 17.
	/// </summary>
	public void UpdateBuilderLeaderboardEntry(int num, Dictionary<string, object> leader, int pnum){
		string leadername = "Leader" + num;
		Transform trans = Gui.FindChild("Creators").FindChild("Leaderboard");
		Transform leader_trans = trans.FindChild(leadername);
		if(leader != null){
			leader_trans.gameObject.SetActive(true);
		}
		// Default text colour for other players' rows.
		Color c = new Color(224.0f/255.0f, 242.0f/255.0f, 1, 1);
		leader_trans.GetComponent<ButtonScriptQuad>().isSelected = false;
		Transform photomark_trans = leader_trans.FindChild("PhotoMark");
		FacebookPic photomark = photomark_trans.GetComponent<FacebookPic>();
		photomark_trans.gameObject.SetActive(true);
		TextMesh nam = leader_trans.FindChild(leadername + "Quad").FindChild("Username").GetComponent<TextMesh>();
		Transform nam_ft = leader_trans.FindChild("FacebookIcon");
		if (leader != null) {
			// Picture lookup keyed by the entry's idCosmicUser, with the Username TextMesh and
			// FacebookIcon object passed along.
			photomark.SetFacebookPicFromDB(leader["idCosmicUser"].ToString(),nam,true,nam_ft.gameObject,130,130);
		}
		if (leader != null) {
			leader_trans.gameObject.SetActive(true);

			if(leader["idCosmicUser"].ToString() == GamedoniaFunctionsManager.myID){
				leader_trans.GetComponent<ButtonScriptQuad>().isSelected = true;
				leader_trans.GetComponent<ButtonScriptQuad>().radioButton = true;
				c = new Color(60.0f/255.0f, 76.0f/255.0f, 89.0f/255.0f, 1);
				// num has already chosen the row, so from here on it only sets the label;
				// overriding it does not move the row.
				num = pnum;
			}
			leader_trans = leader_trans.FindChild(leadername + "Quad");
			TextMesh pos_tm = leader_trans.FindChild("Position").GetComponent<TextMesh>();
			pos_tm.text = num.ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("WL").GetComponent<TextMesh>();
			// WL shows wins over games played, for example "4/9".
			pos_tm.text = leader["numWin"].ToString() + "/" + leader["numPlayed"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Likes").GetComponent<TextMesh>();
			pos_tm.text = leader["likes"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Downloads").GetComponent<TextMesh>();
			pos_tm.text = leader["downloads"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Points").GetComponent<TextMesh>();
			pos_tm.text = leader["score"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Username").GetComponent<TextMesh>();
			pos_tm.color = c;
		}else{
			// A null entry hides the row left over from an earlier fill.
			leader_trans.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Same flow as UpdateBuilderLeaderboardEntry, but for the Pilots leaderboard. Wins and games
	/// played go to separate Win and Played texts, and there are no Likes or Downloads.
	/// </summary>
	public void UpdateRunnerLeaderboardEntry(int num, Dictionary<string, object> leader, int pnum){
		string leadername = "Leader" + num;
		Transform trans = Gui.FindChild("Pilots").FindChild("Leaderboard");
		Transform leader_trans = trans.FindChild(leadername);
		if(leader != null){
			leader_trans.gameObject.SetActive(true);
		}
		Color c = new Color(224.0f/255.0f, 242.0f/255.0f, 1, 1);
		leader_trans.GetComponent<ButtonScriptQuad>().isSelected = false;
		Transform photomark_trans = leader_trans.FindChild("PhotoMark");
		FacebookPic photomark = photomark_trans.GetComponent<FacebookPic>();
		photomark_trans.gameObject.SetActive(true);

		Transform nam_ft = leader_trans.FindChild("FacebookIcon");
		TextMesh nam = leader_trans.FindChild(leadername + "Quad").FindChild("Username").GetComponent<TextMesh>();
		if (leader != null) {
			photomark.SetFacebookPicFromDB(leader["idCosmicUser"].ToString(),nam,true,nam_ft.gameObject,130,130);
		}
		if (leader != null) {
			leader_trans.gameObject.SetActive(true);

			if(leader["idCosmicUser"].ToString() == GamedoniaFunctionsManager.myID){
				leader_trans.GetComponent<ButtonScriptQuad>().isSelected = true;
				leader_trans.GetComponent<ButtonScriptQuad>().radioButton = true;
				c = new Color(60.0f/255.0f, 76.0f/255.0f, 89.0f/255.0f, 1);
				num = pnum;
			}
			leader_trans = leader_trans.FindChild(leadername + "Quad");
			TextMesh pos_tm = leader_trans.FindChild("Position").GetComponent<TextMesh>();
			pos_tm.text = num.ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Win").GetComponent<TextMesh>();
			pos_tm.text = leader["numWin"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Played").GetComponent<TextMesh>();
			pos_tm.text = leader["numPlayed"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Points").GetComponent<TextMesh>();
			pos_tm.text = leader["score"].ToString();
			pos_tm.color = c;
			pos_tm = leader_trans.FindChild("Username").GetComponent<TextMesh>();
			pos_tm.color = c;
		}else{
			leader_trans.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Fills up to four slots, Rival1 to Rival4, from OSM.circuitsToPlay and hides slots beyond its
	/// count. For example, with two circuits Rival3 and Rival4 are hidden.
	/// </summary>
	public void UpdateMatchmaking(){
		Transform transWindow = Gui.FindChild("Matchmaking").FindChild("Rivals").FindChild("ProfileWindow");
		for(int i=0; i<4; i++){
			string rivalname = "Rival" + (i+1);
			if(i < OSM.circuitsToPlay.Count){
				OnlineCircuitSlot circuitSlot = OSM.circuitsToPlay[i];
				Transform rival_trans = transWindow.FindChild(rivalname);
				rival_trans.gameObject.SetActive(true);
				int score = circuitSlot.score;
				// score picks one of four difficulty gradients, from 0 (easiest) to 3 (hardest).
				// Any other value leaves the gradients as they were.
				switch(score){
				case 0:
					rival_trans.FindChild("GradientEasy").gameObject.SetActive(true);
					rival_trans.FindChild("GradientNormal").gameObject.SetActive(false);
					rival_trans.FindChild("GradientDifficult").gameObject.SetActive(false);
					rival_trans.FindChild("GradientVeryDifficult").gameObject.SetActive(false);
					break;
				case 1:
					rival_trans.FindChild("GradientEasy").gameObject.SetActive(false);
					rival_trans.FindChild("GradientNormal").gameObject.SetActive(true);
					rival_trans.FindChild("GradientDifficult").gameObject.SetActive(false);
					rival_trans.FindChild("GradientVeryDifficult").gameObject.SetActive(false);
					break;
				case 2:
					rival_trans.FindChild("GradientEasy").gameObject.SetActive(false);
					rival_trans.FindChild("GradientNormal").gameObject.SetActive(false);
					rival_trans.FindChild("GradientDifficult").gameObject.SetActive(true);
					rival_trans.FindChild("GradientVeryDifficult").gameObject.SetActive(false);
					break;
				case 3:
					rival_trans.FindChild("GradientEasy").gameObject.SetActive(false);
					rival_trans.FindChild("GradientNormal").gameObject.SetActive(false);
					rival_trans.FindChild("GradientDifficult").gameObject.SetActive(false);
					rival_trans.FindChild("GradientVeryDifficult").gameObject.SetActive(true);
					break;
				}

				// The first child of the "RivalNQuad" object holds the nickname text.
				Transform windowquad_trans = rival_trans.FindChild(rival_trans.name + "Quad").GetChild(0);
				windowquad_trans.GetComponent<TextMesh>().text = circuitSlot.nickname;

				Transform stats_trans = rival_trans.FindChild("StatisticsWindow");
				// Pictures for rivals with a facebookid are only flagged here and fetched in
				// OnEnable. Rivals without one get their picture and friend icon turned off right
				// away.
				if(circuitSlot.facebookid != string.Empty){
					onEnablePhotomark = true;
				}else{
					stats_trans.FindChild("PhotoMark").GetComponent<FacebookPic>().activateFacebookPic(false);
					rival_trans.FindChild("FacebookFriendIcon").gameObject.SetActive(false);
				}
				Transform statsquad_trans = stats_trans.FindChild("StatisticsWindowQuad");
				statsquad_trans.FindChild("Downloads").GetComponent<TextMesh>().text = circuitSlot.downloads.ToString();
				statsquad_trans.FindChild("Likes").GetComponent<TextMesh>().text = circuitSlot.likes.ToString();
				// The reward multiplier grows with the circuit's win rate: 1 +
				// numWin/(numPlayed+1). The +1 keeps the divisor non-zero for an unplayed circuit.
				// For example, numWin 3 and numPlayed 5 give 1 + 3/6 = 1.5, shown as "1.5".
				float rew = 1.0f + (float)circuitSlot.numWin/(float)(circuitSlot.numPlayed+1);
				statsquad_trans.FindChild("Reward").GetComponent<TextMesh>().text = string.Format("{0:0.0}", rew);
				// Prefixes the formatted value with localized text 313 and " x ", giving "<text> x
				// 1.5".
				statsquad_trans.FindChild("Reward").GetComponent<TextMesh>().text =
					LanguageManager.Instance.getText(313) +" x " + 
					statsquad_trans.FindChild("Reward").GetComponent<TextMesh>().text;
			}else{
				transWindow.FindChild(rivalname).gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// When the flag is set, requests pictures by idCreatorUser for every filled rival slot,
	/// passing the nickname TextMesh and FacebookFriendIcon, then clears the flag. This relies on
	/// circuitsToPlay being unchanged since UpdateMatchmaking filled the slots.
	/// </summary>
	void OnEnable(){
		if(onEnablePhotomark){
			Transform transWindow = Gui.FindChild("Matchmaking").FindChild("Rivals").FindChild("ProfileWindow");
			for(int i=0; i<4; i++){
				string rivalname = "Rival" + (i+1);
				if(i < OSM.circuitsToPlay.Count){
					OnlineCircuitSlot circuitSlot = OSM.circuitsToPlay[i];
					Transform rival_trans = transWindow.FindChild(rivalname);

					Transform stats_trans = rival_trans.FindChild("StatisticsWindow");
					Transform windowquad_trans = rival_trans.FindChild(rival_trans.name + "Quad").GetChild(0);
					stats_trans.FindChild("PhotoMark").GetComponent<FacebookPic>().SetFacebookPicFromDB(circuitSlot.idCreatorUser, 
					                                                                                    windowquad_trans.GetComponent<TextMesh>(),false,
					                                                                                    rival_trans.FindChild("FacebookFriendIcon").gameObject,130,130);
				}
			}
			onEnablePhotomark = false;
		}
	}

	/// <summary>
	/// Shows one History slot per entry of OSM.lastMatchesToPlay, at most four, and leaves each
	/// match's display to HistoryMatchButton.UpdateInfo.
	/// </summary>
	public void UpdateLastMatches(){
		Transform transWindow = Gui.FindChild("Matchmaking").FindChild("History").FindChild("ProfileWindow");
		for(int i=0; i<4; ++i){
			string histname = "Rival" + (i+1);
			Transform hist_trans = transWindow.FindChild(histname);
			if(i < OSM.lastMatchesToPlay.Count){
				hist_trans.gameObject.SetActive(true);
				MatchLeague match = OSM.lastMatchesToPlay[i];
				hist_trans.GetComponent<HistoryMatchButton>().UpdateInfo(match);
			}else{
				hist_trans.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each tab handler expects the clicked button to share a parent with the Creators, Pilots and
	/// Matchmaking panels and the three tab buttons. This one opens Matchmaking on the Rivals view.
	/// </summary>
	public void ActivateGUIMatchmaking(ButtonScriptQuad button){
		Transform parent = button.transform.parent;
		Transform creators = parent.FindChild("Creators");
		Transform pilots = parent.FindChild("Pilots");
		Transform matchmaking = parent.FindChild("Matchmaking");
		creators.gameObject.SetActive(false);
		pilots.gameObject.SetActive(false);
		matchmaking.FindChild("Rivals").gameObject.SetActive(true);
		matchmaking.FindChild("History").gameObject.SetActive(false);
		matchmaking.gameObject.SetActive(true);
		button.isSelected = true;
		parent.FindChild("CreatorsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
		parent.FindChild("PilotsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
	}

	/// <summary>
	/// Opens Creators on its leaderboard, then runs UpdateOptionsBuilder last. That call may swap
	/// the leaderboard for NoCircuitPopUp, which ShowLeaderboardBuilder had just hidden, so this
	/// order decides what the player sees.
	/// </summary>
	public void ActivateGUICreator(ButtonScriptQuad button){
		Transform parent = button.transform.parent;
		Transform creators = parent.FindChild("Creators");
		Transform pilots = parent.FindChild("Pilots");
		Transform matchmaking = parent.FindChild("Matchmaking");
		creators.gameObject.SetActive(true);
		ShowLeaderboardBuilder(true);
		pilots.gameObject.SetActive(false);
		matchmaking.gameObject.SetActive(false);
		button.isSelected = true;
		parent.FindChild("MatchmakingButton").GetComponent<ButtonScriptQuad>().isSelected = false;
		parent.FindChild("PilotsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
		UpdateOptionsBuilder();
	}

	/// <summary>
	/// Opens Pilots and resets it to the leaderboard view.
	/// </summary>
	public void ActivateGUIPilot(ButtonScriptQuad button){		
		Transform parent = button.transform.parent;
		Transform creators = parent.FindChild("Creators");
		Transform pilots = parent.FindChild("Pilots");
		Transform matchmaking = parent.FindChild("Matchmaking");
		creators.gameObject.SetActive(false);
		pilots.gameObject.SetActive(true);
		matchmaking.gameObject.SetActive(false);
		button.isSelected = true;
		parent.FindChild("MatchmakingButton").GetComponent<ButtonScriptQuad>().isSelected = false;
		parent.FindChild("CreatorsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
		UpdateOptionsRunner();
	}
	/// <summary>
	/// Triggers the History Page1 button's touch handler before switching views. The clicked
	/// button's grandparent is the Rivals panel, and History is looked up as that panel's sibling.
	/// </summary>
	public void ActivateLastMatches(ButtonScriptQuad button){
		Gui.FindChild("Matchmaking").FindChild("History").FindChild("ProfileWindow")
		   .FindChild("Page1").GetComponent<ButtonScriptQuad>().buttonTouched();
		Transform hist_trans = button.transform.parent.parent.parent.FindChild("History");
		Transform rival_trans = button.transform.parent.parent;
		hist_trans.gameObject.SetActive(true);
		rival_trans.gameObject.SetActive(false);
	}
	public void ActivateRivals(){
		Transform rivals_trans = Gui.FindChild("Matchmaking").FindChild("Rivals");
		Transform history_trans = Gui.FindChild("Matchmaking").FindChild("History");
		history_trans.gameObject.SetActive(false);
		rivals_trans.gameObject.SetActive(true);
	}
	/// <summary>
	/// A true b shows Leaderboard and hides Awards; false does the reverse.
	/// </summary>
	public void ShowLeaderboardRunner(bool b){
		Transform trans = Gui.FindChild("Pilots");
		trans.FindChild("Leaderboard").gameObject.SetActive(b);
		trans.FindChild("Awards").gameObject.SetActive(!b);
	}
	/// <summary>
	/// Same toggle for Creators, which also always hides NoCircuitPopUp.
	/// </summary>
	public void ShowLeaderboardBuilder(bool b){
		Transform trans = Gui.FindChild("Creators");
		trans.FindChild("Leaderboard").gameObject.SetActive(b);
		trans.FindChild("Awards").gameObject.SetActive(!b);
		trans.FindChild("NoCircuitPopUp").gameObject.SetActive(false);
	}
}
