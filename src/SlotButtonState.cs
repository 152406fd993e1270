/*
 * Drives one slot button in a circuit slot menu. Each frame it picks which of five state objects
 * is visible and, for an unlocked slot holding a circuit, fills in its texts and best times. The
 * slot number comes from the object's name, and Start shows the unlock price in coins or tokens
 * from the tier info. Both Start and Update then call updateSlotInfo and updateNewSlot, with
 * online state and view mode read from OnlineSlotManager.
 */
using UnityEngine;
using Tier;
using System;
using System.Collections.Generic;

public class SlotButtonState : MonoBehaviour {

    public GameObject Normal;
    public GameObject Locked;
    public GameObject Facebook;
    public GameObject LockedOnline;
    public GameObject Video;

    private GameObject newSlot;
    private TextMesh price;
    private string slotname;

    public Vector4 not_empty_UVs;

    public int id;

    private OnlineSlotManager OSM;
    void Awake(){
        // Cached here so that it is set before Start or Update read it.
        OSM = OnlineSlotManager.Instance;    
	}

	// Use this for initialization
	void Start () {
      

        newSlot = transform.FindChild("New").gameObject;
        // The object's name must parse as an integer, because Convert.ToInt32 throws otherwise.
        id = Convert.ToInt32(transform.name);

        // UV rectangle, with the start in x and y and the end in z and w, applied to the slot
        // button once it holds a circuit.
        not_empty_UVs = new Vector4 (0f, 0.248f, 0.209f, 1f);

        //posibles casos de botones 
        slotname = (Convert.ToInt32(this.name) - 1).ToString();
        // slotname is one less than the name: an object named "3" has id 3 but slotname "2", so it
        // reads tier "slot2" and the availability for "2".
        if(UserInfoManager.Instance.GetTierInfo("slot" + slotname ).priceType == "kohins")
        {
            // Coin pricing shows the coin icon and coin price text and hides the token ones; the
            // tokens branch does the reverse.
            transform.FindChild("SlotLocked").FindChild("CoinsIcon").gameObject.SetActive(true);
            transform.FindChild("SlotLocked").FindChild("TokensIcon").gameObject.SetActive(false);
            transform.FindChild("SlotLocked").FindChild("SlotLockedQuad").FindChild("PCoins").gameObject.SetActive(true);
            transform.FindChild("SlotLocked").FindChild("SlotLockedQuad").FindChild("PTokens").gameObject.SetActive(false);
            price = transform.FindChild("SlotLocked").FindChild("SlotLockedQuad").FindChild("PCoins").GetComponent<TextMesh>();
        }
        else if(UserInfoManager.Instance.GetTierInfo("slot" + slotname ).priceType == "tokens")
        {
            transform.FindChild("SlotLocked").FindChild("CoinsIcon").gameObject.SetActive(false);
            transform.FindChild("SlotLocked").FindChild("TokensIcon").gameObject.SetActive(true);
            transform.FindChild("SlotLocked").FindChild("SlotLockedQuad").FindChild("PCoins").gameObject.SetActive(false);
            transform.FindChild("SlotLocked").FindChild("SlotLockedQuad").FindChild("PTokens").gameObject.SetActive(true);
            price = transform.FindChild("SlotLocked").FindChild("SlotLockedQuad").FindChild("PTokens").GetComponent<TextMesh>();
        }

        price.text = UserInfoManager.Instance.GetTierInfo("slot" + slotname).price  .ToString();
        updateSlotInfo();
        updateNewSlot();
	}

	// Update is called once per frame
	void Update () {
        // Re-evaluated every frame, so changes in availability, slot contents or online mode show
        // without further calls.
        updateSlotInfo();
        updateNewSlot();
	}

