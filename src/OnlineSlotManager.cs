using UnityEngine;
using UnityEngine.Advertisements.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;

/// <summary>
/// Persistent manager of the online league: my circuit and ghost on the league server, the rivals'
/// circuits to play, leaderboards, match history, likes, ghost unlocks, prizes and Facebook.
/// Every request goes to the league server (GamedoniaFunctionsManager urls) as a form whose "hash"
/// is the Md5Sum of all its values in order, and answers {"success","error","error_msg","data"}.
/// </summary>
public class OnlineSlotManager : MonoBehaviour {

	private static OnlineSlotManager _instance;

	public bool b;													// the game runs in online league mode
	public bool online { get { return b; } set { b = value; } }
	public bool isOnline { get { return b; } set { b = value; } }
	public bool startOnlineMode { get { return b; } set { b = value; } }
	public bool bIsASetForPlaying { get { return b && viewMode == OnlineModeSlotView.matchCircuit; } }

	public OnlineModeSlotView viewMode = OnlineModeSlotView.matchCircuit;
	public OnlineLoadingAndError OnlineMessages;					// loading and connection error messages
	public OnlineLeagueScene GUI;									// the league scene, while it is loaded
	public FacebookUserInfo myfacebook = new FacebookUserInfo();
	public int numLeaders = 10;										// entries of the leaderboards

	public OnlineCircuitSlot onlineCircuit;							// rival circuit being played
	public OnlineCircuitSlot myOnlineCircuit = new OnlineCircuitSlot();	// my circuit in the league (circuitSlot null: none)
	public OnlineLeagueUser myrunner;								// my runner and builder stats
	public List<OnlineCircuitSlot> circuitsToPlay = new List<OnlineCircuitSlot>();
	public List<MatchLeague> lastMatchesToPlay = new List<MatchLeague>();
	public Queue<Action> prizeActionsQueue = new Queue<Action>();	// chests of the claimed prizes to open

	private List<OnlinePrize> prizes = new List<OnlinePrize>();		// prizes still to show
	private string onlineGhost = string.Empty;						// ghost of the rival circuit
	private int slotSelected;										// my editor slot to upload
	private ButtonScriptQuad ghostButton;

	public static OnlineSlotManager Instance {
		get {
			return _instance;
		}
	}

	void Awake() {
		_instance = GetComponent<OnlineSlotManager>();
		transform.name = "(Singleton)" + transform.name;
		DontDestroyOnLoad(this);
	}

	/*********************/
	/* Circuits          */
	/*********************/

	public void setSlotSelected(int i) {
		slotSelected = i;
	}

	public CircuitSlot getCircuitSlot(int pos = -1) {
		if(viewMode == OnlineModeSlotView.uploadingMyCircuit)
			return CircuitSlotManager.Instance.getCircuitSlot(pos == -1 ? slotSelected : pos);
		return GetCircuitData().circuitSlot;
	}

	public OnlineCircuitSlot GetCircuitData() {
		return viewMode == OnlineModeSlotView.matchCircuit ? onlineCircuit : myOnlineCircuit;
	}

	// Ghost of the circuit: my recorded ghost when uploading, else the rival's downloaded one.
	public string getGhost() {
		if(viewMode == OnlineModeSlotView.uploadingMyCircuit)
			return ReadSave(Utilities.ghostFileName + slotSelected + "User.bin");
		return onlineGhost;
	}

	public bool isUnlockedGhost() {
		return onlineCircuit.unlockedGhost;
	}

	public void SelectCircuitToPlay(int i) {
		onlineCircuit = circuitsToPlay[i];
	}

	public void uploadCircuitAndGhost() {
		CircuitSlot cs = getCircuitSlot();
		GamedoniaFunctionsManager.uploadLeagueCircuitAndGhost(cs.getCircuitName(), cs.getBestTime(),
			Utilities.parseStringGamedonia(ReadSave(Utilities.slotFileName + slotSelected + ".bin"), true),
			Utilities.parseStringGamedonia(getGhost(), true));
	}

