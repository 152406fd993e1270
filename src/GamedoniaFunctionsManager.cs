/*
 * Static holder of the player's server ID and of the endpoint addresses that online code posts
 * forms to, plus the login and circuit upload steps. StartGamedoniaSession calls
 * ConnectUserToGamedonia, which calls LoginOk when LoginUserManager reports a login and otherwise
 * shows a connection error. LoginOk stores myID, saves the Facebook data and nickname, and
 * switches to the online league scene. uploadLeagueCircuitAndGhost reads myID, so it relies on
 * LoginOk having run first.
 */
using UnityEngine;
using UnityEngine.Advertisements.MiniJSON;
using System.Collections.Generic;
using Facebook.Unity;
public class GamedoniaFunctionsManager 
{
    /// <summary>
    /// Set by LoginOk from LoginUserManager; null until then, and copied into every upload
    /// dictionary.
    /// </summary>
    public static string myID;

    /// <summary>
    /// uploadLeagueCircuitAndGhost rebuilds myOnlineCircuitStats and myOnlineGhost on every call,
    /// replacing the previous ones.
    /// </summary>
    private static Dictionary<string, object> myOnlineCircuitStats;
    private static Dictionary<string, object> myOnlineCircuitScore;
    private static Dictionary<string, object> myOnlineGhost;
    private static Dictionary<string, object> myOnlineRunnerScore;
    private static Dictionary<string, object> myOnlineBuilderScore;
    private static Dictionary<string, object> myOnlineRunnerRivals;
    private static Dictionary<string, object> myOnlineBuilderRivals;
    private static Dictionary<string, object> myOnlineRateCircuits;
    private static Dictionary<string, object> myOnlineRivalsHistory;
    private static Dictionary<string, object> myOnlineFriends;

    /// <summary>
    /// Endpoints are public static and not readonly, so any code can swap them; FacebookPic posts
    /// forms to _GETUSERPROFILE and _GETLEAGUECIRCUIT.
    /// </summary>
    public static string _CHECKMATCHES = "https://cosmic.telmerel.com/gm/check_matches";
    public static string _CLAIMPLAYERPRIZE = "https://cosmic.telmerel.com/gm/claim_player_prize";
    public static string _CLEANBOARDS = "https://cosmic.telmerel.com/gm/clean_boards";
    public static string _CREATEMATCH = "https://cosmic.telmerel.com/gm/create_match";
    public static string _DELETECIRCUITSANDGHOSTS = "https://cosmic.telmerel.com/gm/delete_circuits_and_ghosts";
    public static string _DELETEMYCIRCUITS = "https://cosmic.telmerel.com/gm/delete_my_circuit";
    public static string _DOWNLOADLEAGUECIRCUITO = "https://cosmic.telmerel.com/gm/download_league_circuit";
    public static string _GETCIRCUITGHOST = "https://cosmic.telmerel.com/gm/get_circuit_ghost";
    public static string _GETCIRCUITLIKED = "https://cosmic.telmerel.com/gm/get_circuit_liked";
    public static string _GETFACEBOOKUSERS = "https://cosmic.telmerel.com/gm/get_facebook_users";
    public static string _GETGAMEVALUES = "https://cosmic.telmerel.com/gm/get_game_values";
    public static string _GETLEGUEBUILDERPOSITION = "https://cosmic.telmerel.com/gm/get_league_builder_position";
    public static string _GETLEAGUECIRCUIT = "https://cosmic.telmerel.com/gm/get_league_circuit";
    public static string _GELEAGUEPLAYER = "https://cosmic.telmerel.com/gm/get_league_circuit_player";
    public static string _GETLEAGUECIRCUITRATED = "https://cosmic.telmerel.com/gm/get_league_circuit_rated";
    public static string _GETLEAGUEGHOSTUNLOCKED = "https://cosmic.telmerel.com/gm/get_league_ghost_unlocked";
    public static string _GETLEAGUERIVALS = "https://cosmic.telmerel.com/gm/get_league_rivals";
    public static string _GETLEAGUERUNNERPOSITION = "https://cosmic.telmerel.com/gm/get_league_runner_position";
    public static string _GETPLAYERLEAGUEPRIZE = "https://cosmic.telmerel.com/gm/get_player_league_prize";
    public static string _GETPRODUCTINFO = "https://cosmic.telmerel.com/gm/get_product_info";
    public static string _GETPRODUCTINGAMEINFO = "https://cosmic.telmerel.com/gm/get_product_ingame_info";
    public static string _GETTIMETOENDLEAGUE = "https://cosmic.telmerel.com/gm/get_time_to_end_league";
    public static string _GETIMETOENDLEAGUECIRCUIT = "https://cosmic.telmerel.com/gm/get_time_to_end_league_circuit";
    public static string _GETTOPLEAGUEBUILDERSSCORE = "https://cosmic.telmerel.com/gm/get_top_league_builders_score";
    public static string _GETTOPLEAGUERUNNERSSCORE = "https://cosmic.telmerel.com/gm/get_top_league_runners_score";
    public static string _JOINANYMATCH = "https://cosmic.telmerel.com/gm/join_any_match";
    public static string _JOINFRIENDMATCH = "https://cosmic.telmerel.com/gm/join_friend_match";
    public static string _JOINMATCH = "https://cosmic.telmerel.com/gm/join_match";
    public static string _LIKELEAGUECIRCUIT = "https://cosmic.telmerel.com/gm/like_league_circuit";
    public static string _LOSEMATCH = "https://cosmic.telmerel.com/gm/lose_match";
    public static string _RESTARTLEAGUE = "https://cosmic.telmerel.com/gm/restart_league";
    public static string _SAVEMYFACEBOOK = "https://cosmic.telmerel.com/gm/save_my_facebook";
    /// <summary>
    /// Unlike its neighbours this name has no leading underscore, so references must use
    /// SETCIRCUITEXPDATE exactly.
    /// </summary>
    public static string SETCIRCUITEXPDATE = "https://cosmic.telmerel.com/gm/set_circuit_exp_date";
    public static string _UNLOCKLEAGUEGHOST = "https://cosmic.telmerel.com/gm/unlock_league_ghost";
    public static string _WINMATCH = "https://cosmic.telmerel.com/gm/win_match";
    public static string _SEARCHLEAGUECIRCUITS = "https://cosmic.telmerel.com/gm/search_league_circuits";
    public static string _SEARCHRUNNERSCORE = "https://cosmic.telmerel.com/gm/search_runner_score";
    public static string _SEARCHBUILDERSCORE = "https://cosmic.telmerel.com/gm/search_builder_score";
    public static string _SEARCHRIVALSWON = "https://cosmic.telmerel.com/gm/search_rivals_won";
    public static string _CREATELEAGUEIRCUIT = "https://cosmic.telmerel.com/gm/create_league_circuit";
    public static string _CREATEBUILDERSCORE = "https://cosmic.telmerel.com/gm/create_builder_score";
    public static string _CREATELEAGUEGHOST = "https://cosmic.telmerel.com/gm/create_league_ghost";
    public static string _CREATERUNNERSCORE = "https://cosmic.telmerel.com/gm/create_runner_score";
    public static string _UPDATELEAGUECIRCUITFACEBOOKID = "https://cosmic.telmerel.com/gm/update_league_circuit_facebook_id";
    public static string _UDPATELEAGUECIRCUITNICKNAME = "https://cosmic.telmerel.com/gm/update_league_circuit_nickname" ;
    public static string _GETUSERPROFILE = "https://cosmic.telmerel.com/gm/get_user_profile";
    public static string _UPDATEUSERPROFILE = "https://cosmic.telmerel.com/gm/update_user_profile";