    /// <summary>
    /// Exactly one of the five state objects is activated; then the slot button is either filled in
    /// or swapped for SlotLockedOnline.
    /// </summary>
    private void updateSlotInfo()
    {
        // cs may be null; the filling below runs only when it is not.
        CircuitSlot cs = CircuitSlotManager.Instance.getCircuitSlot(id);
        // Available slots show Normal. Otherwise, when offline or in matchCircuit or full view,
        // slotname "1" shows Facebook, "2" shows Video and the rest show Locked, while other
        // online views show LockedOnline.
        if(UserInfoManager.Instance.GetSlotAvaliable(slotname))
        {
            Normal.SetActive(true);
            Locked.SetActive(false);
            Facebook.SetActive(false);
            LockedOnline.SetActive(false);
            Video.SetActive(false);
        }
        else if(!OSM.online || OSM.viewMode == OnlineModeSlotView.matchCircuit || OSM.viewMode == OnlineModeSlotView.full)
        {
            if(slotname == "1")
            {
                Locked.SetActive(false);
                Normal.SetActive(false);
                Facebook.SetActive(true);
                LockedOnline.SetActive(false);
                Video.SetActive(false);
            }
            else if(slotname == "2")
            {
                Locked.SetActive(false);
                Normal.SetActive(false);
                Facebook.SetActive(false);
                LockedOnline.SetActive(false);
                Video.SetActive(true);
            }
            else
            {
                Locked.SetActive(true);
                Normal.SetActive(false);
                Facebook.SetActive(false);
                LockedOnline.SetActive(false);
                Video.SetActive(false);
            }
            
        }
        else
        {
            Locked.SetActive(false);
            Normal.SetActive(false);
            Facebook.SetActive(false);
            LockedOnline.SetActive(true);
            Video.SetActive(false);
        }


        // Turns the empty slot into a circuit button: it becomes clickable, the empty art is
        // hidden, and every UV state is set to not_empty_UVs, so normal, selected and inactive all
        // look the same.
        if (Normal.activeSelf && cs != null)
        {
            Transform TSlotButton = transform.FindChild("SlotButton");
            ButtonScriptQuad SBSQ = TSlotButton.GetComponent<ButtonScriptQuad>();
            SBSQ.isButton = true;
            Transform TSlotButtonQuad = TSlotButton.transform.FindChild("SlotButtonQuad");
            TSlotButton.FindChild("SlotEmpty").gameObject.SetActive(false);
            ButtonScriptQuad ins = TSlotButton.GetComponent<ButtonScriptQuad>();
            ins.normalUVini.x = not_empty_UVs.x;
            ins.normalUVini.y = not_empty_UVs.y;
            ins.normalUVfin.x = not_empty_UVs.z;
            ins.normalUVfin.y = not_empty_UVs.w;
            ins.selectedUVini = ins.inactiveUVini = ins.normalUVini;
            ins.selectedUVfin = ins.inactiveUVfin = ins.normalUVfin;

            GameObject aux = TSlotButtonQuad.FindChild("Date").gameObject;
            aux.SetActive(true);
            aux.GetComponent<TextMesh>().text = cs.getDate();
            aux = TSlotButtonQuad.FindChild("Name").gameObject;
            aux.SetActive(true);
            aux.GetComponent<TextMesh>().text = cs.getCircuitName().ToUpper();
            aux = TSlotButtonQuad.FindChild("TName").gameObject;
            aux.SetActive(true);
            aux.GetComponent<TextMesh>().text = cs.getCreatorName().ToUpper();

            aux = TSlotButtonQuad.FindChild("Records").gameObject;
            aux.SetActive(true);
            
            // Fills Records_1 to Records_5 from the best times in order; slots beyond the list's
            // count are shown but keep whatever text they already had.
            List<float> times = cs.getBestTimes();
            for(int i = 1; i < 6; ++i)
            {

                string srecord = "Records" + i.ToString();
                string sgameObject = "Records_" + i.ToString();
                TSlotButtonQuad.FindChild(srecord).gameObject.SetActive(true);
                GameObject instance = TSlotButtonQuad.FindChild(sgameObject).gameObject;
                instance.SetActive(true);
                if (times.Count >= i)
                {
                    float time = times[i - 1];               
                    instance.GetComponent<TextMesh>().text = Utilities.transformTime(time, true);
                }    
            }

            // Under construction, online locked and QR scanned circuits get their badge when
            // offline or in matchCircuit or full view. In other online views the button is hidden
            // and SlotLockedOnline is shown instead.
            if (cs.getSlotState() == (sbyte)CircuitSlotState.UNDER_CONSTRUCTION)
            {        
                if(!OSM.online || OSM.viewMode == OnlineModeSlotView.matchCircuit || OSM.viewMode == OnlineModeSlotView.full)
                {
                    TSlotButton.transform.FindChild("UnderConstruction").gameObject.SetActive(true);
                }
                else
                {   
                    TSlotButton.transform.parent.FindChild("SlotLockedOnline").gameObject.SetActive(true);
                    TSlotButton.gameObject.SetActive(false);

                }
            }

            if (cs.getSlotState() == (sbyte)CircuitSlotState.ONLINE_LOCKED)
            {
                if (!OSM.online || OSM.viewMode == OnlineModeSlotView.matchCircuit || OSM.viewMode == OnlineModeSlotView.full)
                {
                    TSlotButton.transform.FindChild("OnlineLocked").gameObject.SetActive(true);
                }
                else
                {
                    TSlotButton.transform.parent.FindChild("SlotLockedOnline").gameObject.SetActive(true);
                    TSlotButton.gameObject.SetActive(false);
                }
            }

            if (cs.getSlotState() == (sbyte)CircuitSlotState.QR_SCANNED)
            {
                if (!OSM.online || OSM.viewMode == OnlineModeSlotView.matchCircuit || OSM.viewMode == OnlineModeSlotView.full)
                {
                    TSlotButton.transform.FindChild("QRScanned").gameObject.SetActive(true);
                }
                else
                {
                    TSlotButton.transform.parent.FindChild("SlotLockedOnline").gameObject.SetActive(true);
                    TSlotButton.gameObject.SetActive(false);
                }
            }

        }
        else
        {
            // Online in matchCircuit or full view with no circuit, the empty slot shows only
            // Downloaded, and the method returns before the online lock below.
            if(OSM.online && (OSM.viewMode == OnlineModeSlotView.matchCircuit || OSM.viewMode == OnlineModeSlotView.full))
            {
                Transform TSlotButton = transform.FindChild("SlotButton");
                // check if circuit is null
                if (cs == null)
                {
                    //make circuit downloaded          
                       TSlotButton.FindChild("SlotEmpty").FindChild("NewCircuit").gameObject.SetActive(false);
                        TSlotButton.FindChild("SlotEmpty").FindChild("QRCam").gameObject.SetActive(false);
                        TSlotButton.FindChild("SlotEmpty").FindChild("QRPhoto").gameObject.SetActive(false);
                        TSlotButton.FindChild("SlotEmpty").FindChild("Downloaded").gameObject.SetActive(true);                  
                    return;
                }
            }
            // Any other online case here, including a slot not shown as Normal that does hold a
            // circuit, hides the button behind SlotLockedOnline.
            if(OSM.online)
            {
                Transform TSlotButton = transform.FindChild("SlotButton");
                TSlotButton.transform.parent.FindChild("SlotLockedOnline").gameObject.SetActive(true);
                TSlotButton.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Toggles the New marker only when its state differs from the unlock flag, so SetActive is not
    /// called every frame.
    /// </summary>
    private void updateNewSlot()
    {
        if(NewUnlockManager.Instance.getNewUnlockedSlot(slotname))
        {
            if(!newSlot.activeSelf)
            {
                newSlot.SetActive(true);
            }
        }
        else
        {
            if(newSlot.activeSelf)
            {
                newSlot.SetActive(false);
            }        
        }
        
    }
}
