/*
 * Drives the weekend tournament screen. Awake loads the scene's environment, finds the no-attempts
 * pop-up and hands this scene to WeekendTournamentManager. Start asks that manager for tournament
 * info and draws the header, attempts counter or reward view through SetUIInfo. The public refresh
 * methods rebuild the leaderboard: a fixed first-place panel plus a scroll list padded to six
 * rows. They also update the attempts count, show or hide the no-attempts pop-up, and push a
 * changed player name into the board.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WeekendTournamentScene : MonoBehaviour
{
	public ScrollGUI scrollGUI;
	public ButtonScriptQuad scrollElement;
	public GameObject TournamentGUI;
	public WeekendTournamentManager WTM;
	public GameObject RankRewards;
	private Transform NoAttempsPopUp;
	/// <summary>
	/// Index of the local player's row in scrollGUI.entries, used for focusing; it is -1 until a
	/// rebuild finds that row.
	/// </summary>
	private int playerPosInScroll = -1;

	void Awake()
	{
		// Environment 6 is selected before LoadEnvironmentSelected, then the skybox, lights and
		// flare calls follow.
		EnvironmentsManager.Instance.selectEnvironment(6);
		EnvironmentsManager.Instance.LoadEnvironmentSelected();
		EnvironmentsManager.Instance.setSkybox();
		EnvironmentsManager.Instance.setLights();
		EnvironmentsManager.Instance.setFlare();

		// Found once here and then toggled by DisplayPopUpNoAttemps and HidePopUpNoAttemps.
		NoAttempsPopUp = TournamentGUI.transform.FindChild ("BuyAttemptsPopUp");

		// The public WTM and scrollGUI fields are overwritten by scene lookups. WTM receives this
		// scene so it holds a reference back to it.
		WTM = FindObjectOfType<WeekendTournamentManager> ();
		WTM.SetWeekendTournamentScene (this);

		scrollGUI = FindObjectOfType<ScrollGUI> ();
	}

	void Start(){
		// StartCoroutine returns at the coroutine's first yield, so SetUIInfo may run before the
		// request completes and draws from whatever data WTM already holds.
		StartCoroutine (WTM.GetTournamentsInfo (true));
		SetUIInfo ();
		// A player still named "Username" is shown the nickname prompt.
		if (UserInfoManager.Instance.GetPlayerName () == "Username") {
			StartCoroutine(ShowNicknamePopUp());
		}
	}

	IEnumerator ShowNicknamePopUp(){
		// Waits one second; "GUI MENU(Clone)" and its "NickName" child must exist by then, or the
		// chained lookups throw.
		yield return new WaitForSeconds(1);
        Debug.Log(GameObject.Find("GUI MENU(Clone)").transform);
		Transform t = GameObject.Find("GUI MENU(Clone)").transform.FindChild ("NickName");
        t.gameObject.SetActive(true);
	}

	void Update () {
	}

	/// <summary>
	/// With a current tournament, shows remaining tries as text such as "x3" and the player's rank
	/// badge, and hides the rank rewards. Without one, it hides the attempts, go, reload and ghost
	/// controls and relabels the time column with text 511 in upper case. It then shows the reward
	/// for the previous tournament's rank and swaps the rank badges for the game-mode title.
	/// </summary>
	public void SetUIInfo() {
		if (WTM.GetCurrentTournament () != null) {
			int remTries = WTM.GetCurrentTournament().player.GetRemainingTries();
			TournamentGUI.transform.FindChild("AttemptsWindow").GetChild(0).FindChild("NAttempts").GetComponent<TextMesh>().text = 
				"x" + remTries.ToString();
			TournamentGUI.transform.FindChild("Title").FindChild("Ranks").GetComponent<ChildElementsGUIWeekendTournament>().ActivateElement(
				WTM.TransformRank (WTM.GetCurrentTournament ().player.position) - 1 );
			RankRewards.SetActive(false);
		} else {
			TournamentGUI.transform.FindChild("AttemptsWindow").gameObject.SetActive(false);
			TournamentGUI.transform.FindChild ("GoButton").gameObject.SetActive (false);
			TournamentGUI.transform.FindChild ("Recargar").gameObject.SetActive (false);
			TournamentGUI.transform.FindChild("QualifyBoard").FindChild("BuyGhost").gameObject.SetActive(false);
			TextSelector timeTitleSelector = TournamentGUI.transform.FindChild ("QualifyBoard").FindChild ("Header").FindChild ("HeaderQuad").FindChild ("TimeTitle").GetComponent<TextSelector>();
			timeTitleSelector.sentenceNum = 511;
			timeTitleSelector.UpperCase = true;
			timeTitleSelector.updateText();


			RankRewards.SetActive(true);
			TournamentPlayer prevPlayer = WTM.GetPrevTournament().player;
			// A reward is shown only if the player took part and has a position. The child is
			// found by name, so rank 2 shows "RankReward2". GetPrevTournament must be non-null on
			// this branch.
			if (prevPlayer.participate && prevPlayer.position != -1) {
				int transformedRank = WTM.TransformRank(prevPlayer.position);
				RankRewards.transform.FindChild("RankReward" + transformedRank.ToString()).gameObject.SetActive(true);
			}
			TournamentGUI.transform.FindChild("Title").FindChild("Ranks").gameObject.SetActive(false);
			TournamentGUI.transform.FindChild("Title").FindChild("TournamentGameMode").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Repeats only the attempts line of SetUIInfo, and does nothing when no tournament is current.
	/// </summary>
	public void UpdateNumAttempts() {
		if (WTM.GetCurrentTournament () != null) {
			int remTries = WTM.GetCurrentTournament().player.GetRemainingTries();
			TournamentGUI.transform.FindChild("AttemptsWindow").GetChild(0).FindChild("NAttempts").GetComponent<TextMesh>().text = 
				"x" + remTries.ToString();
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch. The first-place panel is filled separately, then one row is
	/// added per entry of rankedPlayers in order, then empty rows until there are six. The view is
	/// scrolled to the end and then to the local player's row.
	/// </summary>
	public void UpdateLeaderboards() {
		scrollGUI.Clear ();
		scrollGUI.entries = new List <ButtonScriptQuad> ();
		UpdateLeaderboardsFirstPlayer ();
		int index = 0;

		index = 0;

		// index survives the loop so the padding loop below starts where the filled rows end.
		for (; index < WTM.rankedPlayers.Count; index++) {
			TournamentPlayer p = WTM.rankedPlayers[index];
			GameObject qButton = ((ButtonScriptQuad)Instantiate (scrollGUI.prefab)).gameObject;
			qButton.transform.parent = scrollGUI.transform;
			int transformedRank = WTM.TransformRank(p.position);
			qButton.transform.FindChild("Ranks").GetComponent<ChildElementsGUIWeekendTournament> ().ActivateElement (transformedRank - 1);
			// The ship name is parsed, ignoring case, into the Naves enum and its value is used as
			// the element index. A name that is not in Naves makes Enum.Parse throw.
			int shipInt = (int)Enum.Parse (typeof(Naves), p.ship, true);
			qButton.transform.FindChild("Ships").GetComponent<ChildElementsGUIWeekendTournament> ().ActivateElement (shipInt);
			Transform playerQuad = qButton.transform.FindChild ("PlayerRankQuad");
			playerQuad.FindChild ("Pos").GetComponent<TextMesh> ().text = "#" + p.position.ToString ();
			playerQuad.FindChild ("Pilot").GetComponent<TextMesh> ().text = p.name;
			playerQuad.FindChild ("Time").GetComponent<TextMesh> ().text = Utilities.transformTime(p.time,true); 
			FacebookPic f_Pic = qButton.transform.FindChild("facebook_mark").GetComponent<FacebookPic>();
			f_Pic.player = false;
			// Rows for Facebook friends show the icon. A picture is fetched by ID only for other
			// players; the local player's row instead gets f_Pic.player set to true below.
			if(!string.IsNullOrEmpty(p.facebook_id)){
				string fb = OnlineSlotManager.Instance.myfacebook.fbID;
				if(OnlineSlotManager.Instance.myfacebook.friends.Contains(p.facebook_id)){
					qButton.transform.FindChild("facebook_icon").gameObject.SetActive(true);
				}else{
					qButton.transform.FindChild("facebook_icon").gameObject.SetActive(false);
				}
				if(!p.localPlayer){
					f_Pic.SetPicFromFBID(p.facebook_id);
				}
			}

			// The local player's row uses another UV band of the button texture, an enabled
			// Animator and the green bar. Other rows alternate isSelected, true on even indices.
			if (p.localPlayer) {
				qButton.GetComponent<ButtonScriptQuad>().normalUVini = new Vector2(0,0.335f);
				qButton.GetComponent<ButtonScriptQuad>().normalUVfin = new Vector2(0.999f,0.474f);
				qButton.GetComponent<ButtonScriptQuad>().isSelected = false;
				qButton.GetComponent<Animator>().enabled = true;
				qButton.transform.FindChild("green_bar").gameObject.SetActive(true);
				playerPosInScroll = index;
				f_Pic.player = true;
			} else {
				qButton.transform.FindChild("green_bar").gameObject.SetActive(false);
				qButton.GetComponent<Animator>().enabled = false;
				if ((index % 2) == 0) {
					qButton.GetComponent<ButtonScriptQuad>().isSelected = true;
				} else {
					qButton.GetComponent<ButtonScriptQuad>().isSelected = false;
				}
			}
			scrollGUI.entries.Add (qButton.GetComponent<ButtonScriptQuad> ());
		}
		// Pads the list to six rows. With 4 ranked players, i = 4 and 5 add empty rows numbered #6
		// and #7.
		for (int i = index; i < 6; i++) {
			scrollGUI.entries.Add(GenerateEmptyEntry(i));
		}
		scrollGUI.UpdateScrollInfo ();
		scrollGUI.SetFocusOnMaxScroll ();
		scrollGUI.SetFocusOn (playerPosInScroll, true);
	}

	/// <summary>
	/// Fills the fixed first-place panel from WTM.firstPlayer, with the same ship, rank, text and
	/// Facebook handling as a list row. If there is no first player, it shows a placeholder
	/// instead.
	/// </summary>
	public void UpdateLeaderboardsFirstPlayer() {
		TournamentPlayer f = WTM.firstPlayer;
		Transform go = TournamentGUI.transform.FindChild ("QualifyBoard").FindChild ("FirstPlayer");
		go.gameObject.SetActive (true);
		if ( f!= null) {
			int shipInt = (int)Enum.Parse (typeof(Naves), f.ship, true);
			go.FindChild("Ships").GetComponent<ChildElementsGUIWeekendTournament>().ActivateElement (shipInt);
			int transformedRank = WTM.TransformRank(f.position);
			go.FindChild("Ranks").GetComponent<ChildElementsGUIWeekendTournament> ().ActivateElement (transformedRank - 1);
			Transform playerFirstQuad = go.transform.FindChild ("FirstPlayerQuad");
			playerFirstQuad.FindChild ("Pos").GetComponent<TextMesh> ().text = "#" + f.position.ToString ();
			playerFirstQuad.FindChild ("Pilot").GetComponent<TextMesh> ().text = f.name;
			playerFirstQuad.FindChild ("Time").GetComponent<TextMesh> ().text = Utilities.transformTime(f.time,true);
			FacebookPic f_Pic = go.FindChild("facebook_mark").GetComponent<FacebookPic>();
			f_Pic.player = false;
			if(!string.IsNullOrEmpty(f.facebook_id)){
				string fb = OnlineSlotManager.Instance.myfacebook.fbID;
				if(OnlineSlotManager.Instance.myfacebook.friends.Contains(f.facebook_id)){
					go.FindChild("facebook_icon").gameObject.SetActive(true);
				}else{
					go.FindChild("facebook_icon").gameObject.SetActive(false);
				}
				if (!f.localPlayer) {
					f_Pic.SetPicFromFBID (f.facebook_id);
				}
			}

			if (f.localPlayer) {
				go.GetComponent<Animator>().enabled = true;
				go.transform.FindChild("green_bar").gameObject.SetActive(true);
				if (f.localPlayer) {
					f_Pic.player = true;
				}
			} else {
				go.transform.FindChild("green_bar").gameObject.SetActive(false);
				go.GetComponent<Animator>().enabled = false;
			}
		} else {
			GenerateEmptyFirstPlayer(go.gameObject);
		}
	}

	/// <summary>
	/// Placeholder for an empty first place: badges reset, position #1, localized text 477 in upper
	/// case centred at x 0 in place of a name, dashes for the time, and both Facebook marks hidden.
	/// </summary>
	void GenerateEmptyFirstPlayer(GameObject firstP) {
		firstP.transform.FindChild ("Ranks").GetComponent<ChildElementsGUIWeekendTournament> ().ResetElements();
		firstP.transform.FindChild ("Ships").GetComponent<ChildElementsGUIWeekendTournament> ().ResetElements();
		Transform playerFirstQuad = firstP.transform.FindChild ("FirstPlayerQuad");
		playerFirstQuad.FindChild ("Pos").GetComponent<TextMesh> ().text = "#" + 1;
		TextMesh nameTextMesh = playerFirstQuad.FindChild ("Pilot").GetComponent<TextMesh> ();
		nameTextMesh.text =LanguageManager.Instance.getText(477).ToUpper();
		nameTextMesh.alignment = TextAlignment.Center;
		nameTextMesh.anchor = TextAnchor.MiddleCenter;
		Vector3 pos = nameTextMesh.transform.localPosition;
		pos.x = 0;
		nameTextMesh.transform.localPosition = pos;
		playerFirstQuad.FindChild ("Time").GetComponent<TextMesh> ().text = "--:--:--";
		firstP.transform.FindChild("facebook_icon").gameObject.SetActive(false);
		firstP.transform.FindChild("facebook_mark").gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds a blank row laid out like the empty first-place panel. The shown position is num + 2
	/// because list index 0 is second place, so num 0 shows #2. An even num sets isSelected, the
	/// same alternation used for filled rows.
	/// </summary>
	ButtonScriptQuad GenerateEmptyEntry(int num) {
		GameObject qButton = ((ButtonScriptQuad)Instantiate (scrollGUI.prefab)).gameObject;
		qButton.transform.parent = scrollGUI.transform;
		qButton.transform.FindChild("Ranks").GetComponent<ChildElementsGUIWeekendTournament> ().ResetElements();
		qButton.transform.FindChild("Ships").GetComponent<ChildElementsGUIWeekendTournament> ().ResetElements();
		Transform playerQuad = qButton.transform.FindChild ("PlayerRankQuad");
		playerQuad.FindChild ("Pos").GetComponent<TextMesh> ().text = "#" + (num + 2).ToString ();
		TextMesh nameTextMesh = playerQuad.FindChild ("Pilot").GetComponent<TextMesh> ();
		nameTextMesh.text =LanguageManager.Instance.getText(477).ToUpper();
		nameTextMesh.alignment = TextAlignment.Center;
		nameTextMesh.anchor = TextAnchor.MiddleCenter;
		Vector3 pos = nameTextMesh.transform.localPosition;
		pos.x = 0;
		nameTextMesh.transform.localPosition = pos;
		playerQuad.FindChild ("Time").GetComponent<TextMesh> ().text ="--:--:--"; 
		qButton.transform.FindChild("facebook_icon").gameObject.SetActive(false);
		qButton.transform.FindChild("facebook_mark").gameObject.SetActive(false);

		if ((num % 2) == 0) {
			qButton.GetComponent<ButtonScriptQuad>().isSelected = true;
		} else {
			qButton.GetComponent<ButtonScriptQuad>().isSelected = false;
		}

		return qButton.GetComponent<ButtonScriptQuad>();
	}

	/// <summary>
	/// Uses the current tournament's player, or the previous tournament's if none is current. A
	/// position of 0 or below shows "--", and the badge index is the transformed rank minus one.
	/// </summary>
	public void DisplayPopUpNoAttemps() {
		TournamentPlayer p;
		if (WTM.GetCurrentTournament () != null) {
			p = WTM.GetCurrentTournament().player;
		} else {
			p = WTM.GetPrevTournament().player;
		}
		int currentPos = p.position;
		string position;
		if (currentPos <= 0) {
			position = "--";
		} else {
			position = currentPos.ToString();
		}

		Transform popupQuad = NoAttempsPopUp.FindChild("BuyAttemptsPopUpQuad");
		popupQuad.FindChild ("NPos").GetComponent<TextMesh> ().text = position;
		popupQuad.FindChild ("NPos").gameObject.SetActive (true);
		popupQuad.FindChild ("Pos").gameObject.SetActive (true);
		popupQuad.FindChild ("NRecord").gameObject.SetActive (true);
		popupQuad.FindChild ("NRecord").GetComponent<TextMesh> ().text = Utilities.transformTime (p.time,true);
		popupQuad.FindChild ("Record").gameObject.SetActive (true);

		Transform ranks = NoAttempsPopUp.FindChild("Ranks");
		ranks.GetComponent<ChildElementsGUIWeekendTournament> ().ActivateElement
			(WTM.TransformRank(currentPos) - 1 );
		ranks.gameObject.SetActive (true);
		NoAttempsPopUp.gameObject.SetActive (true);
	}

	public void HidePopUpNoAttemps() {
		NoAttempsPopUp.gameObject.SetActive (false);
	}

	/// <summary>
	/// Writes the new name to the first-place panel if the local player holds it. Otherwise it
	/// writes to the local player's row, found by index in rankedPlayers. That index matches
	/// scrollGUI.entries because UpdateLeaderboards adds rows in the same order.
	/// </summary>
	public void UpdateUserNameInLeaderboard() {
		TournamentPlayer f = WTM.firstPlayer;
		if (f != null && f.localPlayer) {
			f.name = UserInfoManager.Instance.GetPlayerName();
			Transform go = TournamentGUI.transform.FindChild ("QualifyBoard").FindChild ("FirstPlayer");
			Transform playerFirstQuad = go.transform.FindChild ("FirstPlayerQuad");
			playerFirstQuad.FindChild ("Pilot").GetComponent<TextMesh> ().text = f.name;
		} else {
			for (int i = 0; i < WTM.rankedPlayers.Count; i++) {
				TournamentPlayer p = WTM.rankedPlayers[i];
				if (p.localPlayer) {
					p.name = UserInfoManager.Instance.GetPlayerName();
					GameObject qButton = scrollGUI.entries[i].gameObject;
					Transform playerQuad = qButton.transform.FindChild ("PlayerRankQuad");
					playerQuad.FindChild ("Pilot").GetComponent<TextMesh> ().text = p.name;
					break;
				}	
			}
		}
	}
}
