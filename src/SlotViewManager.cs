/*
 * Fills the circuit slot detail screen from either the local slot store or the online slot store,
 * and switches its buttons, info windows and photo mark to match the current mode. Awake registers
 * the singleton. Start then takes the current slot with getCircuitSlot(-1) from whichever manager
 * OnlineSlotManager.isOnline picks, and calls UpdateSlotViewGUIButtons. That method branches first
 * on online versus offline, then on OnlineSlotManager.viewMode or on the local slot state code.
 * The remaining public methods toggle the delete and re-edit pop-ups and pass deletion of the slot
 * or its ghost to CircuitSlotManager, again with -1.
 */
using UnityEngine;

public class SlotViewManager : MonoBehaviour
{

	public GameObject TestButton;
	public GameObject TimeAttackButton;
	public ButtonScriptQuad UploadButton;
	public ButtonScriptQuad ShareButton;
	public ButtonScriptQuad DeleteCircuitButton;
	public ButtonScriptQuad EditCircuitButton;
	public GameObject deletePopUp;
	public GameObject reeditPopUp;
	public TextMesh circuitName;
	public TextMesh creatorName;
	public TextMesh bestTime;
	public GameObject tokensPopUp;

	CircuitSlot cslot;


	// Singleton
	private static SlotViewManager _instance = null;
	public static SlotViewManager Instance{get{return _instance;}}

	void Awake ()
	{
		// Instance holds the most recently awakened component, so a second manager in the scene
		// replaces the first.
		_instance = this.GetComponent<SlotViewManager>();
		transform.name = "(Singleton)" + transform.name;
	}
	// Use this for initialization
	void Start ()
	{
		// cslot is chosen only here, and later calls to UpdateSlotViewGUIButtons reuse it, so a
		// change of online state afterwards does not change which slot supplies the names and best
		// time.
		if (!OnlineSlotManager.Instance.isOnline) {
			cslot = CircuitSlotManager.Instance.getCircuitSlot (-1);

		}
		else {
			cslot = OnlineSlotManager.Instance.getCircuitSlot (-1);
		}
		// cslot must be non-null here, since the name and creator lines in
		// UpdateSlotViewGUIButtons read it in every mode.
		UpdateSlotViewGUIButtons ();
	}

	public void UpdateSlotViewStandar(){

	}

	public void UpdateSlotViewOnlineMine(){
		
	}



	public void UpdateSlotViewOnline(){
		
	}
	
	public void UpdateSlotViewGUIButtons(){

		OnlineSlotManager onlineSlotManager = OnlineSlotManager.Instance;

		// A matched online circuit shows the online record; every other case, including the other
		// online modes, shows the cached slot's best time.
		if(onlineSlotManager.isOnline && onlineSlotManager.viewMode == OnlineModeSlotView.matchCircuit){
			bestTime.text = Utilities.transformTime (onlineSlotManager.onlineCircuit.record,true);
		}
		else{
			bestTime.text = Utilities.transformTime (cslot.getBestTime (),true);
		}

		creatorName.text = cslot.getCreatorName ();
		circuitName.text = cslot.getCircuitName ();
		// Slot state codes compared with getSlotState(). isValidReedit checks UNDER_CONSTRUCTION,
		// the same value as testBeta.
		sbyte testBeta = 2;
		sbyte circuitCreated = 3;
		sbyte circuitTested = 4;

		// Online views depend on OnlineSlotManager.viewMode; a mode that matches none of the three
		// branches changes no buttons or windows.
		if(onlineSlotManager.isOnline)
		{
			
			if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit){
				
				// With a recorded ghost the Upload button is shown; otherwise RecGhostButton is
				// shown instead. Neither button is deactivated here.
				if(onlineSlotManager.getGhost() != string.Empty){
					transform.FindChild ("UploadButton").gameObject.SetActive (true);
				}else{
					transform.FindChild ("RecGhostButton").gameObject.SetActive (true);
				}

				
				// fbPic.player is set true in both of the user's own circuit modes; only
				// matchCircuit sets it false and loads the creator's picture.
				FacebookPic fbPic = transform.FindChild ("CircuitWindow").FindChild("PhotoMark").GetComponent<FacebookPic>();
				fbPic.player = true;
				
				
			}

			else if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.noEditMyCircuit){

				Transform myCircuitInfoWindow = transform.FindChild("MyCircuitInfoWindow");
				myCircuitInfoWindow.gameObject.SetActive(true);
				OnlineCircuitSlot data = onlineSlotManager.GetCircuitData();
				transform.FindChild("DownloadMyButton").gameObject.SetActive(true);
				
				// score picks exactly one of the four difficulty icons, from 0 for EasyIcon to 3
				// for VeryDifficultIcon; any other value leaves the icons as they were.
				switch(data.score){
				case 0:
					myCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(true);
					myCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(false);
					break;
				case 1:
					myCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(true);
					myCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(false);
					break;
				case 2:
					myCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(true);
					myCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(false);
					break;
				case 3:
					myCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(false);
					myCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(true);
					break;
				}
				
				// The text fields sit under a child named after the window plus "Quad", for
				// example "MyCircuitInfoWindowQuad", so the variable is re-pointed to that child
				// before they are filled.
				myCircuitInfoWindow = myCircuitInfoWindow.FindChild(myCircuitInfoWindow.name + "Quad");
				
				myCircuitInfoWindow.FindChild("WL").GetComponent<TextMesh>().text = data.numWin + "/" + data.numPlayed;
				myCircuitInfoWindow.FindChild("Likes").GetComponent<TextMesh>().text = data.likes.ToString();
				myCircuitInfoWindow.FindChild("Downloads").GetComponent<TextMesh>().text = data.downloads.ToString();
				myCircuitInfoWindow.FindChild("Record").GetComponent<TextMesh>().text = Utilities.transformTime(data.worldRecord,true);
				// The reward multiplier is 1 plus wins divided by plays plus one. With numWin 3
				// and numPlayed 5 it is 1 + 3/6 = 1.5, shown as "x 1.5". With numPlayed 0 the
				// denominator stays at 1, so a circuit with no plays shows "x 1.0". The format
				// rounds to one decimal.
				float coef = 1 + (float)data.numWin/((float)data.numPlayed + 1);
				myCircuitInfoWindow.FindChild("Reward").GetComponent<TextMesh>().text = "x " + string.Format("{0:0.0}",coef);

				FacebookPic fbPic = transform.FindChild ("CircuitWindow").FindChild("PhotoMark").GetComponent<FacebookPic>();
				fbPic.player = true;


			}

