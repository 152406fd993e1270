/*
 * Draws one immediate-mode GUI icon or button of the editor menu and turns clicks on it into
 * editor actions. Update runs first each frame and sizes the texture from the current screen
 * against originalRes. That produces the drawn rect, the click rect and the rotation pivot, which
 * OnGUI then reads. OnGUI draws the texture and picks the hover, selected, inactive or normal
 * icon; on a click it flips isSelected, clears sibling buttons for a radio button, plays a sound
 * and calls executeButton. executeButton dispatches on buttonType to the material, asset, track,
 * gallery and fence managers, while sibling buttons write each other's isSelected and isInactive
 * through updateBrothers.
 */
using UnityEngine;
using System;

/**
@class ButtonScript 
@brief Editor Menu Button
*/
public class ButtonScript : MonoBehaviour
{
    /// <summary>
    /// Screen point where the current input started; OnGUI measures how far the pointer has moved
    /// from it to tell a tap from a drag.
    /// </summary>
    private Vector2 startInputPos;
    /// <summary>
    /// Pixel distance between startInputPos and the current pointer, recomputed at the start of
    /// every OnGUI call.
    /// </summary>
    private float distanceFinalInput;

    /**
    *The values of all these fields are defined in the Unity Editor
    */
    public bool graphic;                    ///< Indicates if the button is a graphic one
    /// <summary>
    /// Y counts up from the bottom of the screen: Update converts it with 1 - y into GUI
    /// coordinates, which count down from the top.
    /// </summary>
    public Vector2 position;                ///< Position of the center of the button (in 0 to 1 screen coordinates)
    /// <summary>
    /// Passed in degrees to GUIUtility.RotateAroundPivot, turning the drawn texture and its label
    /// around pivot.
    /// </summary>
    public float angle;                     ///< Rotation angle of the button
    /// <summary>
    /// Added to position, and with dadInfo also to the parent's position, in the same 0 to 1 units
    /// before conversion to pixels.
    /// </summary>
    public Vector2 offsetGroup;             ///< Secondary offset of the center of the button
    public Texture2D normal;                ///< Button icon in normal state
    /// <summary>
    /// Scales only the click area buttonRect; the drawn size uses textureScale instead, so the two
    /// areas can differ.
    /// </summary>
    public Vector2 buttonScale;             ///< Scaling values of the button

    /// <summary>
    /// Honoured only on a click handled in OnGUI, which then calls updateBrothers.
    /// </summary>
    public bool radioButton;                ///< Indicates if clicking this button deselects its brothers
    /// <summary>
    /// When false, a click always leaves the button selected, so clicking it again cannot clear it.
    /// </summary>
    public bool desactivable;               ///< Indicates if this button can be deactivated by clicking on it again
    public Texture2D not_empty;             ///< Unknown
    public Texture2D hover;                 ///< Button icon in hovered state
    public Texture2D selected;              ///< Button icon in pressed state
    public Texture2D inactive;              ///< Button icon in inactive state
    public Texture2D normalExtra;           ///< Alternative button icon in normal state
    public Texture2D normalExtra2;          ///< Alternative button icon in normal state
    /// <summary>
    /// While isButton and affectChildren are set, Update also switches the child objects on or off
    /// to match this value every frame.
    /// </summary>
    public bool isSelected;                 ///< Current value of selection 
    /// <summary>
    /// Set on siblings by updateBrothers; OnGUI shows the inactive icon only in its interactive
    /// branch, ranked below hover and selected.
    /// </summary>
    public bool isInactive;                 ///< Current value of inactive state
    public bool hasRotation;                ///< Indicates if the button has a rotating animation
    /// <summary>
    /// executeButton acts on types 2, 3, 4, 5, 6 and 31; type 1 and any other value do nothing.
    /// </summary>
    public int buttonType;                  ///< Button identifier, all track buttons have type 4, all fence buttons, type 31
    /// <summary>
    /// Starts as normal in Start and is reassigned by OnGUI on every call from the hover, selection
    /// and inactive state.
    /// </summary>
    public Texture2D actualTexture;         ///< Current icon being displayed
    /// <summary>
    /// Pixel size of normal, read once in Start; all later sizing keeps this size and ratio, even
    /// if actualTexture or normal are swapped afterwards.
    /// </summary>
    private float originalWidth;
    private float originalHeight;
    /// <summary>
    /// Used only when graphic is set: it multiplies the drawn width from the left edge, e.g. 0.5
    /// draws the gray texture over the left half of rect.
    /// </summary>
    public float num = 1.0f;                ///< Multiplicative scaling factor
    /// <summary>
    /// Assigned to GUI.depth in OnGUI; the label drawn for btext uses depth - 10.
    /// </summary>
    public int depth = 5;
    /**
    *Value for (texture2Dscaling)
    */
    public float textureScale = 1f;
    /**
    *is a Button or just an Icon
    */
    public bool isButton = true;
    /**
    *The resolution where the menu and its values where created
    */
    public Vector2 originalRes = new Vector2(1280f, 720f);
    /**
    *transparency value (float)
    */
    public float alpha = 1f;                ///< Alpha value 
    /// <summary>
    /// Screen values cached by Update for the scaling math.
    /// </summary>
    private float screenWidth;
    private float screenHeight;
    private float screenRatio;
    /// <summary>
    /// Width over height of normal; compared with screenRatio to choose whether the height or the
    /// width follows the screen.
    /// </summary>
    private float imageRatio;
    private float scaledHeight;
    private float scaledWidth;

