/*
 * Keeps the client's picture of the weekend tournaments and runs their server exchanges:
 * tournament info and rankings, entering and retrying races, circuit and rival ghost downloads,
 * ghost uploads, buying attempts or the leader ghost, claiming prizes and loading the prize band
 * table. Each exchange is a coroutine that posts a WWWForm and hands the WWW to a Parse method,
 * which accepts a reply only when success is "1" and error is not. Most forms carry user_id, token
 * and a Utilities.Md5Sum digest of the sent values in the order they were added. Parsed
 * tournaments live in currentTournament, prevTournament and nextTournament, and race data lives in
 * the shared Match, which SetMatch must create before a race is entered. Update ticks the
 * tournaments and refetches info when one ends or starts. ConnectionError, the common failure
 * path, shows the error overlay, releases any wait on a circuit and starts a background info
 * refresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml;
using SimpleJSON;
using System.Security.Cryptography;
using UnityEngine.Advertisements.MiniJSON;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Start calls DontDestroyOnLoad on this object, so tournament state and running coroutines survive
/// scene changes such as the move into RacingGame and back.
/// </summary>
public class WeekendTournamentManager : MonoBehaviour
{

    /// <summary>
    /// Server endpoints. Each coroutine below posts its WWWForm to one of these and passes the
    /// reply to its matching Parse method.
    /// </summary>
    public static string _TOURNAMENTINFO =     "https://cosmic.telmerel.com/api/tournament/info2";
    public static string _TOURNAMENTPARTICIPATE = "https://cosmic.telmerel.com/api/tournament/try2";
    public static string _TOURNAMENTSENDGHOST = "https://cosmic.telmerel.com/api/tournament/send2";

    public static string _GETCIRCUIT = "https://cosmic.telmerel.com/api/circuit/get2";
    public static string _GETGHOST = "https://cosmic.telmerel.com/api/ghost/get2";

    public static string _SENDGHOSTTIME = "https://cosmic.telmerel.com/api/tournament/send2";
    public static string _RANKINGGENERAL = "https://cosmic.telmerel.com/api/tournament/ranking2";

    public static string _RANKINGPLAYER = "https://cosmic.telmerel.com/api/tournament/ranking_player2";
    /// <summary>
    /// _BUYGHOSTPLAYER serves both the leader-ghost purchase, sent with ghost=1, and the attempt
    /// purchases, sent with number_tries.
    /// </summary>
    public static string _BUYGHOSTPLAYER = "https://cosmic.telmerel.com/api/tournament/buy_extra2";
    public static string _CHECKPRIZE = "https://cosmic.telmerel.com/api/tournament/check_prize2";

    public static string _BUYPREMIUM = "https://cosmic.telmerel.com/api/tournament/buy_premium2";
    public static string _VALIDATEPREMIUM = "https://cosmic.telmerel.com/api/validate_inappdate2";


    /// <summary>
    /// Purchase figures. _NUMATTEMPTSBUYTOKENS and _NUMATTEMPTSBUYVIDEO are the try counts
    /// requested by AddAttemptsToUserWithTokens and AddAttemptsToUserWithVideo.
    /// _PRICETOKENSBUYGHOST is taken from the local token balance once BuyFirstPlayerGhost
    /// succeeds.
    /// </summary>
    public static int _PRICETOKENSBUYATTEMPTS = 80;
    public static int _NUMATTEMPTSBUYTOKENS = 6;
    public static int _NUMATTEMPTSBUYVIDEO = 1;
    public static int _PRICETOKENSBUYGHOST = 20;


    /// <summary>
    /// UIM and LUM are resolved in Start, and every request reads LUM for login state, user id and
    /// token. WTS is registered by the tournament scene and can be null in other scenes.
    /// </summary>
    private UserInfoManager UIM;
    private LoginUserManager LUM;
    private WeekendTournamentScene WTS;

    /// <summary>
    /// Snapshot of the server's tournaments, rebuilt or set to null by ParseTournamentInfo.
    /// Requests that need one of them check it for null and route to ConnectionError when it is
    /// missing.
    /// </summary>
    private CurrentWeekendTournament currentTournament;
    private PrevWeekendTournament prevTournament;
    private NextWeekendTournament nextTournament;

    /// <summary>
    /// Inclusive upper positions of prize bands 1 to 5. Band 6 is every position above finRango5.
    /// TransformRank relies on these values rising from finRango1 to finRango5.
    /// ParseGlobalRangosPremio replaces the defaults when the server sends R1 to R5.
    /// </summary>
    private int finRango1 = 20;
    private int finRango2 = 100;
    private int finRango3 = 500;
    private int finRango4 = 2000;
    private int finRango5 = 5000;

    /// <summary>
    /// Token reward per band, indexed by the band number that TransformRank returns. tokensRango6
    /// covers band 6 and any rank outside 1 to 5.
    /// </summary>
    private int tokensRango1 = 200;
    private int tokensRango2 = 100;
    private int tokensRango3 = 70;
    private int tokensRango4 = 40;
    private int tokensRango5 = 20;
    private int tokensRango6 = 10;



    /// <summary>
    /// Kohins reward per band, indexed the same way as the token table.
    /// </summary>
    private int kohinsRango1 = 5000;
    private int kohinsRango2 = 3000;
    private int kohinsRango3 = 2000;
    private int kohinsRango4 = 1000;
    private int kohinsRango5 = 800;
    private int kohinsRango6 = 400;

    /// <summary>
    /// Race description shared by the participate, circuit and ghost parses. SetMatch creates it
    /// once and keeps it, so a later entry on the same circuit can reuse its track, asset and ghost
    /// data.
    /// </summary>
    private TournamentMatchLevel Match;
    /// <summary>
    /// Output of the last ranking parse. The position 1 row goes to firstPlayer and every other row
    /// goes to rankedPlayers in server order.
    /// </summary>
    public List<TournamentPlayer> rankedPlayers;
    public TournamentPlayer firstPlayer;

    /// <summary>
    /// Loading and error overlay created in Start. Requests show its loading state and end it with
    /// StopLoading or, on failure, with ConnectionError.
    /// </summary>
    private OnlineLoadingAndError LoadingAndErrorGUI;

    /// <summary>
    /// Handshake between ParticipateInTournament and the circuit download. waitingCircuit holds the
    /// coroutine until the circuit is ready or a failure clears it. circuitFailed is raised only by
    /// ConnectionError and tells the coroutine not to start the race.
    /// </summary>
    private bool waitingCircuit;
    private bool circuitFailed;

   

    /// <summary>
    /// Returns the shared Match, which stays null until SetMatch has run.
    /// </summary>
    public TournamentMatchLevel GetMatch()
    {
        return this.Match;
    }

    void Awake()
    {
      
    }

    

    // Use this for initialization
    void Start()
    {
        // Cached here because every coroutine and Parse method reads LUM for user id, token and
        // login state.
        UIM = UserInfoManager.Instance;
        LUM = UIM.GetComponent<LoginUserManager>();
        currentTournament = null;
        prevTournament = null;
        nextTournament = null;

        // Keeps this manager across scene loads, so coroutines started here keep running while the
        // game moves between the menu, the tournament scene and the race.
        DontDestroyOnLoad(this);

        // The overlay prefab is loaded from Resources and parented under this object, so it
        // persists along with it and is shared by every request.
        LoadingAndErrorGUI = (Instantiate(Resources.Load("GUI/WeekendTournament/WTOnlineLoadingAndError")) as GameObject).GetComponent<OnlineLoadingAndError>();
        LoadingAndErrorGUI.transform.parent = this.transform;
    }
    public WeekendTournamentScene GetWTS()
    {
        return this.WTS;
    }
    /// <summary>
    /// Called by the tournament scene to register itself. The ranking parses and
    /// GetTournamentsInfo(true) call WTS without checking it, so it must be set before those run.
    /// </summary>
    public void SetWeekendTournamentScene(WeekendTournamentScene _wts)
    {
        this.WTS = _wts;
    }

    
  
    #region gets
    /// <summary>
    /// These getters return null before the first successful info fetch, and also when the server
    /// reported no such tournament.
    /// </summary>
    public CurrentWeekendTournament GetCurrentTournament()
    {
        return this.currentTournament;
    }

    public PrevWeekendTournament GetPrevTournament()
    {
        return this.prevTournament;
    }

    public NextWeekendTournament GetNextTournament()
    {
        return this.nextTournament;
    }
    #endregion


    // Update is called once per frame
    void Update()
    {
        // Each tournament advances its own countdown once per frame, and the checks below read the
        // updated values.
        if (currentTournament != null)
        {
            currentTournament.Update();
        }
        if (prevTournament != null)
        {
            prevTournament.Update();
        }
        if (nextTournament != null)
        {
            nextTournament.Update();
        }

        // When the current tournament's countdown reaches zero, the cached state is stale. The
        // slot is cleared before the refetch starts, so the condition is false on later frames and
        // only one fetch is started while it is in flight.
        if (currentTournament != null && currentTournament.GetSecondsToEnd() <= 0)
        {
            string myScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            // If the player is in the middle of a tournament race, the overlay's second error
            // state is shown. Otherwise the refetch alone is enough.
            if (LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel && myScene.Equals("RacingGame", System.StringComparison.OrdinalIgnoreCase))
            {
                InRaceCurrentTournamentEnded();
            }
            currentTournament = null;
            // Starts the refetch on the WeekendTournamentManager attached to
            // UserInfoManager.Instance. getRank is false, so a successful refetch may send the
            // player from the tournament scene to Menu.
            StartCoroutine(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetTournamentsInfo());
        }
        else if (nextTournament != null && nextTournament.GetSecondsToStart() <= 0)
        {
            nextTournament = null;
            StartCoroutine(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetTournamentsInfo());
        }

    }

    /// <summary>
    /// Shows the overlay's race-ending error state. Unlike ConnectionError, it does not set
    /// circuitFailed or start an info fetch itself.
    /// </summary>
    void InRaceCurrentTournamentEnded()
    {
        LoadingAndErrorGUI.StartConnectionError2();
    }


   
    /// <summary>
    /// Ranking request for the previous tournament. GetRankingPlayer uses it when no current
    /// tournament exists. Results go to rankedPlayers and firstPlayer through ParsePrevRankingInfo.
    /// </summary>
    public IEnumerator GetRankingPlayerPrevTorunament()
    {
        if (LUM.isLoggedIn() && (prevTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", prevTournament.GetID());
            form.AddField("positions", 20);
            // The digest input is user id, token, tournament id and then 20, the same positions
            // value sent in the form. Changing the form value without the digest, or the reverse,
            // makes the two disagree.
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + prevTournament.GetID() + 20);
            form.AddField("hash", hash);
            WWW www = new WWW(_RANKINGPLAYER, form);
            yield return www;
            ParsePrevRankingInfo(www);
        }
        else
        {
            // Being logged out or having no previous tournament is handled like a network failure.
            ConnectionError();
            Debug.LogError("NOT LOGGEDIN OR NOT CURRENT TOURNAMENT");
        }
    }


    /// <summary>
    /// Asks for the current tournament's ranking, falling back to the previous tournament when only
    /// that one exists. When logged out, or with neither tournament, it reports a connection error.
    /// GetTournamentsInfo(true) starts it once the tournament slots are fresh.
    /// </summary>
    public IEnumerator GetRankingPlayer()
    {
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            form.AddField("positions", 20);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + 20);
            form.AddField("hash", hash);
            WWW www = new WWW(_RANKINGPLAYER, form);
            yield return www;
            ParseRankingInfo(www);
        }
        else if(LUM.isLoggedIn() && (prevTournament != null))
        {
            // Hands over to the previous-tournament request, which repeats the login and null
            // checks itself.
            StartCoroutine(GetRankingPlayerPrevTorunament());
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGEDIN OR NOT CURRENT TOURNAMENT");
        }
    }

    /// <summary>
    /// Turns a ranking reply into rankedPlayers and firstPlayer, and copies the local player's row
    /// into currentTournament.player. A reply with both flags "1", or neither, takes the final
    /// ConnectionError branch. If the deserialized reply is null, nothing else runs.
    /// </summary>
    void ParseRankingInfo(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            ConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                // Flags count as true only when their text is exactly "1". Any other value, such
                // as "0" or "true", counts as false.
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];

                    IList ranking = data["ranking"] as IList;
                    // Both outputs are reset before the loop, so an empty ranking leaves
                    // firstPlayer null and rankedPlayers empty instead of keeping old rows.
                    rankedPlayers = new List<TournamentPlayer>();
                    firstPlayer = null;
                    for (int i = 0; i < ranking.Count; i++)
                    {
                        Dictionary<string, object> player = (Dictionary<string, object>)ranking[i];

                        TournamentPlayer rankedPlayer = new TournamentPlayer();

                        rankedPlayer.position = Convert.ToInt32(player["position"]);
                        rankedPlayer.name = player["pilot_name"].ToString();
                        rankedPlayer.facebook_id = player["facebook_id"].ToString();
                        rankedPlayer.ship = player["ship"].ToString();
                        rankedPlayer.skin = Convert.ToInt32(player["skin"]);
                        rankedPlayer.rgb = Convert.ToInt32(player["rgb"]);
                        rankedPlayer.time = Convert.ToSingle(player["time"]);

                        rankedPlayer.localPlayer = (player["local_player"].ToString() == "1") ? true : false;

                        // The row flagged local_player refreshes the cached name, position, ship,
                        // skin, colour and time of the tournament's player. facebook_id is not
                        // copied.
                        if (rankedPlayer.localPlayer)
                        {
                            this.currentTournament.player.name = rankedPlayer.name;
                            this.currentTournament.player.position = rankedPlayer.position;
                            this.currentTournament.player.ship = rankedPlayer.ship;
                            this.currentTournament.player.skin = rankedPlayer.skin;
                            this.currentTournament.player.rgb = rankedPlayer.rgb;
                            this.currentTournament.player.time = rankedPlayer.time;
                        }

                        // Example: rows at positions 1, 2 and 3 give firstPlayer the position 1
                        // row and rankedPlayers the other two. If several rows had position 1, the
                        // last one would win and none of them would be listed.
                        if (rankedPlayer.position == 1)
                        {
                            firstPlayer = rankedPlayer;
                        }
                        else
                        {
                            rankedPlayers.Add(rankedPlayer);
                        }
                    }

                    // The scene redraws from the fields filled above, so this call must follow the
                    // loop.
                    LoadingAndErrorGUI.StopLoading();
                    WTS.UpdateLeaderboards();
                }
                else
                {
                    ConnectionError();
                }
            }
        }
    }


    /// <summary>
    /// Parses the same way as ParseRankingInfo, but the local player's row updates
    /// prevTournament.player. Both parses write rankedPlayers and firstPlayer, so the leaderboard
    /// shows whichever ranking arrived last.
    /// </summary>
    void ParsePrevRankingInfo(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            ConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];

                 

                    IList ranking = data["ranking"] as IList;
                    rankedPlayers = new List<TournamentPlayer>();
                    firstPlayer = null;
                    for (int i = 0; i < ranking.Count; i++)
                    {
                        Dictionary<string, object> player = (Dictionary<string, object>)ranking[i];

                        TournamentPlayer rankedPlayer = new TournamentPlayer();

                        rankedPlayer.position = Convert.ToInt32(player["position"]);
                        rankedPlayer.name = player["pilot_name"].ToString();
                        rankedPlayer.facebook_id = player["facebook_id"].ToString();
                        rankedPlayer.ship = player["ship"].ToString();
                        rankedPlayer.skin = Convert.ToInt32(player["skin"]);
                        rankedPlayer.rgb = Convert.ToInt32(player["rgb"]);
                        rankedPlayer.time = Convert.ToSingle(player["time"]);

                        rankedPlayer.localPlayer = (player["local_player"].ToString() == "1") ? true : false;

                        if (rankedPlayer.localPlayer)
                        {
                            this.prevTournament.player.name = rankedPlayer.name;
                            this.prevTournament.player.position = rankedPlayer.position;
                            this.prevTournament.player.ship = rankedPlayer.ship;
                            this.prevTournament.player.skin = rankedPlayer.skin;
                            this.prevTournament.player.rgb = rankedPlayer.rgb;
                            this.prevTournament.player.time = rankedPlayer.time;
                        }

                        if (rankedPlayer.position == 1)
                        {
                            firstPlayer = rankedPlayer;
                        }
                        else
                        {
                            rankedPlayers.Add(rankedPlayer);
                        }
                    }

                    LoadingAndErrorGUI.StopLoading();
                    WTS.UpdateLeaderboards();
                }
                else
                {
                    ConnectionError();
                }
            }
        }
    }

    /// <summary>
    /// Fetches the current, next and previous tournaments in one call, after polling each frame
    /// until the user is logged in. With getRank true it drives the tournament scene: it shows
    /// loading, refreshes WTS and chains into GetRankingPlayer. With getRank false it is a
    /// background refresh, used by Update and ConnectionError.
    /// </summary>
    public IEnumerator GetTournamentsInfo(bool getRank = false)
    {
        while (!LUM.isLoggedIn())
        {
            yield return null;
        }
        // Only the interactive fetch shows the loading overlay; background refreshes run without
        // it.
        if (getRank)
        {
            LoadingAndErrorGUI.StartLoading();
        }
        WWWForm form = new WWWForm();
        form.AddField("user_id", LUM.GetUserID());
        form.AddField("token", LUM.GetUserToken());
        // Only user id and token are hashed, matching the two identity fields sent.
        string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken());
        form.AddField("hash", hash);
        WWW www = new WWW(_TOURNAMENTINFO, form);
        yield return www;

        // On success, ParseTournamentInfo has replaced all three tournament slots, so the UI
        // refresh and ranking request below see the new ones.
        bool ok = ParseTournamentInfo(www);
        if (ok)
        {
            string myScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            if (!getRank)
            {
                if (myScene.Equals("WeekendTournamentScene", StringComparison.OrdinalIgnoreCase))
                {
                    // A background refresh that succeeds while the tournament scene is open sends
                    // the player back to Menu.
                    SceneManager.Instance.changeScene("Menu");
                }
            }
            else
            {

                // SetUIInfo runs before the ranking request, so the scene shows tournament data
                // while the ranking loads. GetRankingPlayer starts its own loading state.
                WTS.SetUIInfo();
                StartCoroutine(GetRankingPlayer());
               
            }
            if (getRank)
            {
                LoadingAndErrorGUI.StopLoading();
            }
        }
        else
        {
            Debug.LogError("ERROR PIDIENDO TOURNAMENT INFO");
            // Only the interactive path reports the failure. ConnectionError starts a background
            // GetTournamentsInfo itself, so if a failed background fetch also called
            // ConnectionError, the two would repeat each other without end. The background path
            // only logs.
            if (getRank)
            {
                ConnectionError();
            }
        }
    }

    /// <summary>
    /// Reads the info reply with SimpleJSON and rebuilds the three tournament objects from its data
    /// node. It returns true only for success "1" with error not "1". Network errors, server errors
    /// and other flag combinations log and return false, and the slots keep whatever they held
    /// before.
    /// </summary>
    bool ParseTournamentInfo(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
        else
        {
            JSONNode response = JSON.Parse(www.text);
            if (response != null)
            {
                bool success = (response["success"].Value == "1") ? true : false;
                bool err = (response["error"].Value == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].Value;
                    Debug.LogError(error_msg);
                }
                else if (success && !err)
                {
                    JSONNode data = response["data"];

                    // Each slot is built from its node when the node is present and set to null
                    // otherwise, so a tournament missing from the reply is dropped rather than
                    // kept.
                    if (data["current_tournament"] != null)
                    {
                        this.currentTournament = new CurrentWeekendTournament(data["current_tournament"]);
                    }
                    else
                    {
                        this.currentTournament = null;
                    }

                    if (data["next_tournament"] != null)
                    {
                        this.nextTournament = new NextWeekendTournament(data["next_tournament"]);
                    }
                    else
                    {
                        this.nextTournament = null;
                    }

                    
                    if (data["previous_tournament"] != null)
                    {
                        this.prevTournament = new PrevWeekendTournament(data["previous_tournament"]);
                    }
                    else
                    {
                        this.prevTournament = null;
                    }
                   

                    return true;
                }
                else
                {
                    Debug.LogError("ERROR EN RESULTADO");
                }
            }
            else
            {
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
        return false;
    }


    /// <summary>
    /// Enters the current tournament's race. It asks the server for a circuit and two ghosts, then
    /// waits until the circuit is usable, either already cached in Match or downloaded by
    /// GetCircuit. It then selects Match as the level and loads RacingGame. It expects SetMatch to
    /// have created Match, because the parse writes into it.
    /// </summary>
    public IEnumerator ParticipateInTournament()
    {
        // The ghost count goes into both the form and the digest.
        int numGhosts = 2;
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            form.AddField("ghosts_number", numGhosts);
            string extra_ghost_position_send = string.Empty;
            // Once the leader ghost has been bought (firstGhostLock unlocked), the request also
            // asks for the position 1 ghost and the digest gets a trailing "1". Otherwise the
            // suffix is the empty string, and the digest input matches a form without that field.
            if(currentTournament.player.firstGhostLock == LeaderGhostLock.unlocked)
            {
                form.AddField("extra_ghost_position", 1);
                extra_ghost_position_send = "1";
            }
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + numGhosts.ToString()+extra_ghost_position_send);
            form.AddField("hash", hash);
            WWW www = new WWW(_TOURNAMENTPARTICIPATE, form);
            yield return www;
            // The flags are set before the parse because ParseTournamentParticipate can clear
            // waitingCircuit synchronously on the cached-circuit and error paths. Setting them
            // afterwards would overwrite that and the loop below would never end.
            waitingCircuit = true;
            circuitFailed = false;
            ParseTournamentParticipate(www);
            // Polled each frame. waitingCircuit is cleared by the parse when the circuit is
            // already cached, by ParseGetCircuit when the download finishes, or by ConnectionError
            // on a failure.
            while(waitingCircuit)
            {
                yield return null;
            }
            // Only ConnectionError raises circuitFailed. A rejected entry or failed circuit
            // download therefore stops here instead of loading a race without track data.
            if (circuitFailed)
            {
                yield break;
            }
            LevelsManager.Instance.setLevelTournamentSelected(Match);
            SceneManager.Instance.changeScene("RacingGame");
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMENT ENDED");
        }
    }

    /// <summary>
    /// Applies an accepted entry. It counts one try, records the circuit name, decides whether the
    /// track data must be downloaded, and rebuilds Match.rivals from the ghosts list while keeping
    /// ghost XML that still applies. Each branch clears waitingCircuit, either directly or through
    /// GetCircuit or ConnectionError, which ParticipateInTournament's wait depends on.
    /// </summary>
    void ParseTournamentParticipate(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            waitingCircuit = false;
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    waitingCircuit = false;
                    ConnectionError();
                }
                else if (success && !err)
                {
                    // The try is counted locally as soon as the server accepts the entry, before
                    // the circuit is loaded.
                    this.currentTournament.player.UseTry();
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];
                    Dictionary<string, object> circuit = (Dictionary<string, object>)data["circuit"];
                    string circuit_name = circuit["name"].ToString();
                    Match.circuit_name = circuit_name;
                    string circuit_id = circuit["id"].ToString();
                    // The lap count defaults to 2 when the circuit record has no laps key.
                    int laps = 2;
                    if(circuit.ContainsKey("laps"))
                    {
                        laps = Convert.ToInt32(circuit["laps"]);
                    }
                    // The cached circuit is reused only when the id and lap count match and both
                    // the track list and the asset list are non-empty. Example: the same id with
                    // laps 3, against a cached numLaps of 2, forces a fresh download.
                    if ((Match.circuitIDString == circuit_id)  && (Match.tracksData != null && Match.tracksData.Count > 0 && Match.numLaps == laps && Match.assets!=null && Match.assets.Count>0))
                    {
                        waitingCircuit = false;
                    }
                    else
                    {
                        // Id and laps are stored before the download starts, because GetCircuit
                        // posts Match.circuitIDString and ParseGetCircuit refills Match's existing
                        // lists.
                        Match.circuitIDString = circuit_id;
                        Match.numLaps = laps;
                        StartCoroutine(GetCircuit(circuit_id));
                    }
                

                    // The previous rival list is kept aside so downloaded ghost recordings can be
                    // carried over by index.
                    IList ghosts = data["ghosts"] as IList;
                    List<TournamentRival> oldRivals = Match.rivals;

                    Match.rivals = new List<TournamentRival>();

                    for (int i = 0; i < ghosts.Count; i++)
                    {
                        TournamentRival rival = new TournamentRival();
                        Dictionary<string, object> ghost = (Dictionary<string, object>)ghosts[i];
                        string pilot_name = ghost["pilot_name"].ToString();
                        rival.name = pilot_name;
                        string ship = ghost["ship"].ToString();
                        rival.ship = ship;
                        int skin = Convert.ToInt32(ghost["skin"]);
                        rival.skin = skin;
                        int rgb = Convert.ToInt32(ghost["rgb"]);
                        rival.rgb = rgb;
                        string ghostID = ghost["ghost_id"].ToString();
                        rival.ghostID = ghostID;
                        int position = Convert.ToInt32(ghost["position"]);
                        rival.position = position;
                        string facebook_id = string.Empty;
                        // A JSON null comes back as a null object, whose ToString would throw. The
                        // check stores an empty string in that case.
                        if(ghost["facebook_id"]!=null)
                            facebook_id = ghost["facebook_id"].ToString();
                        rival.facebook_id = facebook_id;
                        string real = ghost["real"].ToString();
                        rival.real = real;
                        float time = Convert.ToSingle(ghost["time"]);
                        // A non-positive time is stored as -1. Example: 0 becomes -1, while 83.5
                        // stays 83.5.
                        rival.time = (time > 0) ? time : -1;
                        Match.rivals.Add(rival);

                        // A recording is kept only when the old rival at the same index has the
                        // same ghost id and time and non-empty XML. Otherwise ghostXML is null,
                        // and GetGhost is what sets it again. If the server reorders the same
                        // ghosts, their recordings are discarded too.
                        if (oldRivals != null && oldRivals.Count > i && oldRivals[i].ghostID == Match.rivals[i].ghostID && oldRivals[i].time == Match.rivals[i].time && !string.IsNullOrEmpty(oldRivals[i].ghostXML))
                        {
                            Match.rivals[i].ghostXML = oldRivals[i].ghostXML;
                        }
                        else
                        {
                            Match.rivals[i].ghostXML = null;
                        }
                    }
                    ((GhostTournamentData)Match.gamerulesData).numGhosts = Match.rivals.Count;
                    ((GhostTournamentData)Match.gamerulesData).numLaps = Match.numLaps;

                    LoadingAndErrorGUI.StopLoading();
                    

                }
                else
                {
                    ConnectionError();
                    Debug.LogError("ERROR EN RESULTADO");
                }
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Restarts the race in place for another attempt. It sends the same request as
    /// ParticipateInTournament but never asks for the leader ghost, so its digest has no suffix.
    /// Its parse neither downloads a circuit nor rebuilds rivals.
    /// </summary>
    public IEnumerator ParticipateInTournamentRetry()
    {
        int numGhosts = 2;
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            form.AddField("ghosts_number", numGhosts);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + numGhosts.ToString());
            form.AddField("hash", hash);
            WWW www = new WWW(_TOURNAMENTPARTICIPATE, form);
            yield return www;
            ParseTournamentParticipateRetry(www);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMENT ENDED");
        }
    }

    /// <summary>
    /// Accepts the retry only if the server returns the circuit already loaded in Match: the same
    /// id and non-empty track and asset lists. The lap count is not compared. It then counts the
    /// try, ends loading and restarts through SceneManager.RestartGame. A different circuit is
    /// treated as a connection error and uses no try.
    /// </summary>
    void ParseTournamentParticipateRetry(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];
                    Dictionary<string, object> circuit = (Dictionary<string, object>)data["circuit"];
                    string circuit_name = circuit["name"].ToString();
                    Match.circuit_name = circuit_name;
                    string circuit_id = circuit["id"].ToString();
                    if ((Match.circuitIDString == circuit_id) && Match.tracksData != null && Match.tracksData.Count > 0 && (Match.assets != null && Match.assets.Count > 0))
                    {
                        this.currentTournament.player.UseTry();
                        LoadingAndErrorGUI.StopLoading();
                        SceneManager.Instance.RestartGame();
                    }
                    else
                    {
                         Debug.LogError("ERROR NO COINCIDE EL CIRCUITO");
                        ConnectionError();
                    }
                }
                else
                {
                    ConnectionError();
                    Debug.LogError("ERROR EN RESULTADO");
                }
            }
        }
    }

    /// <summary>
    /// Downloads one rival's recorded run into Match.rivals[rivalNum]. rivalNum must fall within
    /// the list built by the last participate parse; an index outside it throws. No loading overlay
    /// is shown for this request.
    /// </summary>
    public IEnumerator GetGhost(int rivalNum)
    {
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            TournamentRival rival = Match.rivals[rivalNum];

            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("ghost_id", rival.ghostID);
            form.AddField("real", rival.real);
            // The ghost id and real value are hashed in the same order they are added to the form.
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + rival.ghostID + rival.real);
            form.AddField("hash", hash);
            WWW www = new WWW(_GETGHOST, form);
            yield return www;
            ParseGetGhost(www, rivalNum);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    /// <summary>
    /// Overwrites the rival's identity and appearance from the reply and stores its recording in
    /// ghostXML. Position and time keep the values set by the participate parse. If a
    /// LoadingScreenWeekly is present, the rival model is spawned on it and marked as leader when
    /// the rival's position is 1.
    /// </summary>
    void ParseGetGhost(WWW www, int rivalNum)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            ConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {

                    // The reply is applied to whichever rival sits at rivalNum now. If another
                    // participate parse rebuilt the list meanwhile, that is a different rival.
                    TournamentRival rival = Match.rivals[rivalNum];

                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];
                    Dictionary<string, object> ghost = (Dictionary<string, object>)data["ghost"];
                    rival.ghostID = ghost["ghost_id"].ToString();
                    rival.name = ghost["pilot_name"].ToString();
                    string facebook_id = string.Empty;
                    if (ghost["facebook_id"] != null)
                        facebook_id = ghost["facebook_id"].ToString();
                    rival.facebook_id = facebook_id;
                    rival.real = ghost["real"].ToString();
                    rival.ship = ghost["ship"].ToString();
                    rival.skin = Convert.ToInt32(ghost["skin"].ToString());
                    rival.rgb = Convert.ToInt32(ghost["rgb"].ToString());
                    rival.ghostXML = ghost["xml"].ToString();

                    LoadingScreenWeekly lsw = UnityEngine.Object.FindObjectOfType<LoadingScreenWeekly>();
                    if (lsw != null)
                    {
                        lsw.instantiateRival(rival.ship, rival.skin, rival.rgb, rival.name, rival.facebook_id, (rival.position == 1));
                    }
                }
            }
            else
            {
                Debug.LogError("ERROR EN RESULTADO");
                ConnectionError();
            }
        }
    }


    /// <summary>
    /// Downloads the track and asset XML for the circuit in Match.circuitIDString, which
    /// ParseTournamentParticipate sets to the same id before starting this coroutine. Finishing
    /// this download is what releases ParticipateInTournament's wait.
    /// </summary>
    public IEnumerator GetCircuit(string circuit_id)
    {
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("circuit_id", Match.circuitIDString);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + Match.circuitIDString);
            form.AddField("hash", hash);
            WWW www = new WWW(_GETCIRCUIT, form);
            yield return www;
            ParseGetCircuit(www);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    /// <summary>
    /// Replaces Match's track and asset lists with the downloaded data, then ends the circuit wait.
    /// Every failure branch also clears waitingCircuit, directly or through ConnectionError.
    /// </summary>
    void ParseGetCircuit(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            ConnectionError();
            Debug.LogError(www.error);
            waitingCircuit = false;
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    waitingCircuit = false;
                    ConnectionError();
                }
                else if (success && !err)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];
                    Dictionary<string, object> circuit = (Dictionary<string, object>)data["circuit"];
                    string xml = circuit["xml"].ToString();
                    // Both lists are cleared before refilling, so nothing from a previous circuit
                    // remains. The non-empty checks in the participate parses assume the lists
                    // hold only the current circuit.
                    Match.tracksData.Clear();
                    LevelsManager.Instance.ParseTrackXML(xml, Match);


                    string assets = circuit["assets"].ToString();
                    Match.assets.Clear();
                    LevelsManager.Instance.ParseLevelAssetXML(assets, Match);

                    LoadingAndErrorGUI.StopLoading();
                    // Cleared last, after both lists are filled, so ParticipateInTournament never
                    // selects a half-loaded level.
                    waitingCircuit = false;
                }
                else
                {
                    ConnectionError();
                    Debug.LogError("ERROR EN RESULTADO");
                }
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Entry point for a finished run. The upload runs as a coroutine on this persistent object, so
    /// it outlives the race scene.
    /// </summary>
    public void NewRecord(RigidAnimationCapture _ghost, Racer r, bool validGhost)
    {
        StartCoroutine(SendPlayerGhostTournament(_ghost,r, validGhost));
    }

    /// <summary>
    /// Uploads the player's best run. It first polls until the capture has finished saving its XML,
    /// then posts that XML with an invalid flag. The digest covers the full XML, so the string sent
    /// and the string hashed must be the same one.
    /// </summary>
    public IEnumerator SendPlayerGhostTournament(RigidAnimationCapture ghost, Racer r, bool validGhost)
    {
        while (ghost.isSavingXML())
        {
            yield return null;
        }
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            string xml = ghost.GetMyBestXML(validGhost, r.getBestTimeStage());
            form.AddField("xml", xml);
            // validGhost true sends "0" and false sends "1". The same string also goes into the
            // digest.
            string invalidG = (validGhost) ? "0" : "1";
            form.AddField("invalid", invalidG);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + xml + invalidG);
            form.AddField("hash", hash);
            WWW www = new WWW(_TOURNAMENTSENDGHOST, form);
            yield return www;
            ParseGhostSend(www);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    /// <summary>
    /// On an accepted reply the server reports whether it stored the ghost. If it did, the player's
    /// cached position, ship, skin, colour and time are replaced from
    /// data.current_tournament.player. If not, a connection error is raised. Either way, the game
    /// rules' ReturnMenuWeeklyTournament is then started with 3 and true.
    /// </summary>
    void ParseGhostSend(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];
                    // stored other than "1" leaves the cached player data as it was.
                    bool stored = (data["stored"].ToString() == "1") ? true : false;
                    if (!stored)
                    {
                        ConnectionError();
                        Debug.LogError("NO ALMACENO EL GHOST, PROBLEMA DE TIEMPOS?");
                    }
                    else
                    {
                        Dictionary<string, object> current_tournament = (Dictionary<string, object>)data["current_tournament"];
                        Dictionary<string, object> player = (Dictionary<string, object>)current_tournament["player"];

                        this.currentTournament.player.position = Convert.ToInt32(player["position"]);
                        this.currentTournament.player.ship = player["ship"].ToString();
                        this.currentTournament.player.skin = Convert.ToInt32(player["skin"]);
                        this.currentTournament.player.rgb = Convert.ToInt32(player["rgb"]);
                        this.currentTournament.player.time = Convert.ToSingle(player["time"]);

                    }
                    
                    StartCoroutine(GameRulesManager.Instance.rules.ReturnMenuWeeklyTournament(3, true));
                    LoadingAndErrorGUI.StopLoading();
                }
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Buys the leader ghost for the current tournament by posting ghost=1 to the extra-purchase
    /// endpoint. Once it succeeds, the next ParticipateInTournament also asks for the position 1
    /// ghost.
    /// </summary>
    public IEnumerator BuyFirstPlayerGhost()
    {
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            form.AddField("ghost", 1);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + "1");
            form.AddField("hash", hash);
            WWW www = new WWW(_BUYGHOSTPLAYER, form);
            yield return www;
            ParseGhostFirstPlayerBuy(www);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    void ParseGhostFirstPlayerBuy(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {

                    // The unlock and the local deduction of _PRICETOKENSBUYGHOST happen only after
                    // the server accepts, and CreateXML then saves the balance. Example: with the
                    // default price, 20 tokens are taken.
                    currentTournament.player.firstGhostLock = LeaderGhostLock.unlocked;
                    LoadingAndErrorGUI.StopLoading();
                    UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -_PRICETOKENSBUYGHOST, true);
                    UserInfoManager.Instance.CreateXML();
                }
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }


    


    #region Tokens for First ghost
    /// <summary>
    /// Reads the cached best time. currentTournament must not be null when this is called.
    /// </summary>
    public float GetBestPlayerTimeCurrentTournament()
    {
        return currentTournament.player.time;
    }
    #endregion




    /// <summary>
    /// Maps a finishing position to a prize band from 1 to 6 by testing the upper bounds from the
    /// highest down. With the defaults, 1 to 20 give 1, 21 to 100 give 2, 150 gives 3, 2001 to 5000
    /// give 5, and anything above 5000 gives 6. Zero or a negative position fails every test and
    /// also gives 6.
    /// </summary>
    public int TransformRank(int pos)
    {
       
        if (pos > finRango5)
        {
            return 6;
        }
        else if (pos > finRango4)
        {
            return 5;
        }
        else if (pos > finRango3)
        {
            return 4;
        }
        else if (pos > finRango2)
        {
            return 3;
        }
        else if (pos > finRango1)
        {
            return 2;
        }
        else if (pos > 0)
        {
            return 1;
        }
        return 6;
    }

    /// <summary>
    /// Builds a band label from the same bounds, each band starting one past the previous bound.
    /// Example with the defaults: rank 2 gives "# 21 - 100", and rank 6 or any value outside 1 to 5
    /// gives "# + 5001".
    /// </summary>
    public string getTextRango(int rank)
    {
        if (rank == 1)
        {
            return "# 1 - " + finRango1.ToString();
        }
        else if (rank == 2)
        {
            return "# " + (finRango1 + 1).ToString() + " - " + finRango2.ToString();
        }
        else if (rank == 3)
        {
            return "# " + (finRango2 + 1).ToString() + " - " + finRango3.ToString();
        }
        else if (rank == 4)
        {
            return "# " + (finRango3 + 1).ToString() + " - " + finRango4.ToString();
        }
        else if (rank == 5)
        {
            return "# " + (finRango4 + 1).ToString() + " - " + finRango5.ToString();
        }
        else
        {
            return "# + " + (finRango5 + 1).ToString();
        }
    }

    /// <summary>
    /// Looks up a band's reward when what is "kohins" or "tokens". Any rank outside 1 to 5 gets the
    /// band 6 value, and any other what returns 0. Example: rank 3 with "kohins" gives 2000 by
    /// default, and rank 0 with "tokens" gives 10.
    /// </summary>
    public int getVariableRewardRango(int rank, string what)
    {
        if (what == "kohins")
        {
            if (rank == 1)
            {
                return kohinsRango1;
            }
            else if (rank == 2)
            {
                return kohinsRango2;
            }
            else if (rank == 3)
            {
                return kohinsRango3;
            }
            else if (rank == 4)
            {
                return kohinsRango4;
            }
            else if (rank == 5)
            {
                return kohinsRango5;
            }

            return kohinsRango6;
        }
        else if (what == "tokens")
        {
            if (rank == 1)
            {
                return tokensRango1;
            }
            else if (rank == 2)
            {
                return tokensRango2;
            }
            else if (rank == 3)
            {
                return tokensRango3;
            }
            else if (rank == 4)
            {
                return tokensRango4;
            }
            else if (rank == 5)
            {
                return tokensRango5;
            }

            return tokensRango6;
        }
        return 0;
    }
    /// <summary>
    /// Creates Match once and registers it with LevelsManager on every call. Keeping the same
    /// object preserves the cached circuit and ghosts that the participate parse compares against.
    /// Must run before ParticipateInTournament or GetGhost touch Match.
    /// </summary>
    public void SetMatch()
    {
        if(Match == null)
        {
            Match = new TournamentMatchLevel();
        }

        LevelsManager.Instance.setLevelTournamentSelected(Match);
    }


    /// <summary>
    /// One attempt, with tokens 0 so nothing is charged.
    /// </summary>
    public void AddAttemptsToUserWithVideo()
    {
        StartCoroutine(AddAttemptsToUser(_NUMATTEMPTSBUYVIDEO, 0));
    }

    /// <summary>
    /// Requests _NUMATTEMPTSBUYTOKENS attempts and charges the given tokens only after the server
    /// agrees. Example: tokens 80 adds 6 tries and takes 80 tokens.
    /// </summary>
    public void AddAttemptsToUserWithTokens(int tokens)
    {
        StartCoroutine(AddAttemptsToUser(_NUMATTEMPTSBUYTOKENS, tokens));
    }

    /// <summary>
    /// Asks the server to add numAttempts tries to the current tournament, using the extra-purchase
    /// endpoint with number_tries. The digest ends with the try count.
    /// </summary>
    IEnumerator AddAttemptsToUser(int numAttempts, int tokens = 0)
    {
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            form.AddField("number_tries", numAttempts);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + numAttempts.ToString());
            form.AddField("hash", hash);
            WWW www = new WWW(_BUYGHOSTPLAYER, form);
            yield return www;
            ParseAddAttemptsToUser(www, numAttempts, tokens);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    /// <summary>
    /// On an accepted reply it deducts the tokens if any, adds the tries locally and refreshes
    /// whichever attempts display exists. That is the tournament scene when WTS is set, otherwise a
    /// finish-race GUI if one is found, which is also returned to its normal state.
    /// </summary>
    void ParseAddAttemptsToUser(WWW www, int numAttempts, int tokens = 0)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {

                    // Tokens are deducted only when positive, so the video path with tokens 0
                    // charges nothing.
                    if (tokens > 0)
                    {
                        UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -tokens, true);
                        UserInfoManager.Instance.CreateXML();
                    }
                    currentTournament.player.AddTries(numAttempts);
                    // Unity's object truth test is false both for null and for a destroyed object,
                    // so a WTS reference left from an unloaded scene falls through to the
                    // finish-race GUI.
                    if (WTS)
                    {
                        WTS.UpdateNumAttempts();
                    }
                    else
                    {
                        WeekendTournamentFinishRace wtfr = UnityEngine.Object.FindObjectOfType<WeekendTournamentFinishRace>();
                        if (wtfr)
                        {
                            // The remaining tries are read after AddTries, so the GUI shows the
                            // new count.
                            wtfr.UpdateAttemptsValue(currentTournament.player.GetRemainingTries());
                            wtfr.SetNormalState();
                        }
                    }
                    LoadingAndErrorGUI.StopLoading();

                }
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
        // Runs on every path through this method, success and failure alike.
        LoadingAndErrorGUI.StopLoading();
    }

    /// <summary>
    /// Credits the tries granted by a weekend pass. The count comes from LUM.tournamentPassN, and
    /// the same value is sent, hashed and passed to the parse.
    /// </summary>
    public IEnumerator AddAttemptsToUserWeekendPassN()
    {
        if (LUM.isLoggedIn() && (currentTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", currentTournament.GetID());
            int triesToAdd = LUM.tournamentPassN;
            form.AddField("number_tries", triesToAdd);
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + currentTournament.GetID() + triesToAdd.ToString());
            form.AddField("hash", hash);
            WWW www = new WWW(_BUYGHOSTPLAYER, form);
            yield return www;
            ParseAddAttemptsToUserWeekendPassN(www, triesToAdd);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    void ParseAddAttemptsToUserWeekendPassN(WWW www, int numAttempts)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {
                    currentTournament.player.AddTries(numAttempts);
                    if (WTS)
                    {
                        WTS.UpdateNumAttempts();
                    }
                    else
                    {
                        WeekendTournamentFinishRace wtfr = UnityEngine.Object.FindObjectOfType<WeekendTournamentFinishRace>();
                        if (wtfr)
                        {
                            wtfr.UpdateAttemptsValue(currentTournament.player.GetRemainingTries());
                            wtfr.SetNormalState();
                        }
                    }
                    // The purchaser is asked to verify the pending pass purchase only after the
                    // tries have been credited, and only on the success branch.
                    UserInfoManager.Instance.GetComponent<Purchaser>().verifyPendingWeekendTournamentPassN();
                    LoadingAndErrorGUI.StopLoading();

                }
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
        LoadingAndErrorGUI.StopLoading();
    }

    /// <summary>
    /// Claims the previous tournament's prize. It needs login and a previous tournament, and
    /// otherwise reports a connection error.
    /// </summary>
    public IEnumerator CheckPrize()
    {
        if (LUM.isLoggedIn() && (prevTournament != null))
        {
            LoadingAndErrorGUI.StartLoading();
            WWWForm form = new WWWForm();
            form.AddField("user_id", LUM.GetUserID());
            form.AddField("token", LUM.GetUserToken());
            form.AddField("tournament_id", prevTournament.GetID());
            string hash = Utilities.Md5Sum(LUM.GetUserID() + LUM.GetUserToken() + prevTournament.GetID());
            form.AddField("hash", hash);
            WWW www = new WWW(_CHECKPRIZE, form);
            yield return www;
            ParseCheckPrize(www);
        }
        else
        {
            ConnectionError();
            Debug.LogError("NOT LOGGED IN or TOURNAMED ENDED");
        }
    }

    /// <summary>
    /// give_prize "1" marks the prize as collected and calls GivePrizes on the RewardScreenWeekly
    /// found in the scene, so that screen must be loaded. "0" is shown as a connection error.
    /// </summary>
    void ParseCheckPrize(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            ConnectionError();
        }
        else
        {
            Dictionary<string, object> response = (Dictionary<string, object>)Json.Deserialize(www.text);
            if (response != null)
            {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool err = (response["error"].ToString() == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    ConnectionError();
                }
                else if (success && !err)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["data"];
                    string give_Prize = data["give_prize"].ToString();
                    if (give_Prize == "0")
                    {
                        ConnectionError();
                    }
                    else if (give_Prize == "1")
                    {
                        // The prize is marked collected before the reward screen hands it out.
                        prevTournament.player.prize_collected = 1;
                        RewardScreenWeekly rsw = UnityEngine.Object.FindObjectOfType<RewardScreenWeekly>();
                        rsw.GivePrizes();
                        LoadingAndErrorGUI.StopLoading();
                    }
                }                
            }
            else
            {
                ConnectionError();
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Loads the prize band table from the global settings endpoint that LUM provides, waiting
    /// until the user is logged in. This request carries no digest and shows no overlay.
    /// </summary>
    public IEnumerator GetGlobalRangosPremio()
    {
        while (!LUM.isLoggedIn())
        {
            yield return null;
        }

        WWWForm form = new WWWForm();
        form.AddField("user_id", LUM.GetUserID());
        form.AddField("token", LUM.GetUserToken());
        form.AddField("code", "rangos_premio");

        WWW www = new WWW(LUM.getGlobalHTTP(), form);
        yield return www;

        ParseGlobalRangosPremio(www);
    }

    /// <summary>
    /// Reads the global value as XML and overwrites band bounds and rewards from each rango element
    /// found under any rangos element. Network and server errors only log, so the default bands
    /// stay in force.
    /// </summary>
    void ParseGlobalRangosPremio(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
        else
        {
            JSONNode response = JSON.Parse(www.text);
            if (response != null)
            {
                bool success = (response["success"].Value == "1") ? true : false;
                bool err = (response["error"].Value == "1") ? true : false;
                if (!success && err)
                {
                    string error_msg = response["error_msg"].Value;
                    Debug.LogError(error_msg);
                }
                else if (success && !err)
                {
                    // The flag on LUM is set as soon as the reply is accepted, before the XML is
                    // read.
                    LUM.rangosPremioSetted = true;

                    List<Dictionary<string, object>> globals = new List<Dictionary<string, object>>();
                    JSONNode global = response["data"]["global"];

                    string global_code = global["code"].Value;
                    string global_value = global["value"].Value;
                    // XML values
                    XmlDocument xmlData = new XmlDocument();
                    // With a null XmlResolver, external resources referenced by the document are
                    // not fetched while it loads.
                    xmlData.XmlResolver = null;
                    xmlData.Load(new StringReader(global_value));

                    // The XPath //rangos matches rangos elements at any depth, and only their
                    // direct rango children are read.
                    string selectNodestring = "//rangos";
                    XmlNodeList xnl = xmlData.SelectNodes(selectNodestring);

                    foreach (XmlNode remoteXmlNode in xnl)
                    {
                        XmlNodeList remoteNodeList = remoteXmlNode.ChildNodes;
                        foreach (XmlNode remoteXmlElement in remoteNodeList)
                        {
                            if (remoteXmlElement.Name == "rango")
                            {
                                string ID = remoteXmlElement.Attributes.GetNamedItem("ID").Value;
                                // IDs R1 to R5 set a bound and both rewards. Example: a rango with
                                // ID R2, fin 150, kohins 2500 and tokens 90 makes positions 21 to
                                // 150 band 2 with the default R1. Unknown IDs are ignored, and a
                                // repeated ID overwrites the earlier one.
                                if (ID == "R1")
                                {
                                    finRango1 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("fin").Value);
                                    kohinsRango1 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("kohins").Value);
                                    tokensRango1 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("tokens").Value);
                                }
                                else if (ID == "R2")
                                {
                                    finRango2 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("fin").Value);
                                    kohinsRango2 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("kohins").Value);
                                    tokensRango2 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("tokens").Value);
                                }
                                else if (ID == "R3")
                                {
                                    finRango3 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("fin").Value);
                                    kohinsRango3 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("kohins").Value);
                                    tokensRango3 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("tokens").Value);
                                }
                                else if (ID == "R4")
                                {
                                    finRango4 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("fin").Value);
                                    kohinsRango4 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("kohins").Value);
                                    tokensRango4 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("tokens").Value);
                                }
                                else if (ID == "R5")
                                {
                                    finRango5 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("fin").Value);
                                    kohinsRango5 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("kohins").Value);
                                    tokensRango5 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("tokens").Value);
                                }
                                else if (ID == "R6")
                                {
                                    // R6 has no fin attribute read because band 6 is open-ended:
                                    // every position above finRango5.
                                    kohinsRango6 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("kohins").Value);
                                    tokensRango6 = Convert.ToInt32(remoteXmlElement.Attributes.GetNamedItem("tokens").Value);
                                }

                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("ERROR EN RESULTADO");
                }
            }
        }
    }


    /// <summary>
    /// Retry from the end-of-race GUI. With tries left it asks the server for a retry; otherwise it
    /// switches that GUI to its buy-attempts state. gui must carry a WeekendTournamentFinishRace
    /// component.
    /// </summary>
    public void RestartEndOfGame(Transform gui)
    {
        if (currentTournament != null)
        {
            if (this.currentTournament.player.GetRemainingTries() > 0)
            {
                StartCoroutine(ParticipateInTournamentRetry());
            }
            else
            {
                gui.GetComponent<WeekendTournamentFinishRace>().SetBuyAttemptsState();
            }
        }
        else
        {
            ConnectionError();
        }
    }

    /// <summary>
    /// Makes the same decision as RestartEndOfGame for the in-race retry pop-up. With no tries
    /// left, the pop-up's buy-attempts panel is opened. gui must carry a
    /// WeekendTournamentRetryPopUp component.
    /// </summary>
    public void RestartInGame(Transform gui)
    {
        if (currentTournament != null)
        {
            if (this.currentTournament.player.GetRemainingTries() > 0)
            {
                StartCoroutine(ParticipateInTournamentRetry());
            }
            else
            {
                gui.GetComponent<WeekendTournamentRetryPopUp>().ActivateBuyAttemptsPopUp();
            }
        }
        else
        {
            ConnectionError();
        }
    }

    /// <summary>
    /// Fills the shared launch reward object from the previous tournament's cached player and opens
    /// the reward screen. prevTournament must be set, and player.ship must name a Naves member,
    /// matched ignoring case, or Enum.Parse throws.
    /// </summary>
    public void SendPrizesInfoToScene()
    {
		LaunchRewardClass temp = UserInfoManager.Instance.launchRewardC;

        TournamentPlayer player = prevTournament.player;


        int nave = (int)System.Enum.Parse(typeof(Naves), player.ship, true);
		temp.nave = nave;
		temp.numRGB = player.rgb;
		temp.pos = player.position.ToString();
        // Example: position 150 with the default bounds gives prizeNum 3.
        int rank = TransformRank(player.position);
		temp.prizeNum = rank;


		// The time is formatted by Utilities.transformTime before it is stored.
		temp.t = Utilities.transformTime(player.time, true);

		SceneManager.Instance.changeScene("RewardScreenWeekly");
        
    }

    /// <summary>
    /// Common failure path. Clearing waitingCircuit and raising circuitFailed lets a pending
    /// ParticipateInTournament stop without loading the race. The overlay then shows the error, and
    /// a background GetTournamentsInfo refreshes the tournament slots, which may also send the
    /// player from the tournament scene to Menu.
    /// </summary>
    private void ConnectionError()
    {
        waitingCircuit = false;
        circuitFailed = true;
        LoadingAndErrorGUI.StartConnectionError();
        StartCoroutine(GetTournamentsInfo());
    }

}