    public static void StartGamedoniaSession()
    {
        ConnectUserToGamedonia();
    }

    /// <summary>
    /// myID is stored first so uploads that follow already carry it; the b flags are set after the
    /// scene change request, true only on OnlineSlotManager.
    /// </summary>
    public static void LoginOk()
    {
        myID = UserInfoManager.Instance.GetComponent<LoginUserManager>().GetUserID();
        OnlineSlotManager.Instance.SaveMyFBAndNickname(UserInfoManager.Instance.GetPlayerInfo().name);
        SceneManager.Instance.changeScene("OnlineLeague");
        SceneManager.Instance.setRestrictions(true);
        OnlineSlotManager.Instance.b = true;
        CircuitSlotManager.Instance.b = false;
        LevelsManager.Instance.b = false;

    }

    /// <summary>
    /// A failed login check only shows the error; nothing is retried.
    /// </summary>
    public static void ConnectUserToGamedonia()
    {
        if (UserInfoManager.Instance.GetComponent<LoginUserManager>().isLoggedIn())
        {
            LoginOk();
        }
        else
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
        }
    }

    /// <summary>
    /// The new circuit starts with zero plays, wins, downloads and likes and date "-1"; record and
    /// worldRecord both take the run's time through float.ToString, which uses the current culture,
    /// so 12.5 becomes "12.5" or "12,5".
    /// </summary>
    public static void uploadLeagueCircuitAndGhost(string idCircuit, float recordTime, string xmlCircuit, string xmlGhost)
    {
        myOnlineCircuitStats = new Dictionary<string, object>();
        myOnlineCircuitStats["idCosmicUser"] = myID;
        myOnlineCircuitStats["idCircuit"] = idCircuit;
        myOnlineCircuitStats["xmlCircuit"] = xmlCircuit;
        myOnlineCircuitStats["date"] = "-1";
        myOnlineCircuitStats["numPlayed"] = 0;
        myOnlineCircuitStats["numWin"] = 0;
        myOnlineCircuitStats["downloads"] = 0;
        myOnlineCircuitStats["likes"] = 0;
        myOnlineCircuitStats["record"] = recordTime.ToString();
        myOnlineCircuitStats["worldRecord"] = recordTime.ToString();
        myOnlineCircuitStats["worldRecord"] = recordTime.ToString();
        // Without a Facebook login the circuit is stored with an empty facebookid.
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            myOnlineCircuitStats["facebookid"] = OnlineSlotManager.Instance.myfacebook.fbID;
        }
        else
        {
            myOnlineCircuitStats["facebookid"] = string.Empty;
        }
        myOnlineCircuitStats["nickname"] = UserInfoManager.Instance.GetPlayerName();

      

        myOnlineGhost = new Dictionary<string, object>();
        myOnlineGhost["idCosmicUser"] = myID;
        myOnlineGhost["idCircuit"] = idCircuit;
        myOnlineGhost["xmlGhost"] = xmlGhost;
        // Passes the user ID, the circuit ID and both dictionaries on to OnlineSlotManager.
        OnlineSlotManager.Instance.uploadLeagueCircuitAndGhostFromGamedoniaFunctionsManager(myID, idCircuit, myOnlineCircuitStats, myOnlineGhost);
    }
}