			else if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit){
				
				
				Transform onlineCircuitInfoWindow = transform.FindChild("OnlineCircuitInfoWindow");
				onlineCircuitInfoWindow.gameObject.SetActive(true);

				OnlineCircuitSlot data = onlineSlotManager.GetCircuitData();
				
				switch(data.score){
				case 0:
					onlineCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(true);
					onlineCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(false);
					break;
				case 1:
					onlineCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(true);
					onlineCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(false);
					break;
				case 2:
					onlineCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(true);
					onlineCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(false);
					break;
				case 3:
					onlineCircuitInfoWindow.FindChild("EasyIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("NormalIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("DifficultIcon").gameObject.SetActive(false);
					onlineCircuitInfoWindow.FindChild("VeryDifficultIcon").gameObject.SetActive(true);
					break;
				}
				
				ButtonScriptQuad likeButtonCircuitQuad = onlineCircuitInfoWindow.FindChild ("LikeButton").GetComponent<ButtonScriptQuad> ();
				
				// The like button is handed to OnlineSlotManager.GetLikedCircuit; this method does
				// nothing else with it.
				OnlineSlotManager.Instance.GetLikedCircuit (likeButtonCircuitQuad);

				Transform ghostWindow = onlineCircuitInfoWindow.FindChild("GhostWindow");
				Transform pointsWindow = onlineCircuitInfoWindow.FindChild ("PointsWindow");

				// A won circuit hides Time Attack and the ghost window and shows the points won
				// from winscore. Otherwise the points window is hidden, the ghost window is shown,
				// and its ActivateGhostButton is passed to GetGhostUnlocked.
				if(data.win == true) {
					TimeAttackButton.SetActive(false);
					ghostWindow.gameObject.SetActive(false);
					pointsWindow.gameObject.SetActive(true);
					pointsWindow.FindChild ("PointsWindowQuad").FindChild ("Points").GetComponent<TextMesh> ().text = data.winscore.ToString ();
				} else {
					pointsWindow.gameObject.SetActive(false);
					ghostWindow.gameObject.SetActive(true);
					ButtonScriptQuad activateGhostButtonCircuitQuad = ghostWindow.FindChild ("ActivateGhostButton").GetComponent<ButtonScriptQuad> ();
					OnlineSlotManager.Instance.GetGhostUnlocked (activateGhostButtonCircuitQuad);

				}

				onlineCircuitInfoWindow = onlineCircuitInfoWindow.FindChild(onlineCircuitInfoWindow.name + "Quad");

				onlineCircuitInfoWindow.FindChild("Record").GetComponent<TextMesh>().text = Utilities.transformTime(data.worldRecord,true);
				onlineCircuitInfoWindow.FindChild("Downloads").GetComponent<TextMesh>().text = data.downloads.ToString();
				onlineCircuitInfoWindow.FindChild("Likes").GetComponent<TextMesh>().text = data.likes.ToString();
				// Uses the same reward formula as the noEditMyCircuit view, computed inline.
				onlineCircuitInfoWindow.FindChild("Reward").GetComponent<TextMesh>().text = "x " + string.Format("{0:0.0}",(( 1 + (float)data.numWin/((float)data.numPlayed +1))));

				if(data.win == true){
					TimeAttackButton.SetActive(false);
				}
				FacebookPic fbPic = transform.FindChild("CircuitWindow").FindChild("PhotoMark").GetComponent<FacebookPic>();
				fbPic.player = false;
				// Loads the creator's picture by idCreatorUser at 130 by 130.
				fbPic.SetFacebookPicFromDB (data.idCreatorUser,null,false,null,130,130);
			}
			
			
		}
		else{
			
			// The offline branch fetches the slot again from CircuitSlotManager rather than using
			// cslot; a null slot leaves every button as it was.
			if(CircuitSlotManager.Instance.getCircuitSlot (-1) != null){
				// State 2 (testBeta) offers only the Test button: Time Attack is hidden, Share and
				// Upload are disabled, and Share's first child renderer is hidden.
				if(CircuitSlotManager.Instance.getCircuitSlot (-1).getSlotState () == testBeta) { //TESTIANDO
					
					TestButton.SetActive(true);
					
					TimeAttackButton.SetActive(false);
					// Inactive and isInactive are always set together in this method, so each
					// button keeps both flags in step.
					ShareButton.Inactive = true;
					UploadButton.Inactive = true;
					ShareButton.isInactive = true;
					UploadButton.isInactive = true;
					((MeshRenderer)ShareButton.transform.GetChild(0).GetComponent<MeshRenderer>()).enabled=false;
					
				}else if(CircuitSlotManager.Instance.getCircuitSlot (-1).getSlotState () == circuitCreated || CircuitSlotManager.Instance.getCircuitSlot (-1).getSlotState ()==circuitTested) { //NUEVO SLOT
					
					// States 3 and 4 make Time Attack and Share available, while Upload and Edit
					// are disabled and their objects hidden.
					TestButton.SetActive(false);
					TimeAttackButton.SetActive(true);
					ShareButton.Inactive = false;
					ShareButton.isInactive = false;
					((MeshRenderer)ShareButton.transform.GetChild(0).GetComponent<MeshRenderer>()).enabled=true;
					
					UploadButton.Inactive = true;
					UploadButton.isInactive = true;
					UploadButton.gameObject.SetActive(false);
					
					EditCircuitButton.Inactive = true;
					EditCircuitButton.isInactive = true;
					EditCircuitButton.gameObject.SetActive(false);
					
				}else{ //TEST +CIUCUITO YA CREADO (RELLENO)
					// Any other state enables Time Attack, Share and Upload. Edit is not touched
					// here, so it keeps whatever state it already had.
					TestButton.SetActive(false);
					TimeAttackButton.SetActive(true);
					ShareButton.Inactive = false;
					UploadButton.Inactive = false;
					ShareButton.isInactive = false;
					UploadButton.isInactive = false;
					((MeshRenderer)ShareButton.transform.GetChild(0).GetComponent<MeshRenderer>()).enabled=true;
				}
			}
			
		}
		
		
		
		
	}

	/// <summary>
	/// Reads the cslot cached in Start, so the answer reflects whichever manager supplied the slot
	/// at that time.
	/// </summary>
	public bool isValidReedit ()
	{
		// Only a circuit under construction counts as re-editable.
		if (cslot.getSlotState () == (sbyte)CircuitSlotState.UNDER_CONSTRUCTION) {
			return true;
		} else {
			return false;
		}
	}

	public void activateDeletePopUp (bool b)
	{
		deletePopUp.SetActive (b);
	}

	public void deleteActualSlot ()
	{
		// Uses the same -1 argument as the lookup in Start; cslot and the labels are not refreshed
		// afterwards.
		CircuitSlotManager.Instance.deleteCircuitSlot (-1);
	}

	public void deleteActualGhost ()
	{
		CircuitSlotManager.Instance.deleteGhost (-1);
	}


	public void activateReeditPopUp (bool b)
	{
		reeditPopUp.SetActive (b);
	}


	
	public void ActivateLikeButton (bool b)
	{
		
	}
}
