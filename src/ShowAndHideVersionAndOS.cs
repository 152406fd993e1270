/*
 * Adapts a shared menu to the running platform once, when the object wakes. Awake first destroys
 * the scene objects listed for the other platform, then UpdateMenuUser rewrites the quad buttons'
 * positions, bar scales, texture UV rectangles, child icons and button types. There are three
 * branches: iPhone, Android, and everything else. The last branch keeps the Android object list
 * but gives the menu the same layout as iPhone, with Quests hidden and Log moved into its slot.
 * Update is empty, so nothing is re-applied after Awake.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShowAndHideVersionAndOS : MonoBehaviour {

	/// <summary>
	/// Objects kept only on iPhone; they are destroyed on every other platform, including the
	/// editor and desktop builds.
	/// </summary>
	public List<GameObject> iosVersion;  
	/// <summary>
	/// Objects kept on Android and on any platform that is neither Android nor iPhone; they are
	/// destroyed only on iPhone.
	/// </summary>
	public List<GameObject> androidVersion;
	public ButtonScriptQuad Menu1Bar;
	public ButtonScriptQuad Menu2Bar;
	public ButtonScriptQuad MenuButton;
	public ButtonScriptQuad Awards;
	public ButtonScriptQuad Log;
	public ButtonScriptQuad Leaderboards;
    public ButtonScriptQuad Quests;

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the listed objects still exist while
	/// UpdateMenuUser runs later in the same Awake.
	/// </summary>
	void DestroyGameObjectsAndroid(){
		foreach ( GameObject target in androidVersion) {
			Destroy(target);
		}
	}
	void DestroyGameObjectsIOS(){
		foreach ( GameObject target in iosVersion) {
			Destroy(target);
		}
	}

	/// <summary>
	/// Destruction runs before the menu update. Both steps branch on Application.platform, so on
	/// iPhone and Android the kept object list and the chosen layout always match.
	/// </summary>
	void Awake() {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DestroyGameObjectsAndroid();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            DestroyGameObjectsIOS();
        }
        else //Distinto a android, ios
        {
            DestroyGameObjectsIOS();
        }
		UpdateMenuUser();
	}

	/// <summary>
	/// Each branch overwrites the same fields outright rather than toggling from the previous
	/// state, so repeating the call on one platform gives the same result. FindChild returns null
	/// for a missing child and the following .gameObject then throws. The AwardsIcon,
	/// LeaderboardsIcon and LogIcon children must therefore exist, plus NewIcon off Android and
	/// QuestsIcon on Android.
	/// </summary>
	void UpdateMenuUser() {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The first bar sits higher at -0.15 and has half the vertical scale of the Android
            // layout (7 against 14.3). The negative x scale on the second bar mirrors it
            // horizontally in every layout.
            Menu1Bar.position.y = -0.15f;
            Menu2Bar.position.y = -0.25f;
			Menu1Bar.transform.localScale = new Vector3(1f, 7f, 1f);
			Menu2Bar.transform.localScale = new Vector3(-1f, 14.3f, 1f);

			MenuButton.normalUVini = new Vector2(0.578f, 0.863f);
            MenuButton.normalUVfin = new Vector2(0.715f, 1f);
            MenuButton.selectedUVini = new Vector2(0.578f, 0.72f);
            MenuButton.selectedUVfin = new Vector2(0.715f, 0.8569f);

			// The child icon is hidden on this path. The button's normal and selected UV
			// rectangles share the same u range and differ only in v, with the selected one lying
			// 0.127 lower.
			Awards.transform.FindChild("AwardsIcon").gameObject.SetActive(false);
			Awards.normalUVini = new Vector2(0.752f, 0.127f);
            Awards.normalUVfin = new Vector2(0.873f, 0.248f);
			Awards.selectedUVini = new Vector2(0.752f, 0.000f);
            Awards.selectedUVfin = new Vector2(0.873f, 0.121f);
			
			Leaderboards.transform.FindChild("LeaderboardsIcon").gameObject.SetActive(false);
			Leaderboards.normalUVini = new Vector2(0.371f, 0.381f);
            Leaderboards.normalUVfin = new Vector2(0.492f, 0.502f);
            Leaderboards.selectedUVini = new Vector2(0.371f, 0.254f);
            Leaderboards.selectedUVfin = new Vector2(0.492f, 0.375f);
			
			Log.transform.FindChild("LogIcon").gameObject.SetActive(false);
            // Setting all four corners to zero collapses each rectangle to the single point (0,0),
            // both for the Log button and for its NewIcon child.
            Log.normalUVini = new Vector2(0f, 0f);
            Log.normalUVfin = new Vector2(0f, 0f);
            Log.selectedUVini = new Vector2(0f, 0f);
            Log.selectedUVfin = new Vector2(0f, 0f);
            ButtonScriptQuad log = Log.transform.FindChild("NewIcon").gameObject.GetComponent<ButtonScriptQuad>();
            log.normalUVini = new Vector2( 0f, 0f);
            log.normalUVfin = new Vector2(0f, 0f);
            Log.buttonType = 288;

            // With Quests hidden, Log takes the y -0.298 slot that Quests occupies on Android. The
            // comparison only skips assigning a value that is already equal.
            if (Quests.gameObject.activeSelf)
                Quests.gameObject.SetActive(false);
            if (Log.position != new Vector2(0.0007f, -0.298f)) //Quad size
                Log.position = new Vector2(0.0007f, -0.298f); //Quad size
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android uses full-height bars, 14.3 on both, with both placed at y -0.25.
            Menu1Bar.position.y = -0.25f;
            Menu2Bar.position.y = -0.25f;
			Menu1Bar.transform.localScale = new Vector3(1f, 14.3f, 1f);
			Menu2Bar.transform.localScale = new Vector3(-1f, 14.3f, 1f);

			MenuButton.normalUVini = new Vector2(0.863f, 0.863f);
            MenuButton.normalUVfin = new Vector2(1f, 1f);
            MenuButton.selectedUVini = new Vector2(0.863f, 0.72f);
            MenuButton.selectedUVfin = new Vector2(1f, 0.8569f);
			// Only the Android branch removes the FacebookPic component; the other branches leave
			// it on MenuButton.
			Destroy(MenuButton.GetComponent<FacebookPic>());

			Awards.transform.FindChild("AwardsIcon").gameObject.SetActive(true);
			Awards.normalUVini = new Vector2(0.498f, 0.127f);
            Awards.normalUVfin = new Vector2(0.619f, 0.248f);
			Awards.selectedUVini = new Vector2(0.498f, 0.000f);
            Awards.selectedUVfin = new Vector2(0.619f, 0.121f);

			Leaderboards.transform.FindChild("LeaderboardsIcon").gameObject.SetActive(true);
			Leaderboards.normalUVini = new Vector2(0.371f, 0.127f);
            Leaderboards.normalUVfin = new Vector2(0.492f, 0.248f);
            Leaderboards.selectedUVini = new Vector2(0.371f, 0.000f);
            Leaderboards.selectedUVfin = new Vector2(0.492f, 0.121f);

			Log.transform.FindChild("LogIcon").gameObject.SetActive(true);
            Log.normalUVini = new Vector2(0.625f, 0.127f);
            Log.normalUVfin = new Vector2(0.746f, 0.248f);
            Log.selectedUVini = new Vector2(0.625f, 0.000f);
            Log.selectedUVfin = new Vector2(0.746f, 0.121f);
            Log.buttonType = 241;

            // The four grouped buttons start with no radio selection on Android. The other
            // branches leave radioButtonActive unchanged.
            Awards.radioButtonActive = Log.radioButtonActive = Leaderboards.radioButtonActive = Quests.radioButtonActive = false;

            // Quests is reactivated in case an earlier call hid it and takes the -0.298 slot. Log
            // then moves one row of 0.099 lower, to -0.397.
            if (!Quests.gameObject.activeSelf)
                Quests.gameObject.SetActive(true);
            if (Quests.position != new Vector2(0.0007f, -0.298f)) //Quad size
                Quests.position = new Vector2(0.0007f, -0.298f); //Quad size

            if (Log.position != new Vector2(0.0007f, -0.397f)) //Quad size
                Log.position = new Vector2(0.0007f, -0.397f); //Quad size

            Quests.transform.FindChild("QuestsIcon").gameObject.SetActive(true);
            Quests.normalUVini = new Vector2(0.244f, 0.125f);
            Quests.normalUVfin = new Vector2(0.365f, 0.246f);
            Quests.selectedUVini = new Vector2(0.244f, 0.000f);
            Quests.selectedUVfin = new Vector2(0.365f, 0.121f);
            // GetChild(0) picks the first child by order, not by name, so the child order under
            // Quests matters. That child's selected rectangle is set equal to the parent's.
            ButtonScriptQuad quests = Quests.transform.GetChild(0).GetComponent<ButtonScriptQuad>();
            quests.selectedUVini = new Vector2(0.244f, 0.000f);
            quests.selectedUVfin = new Vector2(0.365f, 0.121f);
        }
		else //Distinto a android, ios
		{
			// Uses exactly the same values as the iPhone branch.
			Menu1Bar.position.y = -0.15f;
            Menu2Bar.position.y = -0.25f;
			Menu1Bar.transform.localScale = new Vector3(1f, 7f, 1f);
			Menu2Bar.transform.localScale = new Vector3(-1f, 14.3f, 1f);

			MenuButton.normalUVini = new Vector2(0.578f, 0.863f);
            MenuButton.normalUVfin = new Vector2(0.715f, 1f);
            MenuButton.selectedUVini = new Vector2(0.578f, 0.72f);
            MenuButton.selectedUVfin = new Vector2(0.715f, 0.8569f);

			Awards.transform.FindChild("AwardsIcon").gameObject.SetActive(false);
			Awards.normalUVini = new Vector2(0.752f, 0.127f);
            Awards.normalUVfin = new Vector2(0.873f, 0.248f);
			Awards.selectedUVini = new Vector2(0.752f, 0.000f);
            Awards.selectedUVfin = new Vector2(0.873f, 0.121f);
			
			Leaderboards.transform.FindChild("LeaderboardsIcon").gameObject.SetActive(false);
			Leaderboards.normalUVini = new Vector2(0.371f, 0.381f);
            Leaderboards.normalUVfin = new Vector2(0.492f, 0.502f);
            Leaderboards.selectedUVini = new Vector2(0.371f, 0.254f);
            Leaderboards.selectedUVfin = new Vector2(0.492f, 0.375f);
			
			Log.transform.FindChild("LogIcon").gameObject.SetActive(false);
            Log.normalUVini = new Vector2(0f, 0f);
            Log.normalUVfin = new Vector2(0f, 0f);
            Log.selectedUVini = new Vector2(0f, 0f);
            Log.selectedUVfin = new Vector2(0f, 0f);
            ButtonScriptQuad log = Log.transform.FindChild("NewIcon").gameObject.GetComponent<ButtonScriptQuad>();
            log.normalUVini = new Vector2( 0f, 0f);
            log.normalUVfin = new Vector2(0f, 0f);
            Log.buttonType = 288;

            if (Quests.gameObject.activeSelf)
                Quests.gameObject.SetActive(false);
            if (Log.position != new Vector2(0.0007f, -0.298f)) //Quad size
                Log.position = new Vector2(0.0007f, -0.298f); //Quad size
		}
    }
    
    /// <summary>
    /// Empty; all platform work happens once in Awake.
    /// </summary>
    void Update() {
    }
}