    /**
    * the rect transform
    */
    public Rect rect;                        ///< Position and size the button

    /// <summary>
    /// Recomputed only while isButton is true; otherwise it keeps its last value.
    /// </summary>
    private Rect buttonRect;                 ///< Position and size of the button (equal to rect but also takes buttonScale into account
    /// <summary>
    /// Computed in Update and read by OnGUI, so rotation uses the centre from the most recent
    /// Update.
    /// </summary>
    private Vector2 pivot;                   ///< Pivot point (= center) of the button
    private string nextScene;
    /**
    *end rect transform
    */
    public bool affectChildren = true;
    /**
    *text up of the Icon (bool)
    */
    public bool btext;
    /**
    *text (string)
    */
    public string text = "";
    /**
    *position of the text (Vector2)
    */
    public Vector2 posText = new Vector2();
    /**
    *textStyle of the text on GUI (GUIStyle)
    */
    public GUIStyle textGuiStyle;

    /// <summary>
    /// When set, Update adds the position of the parent's ButtonScript to this one's, so the parent
    /// object must carry a ButtonScript.
    /// </summary>
    public bool dadInfo;



    /**
    * @brief set the texture
    @param  type
    */
    public void setActualTexture(Texture2D texture) { normal = texture; }

    /**
    * @brief get the rect
    @param  [] 
    */
    public Rect getRect()
    {
        return rect;
    }
    /**

    * @brief get the button rect
    @param  [] 
    */
    public Rect getRectButton()
    {
        return buttonRect;
    }


