using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a rewarded video from the first provider that has one ready, then runs the caller's reward
/// through CallMethod. Only one pending reward is held at a time.
/// </summary>
public class PubliVideosManager : MonoBehaviour
{

    //video providers
    private Dictionary<string, VideoProvider> videoProviders;

    //callback method
    private System.Action callback;

    //popup
    public GameObject NoVideosPopUp;

    //test Mode
    public bool testMode = true;
    //test timer
    float time = 10.0f;

    /// <summary>
    /// Stays null until an instance has run Awake, so callers reading Instance earlier get null.
    /// </summary>
    private static PubliVideosManager _instance = null;
    public static PubliVideosManager Instance
    {
        get
        {
            return _instance;
        }
    }

    //Display informative Pop up
    void DisplayPopUpNoVideosAvailable()
    {
        NoVideosPopUp.SetActive(true);
    }

    void Awake()
    {
        // Each Awake overwrites the static reference with this object's PubliVideosManager.
        _instance = GetComponent<PubliVideosManager>();
        // The manager survives scene loads, so the providers and the pending callback carry over
        // from scene to scene.
        DontDestroyOnLoad(this);

        // Parented to the manager so the popup survives scene loads with it. It starts hidden.
        NoVideosPopUp = Instantiate(Resources.Load("Promotionals/NoVideosPopUp")) as GameObject;
        NoVideosPopUp.transform.parent = this.transform;
        NoVideosPopUp.SetActive(false);

        //fill the dictionary
        videoProviders = new Dictionary<string, VideoProvider>();

        //tapJoy object
        TapJoyVP tapJoyVP = new TapJoyVP("rewardedVideo");
        // Providers are keyed by their name property. Add throws on a duplicate name, and the
        // literal keys used in OnEnable, OnDisable and ShowVideo must match these names.
        videoProviders.Add(tapJoyVP.name, tapJoyVP);
        tapJoyVP.Start();

        //unity ads object
        UnityAdsVP unityAdsVP = new UnityAdsVP("rewardedVideoZone");
        videoProviders.Add(unityAdsVP.name, unityAdsVP);
        unityAdsVP.Start();

        //adcolony
        AdColonyVP adColonyVP = new AdColonyVP("rewardedVideoZone");
        videoProviders.Add(adColonyVP.name, adColonyVP);
        adColonyVP.Start();

        //chartboost
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // Chartboost is registered only off iOS, so every "Chartboost" lookup must sit behind
            // the same platform check or it throws KeyNotFoundException.
            ChartboostVP chartboostVP = new ChartboostVP("rewardedVideoZone");
            videoProviders.Add(chartboostVP.name, chartboostVP);
            chartboostVP.Start();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so the dictionary is filled by the time
    /// these lookups run.
    /// </summary>
    void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        //start the tapjoy cycle
        videoProviders["Tapjoy"].enable();

        //chartboost
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            videoProviders["Chartboost"].enable();
        }
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        //stop the tapjoy cycle
        videoProviders["Tapjoy"].disable();
    }

    /// <summary>
    /// Must be started with StartCoroutine. The info overlay shows for time seconds only when some
    /// provider has a video. With infinite energy the reward runs without any video.
    /// </summary>
    public IEnumerator ShowVideoWithDelay(System.Action myMethodName, string methodString, float time, bool bAutoPass = false)
    {
        if (avaliableVideos())
        {
            GameObject promo = Instantiate(Resources.Load("ADS/ADSInfo")) as GameObject;
            yield return new WaitForSeconds(time);

            Destroy(promo);
        }
        if (!UserInfoManager.Instance.GetStatsInfo().infiniteEnergy)
        {
            ShowVideo(myMethodName, methodString, bAutoPass);
        }
        else
        {
            myMethodName();
        }


    }

    //Video Provider connection settings
    ////the callback is set and if there is a video ready it is shown
    ////if there is no video available the callback is run directly (auto pass) or an informative pop up is shown
    public void ShowVideo(System.Action myMethodName, string methodString, bool bAutoPass = false)
    {

        //check the system videos, if there aren't any ad providers specified use all
        string[] userSystemVideos = UserInfoManager.Instance.transform.GetComponent<PromotionalCodes>().controlVersion.GetSistemaVideos();
        // A null or empty list falls back to these three, so Chartboost is used only when the list
        // names it.
        if (userSystemVideos == null || userSystemVideos.Length == 0)
        {
            userSystemVideos = new string[] { "Tapjoy", "UnityAds", "AdColony" };
        }

        //go through all system video providers and finish with the first match
        foreach (string sistemaVideo in userSystemVideos)
        {
            VideoProvider vp;
            if (videoProviders.TryGetValue(sistemaVideo, out vp))
            {
                if (vp.isContentAvailable())
                {
                    // The callback is stored before the video starts so the provider can run it
                    // through CallMethod when the ad ends.
                    callback = myMethodName;
                    vp.ShowVideo();
                    UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().videoWatched(methodString);
                    return;
                }
            }
        }

        // With no video, auto pass grants the reward at once. Otherwise the callback is cleared,
        // so a later CallMethod runs nothing.
        if (bAutoPass) // Toolbar controls 
        {
            callback = myMethodName;
            CallMethod();
        }
        else // Juego circuito controls 
        {
            callback = null;
            DisplayPopUpNoVideosAvailable();
        }
        return;
       
    }

    /// <summary>
    /// Uses the same selection rule as ShowVideo but has no side effects.
    /// </summary>
    public bool avaliableVideos()
    {
        //check the system videos, if there aren't any ad providers specified use all
        string[] userSystemVideos = UserInfoManager.Instance.transform.GetComponent<PromotionalCodes>().controlVersion.GetSistemaVideos();
        if (userSystemVideos == null || userSystemVideos.Length == 0)
        {
            userSystemVideos = new string[] { "Tapjoy", "UnityAds", "AdColony" };
        }

        //go through all system video providers and finish with the first match
        foreach (string sistemaVideo in userSystemVideos)
        {
            VideoProvider vp;
            if (videoProviders.TryGetValue(sistemaVideo, out vp))
            {
                if (vp.isContentAvailable())
                {
                    return true;
                }
            }
        }
        return false;
    }

    //this method is executed by the different providers after the ad has been shown
    public void CallMethod()
    {
        //execute de callback
        if (callback != null)
        {
            // The callback is cleared after it runs, so each ShowVideo rewards at most once. If
            // the callback throws, it stays set.
            callback();
        }

        //cleaning of the callback
        callback = null;
    }

    //restart the providers that are not connected in the scenes where the ads are shown
    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Scene names must match exactly. Only in these scenes are disconnected providers
        // restarted.
        if (scene.name == "Slots" || scene.name == "SlotView" || scene.name == "Editor" || scene.name == "EnvironmentSelection" ||
            scene.name == "Menu Naves" || scene.name == "RacingGame" || scene.name == "Menu" || scene.name == "EnvironmentAssetSelection" ||
            scene.name == "OnlineLeague" || scene.name == "OnlineLeagueSlotView" || scene.name == "DailyChallengeScene" || scene.name == "WeekendTournamentScene")
        {
            foreach (KeyValuePair<string, VideoProvider> vp in videoProviders)
            {
                VideoProvider myVp = vp.Value;
                if (!myVp.isConnectedWithProvider())
                {
                    myVp.Start();
                }
            }
        }
    }
}
