/*
 * Shows a profile picture on a quad, either the local player's Facebook picture or another user's
 * picture looked up by user ID. While player is true, Update polls each frame and applies the
 * shared picture once it exists. SetFacebookPicFromDB asks the profile endpoint for a picture URL,
 * nickname and Facebook ID, then downloads the picture; doing so sets player to false so the
 * polling stops overwriting it. With an alpha mask assigned, every picture is copied into a new
 * texture whose alpha comes from the mask's red channel. For one literal user ID the label is
 * filled from circuit data instead, requesting the league circuit when the label sits under a
 * history row.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements.MiniJSON;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// FACEBOOK PIC SCRIPT
/// </summary>
public class FacebookPic : MonoBehaviour
{
    /// <summary>
    /// Quad that displays the picture: the texture goes on the material of its first child's
    /// Renderer, and its own GameObject is toggled to show or hide it.
    /// </summary>
    public ButtonScriptQuad facebookPic;
    /// <summary>
    /// Optional child named FacebookButton; FindChild returns null when it is absent, which is why
    /// every use is guarded by a truth check.
    /// </summary>
    private Transform facebookButton;
    /// <summary>
    /// Mask read with GetPixel at the same coordinates as the picture, so it must be a readable
    /// texture; its red channel becomes the picture's alpha.
    /// </summary>
    public Texture2D alpha;
	void Awake()
    {
        facebookButton = transform.FindChild("FacebookButton");
        // Hidden until a texture has actually been applied, so no blank quad shows while waiting.
        facebookPic.gameObject.SetActive(false);
	}

    bool seteado;
    /// <summary>
    /// True until the player's picture has been applied once; reset on logout so a later login
    /// applies the picture again.
    /// </summary>
    bool waiting = true;
    /// <summary>
    /// Cleared by ParseIESetFacebookPicFromDB before a rival picture loads, so Update stops
    /// replacing it with the local player's picture.
    /// </summary>
    public bool player = true;
    void Update()
    {
        if(player)
        UpdatePlayerPic();
    }

    /// <summary>
    /// Logged in: hides the login button and, on the first frame the shared picture is non-null,
    /// applies it once; while it is still null nothing changes and the next frame retries.
    /// </summary>
    void UpdatePlayerPic()
    {
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            if (facebookButton)
                facebookButton.gameObject.SetActive(false);

            if (waiting)
            {
                // Reading Renderer.material gives this renderer its own material instance, so the
                // texture change does not spread to other quads sharing the asset.
                Material mat = facebookPic.transform.GetChild(0).GetComponent<Renderer>().material;
                Texture2D textureTemp = OnlineSlotManager.Instance.myfacebook.picture;

                if (textureTemp != null)
                {
                    waiting = false;
                    if (alpha)
                    {
                        // Each source pixel keeps its colour and takes the mask's red as alpha at
                        // the same coordinates: mask red 0 gives a fully transparent pixel, 1
                        // fully opaque, 0.5 half see-through.
                        Texture2D tex = new Texture2D(130, 130, TextureFormat.RGBA32, false);
                        tex.wrapMode = TextureWrapMode.Clamp;
                        for (int i = 0; i < textureTemp.width; i++)
                        {
                            for (int j = 0; j < textureTemp.height; j++)
                            {
                                Color pixA = textureTemp.GetPixel(i, j);
                                Color pixB = alpha.GetPixel(i,j);
                                pixA.a = pixB.r;
                                tex.SetPixel(i, j, pixA);
                            }
                        }
                        // Apply uploads the SetPixel changes to the GPU; without it the material
                        // would show the texture's initial content.
                        tex.Apply();
                        mat.mainTexture = tex;
                    }
                    else
                    {
                        mat.mainTexture = textureTemp;
                    }
                    facebookPic.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Logged out: hide the picture and re-arm waiting so the next login applies it again.
            facebookPic.gameObject.SetActive(false);
            waiting = true;
            if (facebookButton)
                facebookButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the picture before a download starts and shows it again after the new texture is set.
    /// </summary>
    void UpdateRivalPic(bool seteado)
    {
        if (seteado)
            facebookPic.gameObject.SetActive(true);
        else
            facebookPic.gameObject.SetActive(false);
    }

    /// <summary>
    /// Coroutines only run on an active GameObject, so the object is activated here and its
    /// previous state passed along to be restored once the request, and any picture download,
    /// finishes.
    /// </summary>
    public void SetFacebookPicFromDB(string userID, TextMesh username = null, bool nicktoo = false, GameObject facebookFriendIcon = null, int height = 130, int width = 130)
    {
        if (userID != "dalremex")
        {
            bool act = gameObject.activeSelf;
            gameObject.SetActive(true);
            StartCoroutine(IESetFacebookPicFromDB(username, nicktoo, facebookFriendIcon, act, userID));
        }
        else
        {
            
            if (username)
            {
                if(facebookFriendIcon != null)
                    facebookFriendIcon.gameObject.SetActive(false);

                // The label's grandparent is checked for a history row; if one is there, the
                // rival's nickname comes from that row's match via the league circuit request.
                if (username.transform.parent.parent.GetComponent<HistoryMatchButton>() != null)
                {
                    MatchLeague match = username.transform.parent.parent.GetComponent<HistoryMatchButton>().mymatch;
                    OnlineSlotManager.Instance.OnlineMessages.StartLoading();
                    StartCoroutine(getleaguecircuit(match, username));
                }
                else
                {
                    username.text = OnlineSlotManager.Instance.getCircuitSlot(-1).getCreatorName();
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.2 seconds, then, if the user is logged in, posts the user ID and its Md5Sum hash and
    /// parses the reply after the end of the frame; when not logged in it ends without parsing, so
    /// the active state set by the caller is left as is.
    /// </summary>
    IEnumerator IESetFacebookPicFromDB(TextMesh username = null, bool nicktoo = false, GameObject facebookFriendIcon = null, bool actSelf = true, string idUser = "")
	{
        yield return new WaitForSeconds(0.2f);
        LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
        if (LUM.isLoggedIn())
        {
            WWWForm form = new WWWForm();
            form.AddField("user_id", idUser);
            string hash =idUser.Md5Sum();
            form.AddField("hash", hash);
            WWW www = new WWW(GamedoniaFunctionsManager._GETUSERPROFILE, form);
            yield return www;
            yield return new WaitForEndOfFrame();
            ParseIESetFacebookPicFromDB(www, username, nicktoo, facebookFriendIcon, actSelf);
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Accepts only success "1" with error not "1"; other replies are logged or ignored. loadingPic
    /// defers restoring the active state to SetPictureFromURLAndRestore; otherwise it is restored
    /// at the end, e.g. an object that was inactive goes back to inactive.
    /// </summary>
    void ParseIESetFacebookPicFromDB(WWW www, TextMesh username = null, bool nicktoo = false, GameObject facebookFriendIcon = null, bool actSelf = true)
    {
        bool loadingPic = false;
        if (!string.IsNullOrEmpty(www.error))
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            var N = Json.Deserialize(www.text) as Dictionary<string, object>;
            if (N != null)
            {
                // The Dictionary indexer throws if the reply lacks success or error, so both keys
                // are required in any parsed reply.
                bool success = N["success"].ToString() == "1" ? true : false;
                bool error = N["error"].ToString() == "1" ? true : false;
                if (!success && error)
                {
                    string error_msg = N["error_msg"].ToString();
                    Debug.LogError(error_msg);

                }
                else if (success && !error)
                {
                    Debug.Log("_GETUSERPROFILE ok");
                    var data = (Dictionary<string, object>)N["data"];
                    Dictionary<string, object> profile = (Dictionary<string, object>)data["profile"];
                    
                    // A missing or empty pictureurl leaves the quad hidden instead of starting a
                    // download.
                    if (profile.ContainsKey("pictureurl") && (profile["pictureurl"].ToString() != string.Empty))
                    {
                        string pictureurl = profile["pictureurl"].ToString();
                        player = false;
                        seteado = false;
                        loadingPic = true;
                        StartCoroutine(SetPictureFromURLAndRestore(pictureurl, actSelf));
                    }
                    else
                    {
                        activateFacebookPic(false);
                    }
                    if (username)
                    {
                        string name = "";
                        // With nicktoo the label shows the profile nickname, or "Username" if none
                        // is given; without it the current text is written back unchanged.
                        if (nicktoo)
                        {
                            if (profile.ContainsKey("nickname"))
                            {
                                name = profile["nickname"].ToString();
                            }
                            else
                            {
                                name = "Username";
                            }
                        }
                        else
                        {
                            name = username.text;
                        }
                        username.text = name;
                    }
                    if(facebookFriendIcon != null)
                    {
                        // The profile must contain facebookid whenever an icon is passed; the icon
                        // shows for a friend of the player or for the player's own ID.
                        string fbIDFriend = profile["facebookid"].ToString();
                        if (OnlineSlotManager.Instance.myfacebook.friends.Contains(fbIDFriend) || fbIDFriend == OnlineSlotManager.Instance.myfacebook.fbID)
                        {
                            facebookFriendIcon.gameObject.SetActive(true);
                        }
                        else
                        {
                            facebookFriendIcon.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        if (!loadingPic)
            gameObject.SetActive(actSelf);
    }

    /// <summary>
    /// Restores the active state only after the nested download finishes, whether it succeeded or
    /// only logged an error.
    /// </summary>
    private IEnumerator SetPictureFromURLAndRestore(string url, bool actSelf)
    {
        yield return StartCoroutine(SetPictureFromURL(url));
        gameObject.SetActive(actSelf);
    }

    public IEnumerator SetPictureFromURL(string url)
    {
        UpdateRivalPic(false);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D textureTemp = www.texture;
            if (alpha)
            {

                Texture2D tex = new Texture2D(130, 130, TextureFormat.RGBA32, false);
                tex.wrapMode = TextureWrapMode.Clamp;

                for (int i = 0; i < textureTemp.width; i++)
                {
                    for (int j = 0; j < textureTemp.height; j++)
                    {
                        Color pixA = textureTemp.GetPixel(i, j);
                        Color pixB = alpha.GetPixel(i,j);
                        pixA.a = pixB.r;
                        tex.SetPixel(i, j, pixA);
                    }
                }
                tex.Apply();
                facebookPic.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex;

                UpdateRivalPic(true);

            }
            else
            {

                facebookPic.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = textureTemp;

                UpdateRivalPic(true);
            }
            facebookPic.gameObject.SetActive(true);

        }
        else
        {
            Debug.LogError("ERROR");
        }
    }

    public void activateFacebookPic(bool b = true)
    {
        facebookPic.gameObject.SetActive(b);
    }

    public void SetPicFromFBID(string facebookID)
    {
        if (string.IsNullOrEmpty(facebookID))
            return;
        // Builds the Graph API picture request for this Facebook ID at 128 by 128 pixels; an empty
        // ID returns earlier without loading anything.
        string url = "http://graph.facebook.com/" + facebookID + "/picture?width=128&height=128";
        StartCoroutine(SetPictureFromURL(url));
    }

    /// <summary>
    /// Posts the rival ID, the circuit ID and the Md5Sum of their concatenation; when not logged in
    /// it shows a connection error instead.
    /// </summary>
    IEnumerator getleaguecircuit(MatchLeague match, TextMesh username)
    {
        LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
        if(LUM.isLoggedIn())
        {
            WWWForm form = new WWWForm();
            form.AddField("user_id", match.idRival);
            form.AddField("circuit_id", match.idCircuit);
            string hash = (match.idRival + match.idCircuit).Md5Sum();
            form.AddField("hash", hash);
            WWW www = new WWW(GamedoniaFunctionsManager._GETLEAGUECIRCUIT, form);
            yield return www;
            ParseGetLeagueCircuit(www, match, username);
        }
        else
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
        }
    }

    /// <summary>
    /// On success switches the slot view to matchCircuit, builds a circuit slot from the first
    /// entry of data["circuit"], writes its nickname to the label and stops the loading indicator;
    /// failed replies show a connection error.
    /// </summary>
    void ParseGetLeagueCircuit(WWW www, MatchLeague match, TextMesh username)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            var N = Json.Deserialize(www.text) as Dictionary<string, object>;
            if (N != null)
            {
                bool success = N["success"].ToString() == "1" ? true : false;
                bool error = N["error"].ToString() == "1" ? true : false;
                if (!success && error)
                {
                    string error_msg = N["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();

                }
                else if (success && !error)
                {
                    Debug.Log("getleaguecircuit ok");
                    var data = (Dictionary<string, object>)N["data"];
                    OnlineSlotManager.Instance.viewMode = OnlineModeSlotView.matchCircuit;
                    Dictionary<string, object> leaguecircuitslot = (Dictionary<string, object>)((IList)data["circuit"])[0];
                    OnlineCircuitSlot slotAux = new OnlineCircuitSlot(leaguecircuitslot);
                    slotAux.win = match.win;
                    username.text = slotAux.nickname;
                    OnlineSlotManager.Instance.OnlineMessages.StopLoading();
                }
                else
                {
                    OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
                }
            }
        }
    }
}
