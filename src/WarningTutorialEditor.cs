/*
 * Runs a step-by-step tutorial overlay in the track editor as a state machine on numStep, which
 * Update advances each frame from the track and editor managers' state. Each StepUp coroutine
 * first hides the previous step's objects through clean(), waits for end of frame, then fills
 * activations and deactivations with overlay objects found by scene path and switches them on or
 * off. bStarted is set when a step's coroutine is launched and cleared when StepUp finishes, so
 * each step's block runs once per launch. restart() returns to step 0, and when the player's
 * bTutorialEditor flag is set it runs finish(), which hides the overlays instead.
 */
using UnityEngine;
using System.Collections;
using System;

public class WarningTutorialEditor : MonoBehaviour
{
    /// <summary>
    /// The objects the current step turned on and off. StepUp and showGUITutoInfo call clean(),
    /// which hides both sets, before they replace these arrays.
    /// </summary>
    public GameObject[] activations;
    public GameObject[] deactivations;
    public GameObject FinishButton;
    public TextMesh text;
    public GameObject HandClickEditorPieces;

    /// <summary>
    /// Tutorial state. Values 0 to 6 are walked by Update and StepUp, 100 shows the overview
    /// overlay, and any value above 101 resumes at step 4.
    /// </summary>
    public int numStep;
    /// <summary>
    /// Set when a step's coroutine is launched. StepUp clears it when it finishes, and that lets
    /// the next step's condition fire.
    /// </summary>
    public bool bStarted;
    /// <summary>
    /// Seconds counted by the timed waits of step 3 and of steps 6 and above; each wait ends after
    /// more than 2 s.
    /// </summary>
    private float timerFinger;
    /// <summary>
    /// Start forces this to true. While it is true, Update's steps run only when the player's
    /// bTutorialEditor flag is false.
    /// </summary>
    public bool bTutorialEditorInstant = true;
    private float timeSU;
    
	// Use this for initialization
	void Start () {
        bTutorialEditorInstant = true;
        restart();
	}

