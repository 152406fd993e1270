/*
 * Keeps the player's game-server account: on launch it reads the stored user id and password from
 * PlayerPrefs and either logs in or registers a new installation, then holds the returned token
 * and a loggedIn flag that most later requests poll before they send. Each request is a coroutine
 * that builds a WWWForm, usually with user id, token and an MD5 hash of the concatenated field
 * values, posts it to a fixed endpoint, and passes the response to a parser that reads the
 * "success" and "error" flags of the JSON. A successful login or registration runs UserLoggedIn,
 * which links social and Facebook ids and fetches tournament info. Other coroutines sync saved
 * progress through data_version, report videos, game time and purchases, and load global values
 * and product price lists into UserInfoManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class LoginUserManager : MonoBehaviour
{
    /// <summary>
    /// Account id; loaded from PlayerPrefs in Awake and replaced by the id in every successful
    /// register, link or login response.
    /// </summary>
    private string userID;
    /// <summary>
    /// Stored password; responses overwrite it only when they carry a non-empty password, so a
    /// login response never changes it.
    /// </summary>
    private string userPass;
    /// <summary>
    /// Session token from the last successful response; it is kept only in memory and never written
    /// to PlayerPrefs, so each launch needs a new login or registration.
    /// </summary>
    private string userToken;
    /// <summary>
    /// Installation id generated by RegisterNewInstallation; it is written to PlayerPrefs only
    /// after the server accepts the registration.
    /// </summary>
    private string install_id;
    /// <summary>
    /// These counters are only read and written through the getters and setters below; nothing in
    /// this class fills them from the server.
    /// </summary>
    private int numAvailableSlots;
    private int community_circuits_stars;
    private int favorited;
    private int community_circuits_number;
    /// <summary>
    /// Server version number of the saved progress; GetProgress takes the server's value, and
    /// SetProgress sends this value plus one and adopts it only when the server reports success.
    /// </summary>
    private int data_version;
    /// <summary>
    /// Gate polled every frame by the waiting coroutines; UserLoggedIn and RegisterSocial raise it,
    /// and social-account linking lowers it while its request is in flight.
    /// </summary>
    private bool loggedIn;
	private bool isRegistering;
	/// <summary>
	/// Filled by ParseGlobal for the global code "christmas_gift"; stays empty until that value
	/// arrives.
	/// </summary>
	public string christmas_gift = string.Empty;
	/// <summary>
	/// Default values that ParseGlobal replaces when the codes "tournamentpassn" and
	/// "tournamentpassactivation" are fetched.
	/// </summary>
	public int tournamentPassN = 50;
	public int tournamentPassActivation = 6;
	/// <summary>
	/// Each flag turns true when its in-game product list is parsed; getProductsInGame requests
	/// only the lists whose flag is still false.
	/// </summary>
	public bool productsInGameSettedNaves = false;
	public bool productsInGameSettedSkins = false;
	public bool productsInGameSettedPiezas = false;
	public bool productsInGameSettedPiezasRecarga = false;
	public bool productsInGameSettedSlots = false;
	public bool productsInGameSettedEnvironments = false;
	/// <summary>
	/// This class only reads and clears this flag; getProductsInGame asks WeekendTournamentManager
	/// for the prize ranges while it is false.
	/// </summary>
	public bool rangosPremioSetted = false;
	/// <summary>
	/// Time of the latest request started by getProductsInGame; it decides when all the cached-list
	/// flags are cleared.
	/// </summary>
	System.DateTime timeProductsInGameSetted = System.DateTime.Now;

    /// <summary>
    /// The register endpoint serves both new installations and the linking of Google Play, Game
    /// Center and Facebook ids, telling them apart by the form fields; the global endpoint serves
    /// single global values and the product lists.
    /// </summary>
    public static string _REGISTERURL="https://api.game-backend.example/api/register2";
    public static string _UNREGISTERURL="https://api.game-backend.example/api/unregister2";
    public static string _LOGINURL="https://api.game-backend.example/api/login2";
    public static string _UPDATEINFO="https://api.game-backend.example/api/update_info2";
    public static string _GETPROGRESS="https://api.game-backend.example/api/get_progress2";
    public static string _SETPROGRESS="https://api.game-backend.example/api/set_progress2";
    public static string _WATCHEDVIDEO="https://api.game-backend.example/api/watched_video";
    public static string _ADDGAMETIME="https://api.game-backend.example/api/game_time";
    public static string _BUYPRODUCT="https://api.game-backend.example/api/buy";
    public static string _GLOBALINFO="https://api.game-backend.example/api/get_global";

    /// <summary>
    /// Runs before Start, so the stored id and password are already loaded when Start chooses
    /// between login and registration.
    /// </summary>
    void Awake(){
        install_id=GetInstallationID();
        userID=GetUserIDPlayerPref();
        userPass=GetUserPasswordPlayerPref();
    }

    /// <summary>
    /// With no stored id or no stored password a fresh installation is registered; when both exist
    /// the stored account logs in.
    /// </summary>
    void Start () {
        if(string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(userPass)){ // NO GUARDADO
            RegisterNewInstallation();
        }else if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userPass)){ // GUARDADO
            StartCoroutine(LoginUser());
        }else{ // NO COHERENTE, PASSWORD O USERID VACIOS
            Debug.LogError("SOMETHING IS WRONG WITH INSTALLATIONID USERID AND PASS");
            RegisterNewInstallation();
        }
    }

    // SAVED VALUES
    public string GetUserIDPlayerPref(){
        // Returns an empty string when nothing is stored, which Start treats as "no account yet".
        return PlayerPrefs.GetString("UserID",string.Empty);
    }
    void SetUserIDPlayerPref(string _id){
        PlayerPrefs.SetString("UserID",_id);
    }

    string GetUserPasswordPlayerPref(){
        return PlayerPrefs.GetString("UserPass",string.Empty);
    }
    void SetUserPasswordPlayerPref(string _pass){
        PlayerPrefs.SetString("UserPass",_pass);
    }

    void SetSocialIDPlayerPref(string _social){
        PlayerPrefs.SetString("Social_ID",_social);
    }
    public string GetSocialIDPlayerPref(){
        return PlayerPrefs.GetString("Social_ID",string.Empty);
    }

    string GetInstallationID(){
        // Without a default PlayerPrefs returns an empty string when the key is absent.
        return PlayerPrefs.GetString("InstallationID");
    }

    public int GetAvailableSlots()
    {
        return numAvailableSlots;
    }

    public void SetAvailableSlots(int slots)
    {
        numAvailableSlots = slots;
    }

    public int GetCommunityCircuitsStars()
    {
        return community_circuits_stars;
    }

    public void SetCommuntiyCircuitsStars(int stars)
    {
        community_circuits_stars = stars;
    }

    public int GetFavorited()
    {
        return favorited;
    }

    public void SetFavorited(int fav)
    {
        favorited = fav;
    }

    public int GetCommunityCircuitsNumber()
    {
        return community_circuits_number;
    }

    public void SetCommunityCircuitsNumber(int num)
    {
        community_circuits_number = num;
    }

    void SetInstallationID(string _id){
        PlayerPrefs.SetString("InstallationID",_id);
    }

    /// <summary>
    /// Builds a UTC timestamp down to ten-thousandths of a second and appends a six-digit random
    /// suffix.
    /// </summary>
    string GenerateInstallationID(){
		string n = "000000";
        // Random.Range(0, 1000000) yields 0 to 999999, and the "000000" format pads it, so 42
        // becomes "000042" and the suffix is always six digits.
        string s = System.DateTime.UtcNow.ToString("ddMMyyyHHmmssffff") + Random.Range(0, 1000000).ToString(n);
        return s;
    }

    // WWW INFO
    void UpdateIdTokenFromWWW(WWW www, string socialID = null, bool withLogin = true)
    {
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                // The flags are compared as strings with "1"; any other value counts as false.
                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                // Only success=1 with error other than 1, or the reverse, are handled; both set or
                // both clear fall to the last branch and are only logged.
                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    JSONNode newUser=jsonResults["data"]["user"];
                    userID=newUser["id"].Value;
                    SetUserIDPlayerPref(userID);

                    // A missing or empty password keeps the one already stored.
                    if(newUser["password"]!=null && !string.IsNullOrEmpty(newUser["password"].Value)){
                        userPass=newUser["password"].Value;
                        SetUserPasswordPlayerPref(userPass);
                    }

                    userToken=(string)newUser["token"].Value;

                    string userName = newUser["username"].Value;
 
                    // The social id is stored only when given, so the next RegisterUserGooglePlay
                    // or RegisterUserGameCenter can see that this account is already linked.
                    if(!string.IsNullOrEmpty(socialID)){
                        SetSocialIDPlayerPref(socialID);
                    }

                    // A name on the server wins; when the server has none, the local player name
                    // is sent up through ChangeUserName.
                    if(!string.IsNullOrEmpty(userName)){
                        UserInfoManager.Instance.changePlayerNameFromServer(userName);
                    }else{
                        StartCoroutine(ChangeUserName(UserInfoManager.Instance.GetPlayerName()));
                    }

                    if(withLogin)
                        UserLoggedIn();

                    // Convert.ToInt32 throws a FormatException for non-numeric text, so a response
                    // without a numeric data_version stops here after the login has already run.
                    data_version= System.Convert.ToInt32(newUser["data_version"].Value);
                }else{
                   Debug.LogError("ERROR EN RESULTADO");
                }
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Facebook link and unlink responses only refresh data_version; id, token and stored social id
    /// stay as they are.
    /// </summary>
    void FacebookFromWWW(WWW www){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    JSONNode newUser=jsonResults["data"]["user"];

                    data_version= System.Convert.ToInt32(newUser["data_version"].Value);
                }else{
                   Debug.LogError("ERROR EN RESULTADO");
                }
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }
    
    /// <summary>
    /// Applies the name the server confirmed, which may differ from the one sent.
    /// </summary>
    void UpdateUsernameFromWWW(WWW www){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    JSONNode newUser=jsonResults["data"]["user"];

                    string userName = (string)newUser["username"].Value;
                    UserInfoManager.Instance.changePlayerNameFromServer(userName);
                }else{
                   Debug.LogError("ERROR EN RESULTADO");
                }
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Handles login responses. The errors "Wrong password", "User not found" and "hash error" (any
    /// letter case) discard the stored account and register a new installation; other error
    /// messages are only logged. On success it sets id and token, applies the server name and runs
    /// UserLoggedIn, without touching the password or data_version.
    /// </summary>
    void LoginUserFromWWW(WWW www){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);

                    if(errorMsg.Equals("Wrong password",System.StringComparison.OrdinalIgnoreCase)){ // PASS INCORRECTA, ERROR PARCHE, CREAR NUEVO USUARIO
                        RegisterNewInstallation();
                        Debug.LogError("WRONG PASSWORD");
                    }else if(errorMsg.Equals("User not found",System.StringComparison.OrdinalIgnoreCase)){ // USUARIO NO ENCONTRADO, ERROR PARCHE, CREAR NUEVO USUARIO
                        Debug.LogError("USER NOT FOUND");
                        RegisterNewInstallation();
                    }else if(errorMsg.Equals("hash error",System.StringComparison.OrdinalIgnoreCase)){
                        Debug.LogError("HASH Error");
                        RegisterNewInstallation();
                    } 
                }else if(success && !error){
                    JSONNode loggedUser=jsonResults["data"]["user"];
                    userID=loggedUser["id"].Value;
                    userToken=(string)loggedUser["token"].Value;

                    string userName = (string)loggedUser["username"].Value;
                    UserInfoManager.Instance.changePlayerNameFromServer(userName);

                    UserLoggedIn();
                }
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    // REGISTRO RESTART
    void RestartSavedValues(){
        SetUserPasswordPlayerPref(string.Empty);
        SetUserIDPlayerPref(string.Empty);
        SetInstallationID(string.Empty);
        SetSocialIDPlayerPref(string.Empty);
    }

    /// <summary>
    /// The flag is raised before the coroutines start, so those that poll isLoggedIn proceed
    /// without waiting a frame. A known Facebook id is linked, otherwise the Facebook link is
    /// removed on the server.
    /// </summary>
    void UserLoggedIn(){
        loggedIn=true;
        RegisterSocial();
		if(!string.IsNullOrEmpty(OnlineSlotManager.Instance.myfacebook.fbID))
			StartCoroutine(RegisterUserFacebook(OnlineSlotManager.Instance.myfacebook.fbID));
		else
			StartCoroutine(UnregisterUserFacebook());

        // GET TOURNAMENT
        StartCoroutine(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetTournamentsInfo(false));
    }

    // WWW REGISTRO
    public IEnumerator RegisterUserInstallation(string installID){        
        // Does not wait for loggedIn, since this request is what produces the credentials. The
        // hash covers installation id then device type, e.g. id + "android".
        WWWForm form = new WWWForm();
        form.AddField("device_id", installID);
        string deviceType = getDeviceTypeUser();
        form.AddField("device_type", deviceType);
        string hash=Utilities.Md5Sum(installID+deviceType);
        form.AddField("hash", hash);

        // Passing a WWWForm makes WWW send a POST with the form fields.
        WWW www = new WWW(_REGISTERURL, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            bool success;
            bool error;

            success=(jsonResults["success"].Value=="1")? true:false;
            error=(jsonResults["error"].Value=="1")? true:false;

            if(!success && error){
                string errorMsg=jsonResults["error_msg"].Value;
                Debug.LogError(errorMsg);
            }else if(success && !error){
                // The installation id is persisted only here, after the server accepted it.
                SetInstallationID(installID);
                JSONNode user=jsonResults["data"];
                user=user["user"];
                userID=user["id"].Value;
                SetUserIDPlayerPref(userID);
                if(user["password"]!=null && !string.IsNullOrEmpty(user["password"].Value)){
                    userPass=user["password"].Value;
                    SetUserPasswordPlayerPref(userPass);
                }
                userToken=(string)user["token"].Value;

                // data_version is read before UserLoggedIn runs, unlike the link path in
                // UpdateIdTokenFromWWW.
                data_version= System.Convert.ToInt32(user["data_version"].Value);

                UserLoggedIn();
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    void Update(){

    }

    /// <summary>
    /// Three cases after login: the same Google id is already stored, so nothing is sent; no social
    /// id is stored, so this account is linked to the id; a different id is stored, so the stored
    /// account is dropped and a new installation registered.
    /// </summary>
    public IEnumerator RegisterUserGooglePlay(string userGoogleID){       
        while(!isLoggedIn()){
            yield return null;
        }
            
        if(userGoogleID == GetSocialIDPlayerPref()){
            loggedIn = true;
        }else if(string.IsNullOrEmpty(GetSocialIDPlayerPref())){
            if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
                // Lowering the flag holds every coroutine that polls isLoggedIn until the link
                // response is handled.
                loggedIn = false;
                WWWForm form = new WWWForm();
                form.AddField("user_id", userID);
                form.AddField("token", userToken);
                form.AddField("google_id", userGoogleID);
                string deviceType = getDeviceTypeUser();
                form.AddField("device_type", deviceType);
                // Hash order is user id, Google id, token, device type; the server must
                // concatenate in the same order.
                string hash=Utilities.Md5Sum(userID+userGoogleID+userToken+deviceType);
                form.AddField("hash", hash);

                WWW www = new WWW(_REGISTERURL, form);
                yield return www;

                UpdateIdTokenFromWWW(www,userGoogleID);
                // Raised again whatever the response was, so waiting coroutines are never held
                // after the request ends.
                loggedIn = true;
            }else{
                Debug.LogError("AQUI NO DEBERIA ENTRAR NUNCA");
            }
        }else{
            // Stays false until the new registration reaches UserLoggedIn.
            loggedIn = false;
            RegisterNewInstallation();
        }
    }

    /// <summary>
    /// Same three cases as RegisterUserGooglePlay, but the id goes in the "gamecenter_id" field and
    /// into the hash in its place.
    /// </summary>
    public IEnumerator RegisterUserGameCenter(string userGameCenterID){
        while(!isLoggedIn()){
            yield return null;
        }
            
        if(userGameCenterID == GetSocialIDPlayerPref()){
            loggedIn = true;
        }else if(string.IsNullOrEmpty(GetSocialIDPlayerPref())){
            if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
                loggedIn = false;
                WWWForm form = new WWWForm();
                form.AddField("user_id", userID);
                form.AddField("token", userToken);
                form.AddField("gamecenter_id", userGameCenterID); // SE USA PARA GAME CENTER
                string deviceType = getDeviceTypeUser();
                form.AddField("device_type", deviceType);
                string hash=Utilities.Md5Sum(userID+userGameCenterID+userToken+deviceType);
                form.AddField("hash", hash);

                WWW www = new WWW(_REGISTERURL, form);
                yield return www;

                UpdateIdTokenFromWWW(www,userGameCenterID);
                loggedIn = true;
            }else{
                Debug.LogError("AQUI NO DEBERIA ENTRAR NUNCA");
            }
        }else{
            loggedIn = false;
            RegisterNewInstallation();
        }
    }

    /// <summary>
    /// Unlike the other social links, it neither changes loggedIn nor stores the id locally; only
    /// data_version is taken from the response.
    /// </summary>
    public IEnumerator RegisterUserFacebook(string userFacebookID){       
		while(!isLoggedIn()){
			yield return null;
		}

		if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
			WWWForm form = new WWWForm();
			form.AddField("user_id", userID);
			form.AddField("token", userToken);
			form.AddField("facebook_id", userFacebookID);
			string deviceType = getDeviceTypeUser();
			form.AddField("device_type", deviceType);
			string hash=Utilities.Md5Sum(userID+userFacebookID+userToken+deviceType);
			form.AddField("hash", hash);

			WWW www = new WWW(_REGISTERURL, form);
			yield return www;

			FacebookFromWWW(www);                
		}else{
			Debug.LogError("REGISTRO ERROR; SIN USUARIO");
		}
    }

	/// <summary>
	/// Sends the literal "facebook_id" as the network name and includes that literal at the end of
	/// the hash; without id or token it returns silently.
	/// </summary>
	public IEnumerator UnregisterUserFacebook(){				
		while(!isLoggedIn()){
			yield return null;
		}

		if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
			WWWForm form = new WWWForm();
			form.AddField("user_id", userID);
			form.AddField("token", userToken);
			form.AddField("network", "facebook_id");
			string hash=Utilities.Md5Sum(userID+userToken+"facebook_id");
			form.AddField("hash", hash);

			WWW www = new WWW(_UNREGISTERURL, form);
			yield return www;

			FacebookFromWWW(www);                
		}
	}

    /// <summary>
    /// Does not wait for loggedIn, since it is what logs in. Besides the credentials it reports
    /// device type, model, RAM size, app version and OS string.
    /// </summary>
    public IEnumerator LoginUser(){        
        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userPass)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("password", userPass);            
            string deviceType = getDeviceTypeUser();
            form.AddField("device_type", deviceType);
            form.AddField("device", SystemInfo.deviceModel);
            form.AddField("ram", SystemInfo.systemMemorySize.ToString());
            form.AddField("version", Utilities.GetAppVersion().ToString());
            form.AddField("version_os", SystemInfo.operatingSystem);
            // The hash concatenates the same values in field order; any change to a field or its
            // order must be made in both places.
            string hash=Utilities.Md5Sum(userID+userPass+deviceType+SystemInfo.deviceModel+SystemInfo.systemMemorySize.ToString()+Utilities.GetAppVersion().ToString()+SystemInfo.operatingSystem);
            form.AddField("hash", hash);

            WWW www = new WWW(_LOGINURL, form);
            yield return www;

            LoginUserFromWWW(www);
        }else{
            Debug.LogError("LOGIN ERROR; SIN USERID OR PASSWORD");
        }
    }

    /// <summary>
    /// Waits for login, sends the name, and lets UpdateUsernameFromWWW apply whatever name the
    /// server returns.
    /// </summary>
    public IEnumerator ChangeUserName(string userName){

        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("username", userName);
            string hash=Utilities.Md5Sum(userID+userToken+userName);
            form.AddField("hash", hash);

            WWW www = new WWW(_UPDATEINFO, form);
            yield return www;

            UpdateUsernameFromWWW(www);
        }else{
            Debug.LogError("REGISTRO ERROR; SIN USUARIO");
        }
    }

    // WWW DE DATOS GLOBALES
    public IEnumerator GetGlobal(string code){        
        // Sends id, token and code without a hash field; the single returned value is applied by
        // ParseGlobal.
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("code", code);

            WWW www = new WWW(_GLOBALINFO, form);
            yield return www;

            ParseGlobal(www);
        }else{
            Debug.LogError("REGISTRO ERROR; SIN USUARIO");
        }
    }

	/// <summary>
	/// Dispatches on the code echoed in the response; unknown codes are ignored, and numeric codes
	/// go through Convert.ToInt32, which throws on non-numeric text.
	/// </summary>
	void ParseGlobal (WWW www){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    JSONNode globalJSON=jsonResults["data"]["global"];
                    string code = globalJSON["code"].Value;
                    string value = globalJSON["value"].Value;
                    
                    if(code == "christmas_gift"){
                        christmas_gift = value;
                    }else if(code=="maxenergyvideo"){
                        UserInfoManager.Instance.maxEnergyVideo = System.Convert.ToInt32(value);
                    }else if(code=="energytoadd"){
                        UserInfoManager.Instance.energyToAdd = System.Convert.ToInt32(value);
                    }else if(code=="numcosmoramawinsbox"){
                        // The box win count from the server is applied only for players without
                        // infinite energy.
                        if(!UserInfoManager.Instance.GetStatsInfo().infiniteEnergy)
                            UserInfoManager.Instance.numCosmoramaWinsBox = System.Convert.ToInt32(value);
                    }else if(code=="tournamentpassn"){
                        tournamentPassN = System.Convert.ToInt32(value);
                    }else if(code=="tournamentpassactivation"){
                        tournamentPassActivation = System.Convert.ToInt32(value);
                    }
                }
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
	}

	// WWW PROGRESO
    public IEnumerator GetProgress(){

        // Waits for login, then requests the saved progress; ParseGetProgress loads it.
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            string hash=Utilities.Md5Sum(userID+userToken);
            form.AddField("hash", hash);

            WWW www = new WWW(_GETPROGRESS, form);
            yield return www;

            ParseGetProgress(www);
        }else{
            Debug.LogError("REGISTRO ERROR; SIN USUARIO");
        }
    }

    /// <summary>
    /// On success the server's data_version is adopted even when the progress text is empty; only
    /// non-empty progress is passed to loadUserInfoData.
    /// </summary>
    void ParseGetProgress (WWW www){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    JSONNode user=jsonResults["data"]["user"];
                    int newDataVersion=System.Convert.ToInt32(user["data_version"].Value);
                    // PARSEAR PROGRESO DEL USUARIO
                    string xml=user["progress"].Value;
                    if(xml!=string.Empty){
						UserInfoManager.Instance.loadUserInfoData(xml);
					}
					data_version = newDataVersion;
                }
            }else{
                Debug.LogError("ERROR EN RESULTADO");
            }
        }
    }

    /// <summary>
    /// Waits for login and sends nothing for null or empty xml. Uses an optimistic version: with
    /// data_version 7 it sends 8, and local data_version becomes 8 only if the response has success
    /// "1"; otherwise it stays 7 and the next call sends 8 again.
    /// </summary>
    public IEnumerator SetProgress(string xml){
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken) && xml!=string.Empty && xml != null){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            int newDataVersion=data_version+1;
            form.AddField("data_version", newDataVersion);
            form.AddField("xml", xml);
            // The hash covers id, token, new version and the whole xml text, in that order.
            string hash=Utilities.Md5Sum(userID+userToken+newDataVersion.ToString()+xml);
            form.AddField("hash", hash);

            WWW www = new WWW(_SETPROGRESS, form);
            yield return www;

            if(string.IsNullOrEmpty(www.error)){
                JSONNode jsonResults= JSON.Parse(www.text);
                if(jsonResults!=null && jsonResults["success"].Value=="1"){
                    data_version = newDataVersion;
                }
            }
        }
    }

    /// <summary>
    /// Reports watched videos; the response is not read, so failures go unnoticed here.
    /// </summary>
    public IEnumerator WatchVideo(int addNumVideos){
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("add", addNumVideos);
            string hash=Utilities.Md5Sum(userID+userToken+addNumVideos.ToString());
            form.AddField("hash", hash);
            WWW www = new WWW(_WATCHEDVIDEO, form);
            yield return www;
        }
    }

    /// <summary>
    /// The float is turned into text with the current culture, and the same text goes into the
    /// field and the hash, so both always match; the response is not read.
    /// </summary>
    public IEnumerator AddGameTime(float gameTimeToAdd){
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("add", gameTimeToAdd.ToString());
            string hash=Utilities.Md5Sum(userID+userToken+gameTimeToAdd.ToString());
            form.AddField("hash", hash);

            WWW www = new WWW(_ADDGAMETIME, form);
            yield return www;
        }
    }

    /// <summary>
    /// Reports a purchase with its transaction and item ids; the response is not read.
    /// </summary>
    public IEnumerator BuyProduct(string transactionID, string itemID){    

        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("transaction_id", transactionID);
            form.AddField("item_id", itemID);
            string hash=Utilities.Md5Sum(userID+userToken+transactionID+itemID);
            form.AddField("hash", hash);

            WWW www = new WWW(_BUYPRODUCT, form);
            yield return www;
        }
    }

    // PUBLIC ACTIONS
    public string GetUserID(){
        return userID;
    }

    public string GetUserToken(){
        return userToken;
    }

    public int getDataVersion(){
        return data_version;
    }

    /// <summary>
    /// Polled each frame by the waiting coroutines.
    /// </summary>
    public bool isLoggedIn(){
        return loggedIn;
    }

    /// <summary>
    /// With a connected social platform, registration is handed to UserInfoManager; otherwise the
    /// user counts as logged in at once and the local name is sent to the server.
    /// </summary>
    public void RegisterSocial(){
        if(SceneManager.Instance.socialPlay.IsConnected()){
            UserInfoManager.Instance.RegisterGameCenterOrGooglePlay();
        }else{ // NO LOGUEADO, INICIO DE SESION ANTIGUO
            loggedIn = true;
            StartCoroutine(ChangeUserName(UserInfoManager.Instance.GetPlayerInfo().name));
        }
    }

    /// <summary>
    /// Order matters: stored values are cleared first, then a new id is generated and registered;
    /// loggedIn is left as it is.
    /// </summary>
    private void RegisterNewInstallation(){
        RestartSavedValues();
        install_id=GenerateInstallationID();
        StartCoroutine(RegisterUserInstallation(install_id));
    }

    public void getProducts(){
        StartCoroutine(GetGlobalProduct("products"));
    }

    /// <summary>
    /// Same request as GetGlobal, but the hash covers only the code; the reply is read as a product
    /// list.
    /// </summary>
    public IEnumerator GetGlobalProduct(string code){                
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("code", code);
            string hash=Utilities.Md5Sum(code);
            form.AddField("hash", hash);
            
            WWW www = new WWW(_GLOBALINFO, form);
            yield return www;

            ParseGlobalProduct(www);
        }else{
            Debug.LogError("REGISTRO ERROR; SIN USUARIO");
        }
    }

    /// <summary>
    /// The global value is XML; each product element under a products node whose ID is a known tier
    /// sets that tier's consumable count and discount and marks it server-set. Unknown IDs are
    /// skipped, and a missing attribute throws a NullReferenceException.
    /// </summary>
    void ParseGlobalProduct (WWW www){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    JSONNode globalJSON=jsonResults["data"]["global"];
                    string code = globalJSON["code"].Value;
                    string value = globalJSON["value"].Value;

                    System.Xml.XmlDocument domDoc = new System.Xml.XmlDocument();
                    // With no resolver the parser fetches no external resources named in the text.
                    domDoc.XmlResolver = null;
                    domDoc.Load(new System.IO.StringReader(value));

                    string xPath="//products";
                    System.Xml.XmlNodeList rootList=domDoc.SelectNodes(xPath);
                    
                    foreach(System.Xml.XmlNode parentNode in rootList){
                        System.Xml.XmlNodeList categories = parentNode.ChildNodes;
                     
                        foreach (System.Xml.XmlNode category in categories){
                            if(category.Name=="product"){
                                string id=category.Attributes.GetNamedItem("ID").Value;
                                if(UserInfoManager.Instance.tierInfoOnlineStore.ContainsKey(id)){
                                    var serverTier = UserInfoManager.Instance.tierInfoOnlineStore[id];
                                    serverTier.numConsumables=System.Convert.ToInt32(category.Attributes.GetNamedItem("numConsumables").Value);
                                    serverTier.discount=System.Convert.ToInt32(category.Attributes.GetNamedItem("Discount").Value);
                                    serverTier.serverSeted=true;
                                }
                            }
                        }
                    }
                }else{
                   Debug.LogError("ERROR EN RESULTADO");
                }
            }
        }
    }
    
    /// <summary>
    /// Starts one request for each list not yet loaded and stamps the time on each. Since any
    /// request resets the stamp, the elapsed-time check only sees real time when every list was
    /// already loaded.
    /// </summary>
    public void getProductsInGame(){
		if(!productsInGameSettedNaves){
            timeProductsInGameSetted=System.DateTime.Now;
			StartCoroutine(GetGlobalProductInGame("productsingamenaves"));
		}
		
		if(!productsInGameSettedSkins){
            timeProductsInGameSetted=System.DateTime.Now;
            StartCoroutine(GetGlobalProductInGame("productsingameskins"));
		}

		if(!productsInGameSettedPiezas){
            timeProductsInGameSetted=System.DateTime.Now;
            StartCoroutine(GetGlobalProductInGame("productsingamepiezas"));
		}

		if(!productsInGameSettedPiezasRecarga){
            timeProductsInGameSetted=System.DateTime.Now;
            StartCoroutine(GetGlobalProductInGame("productsingamepiezasrecarga"));
		}

		if(!productsInGameSettedSlots){
            timeProductsInGameSetted=System.DateTime.Now;
            StartCoroutine(GetGlobalProductInGame("productsingameslots"));
		}
        
		if(!productsInGameSettedEnvironments){
            timeProductsInGameSetted=System.DateTime.Now;
            StartCoroutine(GetGlobalProductInGame("productsingameenvironments"));
		}

        if(!rangosPremioSetted){
            timeProductsInGameSetted=System.DateTime.Now;
            StartCoroutine(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetGlobalRangosPremio());
        }
        
        System.TimeSpan period=System.DateTime.Now.Subtract(timeProductsInGameSetted);
        // Uses the Hours component of the elapsed time: after 2 h 10 min it is 2, so all flags are
        // cleared and the next call fetches every list again.
        if(period.Hours>1){
            productsInGameSettedNaves=false;
            productsInGameSettedSkins=false;
            productsInGameSettedPiezas=false;
            productsInGameSettedPiezasRecarga=false;
            productsInGameSettedSlots=false;
            productsInGameSettedEnvironments=false;
            rangosPremioSetted=false;
        }
    }

    /// <summary>
    /// Waits for login, requests the given code with a hash of the code alone, and passes the code
    /// on so the parser knows which flag to set.
    /// </summary>
    public IEnumerator GetGlobalProductInGame(string code){                
        while(!isLoggedIn()){
            yield return null;
        }

        if(!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userToken)){
            WWWForm form = new WWWForm();
            form.AddField("user_id", userID);
            form.AddField("token", userToken);
            form.AddField("code", code);
            string hash=Utilities.Md5Sum(code);
            form.AddField("hash", hash);
            
            WWW www = new WWW(_GLOBALINFO, form);
            yield return www;

            ParseGlobalProductInGame(www,code);
        }else{
            Debug.LogError("REGISTRO ERROR; SIN USUARIO");
        }
    }

    /// <summary>
    /// The flag for the requested code is set before the XML is parsed, so a list that fails to
    /// parse still counts as loaded. Each product element under a productsingame node becomes one
    /// dictionary, and the whole list goes to UpdateOnlinePriceInGameServer.
    /// </summary>
    void ParseGlobalProductInGame (WWW www, string code){
        if (!string.IsNullOrEmpty(www.error)){
            Debug.LogError(www.error);
        }else{
            JSONNode jsonResults= JSON.Parse(www.text);
            if(jsonResults!=null){
                bool success;
                bool error;

                success=(jsonResults["success"].Value=="1")? true:false;
                error=(jsonResults["error"].Value=="1")? true:false;

                if(!success && error){
                    string errorMsg=jsonResults["error_msg"].Value;
                    Debug.LogError(errorMsg);
                }else if(success && !error){
                    if(code == "productsingamenaves"){
                        productsInGameSettedNaves = true;
                    }

                    if(code == "productsingameskins"){
                        productsInGameSettedSkins = true;
                    }

                    if(code == "productsingamepiezas"){
                        productsInGameSettedPiezas = true;
                    }

                    if(code == "productsingamepiezasrecarga"){
                        productsInGameSettedPiezasRecarga = true;
                    }

                    if(code == "productsingameslots"){
                        productsInGameSettedSlots = true;
                    }

                    if(code == "productsingameenvironments"){
                        productsInGameSettedEnvironments = true;
                    }

                    List<Dictionary<string,object>> dataListM=new List<Dictionary<string,object>>();

                    JSONNode globalJSON=jsonResults["data"]["global"];
                    string code2 = globalJSON["code"].Value;
                    string value = globalJSON["value"].Value;

                    System.Xml.XmlDocument domDoc = new System.Xml.XmlDocument();
                    domDoc.XmlResolver = null;
                    domDoc.Load(new System.IO.StringReader(value));

                    string xPath="//productsingame";
                    System.Xml.XmlNodeList rootList=domDoc.SelectNodes(xPath);
                    

                    foreach(System.Xml.XmlNode parentNode in rootList){
                        System.Xml.XmlNodeList categories = parentNode.ChildNodes;
                     
                        foreach (System.Xml.XmlNode category in categories)
                        {
                            if(category.Name=="product"){
                                string id=category.Attributes.GetNamedItem("ID").Value;

                                Dictionary<string,object>dataParams=new Dictionary<string,object>();
                                dataParams.Add("ID",id);
                                // Only Price is converted to a number; the other attributes are
                                // passed on as strings.
                                dataParams.Add("Price",System.Convert.ToInt32(category.Attributes.GetNamedItem("Price").Value));
                                dataParams.Add("priceType",category.Attributes.GetNamedItem("priceType").Value);
                                dataParams.Add("profileType",category.Attributes.GetNamedItem("profileType").Value);
                                dataParams.Add("tier",category.Attributes.GetNamedItem("tier").Value);
                                dataParams.Add("type",category.Attributes.GetNamedItem("type").Value);
                                dataListM.Add(dataParams);
                            }
                        }
                    }
                    
                    UserInfoManager.Instance.UpdateOnlinePriceInGameServer(dataListM);
                }else{
                   Debug.LogError("ERROR EN RESULTADO");
                }
            }
        }
    }

    /// <summary>
    /// Exposes the global-values endpoint to other classes.
    /// </summary>
    public string getGlobalHTTP(){
        return _GLOBALINFO;
    }

    /// <summary>
    /// The result goes into forms and hashes; the editor and any platform other than iOS and
    /// Android report "pc".
    /// </summary>
    public string getDeviceTypeUser(){
        if(Application.platform==RuntimePlatform.IPhonePlayer){
            return "ios";
        }else if(Application.platform==RuntimePlatform.Android){
            return "android";
        }else{
            return "pc";
        }
    }
}
