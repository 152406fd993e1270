/*
 * Builds a versus-style loading scene for a weekend tournament match: the player's ship and up to
 * three rival ships are spawned from Resources as display-only models and revealed one by one with
 * a respawn effect. Start sends each rival that already has non-empty ghostXML to
 * instantiateRival, which fills the three rival slots in call order and raises a per-slot flag.
 * StartInstantiateNaves frames the camera, swaps in environment 7 and spawns the player's ship. It
 * then starts animate, which plays the sound and shader sequence and polls the per-slot flags
 * every frame until every rival is shown, before clearing bLoading. Finish restores the previous
 * environment and destroys the ships.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreenWeekly : MonoBehaviour
{

    /// <summary>
    /// Public, starts true and is cleared only at the very end of animate, three seconds after the
    /// last rival slot has been handled.
    /// </summary>
    public bool bLoading = true;
    public Vector3 playerPos, playerRot;
    /// <summary>
    /// Must hold at least three entries each, because the three rival methods read indices 0, 1 and
    /// 2.
    /// </summary>
    public Vector3[] rivalsPos, rivalsRot;
    /// <summary>
    /// Two camera setups chosen by aspect ratio in StartInstantiateNaves; the 4:3 set is also the
    /// fallback for narrow ratios.
    /// </summary>
    public Vector3 cameraPos169;
    public Vector3 cameraRot169;
    public float cameraFOV169;
    public Vector3 cameraPos43;
    public Vector3 cameraRot43;
    public float cameraFOV43;

    /// <summary>
    /// nave1 is the player's ship; nave2 to nave4 are rival slots one to three.
    /// </summary>
    GameObject nave1;
    GameObject nave2;
    GameObject nave3;
    GameObject nave4;
    string fb_ID1; 
    /// <summary>
    /// fb_ID2 to fb_ID4 belong to rival slots one to three; animate loads a photo onto a rival's
    /// name label only when its id is non-empty.
    /// </summary>
    string fb_ID2;
    string fb_ID3;
    string fb_ID4;


    /// <summary>
    /// Set true once a rival slot's ship has been built and hidden; animate reveals a slot only
    /// after its flag is set.
    /// </summary>
    bool bLoadingRival1;
    bool bLoadingRival2;
    bool bLoadingRival3;

    /// <summary>
    /// Next rival slot used by instantiateRival, advanced from 0 to 1 to 2.
    /// </summary>
    int numActualRivalInstantiate = 0;

    /// <summary>
    /// Animation clocks in seconds. They are never reset, so the line slide and plane fade only run
    /// the first time animate runs on this component.
    /// </summary>
    float timerAnim = 0;
    float timerAnim2 = 0;

    /// <summary>
    /// Set once a slot's ship has been revealed; animate's wait loop ends only when all three are
    /// set.
    /// </summary>
    bool bRival1Cargado = false;
    bool bRival2Cargado = false;
    bool bRival3Cargado = false;

    public void Awake()
    {
        // Cleared here so animate treats every rival slot as not yet built until an
        // instantiateRival call flags it.
        bLoadingRival1 = false;
        bLoadingRival2 = false;
        bLoadingRival3 = false;
    }

    // Use this for initialization
    public void Start()
    {
        WeekendTournamentManager weekManager = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();

        // Only rivals that already have ghostXML get a ship in this loop; the others just get a
        // GetGhost coroutine started.
        List<TournamentRival> rivals = weekManager.GetMatch().rivals;
        for (int i = 0; i < rivals.Count; i++ )
        {
            if (string.IsNullOrEmpty(rivals[i].ghostXML))
            {
                // No ship is built here, so this rival's slot flag stays false until
                // instantiateRival is called for it.
                StartCoroutine(weekManager.GetGhost(i));
            }else
            {
                // position == 1 picks the gold name label. Slots fill in call order, so this rival
                // takes the next free slot, which is not necessarily slot i.
                instantiateRival(rivals[i].ship,rivals[i].skin,rivals[i].rgb,rivals[i].name,rivals[i].facebook_id,rivals[i].position == 1);
            }
            
        }
            
        
    }

    // Update is called once per frame
    public void Update()
    {
       
    }

    /// <summary>
    /// When b3Rivals is false, animate marks the third rival slot as done without showing it. All
    /// setup runs in the first step, then animate is started and this coroutine ends after one more
    /// frame.
    /// </summary>
    public IEnumerator StartInstantiateNaves(bool b3Rivals = false)
    {
        

        Vector3 cameraPos = cameraPos43;
        Vector3 cameraRot = cameraRot43;
        float cameraFOV = cameraFOV43;
        
        // Framing uses the profile's original resolution, not the current screen size. For
        // example, 1920x1080 gives 1.78 and the 16:9 set, while 1024x768 gives 1.33 and the 4:3
        // set.
        float w = SceneManager.Instance.GetComponent<GraphicProfilesManager>().originalRes.x;
        float h = SceneManager.Instance.GetComponent<GraphicProfilesManager>().originalRes.y;

       
            GameObject camera = GameObject.Find("Camera");
            // The ratio picks the framing. 16:9 (1.78) and 16:10 (1.6) use the 16:9 values, 3:2
            // (1.5) and 4:3 (1.33) use the 4:3 values. Anything under 1.3 keeps the 4:3 defaults
            // set above.
            float aspectRatio = w / h;
            if (aspectRatio >= 1.7f)
            {
                cameraPos = cameraPos169;
                cameraRot = cameraRot169;
                cameraFOV = cameraFOV169;
            }
            else if (aspectRatio >= 1.6f )
            {
                cameraPos = cameraPos169;
                cameraRot = cameraRot169;
                cameraFOV = cameraFOV169;
            }
            else if (aspectRatio >= 1.5 )
            {
                cameraPos = cameraPos43;
                cameraRot = cameraRot43;
                cameraFOV = cameraFOV43;
            }
            else if (aspectRatio >= 1.3f)
            {
                cameraPos = cameraPos43;
                cameraRot = cameraRot43;
                cameraFOV = cameraFOV43;
            }

            camera.transform.position = cameraPos;
            camera.GetComponent<Camera>().fieldOfView = cameraFOV;
            camera.transform.eulerAngles = cameraRot;

            // Skybox clearing lets environment 7's sky show behind the ships; Finish switches back
            // to SolidColor.
            camera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;


        // The environment is swapped for this scene, and Finish later restores
        // previousSelectedEnvironmentID.
        EnvironmentsManager.Instance.selectEnvironment(7);
        EnvironmentsManager.Instance.LoadEnvironmentSelected();
        EnvironmentsManager.Instance.setSkybox();
        EnvironmentsManager.Instance.setLights();
        EnvironmentsManager.Instance.setFlare();

        // Sets VS_Line at its start point; animate later slides it toward its end point.
        transform.Find("VS_Line").transform.position = new Vector3(-236.6f, -3f, 401.1f);

        // The resource path is built from the player's currently selected ship.
        string naveLocation = "Naves/" + NaveSelectionManager.Instance.GetShipName(NaveSelectionManager.Instance.GetNaveSelectedInt());
        Quaternion rot = Quaternion.identity;
        rot.eulerAngles = playerRot;
        nave1 = Instantiate(Resources.Load(naveLocation), playerPos, rot) as GameObject;

        // The colliders and the gameplay components below are removed so the spawned ship only
        // serves as a display model. Its built-in PlayerName child is removed too; rivals get a
        // new label instead.
        foreach (CapsuleCollider cc in nave1.GetComponents<CapsuleCollider>())
            Destroy(cc);

        nave1.transform.parent = transform;
        Destroy(nave1.GetComponent<Supersalida>());
        Destroy(nave1.GetComponent<CameraController>());
        Destroy(nave1.GetComponent<CarSimpleController>());
        Destroy(nave1.GetComponent<CollisionTriggerControl>());
        Destroy(nave1.GetComponentInChildren<EngineSound>());
        Destroy(nave1.GetComponent<UpdateControlInput>());
        Destroy(nave1.transform.FindChild("PlayerName").gameObject);

        // Unity appends "(Clone)", which is 7 characters, to instantiated names. Cutting it leaves
        // the prefab name, so "Ship(Clone)" becomes "Ship".
        nave1.name = nave1.name.Substring(0, nave1.name.Length - 7);
        // Skin and colour profile come from the player's saved selection, indexed by the selected
        // ship number.
        nave1.GetComponent<SkinSelector>().changeSkin(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()], false);
        nave1.GetComponent<SkinSelector>().setRGB(nave1.GetComponent<RGBProfiles>().getRGB(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()], NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()]));
        // Both normal and ghost thrust particles are turned off for the display ship.
        nave1.GetComponentInChildren<Particles_Propulsor>().bParticlesNormal = false;

        nave1.GetComponentInChildren<Particles_Propulsor>().bParticlesGhost = false;

        // Kept inactive until animate reveals it with the respawn effect.
        nave1.SetActive(false);

        StartCoroutine(animate(b3Rivals));
        yield return null;
    }


    /// <summary>
    /// Builds rival slot one at rivalsPos[0], using the same stripping as the player's ship, and
    /// adds a name label. bLoadingRival1 is raised last, so animate only sees a fully set-up,
    /// inactive ship.
    /// </summary>
    public void instantiateRival1(string naveRival1, int skinNaveRival1, int rgbRival1, string nombreRival1, string facebookId, bool goldName)
    {
        fb_ID2 = facebookId;
        string naveLocation = "Naves/" + naveRival1;
        Quaternion rot = Quaternion.identity;
        rot.eulerAngles = rivalsRot[0];
        nave2 = Instantiate(Resources.Load(naveLocation), rivalsPos[0], rot) as GameObject;
        foreach (CapsuleCollider cc in nave2.GetComponents<CapsuleCollider>())
            Destroy(cc);

        nave2.transform.parent = transform;
        Destroy(nave2.GetComponent<Supersalida>());
        Destroy(nave2.GetComponent<CameraController>());
        Destroy(nave2.GetComponent<CarSimpleController>());
        Destroy(nave2.GetComponent<CollisionTriggerControl>());
        Destroy(nave2.GetComponentInChildren<EngineSound>());
        Destroy(nave2.GetComponent<UpdateControlInput>());
        Destroy(nave2.transform.FindChild("PlayerName").gameObject);

        // A fresh label from GUI/NewPlayerName is parented to the ship. animate later finds it by
        // its "NewPlayerName(Clone)" name to attach the rival's photo.
        GameObject gameObject = Instantiate(Resources.Load("GUI/NewPlayerName"), Vector3.zero, Quaternion.identity) as GameObject;
        gameObject.transform.parent = nave2.transform;
        gameObject.GetComponent<ButtonScriptQuad>().position = new Vector2(0.89f, 0.7f);
        // goldName tints the text yellow (1, 0.8, 0.05); the label text is the rival's name either
        // way.
        if (goldName)
        {
            TextMesh tMesh = gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>();
            tMesh.color = new Color(1, 0.8f, 0.05f);
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = nombreRival1;
        }
        else{
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = nombreRival1;
        }

        nave2.name = nave2.name.Substring(0, nave2.name.Length - 7);
        nave2.GetComponent<SkinSelector>().changeSkin(skinNaveRival1, false);
        nave2.GetComponent<SkinSelector>().setRGB(nave2.GetComponent<RGBProfiles>().getRGB(skinNaveRival1, rgbRival1));
        nave2.GetComponentInChildren<Particles_Propulsor>().bParticlesNormal = false;

        nave2.GetComponentInChildren<Particles_Propulsor>().bParticlesGhost = false;
        nave2.SetActive(false);

        bLoadingRival1 = true;
    }

    /// <summary>
    /// Same as instantiateRival1, but for slot two at rivalsPos[1], with its own label position; it
    /// raises bLoadingRival2.
    /// </summary>
    public void instantiateRival2(string naveRival2, int skinNaveRival2, int rgbRival2, string nombreRival2, string facebookId, bool goldName)
    {
        fb_ID3 = facebookId;
        string naveLocation = "Naves/" + naveRival2;
        Quaternion rot = Quaternion.identity;
        rot.eulerAngles = rivalsRot[1];
        nave3 = Instantiate(Resources.Load(naveLocation), rivalsPos[1], rot) as GameObject;
        foreach (CapsuleCollider cc in nave3.GetComponents<CapsuleCollider>())
            Destroy(cc);

        nave3.transform.parent = transform;
        Destroy(nave3.GetComponent<Supersalida>());
        Destroy(nave3.GetComponent<CameraController>());
        Destroy(nave3.GetComponent<CarSimpleController>());
        Destroy(nave3.GetComponent<CollisionTriggerControl>());
        Destroy(nave3.GetComponentInChildren<EngineSound>());
        Destroy(nave3.GetComponent<UpdateControlInput>());
        Destroy(nave3.transform.FindChild("PlayerName").gameObject);

        GameObject gameObject = Instantiate(Resources.Load("GUI/NewPlayerName"), Vector3.zero, Quaternion.identity) as GameObject;
        gameObject.transform.parent = nave3.transform;
        gameObject.GetComponent<ButtonScriptQuad>().position = new Vector2(0.65f, 0.75f);

        if (goldName)
        {
            TextMesh tMesh = gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>();
            tMesh.color = new Color(1, 0.8f, 0.05f);
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = nombreRival2;
        }
        else
        {
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = nombreRival2;
        }

        nave3.name = nave3.name.Substring(0, nave3.name.Length - 7);
        nave3.GetComponent<SkinSelector>().changeSkin(skinNaveRival2, false);
        nave3.GetComponent<SkinSelector>().setRGB(nave3.GetComponent<RGBProfiles>().getRGB(skinNaveRival2, rgbRival2));
        nave3.GetComponentInChildren<Particles_Propulsor>().bParticlesNormal = false;

        nave3.GetComponentInChildren<Particles_Propulsor>().bParticlesGhost = false;
        nave3.SetActive(false);

        bLoadingRival2 = true;
    }

    /// <summary>
    /// Same as instantiateRival1, but for slot three at rivalsPos[2]; it raises bLoadingRival3.
    /// animate only shows this slot when b3Ghosts is true.
    /// </summary>
    public void instantiateRival3(string naveRival3, int skinNaveRival3, int rgbRival3, string nombreRival3, string facebookId, bool goldName)
    {
        fb_ID4 = facebookId;
        string naveLocation = "Naves/" + naveRival3;
        Quaternion rot = Quaternion.identity;
        rot.eulerAngles = rivalsRot[2];
        nave4 = Instantiate(Resources.Load(naveLocation), rivalsPos[2], rot) as GameObject;
        foreach (CapsuleCollider cc in nave4.GetComponents<CapsuleCollider>())
            Destroy(cc);

        nave4.transform.parent = transform;
        Destroy(nave4.GetComponent<Supersalida>());
        Destroy(nave4.GetComponent<CameraController>());
        Destroy(nave4.GetComponent<CarSimpleController>());
        Destroy(nave4.GetComponent<CollisionTriggerControl>());
        Destroy(nave4.GetComponentInChildren<EngineSound>());
        Destroy(nave4.GetComponent<UpdateControlInput>());
        Destroy(nave4.transform.FindChild("PlayerName").gameObject);

        GameObject gameObject = Instantiate(Resources.Load("GUI/NewPlayerName"), Vector3.zero, Quaternion.identity) as GameObject;
        gameObject.transform.parent = nave4.transform;
        gameObject.GetComponent<ButtonScriptQuad>().position = new Vector2(0.405f, 0.79f);

        if (goldName)
        {
            TextMesh tMesh = gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>();
            tMesh.color = new Color(1, 0.8f, 0.05f);
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = nombreRival3;
        }
        else{
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = nombreRival3;
        }

        nave4.name = nave4.name.Substring(0, nave4.name.Length - 7);
        nave4.GetComponent<SkinSelector>().changeSkin(skinNaveRival3, false);
        nave4.GetComponent<SkinSelector>().setRGB(nave4.GetComponent<RGBProfiles>().getRGB(skinNaveRival3, rgbRival3));
        nave4.GetComponentInChildren<Particles_Propulsor>().bParticlesNormal = false;

        nave4.GetComponentInChildren<Particles_Propulsor>().bParticlesGhost = false;
        nave4.SetActive(false);

        bLoadingRival3 = true;
    }

    /// <summary>
    /// Routes each call to the next rival slot. The first call builds nave2, the second nave3 and
    /// the third nave4.
    /// </summary>
    public void instantiateRival(string naveRival, int skinNaveRival, int rgbRival, string nombreRival, string facebookId, bool goldName)
    {
        switch (numActualRivalInstantiate)
        {
            case 0:
                instantiateRival1(naveRival, skinNaveRival, rgbRival, nombreRival, facebookId,goldName);
                numActualRivalInstantiate = 1;
                break;
            case 1:
                instantiateRival2(naveRival, skinNaveRival, rgbRival, nombreRival, facebookId, goldName);
                numActualRivalInstantiate = 2;
                break;
            case 2:
                instantiateRival3(naveRival, skinNaveRival, rgbRival, nombreRival, facebookId, goldName);
                break;
            default:
                break;
        }
    }



    /// <summary>
    /// Tears down the versus scene: the camera goes back to a solid colour, the previously selected
    /// environment is reloaded, and all four ships are destroyed.
    /// </summary>
    public void Finish()
    {
        GameObject camera = GameObject.Find("Camera");
        camera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;


        EnvironmentsManager.Instance.selectEnvironment(EnvironmentsManager.Instance.previousSelectedEnvironmentID);
        EnvironmentsManager.Instance.LoadEnvironmentSelected();
        EnvironmentsManager.Instance.setSkybox();
        EnvironmentsManager.Instance.setLights();
        EnvironmentsManager.Instance.setFlare();

        Destroy(nave1);
        Destroy(nave2);
        Destroy(nave3);
        Destroy(nave4);
    }


    /// <summary>
    /// Runs the reveal timeline. Fixed sound cues play first, then the line slides in, then the
    /// player's ship appears and the panel highlight fades in. Each rival is revealed as soon as
    /// its slot flag is set, and bLoading drops three seconds after the last one.
    /// </summary>
    IEnumerator animate(bool b3Ghosts)
    {


        // The cues play at 0 s (background), 1 s (effect 2), 2.6 s (effect 3) and 3.0 s (effect
        // 1).
        AudioManager.Instance.playFX(AudioManager.EventsType.vsScreenBackground);
        yield return new WaitForSeconds(1f);

        AudioManager.Instance.playFX(AudioManager.EventsType.vsScreenEffect2);
        yield return new WaitForSeconds(1.6f);
        AudioManager.Instance.playFX(AudioManager.EventsType.vsScreenEffect3);
        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.playFX(AudioManager.EventsType.vsScreenEffect1);
        // Each frame lerps from the current position by the growing t, so the line eases in. At 60
        // fps the first frame covers about 1.7% of the gap, and the last frame, where t reaches 1,
        // lands exactly on the target.
        while (timerAnim2 < 1)
        {
            timerAnim2 += Time.deltaTime;
            Vector3 newLinePos = new Vector3(-113, -3f, 186.96f);
            transform.Find("VS_Line").transform.position = Vector3.Lerp(transform.Find("VS_Line").transform.position, newLinePos, timerAnim2);
            yield return null;
        }

        // Renderers are switched off before activation and stay off until Respawn has been called
        // after the end of the activating frame, so the ship first shows together with the respawn
        // effect.
        foreach (MeshRenderer mr in nave1.GetComponentsInChildren<MeshRenderer>())
        {
            mr.enabled = false;
        }
        nave1.SetActive(true);
        yield return new WaitForEndOfFrame();
        nave1.GetComponent<RespawnFX>().Respawn();


        AudioManager.Instance.playFX(AudioManager.EventsType.RespawnEvent);
        foreach (MeshRenderer mr in nave1.GetComponentsInChildren<MeshRenderer>())
        {
            mr.enabled = true;
        }

        // Both highlights rise linearly over three seconds. At 1.5 s the player plane reads 0.4
        // and the rivals plane reads 0.075, ending near 0.8 and 0.15.
        while (timerAnim < 3)
        {
            timerAnim += Time.deltaTime;
            
            transform.Find("VS_Player_Plane").GetComponent<Renderer>().material.SetFloat("_Selected",((timerAnim / 3f ) * 0.8f));
            transform.Find("VS_Rivals_Plane").GetComponent<Renderer>().material.SetFloat("_Selected", ((timerAnim / 3f ) * 0.15f));
            yield return null;
        }

        // Polls once per frame, showing each rival slot the first time its build flag is seen.
        // Each slot is revealed only once, because its Cargado flag is set afterwards. If a slot's
        // flag is never raised, this loop keeps waiting.
        while (!bRival1Cargado || !bRival2Cargado || !bRival3Cargado)
        {
            if (bRival1Cargado == false && bLoadingRival1 == true)
            {

                foreach (MeshRenderer mr in nave2.GetComponentsInChildren<MeshRenderer>())
                {
                    mr.enabled = false;
                }
                nave2.SetActive(true);
                // The photo is only requested when the rival has a Facebook id; otherwise the
                // label keeps its default look.
                if (!string.IsNullOrEmpty(fb_ID2))
                {
                    nave2.transform.FindChild("NewPlayerName(Clone)").transform.FindChild("PhotoMark").GetComponent<FacebookPic>().SetPicFromFBID(fb_ID2);
                }
                yield return new WaitForEndOfFrame();
                nave2.GetComponent<RespawnFX>().Respawn();
                AudioManager.Instance.playFX(AudioManager.EventsType.RespawnEvent);
                foreach (MeshRenderer mr in nave2.GetComponentsInChildren<MeshRenderer>())
                {
                    mr.enabled = true;
                }
               
                bRival1Cargado = true;
            }

            if (bRival2Cargado == false && bLoadingRival2 == true)
            {

                foreach (MeshRenderer mr in nave3.GetComponentsInChildren<MeshRenderer>())
                {
                    mr.enabled = false;
                }
                nave3.SetActive(true);
                if (!string.IsNullOrEmpty(fb_ID3))
                {
                    nave3.transform.FindChild("NewPlayerName(Clone)").transform.FindChild("PhotoMark").GetComponent<FacebookPic>().SetPicFromFBID(fb_ID3);
                }
                yield return new WaitForEndOfFrame();
                nave3.GetComponent<RespawnFX>().Respawn();
                AudioManager.Instance.playFX(AudioManager.EventsType.RespawnEvent);
                foreach (MeshRenderer mr in nave3.GetComponentsInChildren<MeshRenderer>())
                {
                    mr.enabled = true;
                }
                bRival2Cargado = true;
            }

            // With only two rivals expected, slot three is treated as built so the loop can finish
            // without a third ship.
            if (b3Ghosts == false)
            {
                bLoadingRival3 = true;
            }

            if (bRival3Cargado == false && bLoadingRival3 == true)
            {
                // When b3Ghosts is false, slot three is marked revealed without touching nave4,
                // which is never built in that case.
                if (b3Ghosts == true)
                {
                    foreach (MeshRenderer mr in nave4.GetComponentsInChildren<MeshRenderer>())
                    {
                        mr.enabled = false;
                    }

                    nave4.SetActive(true);
                    if (!string.IsNullOrEmpty(fb_ID4))
                    {
                        nave4.transform.FindChild("NewPlayerName(Clone)").transform.FindChild("PhotoMark").GetComponent<FacebookPic>().SetPicFromFBID(fb_ID4);
                    }
                   
                    nave4.GetComponent<RespawnFX>().Respawn();
                    AudioManager.Instance.playFX(AudioManager.EventsType.RespawnEvent);
                    foreach (MeshRenderer mr in nave4.GetComponentsInChildren<MeshRenderer>())
                    {
                        mr.enabled = true;
                    }
                    bRival3Cargado = true;
                }
                else
                {
                    bRival3Cargado = true;
                }
            }

            yield return null;
        }
        // The full lineup stays on screen for three more seconds before bLoading is cleared.
        yield return new WaitForSeconds(3f);
        
        bLoading = false;


        yield return null;
    }
}
