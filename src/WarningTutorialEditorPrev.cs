/*
 * Shows a tutorial pop-up in the Slots, EnvironmentSelection and EnvironmentAssetSelection scenes
 * when the player's bTutorialEditor flag is false. On the first Update, StartDelay picks that
 * scene's Launch method. The method shows the pop-up, saves each highlighted ButtonScriptQuad's
 * depth in buttonsFrontDepth and sets it to -100, while AnimateButton pulses those buttons. StepUp
 * advances the tutorial: in Slots it moves from the second message to opening the first slot, and
 * in the other two scenes it makes the selection and changes scene. Finish hides the pop-up and
 * restores the saved depths.
 */
using UnityEngine;
using System.Collections;

public class WarningTutorialEditorPrev : MonoBehaviour
{
    public GameObject tutorialPopUp;
    public TextMesh PrincipalMessage;
    /// <summary>
    /// Buttons raised above the pop-up. buttonsFrontDepth holds each one's original depth at the
    /// same index, so Finish and clearDepth can restore it.
    /// </summary>
    public ButtonScriptQuad[] buttonsFrontHUD;
    public int[] buttonsFrontDepth;
    /// <summary>
    /// Pop-up step. Only the Slots scene uses step 1.
    /// </summary>
    private int numStep;
    private bool bStarted;

    /// <summary>
    /// Phase in radians that grows by pi per second, so the cosine pulse in AnimateButton repeats
    /// every 2 s.
    /// </summary>
    private float timerSin;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        timerSin += Time.deltaTime * Mathf.PI;

        // StartDelay runs once, on the first frame, and bStarted stays true afterwards.
        if (!bStarted) {
            StartDelay();
            bStarted = true;
        }