    public void restart()
    {
        bStarted = false;
        numStep = 0;
        // Any FinishButton assigned in the inspector is replaced by child 0 of this transform, so
        // that child must exist.
        FinishButton = transform.GetChild(0).gameObject;
        FinishButton.SetActive(false);

        HandClickEditorPieces.SetActive(false);
        // With the flag set, finish(false) hides the overlays after end of frame and leaves this
        // object active.
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor) return;
        StartCoroutine(finish(false));
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The whole block is skipped while the player's bTutorialEditor flag is set, unless
        // bTutorialEditorInstant has been cleared.
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor || !bTutorialEditorInstant)
        {
            // Past step 1, having no tracks while bSalidaPuesta is false sends the tutorial back
            // to step 0.
            if (TracksManager.Instance.circuit_tracks.Count == 0 && numStep > 1 && !EditorManager.Instance.bSalidaPuesta)
            {
                restart();
                return;
            }
            //EXPLICACION DE LANZAR SU(SLIDER UPPER)
            if (numStep == 0 && !bStarted)
            {
                // StepUp clears bStarted only after end of frame, so step 1's setup runs once
                // before the step-2 condition can be met.
                numStep = 1;
                StartCoroutine(StepUp());
                bStarted = true;
                timerFinger = 0;
            }
            //POST EXPLICACION
            if (numStep == 1 && TracksManager.Instance.getCircuitSize()>0 && EditorManager.Instance.bSalidaPuesta && !bStarted)
            {
                // Step 2 needs at least one track and bSalidaPuesta true, and it also reveals the
                // finish button.
                numStep = 2;
                StartCoroutine(StepUp());
                FinishButton.SetActive(true);
                bStarted = true;
                timerFinger = 0;
            }
           
            // StepUp's step-3 branch clears bStarted after end of frame, so this block runs again
            // every frame and timerFinger grows by about one frame time per run. Arriving from the
            // step-6 wait, timerFinger is already above 2, so the move to step 4 happens on the
            // first run.
            if (numStep == 3 && EditorManager.Instance.bSalidaPuesta && !bStarted)
            {
                StartCoroutine(StepUp());
                bStarted = true;

                timerFinger += Time.deltaTime;
                if (timerFinger > 2.0f)
                {
                    // The StepUp started this same frame reads numStep only after end of frame. It
                    // therefore runs the step-4 branch, which sets numStep to 5 and clears
                    // bStarted.
                    numStep = 4;
                }
            }

            // Runs when numStep is 4 and bStarted is false, as after the reset from above 101.
            // StepUp then moves the tutorial on to step 5.
            if (numStep == 4 && !bStarted)
            {
                timerFinger = 0;
                StartCoroutine(StepUp());
                bStarted = true;
            }

            // Waits until numTracksBar is active, then hides the overlays through finish(false).
            // bStarted is left true, so only the check for 6 and above can move on.
            if (numStep == 5 && !bStarted && EditorManager.Instance.numTracksBar.activeSelf)
            {
                timerFinger = 0;
                StartCoroutine(finish(false));
                bStarted = true;
                numStep = 6;
            }
            
            // Values of 100 and above also match. After more than 2 s with the bar hidden and at
            // most one track, numStep goes back to 3 without resetting timerFinger.
            if (numStep >= 6 && !EditorManager.Instance.numTracksBar.activeSelf && TracksManager.Instance.circuit_tracks.Count <= 1)
            {
                timerFinger += Time.deltaTime;
                if (timerFinger > 2.0f)
                {
                    numStep = 3;
                    bStarted = false;
                }
            }

            //ULTIMA GUI
            if (numStep == 100)
            {
                // Toggles the overview overlay, depending on whether the Traps overlay is already
                // showing.
                showGUITutoInfo();
                FinishButton.SetActive(true);
                numStep = 101;
            }
            // Any value above 101 hides the overlays and resumes at step 4 with bStarted false, so
            // that step fires on the next frame.
            if (numStep > 101)
            {
                clean();
                FinishButton.SetActive(false);
                numStep = 4;
                bStarted = false;
            }
        }
	}

    /// <summary>
    /// Coroutine for steps 1 to 4. clean() runs at once on the previous arrays, but the branch is
    /// chosen by numStep as read after end of frame, so a change to numStep made later in the same
    /// frame decides which branch runs.
    /// </summary>
    public IEnumerator StepUp()
    {
        clean();
        yield return new WaitForEndOfFrame();
        if (numStep == 1)
        {
            activations = new GameObject[2];
            // GameObject.Find returns only active objects. EditorHeights(Clone), BannerLeft and
            // BannerRight must be active here, or the chain fails on a null reference.
            activations[0] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").gameObject; ;
            activations[1] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("HandSlide").gameObject; ;

            deactivations = new GameObject[10];
            deactivations[0] = GameObject.Find("BannerLeft").transform.FindChild("Traps").FindChild("Tutorial").gameObject; ;
            deactivations[1] = GameObject.Find("BannerLeft").transform.FindChild("Exit").FindChild("Tutorial").gameObject; ;
            deactivations[2] = GameObject.Find("BannerLeft").transform.FindChild("Texturas").FindChild("Tutorial").gameObject; ;
            deactivations[3] = GameObject.Find("BannerLeft").transform.FindChild("Vallas").FindChild("Tutorial").gameObject; ;
            deactivations[4] = GameObject.Find("BannerRight").transform.FindChild("Especiales").FindChild("Tutorial").gameObject; ;
            deactivations[5] = GameObject.Find("BannerRight").transform.FindChild("Borrar").FindChild("Tutorial").gameObject;
            deactivations[6] = GameObject.Find("BannerRight").transform.FindChild("Rectas").FindChild("Tutorial").gameObject; ;
            deactivations[7] = GameObject.Find("BannerRight").transform.FindChild("Curvas").FindChild("Tutorial").gameObject; ;
            deactivations[8] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("HandClick").gameObject;
            deactivations[9] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("TutorialQuad").gameObject;

            text = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("TextBox").FindChild("TextBoxQuad").FindChild("Text").GetComponent<TextMesh>();
            text.text = LanguageManager.Instance.getText(385);

            // Activations are shown before deactivations are hidden, so an object listed in both
            // ends up hidden.
            foreach (GameObject b in activations) b.SetActive(true);
            foreach (GameObject b in deactivations) b.SetActive(false);
            // Clearing bStarted lets Update check the step-2 condition on the next frame.
            bStarted = false;
        }
        else if (numStep == 2)
        {
            // Step 2 turns on the banner overlays, HandClick, the tutorial root and TutorialQuad,
            // and hides HandSlide.
            activations = new GameObject[11];
            activations[0] = GameObject.Find("BannerLeft").transform.FindChild("Traps").FindChild("Tutorial").gameObject; ;
            activations[1] = GameObject.Find("BannerLeft").transform.FindChild("Exit").FindChild("Tutorial").gameObject; ;
            activations[2] = GameObject.Find("BannerLeft").transform.FindChild("Texturas").FindChild("Tutorial").gameObject; ;
            activations[3] = GameObject.Find("BannerLeft").transform.FindChild("Vallas").FindChild("Tutorial").gameObject; ;
            activations[4] = GameObject.Find("BannerRight").transform.FindChild("Especiales").FindChild("Tutorial").gameObject; ;
            activations[5] = GameObject.Find("BannerRight").transform.FindChild("Borrar").FindChild("Tutorial").gameObject;
            activations[6] = GameObject.Find("BannerRight").transform.FindChild("Rectas").FindChild("Tutorial").gameObject; ;
            activations[7] = GameObject.Find("BannerRight").transform.FindChild("Curvas").FindChild("Tutorial").gameObject; ;
            activations[8] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("HandClick").gameObject;
            activations[9] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").gameObject;
            activations[10] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("TutorialQuad").gameObject;


            text = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("TextBox").FindChild("TextBoxQuad").FindChild("Text").GetComponent<TextMesh>();
            text.text = LanguageManager.Instance.getText(386);

            deactivations = new GameObject[1];
            deactivations[0] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("HandSlide").gameObject; ;

            foreach (GameObject b in activations) b.SetActive(true);
            foreach (GameObject b in deactivations) b.SetActive(false);
            bStarted = false;
        }
        else if (numStep == 3)
        {
            // This branch only hides objects. The step-2 arrays are kept, and clean() already hid
            // them before the wait.
            foreach (GameObject b in activations) b.SetActive(false);
            foreach (GameObject b in deactivations) b.SetActive(false);
            FinishButton.SetActive(false);
            bStarted = false;
        }
        else if (numStep == 4)
        {
            // Reparents HandClickEditorPieces under BannerRight's Rectas so it moves with that
            // item. It becomes the only activation entry, so the next clean() hides it.
            HandClickEditorPieces.transform.parent = GameObject.Find("BannerRight").transform.FindChild("Rectas").transform;
            activations = new GameObject[1];

            activations[0] = HandClickEditorPieces;
            activations[0].SetActive(true);
            // StepUp advances numStep here itself. Update's step-5 block then waits for
            // numTracksBar.
            numStep = 5;
            bStarted = false;
            FinishButton.SetActive(false);
        }

        yield return null;
    }

    /// <summary>
    /// Hides every object in both current arrays without replacing them. It runs at the start of
    /// StepUp and showGUITutoInfo, and for numStep above 101.
    /// </summary>
    private void clean()
    {
        foreach (GameObject b in activations) b.SetActive(false);
        foreach (GameObject b in deactivations) b.SetActive(false);
    }

    /// <summary>
    /// Coroutine that, after end of frame, hides the finish button, the eight banner overlays, the
    /// editor tutorial root and the hand pointer. With deactivate true it also disables this
    /// GameObject, but both calls here pass false.
    /// </summary>
    private IEnumerator finish(bool deactivate = true)
    {
        yield return new WaitForEndOfFrame();
        FinishButton.SetActive(false);
        // This replaces deactivations, so later clean() calls hide these objects again.
        deactivations = new GameObject[9];
        deactivations[0] = GameObject.Find("BannerLeft").transform.FindChild("Traps").FindChild("Tutorial").gameObject; ;
        deactivations[1] = GameObject.Find("BannerLeft").transform.FindChild("Exit").FindChild("Tutorial").gameObject; ;
        deactivations[2] = GameObject.Find("BannerLeft").transform.FindChild("Texturas").FindChild("Tutorial").gameObject; ;
        deactivations[3] = GameObject.Find("BannerLeft").transform.FindChild("Vallas").FindChild("Tutorial").gameObject; ;
        deactivations[4] = GameObject.Find("BannerRight").transform.FindChild("Especiales").FindChild("Tutorial").gameObject; ;
        deactivations[5] = GameObject.Find("BannerRight").transform.FindChild("Borrar").FindChild("Tutorial").gameObject;
        deactivations[6] = GameObject.Find("BannerRight").transform.FindChild("Rectas").FindChild("Tutorial").gameObject; ;
        deactivations[7] = GameObject.Find("BannerRight").transform.FindChild("Curvas").FindChild("Tutorial").gameObject; ;
        deactivations[8] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").gameObject; ;
        foreach (GameObject b in deactivations) b.SetActive(false);
        if (deactivate) gameObject.SetActive(false);
        HandClickEditorPieces.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// If the Traps overlay is not active itself, shows all banner overlays, the tutorial root and
    /// TutorialQuad with text 386, and hides HandSlide. Otherwise only clean() runs, hiding
    /// whatever the arrays hold.
    /// </summary>
    private void showGUITutoInfo()
    {

        // activeSelf reads only this object's own flag, not whether its parents are active.
        if (!GameObject.Find("BannerLeft").transform.FindChild("Traps").FindChild("Tutorial").gameObject.activeSelf)
        {
            clean();
            activations = new GameObject[10];
            activations[0] = GameObject.Find("BannerLeft").transform.FindChild("Traps").FindChild("Tutorial").gameObject; ;
            activations[1] = GameObject.Find("BannerLeft").transform.FindChild("Exit").FindChild("Tutorial").gameObject; ;
            activations[2] = GameObject.Find("BannerLeft").transform.FindChild("Texturas").FindChild("Tutorial").gameObject; ;
            activations[3] = GameObject.Find("BannerLeft").transform.FindChild("Vallas").FindChild("Tutorial").gameObject; ;
            activations[4] = GameObject.Find("BannerRight").transform.FindChild("Especiales").FindChild("Tutorial").gameObject; ;
            activations[5] = GameObject.Find("BannerRight").transform.FindChild("Borrar").FindChild("Tutorial").gameObject;
            activations[6] = GameObject.Find("BannerRight").transform.FindChild("Rectas").FindChild("Tutorial").gameObject; ;
            activations[7] = GameObject.Find("BannerRight").transform.FindChild("Curvas").FindChild("Tutorial").gameObject; ;
            activations[8] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").gameObject; ;
            activations[9] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("TutorialQuad").gameObject;

            text = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("TextBox").FindChild("TextBoxQuad").FindChild("Text").GetComponent<TextMesh>();
            text.text = LanguageManager.Instance.getText(386);

            deactivations = new GameObject[1];
            deactivations[0] = GameObject.Find("EditorHeights(Clone)").transform.FindChild("Background").FindChild("Tutorial").FindChild("HandSlide").gameObject;

            foreach (GameObject b in activations)
            {
                b.SetActive(true);
            }
            foreach (GameObject b in deactivations) b.SetActive(false);
            Debug.Log("SI");
        }
        else
        {
            clean();
            Debug.Log("NO");
        }
    }
}
