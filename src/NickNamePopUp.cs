/*
 * Nickname popup that shows the player's name and Facebook login state. Start fills the field with
 * the player name and then runs UpdatePopUpInfo. Each frame, Update hides the picture and shows
 * the Facebook text while logged out, and refreshes when the Facebook name changes.
 */
using UnityEngine;

public class NickNamePopUp : MonoBehaviour {

    public FacebookPic PhotoMark;
    public TextField nickname;
    public bool withlogout;
    public GameObject buttonLogOut;
    public TextMesh textFacebook;

    /// <summary>
    /// Last Facebook name seen; Update compares it each frame to decide when to refresh.
    /// </summary>
    string name;
    string url;

    void Start () {
        nickname.setText(UserInfoManager.Instance.GetPlayerName());
        UpdatePopUpInfo();
    }

    /// <summary>
    /// Logged in, the field is overwritten with the Facebook name; logged out, the name and picture
    /// URL are only cached, and the field keeps the player name.
    /// </summary>
    void UpdatePopUpInfo()
    {
        if (Facebook.Unity.FB.IsInitialized && Facebook.Unity.FB.IsLoggedIn)
        {
            name = OnlineSlotManager.Instance.GetMyFacebookName(false);
            nickname.setText(name);
            if (withlogout)
            {
                if(textFacebook)
                    textFacebook.gameObject.SetActive(false);
                buttonLogOut.gameObject.SetActive(true);
            }
        }
        else
        {
            name = OnlineSlotManager.Instance.GetMyFacebookName(false);
            url = OnlineSlotManager.Instance.myfacebook.urlPic;
            if (withlogout)
            {
                if(textFacebook)
                    textFacebook.gameObject.SetActive(true);
                buttonLogOut.gameObject.SetActive(false);
            }
        }
    }

    void Update () {

        // Checks only IsLoggedIn, so the logged-out branch also runs before Facebook is
        // initialised.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            PhotoMark.activateFacebookPic(false);
            if (withlogout)
            {
                if (textFacebook)
                    textFacebook.gameObject.SetActive(true);
                buttonLogOut.gameObject.SetActive(false);
            }
        }
        else
        {
            if (name != OnlineSlotManager.Instance.GetMyFacebookName(false))
            {
                UpdatePopUpInfo();
            }
        }
    }
}
