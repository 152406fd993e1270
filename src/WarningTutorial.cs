/*
 * Runs a first-run career tutorial in the menu, plus HUD and player-name popups launched from
 * outside. Update starts it once, only while the player's bTutorial1 flag is false, and StepUp
 * moves it on. Each Launch method fills buttonsFrontHUD, copies the buttons' depths into
 * buttonsFrontDepth, sets each depth to -38 and shows tutorialPopUp. clearDepth, Finish and step 2
 * of StepUp restore the saved depths, which also stops any AnimateButton pulse.
 */
using UnityEngine;
using System.Collections;

public class WarningTutorial : MonoBehaviour {

    public GameObject tutorialPopUp;

    public TextMesh PrincipalMessage;

    public ButtonScriptQuad[] buttonsFrontHUD;
    public GameObject finger;
    public GameObject nickName;

    /// <summary>
    /// Parallel to buttonsFrontHUD: entry i holds the depth button i had before it was set to -38.
    /// </summary>
    public int[] buttonsFrontDepth;

    bool bStarted;
    /// <summary>
    /// Set once finger has been replaced by its clone, so later calls reuse that clone instead of
    /// cloning again.
    /// </summary>
    bool fingerInstanced;
    public int numStep;

    /// <summary>
    /// Phase for the AnimateButton pulse. It grows by pi per second, so the cosine repeats every 2
    /// seconds.
    /// </summary>
    float timerSin;
	// Use this for initialization
	void Start () {
	
	}

