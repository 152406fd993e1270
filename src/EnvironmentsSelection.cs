/*
 * Builds the environment selection row at Start. It makes avaliableNumSlots buttons from
 * baseButton, then numSlots - avaliableNumSlots from the "available soon" prefab, spaces them
 * distBetween apart from initialPos, and names them from 1. Each button's GUIQuad children get
 * GUICam. updateSlotInfo then sets the label and lock for every slot, and updateSlotsInfo repeats
 * this later.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentsSelection : MonoBehaviour
{
    public GameObject baseButton;
    public GameObject avaliableSoonbaseButton;
    public Camera GUICam;
    public List<Vector4> environmentTexturesUVs;
    public Vector2 initialPos;
    public Vector2 slotTextPos;
    public int displacement;
    public float distBetween;

    public int gallerySize = 5;
    public int numSlots = 5;
    public int avaliableNumSlots = 3;
    int numSlotOcup;

    public List<GameObject> TrackButtons;

    void Start()
    {
        for (int i = 0; i < avaliableNumSlots; i++)
        {
            // Spawned far off-screen and then moved to its row position.
            GameObject button = Instantiate(baseButton, new Vector3(-100, -1000, 0), Quaternion.identity) as GameObject;
            button.transform.parent = this.transform;
            // The Vector2 sum becomes a Vector3 with z = 0; with initialPos (0,0) and distBetween
            // 2, buttons sit at x = 0, 2, 4.
            button.transform.position = initialPos + new Vector2(distBetween, 0) * i;
            button.name = (i + 1).ToString();

            foreach (Transform obj in button.transform)
            {
                // Only a direct child with exactly one child of its own has that grandchild's
                // GUIQuad pointed at GUICam.
                if (obj != null && obj.gameObject != null)
                    if (obj.childCount == 1)
                    {
                        GUIQuad gui = obj.GetChild(0).GetComponent<GUIQuad>();
                        if (gui)
                        {
                            gui.guicam = GUICam;
                        }
                    }

            }

            TrackButtons.Add(button);
        }

        for (int i = 0; i < (numSlots - avaliableNumSlots); i++)
        {
            GameObject button = Instantiate(avaliableSoonbaseButton, new Vector3(-100, -1000, 0), Quaternion.identity) as GameObject;
            button.transform.parent = this.transform;
            // Positions and names continue after the available buttons: with 3 available and 5
            // slots these get row indices 3 and 4 and names "4" and "5".
            button.transform.position = initialPos + new Vector2(distBetween, 0) * (i+avaliableNumSlots);
            button.name = (avaliableNumSlots+i + 1).ToString();

            foreach (Transform obj in button.transform)
            {
                if (obj != null && obj.gameObject != null)
                    if (obj.childCount == 1)
                    {
                        GUIQuad gui = obj.GetChild(0).GetComponent<GUIQuad>();
                        if (gui)
                        {
                            gui.guicam = GUICam;
                        }
                    }

            }

            TrackButtons.Add(button);
        }

        // Caps gallerySize at the number of buttons, e.g. 5 stays 5 with 5 buttons and becomes 3
        // with only 3.
        gallerySize = TrackButtons.Count < gallerySize ? TrackButtons.Count : gallerySize;

        // Indexes TrackButtons from 0, so the list must hold at least numSlots entries, counting
        // any it had before Start.
        for (int i = 0; i < numSlots; i++)
        {
            this.updateSlotInfo(i, TrackButtons[i]);
        }
    }

    void Update()
    {

    }

    public void updateSlotsInfo()
    {
        for (int i = 0; i < numSlots; i++)
        {
            this.updateSlotInfo(i, this.TrackButtons[i]);
        }
    }

    private void updateSlotInfo(int id, GameObject gobj)
    {
        // Both named children must exist on the button, and EnvironmentButton must carry
        // ButtonScriptQuad, or the lines below throw.
        Transform levelButton = gobj.transform.FindChild("EnvironmentButton");
        Transform lockButton = gobj.transform.FindChild("EnvironmentLocked");
        ButtonScriptQuad bscript = levelButton.GetComponent<ButtonScriptQuad>();
        // Only ids below the environment count minus one can be unlocked; with 4 environments, ids
        // 0–2 are checked and any higher slot is only made non-clickable.
        if (id < EnvironmentsManager.Instance.GetNumEnvironments() - 1)
        {
            // Unlock state is looked up by the slot id as a string, e.g. "0".
            bool slot_Status = UserInfoManager.Instance.GetEnvironmentAvaliable(id.ToString());
            // When the slot is still locked nothing changes, so the button keeps the state set in
            // its prefab.
            if (slot_Status)
            {
                TextMesh textName = levelButton.transform.FindChild("EnvironmentButtonQuad").FindChild("Name").GetComponent<TextMesh>();
                // The label comes from the Environments enum name: underscores become spaces and
                // the text is upper-cased before translation, so "A_B" is looked up as "A B".
                string text = ((Environments)id).ToString();
                text = text.Replace("_", " ");
                textName.text = LanguageManager.Instance.translateEnvironment(text.ToUpper());
                levelButton.gameObject.SetActive(true);
                lockButton.gameObject.SetActive(false);

                this.numSlotOcup++;
            }
        }
        else
        {
            bscript.isButton = false;

        }
    }

    private void enableButton(GameObject go, bool b)
    {
        go.gameObject.SetActive(b);
    }
}