	public void uploadLeagueCircuitAndGhostFromGamedoniaFunctionsManager(string idUser, string idCircuit, Dictionary<string, object> circuit, Dictionary<string, object> ghost) {
		StartCoroutine(Post(GamedoniaFunctionsManager._CREATELEAGUEIRCUIT, delegate {
			StartCoroutine(Post(GamedoniaFunctionsManager._CREATELEAGUEGHOST, delegate {
				myOnlineCircuit = new OnlineCircuitSlot(circuit);
				SceneManager.Instance.changeScene("OnlineLeague");
			}, Fields(ghost)));
		}, Fields(circuit)));
	}

	public void GetCircuitsToPlay() {
		StartCoroutine(Post(GamedoniaFunctionsManager._SEARCHLEAGUECIRCUITS, delegate(Dictionary<string, object> data) {
			circuitsToPlay = ((IList)data["circuits"]).Cast<Dictionary<string, object>>().Select(c => new OnlineCircuitSlot(c)).ToList();
			GUI.UpdateMatchmaking();
		}, "user_id", GamedoniaFunctionsManager.myID));
	}

	// Circuit of a match of the history, to see it or play it again.
	public void GetOnlineCircuit(MatchLeague match) {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETLEAGUECIRCUIT, delegate(Dictionary<string, object> data) {
			onlineCircuit = new OnlineCircuitSlot((Dictionary<string, object>)((IList)data["circuit"])[0]);
			onlineCircuit.win = match.win;
			viewMode = OnlineModeSlotView.matchCircuit;
			SceneManager.Instance.changeScene("OnlineLeagueSlotView");
		}, "user_id", match.idRival, "circuit_id", match.idCircuit));
	}

	public void DownloadCircuit() {
		StartCoroutine(Post(GamedoniaFunctionsManager._DOWNLOADLEAGUECIRCUITO, delegate {
			onlineCircuit.downloads++;
			SceneManager.Instance.changeScene("Slots");
		}, MatchFields()));
	}

	public void DownloadCircuitWithVideo() {
		DownloadCircuit();
	}

	public void LikeCircuit(ButtonScriptQuad button) {
		StartCoroutine(Post(GamedoniaFunctionsManager._LIKELEAGUECIRCUIT, delegate {
			onlineCircuit.likes++;
			SetButton(button, true);
			Transform window = button.transform.parent;
			window.FindChild(window.name + "Quad").FindChild("Likes").GetComponent<TextMesh>().text = onlineCircuit.likes.ToString();
		}, MatchFields()));
	}

	public void GetLikedCircuit(ButtonScriptQuad button) {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETCIRCUITLIKED, delegate(Dictionary<string, object> data) {
			SetButton(button, Convert.ToBoolean(data["liked"]));
		}, MatchFields()));
	}

	/*********************/
	/* Ghost and match   */
	/*********************/

	public void GetGhostOnline() {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETCIRCUITGHOST, delegate(Dictionary<string, object> data) {
			onlineGhost = Utilities.parseStringGamedonia(data["xmlGhost"].ToString(), false);
			SceneManager.Instance.changeScene("Menu Naves");
		}, "user_id", onlineCircuit.idCreatorUser, "circuit_id", onlineCircuit.circuitname));
	}

	public void GetGhostUnlocked(ButtonScriptQuad button) {
		ghostButton = button;
		StartCoroutine(Post(GamedoniaFunctionsManager._GETLEAGUEGHOSTUNLOCKED, delegate(Dictionary<string, object> data) {
			onlineCircuit.unlockedGhost = Convert.ToBoolean(data["unlocked"]);
			SetButton(button, onlineCircuit.unlockedGhost);
		}, MatchFields()));
	}

	public void UnlockGhost() {
		StartCoroutine(PostUnlockGhost(delegate { SetButton(ghostButton, true); }));
	}

	// Lost against the hidden ghost in the race: unlock it and race again.
	public void UnlockGhostInGameWithVideo() {
		StartCoroutine(PostUnlockGhost(delegate { StartCoroutine(CreateMatch()); }));
	}

	IEnumerator PostUnlockGhost(Action then) {
		return Post(GamedoniaFunctionsManager._UNLOCKLEAGUEGHOST, delegate {
			onlineCircuit.unlockedGhost = true;
			then();
		}, MatchFields());
	}

	// Opens a match against the rival circuit and starts the race.
	public IEnumerator CreateMatch() {
		return Post(GamedoniaFunctionsManager._CREATEMATCH, delegate {
			Time.timeScale = 1;
			SceneManager.Instance.changeScene("RacingGame");
		}, MatchFields());
	}

	public void RestartMatch() {
		AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
		StartCoroutine(CreateMatch());
	}

	// Leaving the race loses the match.
	public void ExitMatch() {
		Time.timeScale = 1;
		AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
		StartCoroutine(Post(GamedoniaFunctionsManager._LOSEMATCH, delegate {
			SceneManager.Instance.changeScene("OnlineLeagueSlotView");
		}, "me_id", GamedoniaFunctionsManager.myID, "user_id", onlineCircuit.idCreatorUser, "record", "1000", "circuit_id", onlineCircuit.circuitname));
	}

	// Closes my matches left unfinished and loads the first page of my match history.
	public IEnumerator CheckMatches() {
		return Matches(1);
	}

	public void GetLastMatch(short i) {
		StartCoroutine(Matches(i));
	}

	IEnumerator Matches(int page) {
		return Post(GamedoniaFunctionsManager._CHECKMATCHES, delegate(Dictionary<string, object> data) {
			lastMatchesToPlay = ((IList)data["matches"]).Cast<Dictionary<string, object>>().Select(m => new MatchLeague(m)).ToList();
			GUI.UpdateLastMatches();
		}, "user_id", GamedoniaFunctionsManager.myID, "page", page.ToString());
	}

	/*********************/
	/* Players           */
	/*********************/

	public void LoadRunnerPlayerInfo() {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETLEAGUERUNNERPOSITION, delegate(Dictionary<string, object> data) {
			myrunner.UpdatePlayerRunnerStats(data);
			myrunner.R_rank = Convert.ToInt32(data["position"]);
			GUI.UpdatePlayerInfoRunner();
		}, "user_id", GamedoniaFunctionsManager.myID));
	}

	public void LoadBuilderPlayerInfo() {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETLEGUEBUILDERPOSITION, delegate(Dictionary<string, object> data) {
			myrunner.UpdatePlayerBuilderStats(data);
			myrunner.B_rank = Convert.ToInt32(data["position"]);
			StartCoroutine(Post(GamedoniaFunctionsManager._GELEAGUEPLAYER, delegate(Dictionary<string, object> mine) {
				IList circuit = (IList)mine["circuit"];
				myOnlineCircuit = new OnlineCircuitSlot(circuit.Count > 0 ? (Dictionary<string, object>)circuit[0] : null);
				GUI.UpdateOptionsBuilder();
			}, "user_id", GamedoniaFunctionsManager.myID));
		}, "user_id", GamedoniaFunctionsManager.myID));
	}

	public void GetRunnersLeaderboard() {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETTOPLEAGUERUNNERSSCORE, delegate(Dictionary<string, object> data) {
			IList leaders = (IList)data["leaders"];
			for(int i = 0; i < numLeaders; i++)
				GUI.UpdateRunnerLeaderboardEntry(i + 1, i < leaders.Count ? (Dictionary<string, object>)leaders[i] : null, Convert.ToInt32(data["position"]));
		}, "user_id", GamedoniaFunctionsManager.myID));
	}

	public void GetBuildersLeaderboards() {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETTOPLEAGUEBUILDERSSCORE, delegate(Dictionary<string, object> data) {
			IList leaders = (IList)data["leaders"];
			for(int i = 0; i < numLeaders; i++)
				GUI.UpdateBuilderLeaderboardEntry(i + 1, i < leaders.Count ? (Dictionary<string, object>)leaders[i] : null, Convert.ToInt32(data["position"]));
		}, "user_id", GamedoniaFunctionsManager.myID));
	}

	// Before the player enters the league there is no league session: entering sends the nickname (LoginOk).
	public void ChangeNicknameGamedonia() {
		if(GamedoniaFunctionsManager.myID != null)
			SaveMyFBAndNickname(UserInfoManager.Instance.GetPlayerName());
	}

	// Saves my nickname and Facebook identity in my league profile and circuits.
	public void SaveMyFBAndNickname(string nickname) {
		StartCoroutine(Post(GamedoniaFunctionsManager._SAVEMYFACEBOOK, null, "user_id", GamedoniaFunctionsManager.myID,
			"facebookid", myfacebook.fbID, "nickname", nickname, "pictureurl", myfacebook.urlPic));
	}

	/*********************/
	/* Prizes            */
	/*********************/

	// Prizes won in the last league, shown one after another.
	public void getPlayerRewards() {
		StartCoroutine(Post(GamedoniaFunctionsManager._GETPLAYERLEAGUEPRIZE, delegate(Dictionary<string, object> data) {
			prizes = ((IList)data["prizes"]).Cast<Dictionary<string, object>>()
				.Select(p => Convert.ToBoolean(p["builder"]) ? new OnlinePrizeBuilder(p) : new OnlinePrize(p)).ToList();
			ShowPrizes();
		}, "user_id", GamedoniaFunctionsManager.myID));
	}

	// Next chest of the claimed prizes, else the next prize.
	public void ShowPrizes() {
		if(prizeActionsQueue.Count > 0) {
			openCofres();
		} else if(prizes.Count > 0) {
			OnlinePrize prize = prizes[0];
			prizes.RemoveAt(0);
			prize.ShowPrize();
		}
	}

	public void openCofres() {
		if(prizeActionsQueue.Count > 0)
			prizeActionsQueue.Dequeue()();
		else
			ShowPrizes();
	}

	/*********************/
	/* Facebook          */
	/*********************/

	public void LoginFacebook() {
		if(!(FB.IsInitialized && FB.IsLoggedIn)) {
			Debug.LogWarning("Facebook: not logged in");
			return;
		}
		StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().RegisterUserFacebook(myfacebook.fbID));
		SaveMyFBAndNickname(UserInfoManager.Instance.GetPlayerName());
	}

	public void LogOutFacebook() {
		myfacebook = new FacebookUserInfo();
		StartCoroutine(UserInfoManager.Instance.GetComponent<LoginUserManager>().UnregisterUserFacebook());
		SaveMyFBAndNickname(UserInfoManager.Instance.GetPlayerName());
	}

	// The name the league shows for me (the b argument is unused).
	public string GetMyFacebookName(bool b) {
		return UserInfoManager.Instance.GetPlayerName();
	}

	/*********************/
	/* Server            */
	/*********************/

	IEnumerator Post(string url, Action<Dictionary<string, object>> ok, params string[] fields) {
		if(!UserInfoManager.Instance.GetComponent<LoginUserManager>().isLoggedIn()) {
			OnlineMessages.StartConnectionError();
			yield break;
		}
		WWWForm form = new WWWForm();
		string hash = string.Empty;
		for(int i = 0; i < fields.Length; i += 2) {
			form.AddField(fields[i], fields[i + 1]);
			hash += fields[i + 1];
		}
		form.AddField("hash", Utilities.Md5Sum(hash));
		OnlineMessages.StartLoading();
		WWW www = new WWW(url, form);
		yield return www;
		OnlineMessages.StopLoading();
		Dictionary<string, object> dict = string.IsNullOrEmpty(www.error) ? Json.Deserialize(www.text) as Dictionary<string, object> : null;
		if(dict == null || dict["success"].ToString() != "1") {
			Debug.LogError(url + ": " + (dict != null ? dict["error_msg"] : www.error));
			OnlineMessages.StartConnectionError();
		} else if(ok != null) {
			ok((Dictionary<string, object>)dict["data"]);
		}
	}

	// me, the creator of the rival circuit and the circuit
	string[] MatchFields() {
		return new string[] { "me_id", GamedoniaFunctionsManager.myID, "user_id", onlineCircuit.idCreatorUser, "circuit_id", onlineCircuit.circuitname };
	}

	static string[] Fields(Dictionary<string, object> d) {
		return d.SelectMany(kv => new string[] { kv.Key, kv.Value.ToString() }).ToArray();
	}

	static void SetButton(ButtonScriptQuad button, bool done) {
		button.isSelected = done;
		button.isButton = !done;
	}

	// Decrypted save file of the XML folder, empty when there is none.
	static string ReadSave(string file) {
		FileInfo f = new FileInfo((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ?
			SceneManager.Instance.PERSISTENT_DATA_PATH + "/" : Application.dataPath + "/XML/") + file);
		return f.Exists ? Utilities.Decrypt(File.ReadAllText(f.FullName)) : string.Empty;
	}
}