    /**
    * @brief start 
    @param  [in void] 
    @return [void] 
    */
    void Start()
    {
        // Unity runs Start before the first Update, which divides by these sizes; normal must be
        // assigned, since its size is read here.
        actualTexture = normal;
        originalWidth = (float)actualTexture.width;
        originalHeight = (float)actualTexture.height;
        imageRatio = originalWidth / originalHeight;
    }
    /**
    * @brief Update 
    @param  [in void] 
    @return [void] 
    */
    void Update()
    {
        
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        screenRatio = screenWidth / screenHeight;
        imageRatio = originalWidth / originalHeight;

        // Example: a 1920x1080 screen (ratio 1.78) and a 64x64 texture (ratio 1) take this branch,
        // giving scaledHeight = 1080 * 64 / 720 = 96 and scaledWidth = 96, so the icon keeps the
        // share of screen height it had at originalRes.
        if (imageRatio <= screenRatio)
        {
            scaledHeight = Screen.height * originalHeight/ originalRes.y;
            scaledWidth = scaledHeight * imageRatio;
        }



        else
        {
            // Images wider than the screen ratio follow the width instead: a 128x64 texture on
            // 1920x1080 gives scaledWidth = 1920 * 128 / 1280 = 192 and scaledHeight = 96.
            scaledWidth = Screen.width * originalWidth/ originalRes.x;
            scaledHeight = scaledWidth / imageRatio;
        }
        if(dadInfo)
        {
            // Reads the parent's public position field, not its computed rect, so the parent's own
            // offsetGroup is not included.
            Vector2 dadPos = this.transform.parent.gameObject.GetComponent<ButtonScript>().position;

            // The rect is centred on the position: with position (0.5, 0.25), no offsets,
            // textureScale 1, a 96x96 size and a 1920x1080 screen, x = 960 - 48 = 912 and y = (1 -
            // 0.25) * 1080 - 48 = 762.
            rect = new Rect(
                //x
                    (position.x + dadPos.x + offsetGroup.x) * Screen.width - scaledWidth * textureScale / 2,
                //y
                    (1 - (position.y + dadPos.y + offsetGroup.y)) * Screen.height - scaledHeight * textureScale / 2,
                //width
                    scaledWidth * textureScale,
                //heigth
                    scaledHeight * textureScale);
            
        }
        else
        {
        rect = new Rect(
                //x
                    (position.x + offsetGroup.x) * Screen.width - scaledWidth * textureScale / 2,
                //y
                    (1 - (position.y + offsetGroup.y)) * Screen.height - scaledHeight * textureScale / 2,
                //width
                    scaledWidth * textureScale,
                //heigth
                    scaledHeight * textureScale);			
        }
        pivot = new Vector2(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f);
        
        // Icons that are not buttons keep their last buttonRect and do not drive their children.
        if (isButton)
        {
            if (dadInfo)
            {
                Vector2 dadPos = this.transform.parent.gameObject.GetComponent<ButtonScript>().position;

                // Same centring as rect but scaled per axis by buttonScale; H - (y * H + h / 2)
                // equals (1 - y) * H - h / 2, so both rects share one centre.
                buttonRect = new Rect(
                //x
                    (position.x + offsetGroup.x + dadPos.x) * Screen.width - scaledWidth * buttonScale.x / 2,
                //y
                    Screen.height - ((dadPos.y + position.y + offsetGroup.y) * Screen.height + scaledHeight * buttonScale.y / 2),
                //width
                    scaledWidth * buttonScale.x,
                //heigth
                    scaledHeight * buttonScale.y);
            }
            else
            {
                buttonRect = new Rect(
                //x
                    (position.x + offsetGroup.x) * Screen.width - scaledWidth * buttonScale.x / 2,
                //y
                    Screen.height - ((position.y + offsetGroup.y) * Screen.height + scaledHeight * buttonScale.y / 2),
                //width
                    scaledWidth * buttonScale.x,
                //heigth
                    scaledHeight * buttonScale.y);
            }
            // Runs every frame, so the children are active only while this button is selected.
            if (affectChildren)
            {
                updateChildren(isSelected);
            }
        }
        updateInput();
    }
    /**
    * @brief update input
    @param  [in void] 
    @return [void] 
    */
    private void updateInput()
    {
        // With a touch, the start point is reset only when the first touch begins, so it stays
        // fixed during a drag; with no touch it follows the mouse on every call, which leaves the
        // distance measured in OnGUI at zero.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startInputPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    break;
            }
        }

        else
        {
            startInputPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
    }

    /**
    * @brief OnGUI
    @param  [in void] 
    @return [void] 
    */
    void OnGUI()
    {
        // OnGUI runs several times per frame for layout, input and repaint events, and each call
        // refreshes the start point before measuring.
        updateInput();
        distanceFinalInput = (startInputPos - new Vector2(Input.mousePosition.x, Input.mousePosition.y)).magnitude;

        GUI.depth = depth;

        // Rotates the GUI matrix for everything drawn afterwards in this call.
        GUIUtility.RotateAroundPivot(angle, pivot);

        // Textures and labels are drawn only on the repaint event; the hover and click handling
        // below runs on every event.
        if (Event.current.type.Equals(EventType.Repaint))
        {
            // A graphic is drawn gray at half the alpha, with its width scaled by num.
            if (graphic)
            {
                Color graphicColor = Color.gray;
                graphicColor.a = alpha / 2;
                GUI.color = graphicColor;
                Rect graphicRect = new Rect(rect.xMin, rect.yMin, rect.width * num, rect.height);
                GUI.DrawTexture(graphicRect, actualTexture);
            }

            else
            {
                Color textureColor = Color.white;
                textureColor.a = alpha;
                GUI.color = textureColor;

                GUI.DrawTexture(rect, actualTexture);

                if (btext)
                {
                    GUI.color = Color.white;
                    GUI.depth = depth - 10;
                    // posText is a fraction of the rect size: (0.5, 0) starts the label at the
                    // middle of the icon's top edge, in a box the same size as the icon.
                    Rect rect_text = new Rect(new Vector2(rect.position.x + posText.x * rect.width, rect.position.y + posText.y * rect.height), rect.size);

                    GUI.Label(rect_text, text, textGuiStyle);
                }
            }
        }

        // Input is ignored once the pointer has moved 5% of the display width from where it
        // started, e.g. 96 pixels at 1920 wide, so a drag across the menu neither highlights nor
        // clicks the button; then only the selected or normal icon is shown.
        if (isButton && distanceFinalInput < 0.05f * Screen.currentResolution.width)
        {
            // Icon priority is hover, then selected, then inactive, then normal.
            if (buttonRect.Contains(Event.current.mousePosition))
            {
                actualTexture = hover;
            }

            else if (isSelected)
            {
                actualTexture = selected;
            }

            else if (isInactive)
            {
                actualTexture = inactive;
            }

            else
            {
                actualTexture = normal;
            }

            // An empty GUIStyle makes the button itself invisible, so only the texture drawn above
            // shows; the call returns true on a click.
            if (GUI.Button(buttonRect, "", new GUIStyle()))
            {
                if (desactivable)
                {
                    isSelected = !isSelected;
                }

                else
                {
                    isSelected = true;
                }

                if (radioButton)
                {
                    updateBrothers();
                }
                updateButtonSound();
                // Passes the new state, so a deselecting click on a desactivable button reaches
                // executeButton with false.
                executeButton(isSelected);
            }
        }

        else
        {
            if (isSelected)
            {
                actualTexture = selected;
            }

            else
            {
                actualTexture = normal;
            }
        }
    }

    /**
    * @brief execute the button
    @param  [bool] for execute or not
    @return [void] 
    */
    public void executeButton(bool b = true)
    {
        // Only type 3 reacts to deselection; every other type acts only while isSelected is true,
        // so when updateBrothers clears a sibling first, that sibling's action is skipped unless
        // it is type 3.
        if (isSelected || buttonType == 3)
        {
            Track t;
            switch (buttonType)
            {
                case 1:
                    break;

                case 2:                                             //Material button
                    // The GameObject name must be an integer, since Convert.ToInt32 throws
                    // FormatException otherwise; a button named 3 selects material index 2.
                    int materialNumber = Convert.ToInt32(name);
                    TracksManager.Instance.changeMaterial(materialNumber - 1);
                    EditorManager.Instance.UpdateMaterialButtons();
                    TracksManager.Instance.getActualTrack().getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1f);
                    break;

                case 3:                                             //World named: Asset button
                    // Parses the object name as the asset id and passes b, which is false when
                    // reached from a deselecting click or from updateBrothers.
                    AssetsManager.Instance.addAssetActualTrack(Convert.ToInt32(name), b);
                    break;
                case 4:                                             //Track Button
                    EditorManager em = EditorManager.Instance;
                    Utilities.bWaitingForSetActive = false;
                    TracksInfoClass tic = UserInfoManager.Instance.GetTrack(name);
                    EditorManager.Instance.setTrackToBuy(name);

                    // Both track preview quads show normalExtra before any popup is opened again.
                    GameObject openedTrackQuad = em.transform.FindChild("Pop-UpPiezaEditor").transform.FindChild("Track").FindChild("TrackQuad").GetComponent<MeshRenderer>().gameObject;
                    openedTrackQuad.GetComponent<MeshRenderer>().material.mainTexture = normalExtra;

                    GameObject buyTrackQuad = em.transform.FindChild("BuyTrackspopup").transform.FindChild("Track").FindChild("TrackQuad").GetComponent<MeshRenderer>().gameObject;
                    buyTrackQuad.GetComponent<MeshRenderer>().material.mainTexture = normalExtra;

                    // All four popups are closed first, so at most one of them is reopened below.
                    em.transform.FindChild("BuyTrackspopup").GetComponent<PopUpPiezaNumEditor>().Restart();
                    em.transform.FindChild("BuyTrackspopup").gameObject.SetActive(false);
                    em.transform.FindChild("Pop-UpPiezaEditor").gameObject.SetActive(false);
                    em.transform.FindChild("BuyKohinspopup").gameObject.SetActive(false);
                    em.transform.FindChild("BuyTokenspopup").gameObject.SetActive(false);

                    // An unavailable track opens Pop-UpPiezaEditor. An available one with pieces
                    // left and room in the circuit, or the piece named t_r_l4_meta, is added,
                    // while one without pieces opens BuyTrackspopup. A button with alpha exactly
                    // 0.3 never adds a track.
                    if (tic.avaliable || UserInfoManager.Instance.GetStatsInfo().infiniteEditor)
                    {
                        if (alpha != 0.3f)
                        {
                            if (tic.num > 0 || UserInfoManager.Instance.GetStatsInfo().infiniteEditor)
                            {
                                if ((TracksManager.Instance.getCircuitSize() < EditorManager.Instance.maxTracks) || name == "t_r_l4_meta")
                                {
                                    EditorManager.Instance.tempTracksUsed++;

                                    string originalName = normal.name;
                                    string tname = normal.name;
                                    // The piece to add may be swapped for the variant that
                                    // checkSpecialConnections returns; normal.name, not the
                                    // GameObject name, picks the track.
                                    tname = TracksManager.Instance.checkSpecialConnections(TracksManager.Instance.getTrack(tname).getObj());

                                    // The current last piece is made actual and its material
                                    // applied again before the new piece is appended.
                                    TracksManager.Instance.setActualTrack(TracksManager.Instance.circuit_tracks.Count - 1);
                                    t = TracksManager.Instance.getLastTrack();
                                    t.setMaterialID(t.getMaterialID());

                                    TracksManager.Instance.addTrackToCircuit(tname);

                                    // When the new piece closes the circuit, the last piece is
                                    // replaced by its closing variant and made actual again.
                                    if (TracksManager.Instance.isClosed())
                                    {
                                        tname = TracksManager.Instance.checkSpecialConnectionsClose(TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count - 1].getName());

                                        TracksManager.Instance.trackSubstitution(tname);

                                        TracksManager.Instance.setActualTrack(TracksManager.Instance.circuit_tracks.Count - 1);
                                        t = TracksManager.Instance.getLastTrack();
                                        t.setMaterialID(t.getMaterialID());

                                    }

                                    // Clears the selection so the track button acts once instead
                                    // of staying pressed.
                                    isSelected = false;


                                    em.updatesGalleries();
                                    em.updateTrapsButtons();
                                    em.updateFenceButtons();
                                    em.UpdateMaterialButtons();
                                    TracksManager.Instance.setActualTrack(TracksManager.Instance.circuit_tracks.Count - 1);
                                    // After the refresh, the new last piece gets fence 1 and the
                                    // highlight shader value.
                                    FenceManager.Instance.addFenceActualTrack(1, true);        //Barrera por defecto
                                    TracksManager.Instance.updateTapa();
                                    t = TracksManager.Instance.getLastTrack();
                                    t.getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1f);

                                    if (tic.num > 0 || UserInfoManager.Instance.GetStatsInfo().infiniteEditor)
                                    {
                                        // Stock is spent only without infiniteEditor and not for
                                        // the piece named META_NAME; the comparison uses tname,
                                        // the name after any substitution.
                                        if (!UserInfoManager.Instance.GetStatsInfo().infiniteEditor && tname != TracksManager.Instance.META_NAME)
                                        {
                                            tic.num--;
                                            if (EditorManager.Instance.tempTracksUsed == 0 && EditorManager.Instance.tempTracksRecovered.Contains(originalName))
                                            {
                                                EditorManager.Instance.tempTracksRecovered.Remove(originalName);
                                            }
                                        }
                                        // slotSelected is turned into a zero-based index, e.g.
                                        // slot 1 is saved under 0.
                                        UserInfoManager.Instance.UpdateTracksBack((CircuitSlotManager.Instance.slotSelected - 1).ToString(), true);
                                    }

                                }
                            }
                            else
                            {
                                em.transform.FindChild("BuyTrackspopup").gameObject.SetActive(true);
                                em.transform.FindChild("BuyTrackspopup").FindChild("CoinsWindow").FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<KohinsInfo>().setInfo();
                                em.transform.FindChild("BuyTrackspopup").FindChild("TokensWindow").FindChild("TockenIcon").GetChild(0).GetChild(0).GetComponent<TokensInfo>().setInfo();
                                em.transform.FindChild("Pop-UpPiezaEditor").gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!(tic.num > 0 || UserInfoManager.Instance.GetStatsInfo().infiniteEditor))
                            {
                                em.transform.FindChild("BuyTrackspopup").gameObject.SetActive(true);
                                em.transform.FindChild("BuyTrackspopup").FindChild("CoinsWindow").FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<KohinsInfo>().setInfo();
                                em.transform.FindChild("BuyTrackspopup").FindChild("TokensWindow").FindChild("TockenIcon").GetChild(0).GetChild(0).GetComponent<TokensInfo>().setInfo();
                                em.transform.FindChild("Pop-UpPiezaEditor").gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        em.transform.FindChild("Pop-UpPiezaEditor").gameObject.SetActive(true);
                        em.transform.FindChild("Pop-UpPiezaEditor").FindChild("CoinsWindow").FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<KohinsInfo>().setInfo();
                        em.transform.FindChild("Pop-UpPiezaEditor").FindChild("TokensWindow").FindChild("TockenIcon").GetChild(0).GetChild(0).GetComponent<TokensInfo>().setInfo();
                        em.transform.FindChild("BuyTrackspopup").gameObject.SetActive(false);
                    }
                    // Runs for every outcome above, marking the track as seen and refreshing the
                    // new-unlock icon on the parent section.
                    NewUnlockManager.Instance.trackWatched(name);
                    transform.parent.GetComponent<ButtonScriptNewTracksSection>().updateNewUnlockIcon();
                    break;
                case 5:                                             //Next gallery page
                    // Moves the parent gallery one page forward and clears the selection so the
                    // arrow can be pressed again.
                    transform.parent.GetComponent<Galeria>().displacement++;
                    isSelected = false;
                    EditorManager.Instance.updateTrapsButtons();
                    break;

                case 6:                                             //Previous gallery page
                    // Same as case 5 in the other direction, without refreshing the trap buttons.
                    transform.parent.GetComponent<Galeria>().displacement--;
                    isSelected = false;
                    break;
                case 31:                                            //Fences
                    // Runs only while selected, so from a click b is true; the fence id is parsed
                    // from the object name.
                    FenceManager.Instance.addFenceActualTrack(Convert.ToInt32(name), b);
                    break;
            }
        }
    }
    /**
    @brief update children
    @param  [in bool] 
    @return [void] 
    */
    void updateChildren(bool activate)
    {
        // Iterating a Transform visits only direct children; deeper descendants follow their
        // parent's active state.
        foreach (Transform child in transform)
        {
            if (child != null && child.gameObject != null)
            {
                child.gameObject.SetActive(activate);
            }
        }
    }
    /**
    * @brief update brothers
    @param  [void] 
    @return [void] 
    */
    public void updateBrothers()
    {
        // Siblings are told apart by name, so another child with the same name is left untouched.
        string sibname = transform.name;
        isInactive = false;

        if (transform.parent != null)
        {
            foreach (Transform sister in transform.parent)
            {
                if (sister.name != sibname)
                {
                    // Selecting this button deselects and greys out each other sibling and runs
                    // its action with false; deselecting it only clears the siblings' inactive
                    // flag. Every other sibling must carry a ButtonScript.
                    if (isSelected)
                    {
                        ButtonScript sisBS = sister.GetComponent<ButtonScript>();
                        sisBS.isSelected = false;
                        sisBS.isInactive = true;
                        sisBS.executeButton(false);
                    }

                    else
                    {
                        sister.GetComponent<ButtonScript>().isInactive = false;
                    }
                }
            }
        }
    }

    /**
    @brief button sound
        @param  [in void] 
        @return [void] 
        */
    private void updateButtonSound()
    {
        // Played on every click, before the button's action runs.
        AudioManager.Instance.playFX(AudioManager.EventsType.Button);
    }
}