        // While the pop-up shows, Escape goes back one step, or at step 0 shows step 0 again; up is
        // false, so numStep is not advanced.
        if (Input.GetKeyDown(KeyCode.Escape) && tutorialPopUp.activeSelf)
        {
            if (numStep > 0)
            {
                numStep--;
                StepUp(false);
            }
            else
            {
                StepUp(false);
            }
        }
	}

    private void StartDelay()
    {
        // Nothing is launched when the flag is set or in any other scene, and the pop-up keeps its
        // current state.
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor) { 
            string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            numStep = 0;
            if (sceneName.Equals("Slots", System.StringComparison.OrdinalIgnoreCase))
            {
                LaunchWarningSlot();
            }
            else if (sceneName.Equals("EnvironmentSelection", System.StringComparison.OrdinalIgnoreCase))
            {
                LaunchWarningEnvironment();
            }
            else if (sceneName.Equals("EnvironmentAssetSelection", System.StringComparison.OrdinalIgnoreCase))
            {
                LaunchWarningEnvironmentAsset();
            }
        }
    }

    void LaunchWarningSlot()
    {
        tutorialPopUp.SetActive(true);
        buttonsFrontHUD = new ButtonScriptQuad[1];
        // Highlights the NewCircuit button under slot 1's SlotEmpty.
        buttonsFrontHUD[0] = GameObject.Find("Slots").transform.FindChild("1").FindChild("SlotButton").FindChild("SlotEmpty").FindChild("NewCircuit").GetComponent<ButtonScriptQuad>();

        if (buttonsFrontHUD.Length > 0)
        {
            buttonsFrontDepth = new int[buttonsFrontHUD.Length];
            for (int i = 0; i < buttonsFrontHUD.Length; i++)
            {
                buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
            }
        }
        PrincipalMessage.text = LanguageManager.Instance.getText(124);
     
        foreach (ButtonScriptQuad b in buttonsFrontHUD)
        {
            // A depth of -100 marks the button as highlighted, and AnimateButton keeps pulsing it
            // until the depth changes.
            b.depth = -100;
            StartCoroutine(AnimateButton(b));
        }
    }

    /// <summary>
    /// Second Slots message (text 125), shown by StepUp at step 0.
    /// </summary>
    void LaunchWarningSlot2()
    {
        PrincipalMessage.text = LanguageManager.Instance.getText(125);
    }

    void LaunchWarningEnvironment()
    {
        tutorialPopUp.SetActive(true);
        buttonsFrontHUD = new ButtonScriptQuad[2];
        buttonsFrontHUD[0] = GameObject.Find("EnvironmentsSlots").transform.FindChild("1").FindChild("EnvironmentButton").GetComponent<ButtonScriptQuad>();
        buttonsFrontHUD[1] = GameObject.Find("EnvironmentsSlots").transform.FindChild("1").FindChild("EnvironmentButton").FindChild("EnvironmentButtonArt").GetComponent<ButtonScriptQuad>();

        if (buttonsFrontHUD.Length > 0)
        {
            buttonsFrontDepth = new int[buttonsFrontHUD.Length];
            for (int i = 0; i < buttonsFrontHUD.Length; i++)
            {
                buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
            }
        }

        PrincipalMessage.text = LanguageManager.Instance.getText(130);

        // The environment buttons get the depth change but no AnimateButton pulse, unlike in the
        // other two scenes.
        foreach (ButtonScriptQuad b in buttonsFrontHUD)
        {
            b.depth = -100;
        }
        Vector3 v3 = PrincipalMessage.transform.position;
        // Moves the message to world height y = 2 and keeps x and z.
        v3.y = 2f;
        PrincipalMessage.transform.position = v3;
    }

    void LaunchWarningEnvironmentAsset()
    {
        tutorialPopUp.SetActive(true);
        buttonsFrontHUD = new ButtonScriptQuad[1];
        buttonsFrontHUD[0] = GameObject.Find("SelectButton").transform.FindChild("SelectButton").GetComponent<ButtonScriptQuad>();

        if (buttonsFrontHUD.Length > 0)
        {
            buttonsFrontDepth = new int[buttonsFrontHUD.Length];
            for (int i = 0; i < buttonsFrontHUD.Length; i++)
            {
                buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
            }
        }

        PrincipalMessage.text = LanguageManager.Instance.getText(131);

        foreach (ButtonScriptQuad b in buttonsFrontHUD)
        {
            b.depth = -100;
            StartCoroutine(AnimateButton(b));
        }
        Vector3 v3 = PrincipalMessage.transform.position;
        v3.y = 2f;
        PrincipalMessage.transform.position = v3;
    }

    /// <summary>
    /// With up false, Slots step 0 shows message 125 again and Slots step 1 opens the slot without
    /// calling Finish. The two environment scenes do nothing.
    /// </summary>
    public void StepUp(bool up=true)
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (sceneName.Equals("Slots", System.StringComparison.OrdinalIgnoreCase))
        {
            if (numStep == 0)
            {
                LaunchWarningSlot2();
                if (up) numStep++;
            }
            else if (numStep == 1)
            {
                Slots slots = buttonsFrontHUD[0].transform.parent.parent.GetComponent<Slots>();
                string slot = buttonsFrontHUD[0].transform.parent.name;

                // Four parents up from NewCircuit (SlotEmpty, SlotButton, 1, then the root) is the
                // object holding the Slots component. Three up is slot "1", whose name goes to
                // slotTouched.
                slots = buttonsFrontHUD[0].transform.parent.parent.parent.parent.GetComponent<Slots>();
                slot = buttonsFrontHUD[0].transform.parent.parent.parent.name;
                
                slots.slotTouched(slot);
                slots.transform.FindChild("SlotNameCreator").FindChild("X").GetComponent<ButtonScriptQuad>().depth = -9;
                
                if (up) Finish();
            }
        }
        else if (sceneName.Equals("EnvironmentSelection", System.StringComparison.OrdinalIgnoreCase))
        {
            if (numStep == 0 && up)
            {
                // The button's parent is named by a 1-based number, so "1" gives num 0 for
                // selectEnvironment and setEnvironment. A name that is not a number throws
                // FormatException.
                int num = System.Convert.ToInt32(buttonsFrontHUD[0].transform.parent.name);
                num--;
                EnvironmentsManager.Instance.selectEnvironment(num);
                CircuitSlotManager.Instance.getCircuitSlot(-1).setEnvironment(num);
                SceneManager.Instance.changeScene("EnvironmentAssetSelection");
            }
        }
        else if (sceneName.Equals("EnvironmentAssetSelection", System.StringComparison.OrdinalIgnoreCase))
        {
            if (numStep == 0 && up)
            {
                EnvironmentAssetSelection.Instance.SelectAsset();
                SceneManager.Instance.changeScene("Editor");
            }
        }
    }

    /// <summary>
    /// Restores each saved depth by index. This ends AnimateButton's loop for any button whose
    /// saved depth was not -100.
    /// </summary>
    void clearDepth()
    {
        for (int i = 0; i < buttonsFrontHUD.Length; i++)
        {
            buttonsFrontHUD[i].depth = buttonsFrontDepth[i];
        }
    }

    /// <summary>
    /// Hides the pop-up and restores the depths as clearDepth does. Each button keeps the last
    /// scaleFactor its pulse set.
    /// </summary>
    public void Finish()
    {
        tutorialPopUp.SetActive(false);
        for (int i = 0; i < buttonsFrontHUD.Length; i++)
        {
            buttonsFrontHUD[i].depth = buttonsFrontDepth[i];
        }
    }

    /// <summary>
    /// Disables any Animator on the button, which is not turned back on. Each frame it sets
    /// scaleFactor to 1 + 0.05·cos(timerSin), between 0.95 and 1.05, until the depth is no longer
    /// -100.
    /// </summary>
    private IEnumerator AnimateButton(ButtonScriptQuad bsq)
    {
        if (bsq.gameObject.GetComponent<Animator>())
        {
            bsq.gameObject.GetComponent<Animator>().enabled = false;
        }

        while (bsq.depth == -100)
		{
            bsq.scaleFactor = 1f + Mathf.Cos(timerSin) * 0.05f;
            yield return null;
        }
    }
}