    void Update()
    {
        timerSin += Time.deltaTime*Mathf.PI;

        // The menu's first frame starts the first-run tutorial, as the editor's tutorial starts.
        if (!bStarted)
        {
            StartDelayTutorial1();
            bStarted = true;
        }

        // While the tutorial is unfinished, Back acts as a step without advancing. At step 0 it
        // opens the level view and the second tutorial; at step 1 it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial1)
            {
                if (numStep > 0)
                {
                    StepUp(false);
                }
                else
                {
                    StepUp(false);
                }
            }
        }
    }
	
	public void StartDelayTutorial1() {
        
        // Only a player whose bTutorial1 flag is still false gets the tutorial; otherwise nothing
        // happens and numStep keeps its value.
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial1)
        {
            numStep = 0;
            LaunchFirstCareerTutorial1();
        }
    }

    public void LaunchFirstCareerTutorial1()
    {
        GameObject.Find("GUI MENU").transform.FindChild("Menus").gameObject.SetActive(false);

        GameObject.Find("GUI MENU").transform.FindChild("CosmoramaGUI").gameObject.SetActive(false);
        GameObject.Find("GUI MENU").transform.FindChild("Back").gameObject.SetActive(false);


        // Two highlighted quads: the career button and its TitleBar child, taken from CareerR when
        // isRevisionVersion is true and from Career otherwise.
        buttonsFrontHUD = new ButtonScriptQuad[2];
        if (UserInfoManager.Instance.GetComponent<PromotionalCodes>().isRevisionVersion())
        {
            buttonsFrontHUD[0] = GameObject.Find("CareerR").GetComponent<ButtonScriptQuad>();
        }
        else
        {
            buttonsFrontHUD[0] = GameObject.Find("Career").GetComponent<ButtonScriptQuad>();
        }
        if (UserInfoManager.Instance.GetComponent<PromotionalCodes>().isRevisionVersion())
        {
            buttonsFrontHUD[1] = GameObject.Find("CareerR").transform.FindChild("TitleBar").GetComponent<ButtonScriptQuad>();
        }
        else
        {
            buttonsFrontHUD[1] = GameObject.Find("Career").transform.FindChild("TitleBar").GetComponent<ButtonScriptQuad>();
        }

        
        if (buttonsFrontHUD.Length > 0)
        {
            buttonsFrontDepth = new int[buttonsFrontHUD.Length];
            for (int i = 0; i < buttonsFrontHUD.Length; i++)
            {
                buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
            }
        }
       
        tutorialPopUp.SetActive(true);

        PrincipalMessage.text = LanguageManager.Instance.getText(111);

        // Each button gets its own AnimateButton coroutine, which runs until that button's depth
        // leaves -38.
        foreach (ButtonScriptQuad b in buttonsFrontHUD)
        {
            b.depth = -38;
            StartCoroutine(AnimateButton(b));
        }
    }

    void LaunchFirstCareerTutorial2()
    {
        buttonsFrontHUD = new ButtonScriptQuad[1];
        // Fetches the one button to highlight through the children 0, Levels, 1 and
        // LevelButton(Clone) of the cosmorama menu.
        buttonsFrontHUD[0] = MenuCosmorama.Instance.transform.FindChild("0").FindChild("Levels").FindChild("1").FindChild("LevelButton(Clone)").GetComponent<ButtonScriptQuad>();
        if (!fingerInstanced)
        {
            // The first call swaps the finger prefab reference for a scene clone; later calls only
            // re-parent that same clone.
            finger = GameObject.Instantiate(finger) as GameObject;
            fingerInstanced = true;
        }
        finger.transform.parent = buttonsFrontHUD[0].transform;
        finger.SetActive(true);


        finger.GetComponent<ButtonScriptQuad>().enabled = true;
        finger.GetComponent<Animator>().enabled = true;
        finger.gameObject.SetActive(true);
        if (buttonsFrontHUD.Length > 0)
        {
            buttonsFrontDepth = new int[buttonsFrontHUD.Length];
            for (int i = 0; i < buttonsFrontHUD.Length; i++)
            {
                buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
            }
        }

        tutorialPopUp.SetActive(true);

        PrincipalMessage.text = LanguageManager.Instance.getText(112);

        foreach (ButtonScriptQuad b in buttonsFrontHUD)
        {
            b.depth = -38;
            StartCoroutine(AnimateButton(b));
        }
    }

    void LaunchFirstCareerTutorial3()
    {

    }

    public void LaunchPlayerNameTutorial1()
    {
        GameObject.Find("GUI MENU").transform.FindChild("CosmoramaGUI").gameObject.SetActive(false);
        GameObject.Find("GUI MENU").transform.FindChild("Back").gameObject.SetActive(false);

        tutorialPopUp.SetActive(true);

        PrincipalMessage.text = LanguageManager.Instance.getText(399);
       
    }

    public void LaunchPlayerNameTutorial2()
    {
        tutorialPopUp.SetActive(false);

        GameObject.Find("GUI MENU").transform.FindChild("CosmoramaGUI").gameObject.SetActive(false);
        GameObject.Find("GUI MENU").transform.FindChild("Back").gameObject.SetActive(false);
       
        nickName.SetActive(true);

        SceneManager.Instance.bSavingAvaliable = true;
    }

	public void LaunchHUDEnergyTutorial()
	{
		// Seven quads: the energy icon, the E1 to E5 cells and the icon's parent. Their depths are
		// saved and set to -38, but no AnimateButton pulse is started.
		buttonsFrontHUD = new ButtonScriptQuad[7];
		buttonsFrontHUD[0] = GameObject.Find("EnergyIcon").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[1] = GameObject.Find("E1").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[2] = GameObject.Find("E2").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[3] = GameObject.Find("E3").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[4] = GameObject.Find("E4").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[5] = GameObject.Find("E5").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[6] = buttonsFrontHUD [0].transform.parent.GetComponent <ButtonScriptQuad>();

		if (buttonsFrontHUD.Length > 0)
		{
			buttonsFrontDepth = new int[buttonsFrontHUD.Length];
			for (int i = 0; i < buttonsFrontHUD.Length; i++)
			{
				buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
			}
		}
		
		tutorialPopUp.SetActive(true);
		
		PrincipalMessage.text = "ENERGY WILL BE USED TO RACE";
		
		foreach (ButtonScriptQuad b in buttonsFrontHUD)
		{
			b.depth = -38;
		}
	}

	public void LaunchHUDTokensKohinsTutorial()
	{
		// Four quads: the token and coin icons, followed by the parent of each.
		buttonsFrontHUD = new ButtonScriptQuad[4];
		buttonsFrontHUD[0] = GameObject.Find("TokenIcon").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[1] = GameObject.Find("CoinIcon").GetComponent<ButtonScriptQuad>();
		buttonsFrontHUD[2] = buttonsFrontHUD [0].transform.parent.GetComponent <ButtonScriptQuad>();
		buttonsFrontHUD[3] = buttonsFrontHUD [1].transform.parent.GetComponent <ButtonScriptQuad>();
		
		if (buttonsFrontHUD.Length > 0)
		{
			buttonsFrontDepth = new int[buttonsFrontHUD.Length];
			for (int i = 0; i < buttonsFrontHUD.Length; i++)
			{
				buttonsFrontDepth[i] = buttonsFrontHUD[i].depth;
			}
		}
		
		tutorialPopUp.SetActive(true);
		
		PrincipalMessage.text = "USE TOKENS AND KOHINS\nTO UNLOCK AMAZING THINGS";
		
		foreach (ButtonScriptQuad b in buttonsFrontHUD)
		{
			b.depth = -38;
		}
	}

    /// <summary>
    /// up=false, from the Back key, shows the next step but leaves numStep unchanged.
    /// </summary>
    public void StepUp(bool up=true)
    {
        // Does nothing once bTutorial1 is true. At numStep 0 it calls SelectLevel(1,0) and moves
        // to the second career step. At numStep 1 it presses the highlighted level button and
        // starts the tutorial level. At numStep 2 it only restores depths.
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial1)
        {
            if (numStep == 0)
            {
                MenuCosmorama.Instance.SelectLevel(1,0);
                if (up)
                {
                    // clearDepth must run before LaunchFirstCareerTutorial2, which replaces both
                    // arrays with the level button's.
                    clearDepth();
                    MenuCosmorama.Instance.ChangeState(true);
                    LaunchFirstCareerTutorial2();
                    numStep++;
                }
                else
                {
                    clearDepth();
                    MenuCosmorama.Instance.ChangeState(true);
                    LaunchFirstCareerTutorial2();
                }
                
            }
            else if (numStep == 1)
            {
                if (up)
                {
                    // numStep is not incremented here, so a later StepUp would run this step
                    // again.
                    buttonsFrontHUD[0].executeButton(true);
                    MenuCosmorama.Instance.PlayLevelTutorial();
					NaveSelectionManager.Instance.selectNave();
                    clearDepth();
                    finger.SetActive(false);
                }
            }
            else if (numStep == 2)
            {
                for (int i = 0; i < buttonsFrontHUD.Length; i++)
                {
                    buttonsFrontHUD[i].depth = buttonsFrontDepth[i];
                }
            }
        }
    }
    /// <summary>
    /// Restores every saved depth, which also ends each AnimateButton loop, since that loop only
    /// runs while depth is -38.
    /// </summary>
    void clearDepth()
    {
        for (int i = 0; i < buttonsFrontHUD.Length; i++)
        {
            buttonsFrontHUD[i].depth = buttonsFrontDepth[i];
        }
    }
    /// <summary>
    /// Closes the popup and restores depths; finger must be set here, either in the inspector or by
    /// LaunchFirstCareerTutorial2.
    /// </summary>
    public void Finish()
    {
        tutorialPopUp.SetActive(false);
        for (int i = 0; i < buttonsFrontHUD.Length; i++)
        {
            buttonsFrontHUD[i].depth = buttonsFrontDepth[i];
        }
        finger.SetActive(false);
    }

    /// <summary>
    /// Waits one frame, then raises num by 5 per second until it is exactly 1; starting from 0,
    /// that takes 0.2 seconds.
    /// </summary>
    IEnumerator AnimateArrow(ButtonScriptQuad bsq)
    {
        yield return null;
        while (bsq.num<1f)
        {
            bsq.num += Time.deltaTime * 5f;
            if (bsq.num > 1f)
            {
                bsq.num = 1f;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Pulses scaleFactor between 0.95 and 1.05 from the shared timerSin. Any Animator on the
    /// button is disabled first and stays disabled after the loop ends, on the first frame its
    /// depth is no longer -38.
    /// </summary>
    IEnumerator AnimateButton(ButtonScriptQuad bsq)
    {

        if (bsq.gameObject.GetComponent<Animator>())
        {
            bsq.gameObject.GetComponent<Animator>().enabled = false;
        }
		while (bsq.depth == -38) 
		{
            bsq.scaleFactor = 1f + Mathf.Cos(timerSin) * 0.05f;
            yield return null;
        }
    }
}
