/*
 * Builds a race circuit as an ordered chain of track pieces on a grid board, and runs as a Unity
 * singleton that survives scene loads. createTrack loads each template once and keeps it by name.
 * addSalidaToCircuit must place the start piece first; after that, addTrackToCircuit clones
 * templates end to end at the previous piece's "fin" child, marks grid cells through
 * addTrackToBoard and appends world-space points to three parallel lane splines. deleteTrack,
 * deleteSalidaCircuit and clearCircuitTracks undo those steps from the end of the chain, freeing
 * cells, trimming spline points and deleting triggers held by TriggersManager. After each change
 * the circuit state and the end caps are recomputed, while a set of name tables swaps hose, x2 and
 * tunnel pieces between their plain, In, Out and InOut variants so neighbours connect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//Logica en las peticiones de tracks
public class TracksManager : MonoBehaviour 
{

    /// <summary>
    /// One point list per lane, with numSplines entries created in Start. Each list holds
    /// world-space points gathered from every piece in circuit_tracks, in chain order, and is what
    /// getSplinePoint, getSplineSize and the nearest-point searches read.
    /// </summary>
    private List<_spline> CircuitSplines;
    /// <summary>
    /// Per lane, the index of the spline chosen on the previous piece, or -1 when the next piece
    /// must choose afresh. addTrackToCircuit reads and writes it so a lane stays on the same spline
    /// across consecutive multi-spline pieces.
    /// </summary>
    private List<int> lastIndexes;
    //La lista de todos los tracks que hay
    private Dictionary<string, Track> tracks = new Dictionary<string, Track>();
    //La lista de los tracks que componen el circuito
    public List<Track> circuit_tracks = new List<Track>();
    //Tablero
    private Board tablero = new Board(40, 40, 7, 50);
    //El indice actual de la lista circuit_tracks
    private int actual_h;
    //Track actual mostrado en parrilla
    private int actual_track;
    /// <summary>
    /// Written only by deleteSalidaCircuit, where it receives the number of pieces left after the
    /// start piece is removed.
    /// </summary>
    public int val;

    /// <summary>
    /// End caps for the open end of the chain, created together by InstantiateTapas on the first
    /// updateTapa call. updateTapa shows at most one of them, placed on the last piece's fin.
    /// </summary>
    public GameObject tapa1;
    public GameObject tapa2;
    public GameObject tapa3;
    public GameObject tapa_hose;
    public GameObject tapa_x2_1;
    public GameObject tapa_x2_2;
    public GameObject tapa_x2_3;
    public GameObject tapa_tunnel;
    /// <summary>
    /// Assigned only by the Instance getter, so the first access creates a new GameObject that
    /// carries this component.
    /// </summary>
    private static TracksManager _instance = null;

    //Constantes con offset de posiciones de triggers
    private float trigger_salida_offset = 120.0f;
    /// <summary>
    /// The meta offset moves the finish trigger forward from the previous fin in addTrackToCircuit.
    /// The salida offset places TriggerTrack_1 ahead of the start piece in modifySalidaTrack.
    /// </summary>
    private float trigger_meta_offset = 75.0f;

    /// <summary>
    /// Upper bound on circuit_tracks.Count. addTrackToCircuit and isValidTrackonBoard enforce it
    /// only while SceneManager reports restrictions.
    /// </summary>
    public int maxNumTracks = 100;
    /// <summary>
    /// Resource names of the finish and start templates. A piece added under META_NAME takes the
    /// finish trigger path and makes the circuit state open.
    /// </summary>
    public string META_NAME = "t_r_l4_meta";
    public string SALIDA_NAME = "t_r_l6_salida";
    public string EXT_CHECKPOINT_NAME = "ex_checkpoint";
    /// <summary>
    /// Holds a CStates value cast to sbyte. It is -1 at first and whenever a state setter runs with
    /// no pieces; updateCircuitState and the setCircuitState helpers are its only writers.
    /// </summary>
    private sbyte circuit_state = -1;
    /// <summary>
    /// Number of lanes, read once in Start to size CircuitSplines and lastIndexes, so a later
    /// change does not resize them.
    /// </summary>
    private int numSplines = 3;

    public int GetNumSplines() { return numSplines; }

    /// <summary>
    /// Creates the lane containers before any piece is added, with every lastIndexes entry at -1 so
    /// the first multi-spline piece picks its spline freely. DontDestroyOnLoad keeps the circuit
    /// alive across scene changes.
    /// </summary>
    void Start () 
    {
        CircuitSplines = new List<_spline>();
        lastIndexes = new List<int>();
        for (int i = 0; i < numSplines; ++i) {
            CircuitSplines.Add(new _spline());
            lastIndexes.Add(-1);
        }
        
        DontDestroyOnLoad (this);
    }

    void Update () 
    {
    }


    /// <summary>
    /// Lazy singleton accessor. The created object is named "(singleton) TracksManager" and holds
    /// the component returned from then on.
    /// </summary>
    public static TracksManager Instance
    {
        get {
            if (_instance == null) {
                GameObject tm = new GameObject();
                _instance = tm.AddComponent<TracksManager>();
                tm.name = "(singleton) " + typeof(TracksManager).ToString();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the board instance itself, so a caller's changes to it affect every later placement
    /// check here.
    /// </summary>
    public Board getBoard() {
        return tablero;
    }
    //Crea un objeto track y lo guarda en la lista tracks
    public void createTrack(string objName, List<_spline> splines, List<Vector3> tiles)
    {
        // Registers a template: the prefab is loaded from Resources by objName and given a Spline
        // holding the passed splines, plus a MeshCollider on itself and on its child "v_1". The
        // template also records the child indices whose names start with EXT_CHECKPOINT_NAME.
        // Indices are stored rather than objects so addTrackToCircuit can look up the same
        // children with GetChild on each clone, which relies on clones keeping the template's
        // child order. A second call with the same objName replaces the earlier entry.
        GameObject obj = Resources.Load(objName) as GameObject;
        Spline spline = obj.GetComponent<Spline>();
        if(spline == null) {
            spline = obj.AddComponent<Spline>();
        }
        // Clearing first means that registering a template again does not stack its splines on top
        // of those added by an earlier call.
        spline.ClearSplines();
        //Guardamos las splines de cada object en su spline correspondiente
        //y le añadimos al children Up su correspondiente meshcollider
        for(int i = 0; i < splines.Count; ++i) {
            spline.AddSpline(splines[i]);
        }
        //Se añade el meshcollider para las colisiones
        if(!obj.GetComponent<MeshCollider>()) {
            obj.AddComponent<MeshCollider>();
        }
        
        //Se añade el meshcollider al children "Up" que contiene el mesh para los golpes
        string child_mesh = "v_1";
        // FindChild returns null when there is no child of that name, so every template needs a
        // "v_1" child here and a "fin" child below, whose height is read without a check.
        Transform children = obj.transform.FindChild (child_mesh);
        if (!children.GetComponent<MeshCollider> ()) {
            children.gameObject.AddComponent<MeshCollider> ();
        }

        bool special = false;
        GameObject fin = null;

        List<int> extCheckpoints = new List<int>();

        // Only direct children are scanned; a child named exactly "fin" marks the exit, and its
        // position among the children does not matter.
        for(int i = 0; i < obj.transform.childCount; ++i) {
            GameObject child  = obj.transform.GetChild(i).gameObject; //Get each child

            if(child.name.StartsWith(EXT_CHECKPOINT_NAME)) {
                extCheckpoints.Add(i);          
            }
            else if(child.name == "fin") { 
                fin = child;
            }
        }

        //Si el track se encuentra a gran altura ha de ser autoescalado siempre
        float diffHeightWithStart = Mathf.Abs(obj.transform.position.y - fin.transform.position.y);
        // A piece whose start and "fin" differ in height by 5 units or more is flagged special.
        // Flatter pieces stay non-special.
        if(diffHeightWithStart >= 5.0f) {
            special = true;
        }

        // The track is stored with its special flag and checkpoint indices, then reported under
        // the same name to UserInfoManager and NewUnlockManager.
        Track track = new Track(objName, obj, tiles, special, extCheckpoints);
        tracks[objName] = track;

        UserInfoManager.Instance.UpdateTrack(objName, false, 0);

        // Save the track as unlockded in the UnlockManager
        NewUnlockManager.Instance.loadTrack(objName);

    }

    //Devuelve el track por su nombre
    public Track getTrack(string name)
    {
        // Throws KeyNotFoundException for a name that was never passed to createTrack.
        return tracks[name];
    }

    //Devuelve el nombre del archivo del track por su posicionen el array
    public string getTrackNum(int num)
    {
        // Walks the dictionary values in enumeration order and returns the name of the num-th one.
        // With three templates, num 2 gives the third one enumerated, while num 3 or a negative
        // num gives null.
        int it = 0;
        foreach(var track in tracks.Values)
        {
            if (num == it)
                return track.getName();
            ++it;
        }
        return null;
    }
        
    private void updateActualHeight()
    {
        // The height comes from the cell just past the last piece's exit: half a tile along
        // fin.forward and half a vertical tile along fin.up, converted by getTilexyz. The cast to
        // int truncates toward zero, so a y of 2.7 gives 2 and -1.5 gives -1; an empty circuit
        // resets the height to 0.
        if (circuit_tracks.Count > 0)
        {
            Transform lastTr = getLastTrack().getObj().transform.FindChild("fin");
            Vector3 posSiguTr = lastTr.position + lastTr.forward * tablero.getTileSize()/2 + lastTr.up * tablero.getTileUpSize()/2;
            Vector3 PosConvert = tablero.getTilexyz(posSiguTr);   

            actual_h = (int)PosConvert.y;
        }
        else
        {
            actual_h = 0;
        }
    }

    /// <summary>
    /// Appends an already created track to circuit_tracks and extends every lane with one spline of
    /// its Spline component, converted to world space. del is true whenever a previous piece exists
    /// and false only for the start piece. The circuit state is recomputed at the end, which reads
    /// both the first and the last piece.
    /// </summary>
    private void addTrackToCircuit(Track track, bool del)
    {
        GameObject obj = track.getObj();
        circuit_tracks.Add(track);
        Spline spline = obj.GetComponent<Spline>();
        //Se añaden las spline del track al circuito
        for (int i = 0; i < CircuitSplines.Count; ++i) 
        {
            if(del) {
                // Drops the last point of the lane before appending, so each piece after the start
                // adds its point count minus one. deleteTrack removes splines[0].point_list.Count
                // - 1 points to match, which keeps the two in step while the chosen spline has as
                // many points as spline 0.
                CircuitSplines[i].point_list.RemoveAt(CircuitSplines[i].point_list.Count - 1);
            }

            // Lane choice, traced for a piece with 3 splines after lastIndexes [-1,-1,-1]: each
            // lane takes Random.Range(0, 3), an int from 0 to 2, say [2,0,2]. The next 3-spline
            // piece reuses 2, 0 and 2. A 2-spline piece then re-rolls lanes 0 and 2 because 2 >=
            // 2, and keeps lane 1 on 0. A 1-spline piece uses spline 0 and resets the entry to -1.
            int selectedSplineIdx = 0;
            List<_spline> splines_ = spline.GetSplines();

            // First track is always the spline 0
            if(splines_.Count == 1) {
                selectedSplineIdx = 0;
                // Reset the lastindexes of special tracks that has to continue the same
                lastIndexes[i] = -1;
            }
            else if ((lastIndexes[i] == -1) || (lastIndexes[i] >= splines_.Count)) {
                //If its a no ground tunnel
                if(track.getTrapID() == 5) {
                    // With trap ID 5, a fresh choice comes from GetIndexNoGround instead of a
                    // random spline.
                    selectedSplineIdx = spline.GetIndexNoGround();
                }
                else {
                    selectedSplineIdx = UnityEngine.Random.Range(0, splines_.Count);
                }
                lastIndexes[i] = selectedSplineIdx;
            }
            // If it's a special track that has to continue the same spline, use the last one
            else {
                selectedSplineIdx = lastIndexes[i];

                // A lane that continues onto a piece with trap ID 5 keeps its spline unless
                // isGroundSpline reports it. In that case the lane moves to GetIndexNoGround, and
                // that index is remembered for the pieces that follow.
                if(track.getTrapID() == 5) {

                    if(spline.isGroundSpline(selectedSplineIdx)) {
                        selectedSplineIdx = spline.GetIndexNoGround();
                        lastIndexes[i] = selectedSplineIdx;
                    }
                }
            }

            List<Vector3> point_list = splines_[selectedSplineIdx].point_list;
            // Points are kept in the template's local space and converted with this piece's
            // transform, so the lane follows wherever the piece was placed.
            for (int j = 0; j < point_list.Count; ++j) {
                CircuitSplines[i].point_list.Add(obj.transform.TransformPoint(point_list[j]));
            }
        }
        updateCircuitState();
    }


    //Puede ser para combinar tracks ya hechos
    public void combineTracks()
    {
        // Static-batches the children of this GameObject, which is where addTrackToCircuit parents
        // every placed piece.
        StaticBatchingUtility.Combine(this.gameObject);
    }
    //Para una track repetida con la misma textura y material
    //Add track normal, add track x2, add track escalado
    public void addTrackToCircuit(string name, bool construction = false, string trapID = null)
    {
        // Public entry for placing a piece by template name after the existing chain. The circuit
        // must already hold the start piece, since its last element is read without a count check.
        // Under restrictions the call returns at maxNumTracks before anything else happens.
        // construction is passed to addTrackToBoard as loading, which skips the entry, exit and
        // occupancy checks.
        if (SceneManager.Instance.WithRestrictions())
        {
            if (circuit_tracks.Count == maxNumTracks)
            {
                return;
            }
        }

        Track t = getTrack(name);
        GameObject obj = t.getObj(); //objeto track original a instanciar
        GameObject objLastTrack = circuit_tracks[circuit_tracks.Count - 1].getObj();
        Transform lastTr = objLastTrack.transform.FindChild("fin");
        Vector3 posicionNewTr;

        // The main trigger goes to the previous piece's "respawn" child when it has one, otherwise
        // to its fin. The piece itself is always placed at the fin.
        Transform respawn = objLastTrack.transform.FindChild("respawn");
        if(respawn) {
            posicionNewTr = respawn.position;
        }
        else {
            posicionNewTr  = lastTr.position;
        }

        // Board cells are marked here only when the piece fits. Without restrictions the piece is
        // created even when it does not fit, and its cells stay unmarked.
        bool fits = addTrackToBoard(t, lastTr, true, construction);

        if (!SceneManager.Instance.WithRestrictions() || fits) {
            GameObject newObj = Instantiate (obj, lastTr.position, lastTr.rotation) as GameObject;
            // The clone receives the template's spline lists and no-ground indices by reference,
            // so the template and all its clones share those list objects.
            newObj.GetComponent<Spline>().splines = obj.GetComponent<Spline>().splines;
            newObj.GetComponent<Spline>().nogroundIndxs = obj.GetComponent<Spline>().nogroundIndxs;

            Track new_track = new Track (name, newObj, t.getTiles(), t.isSpecial(), t.getExtCheckpoints());
            // The suffix is the index the piece is about to take in circuit_tracks. For example, a
            // piece added to a 4-piece circuit becomes name_4 at index 4, and setActualTrackByName
            // parses that suffix back.
            new_track.getObj().name += "_" + circuit_tracks.Count;
            newObj.transform.parent = this.transform;
            new_track.setMaterialID (0);

            // trapID arrives as text: null or empty skips it, and a non-numeric value makes
            // Convert.ToInt32 throw a FormatException.
            if(!String.IsNullOrEmpty (trapID))
                new_track.setTrapID (Convert.ToInt32 (trapID));

            if(name != META_NAME)
            {
                // Add track to Circuit
                TriggersManager.Instance.addTrigger ("track", name, posicionNewTr, lastTr.rotation, false);
                // The main trigger is added before the piece joins the circuit. The auto trigger
                // follows, with the new piece count as its index.
                addTrackToCircuit(new_track, true);

                TriggersManager.Instance.addAutoTrigger(name, circuit_tracks.Count, false);

                //Añadir los triggers de checkpoints externos siempre
                if(new_track.hasExtCheckpoint()) {
                    // Adds one extra trigger per external checkpoint child, in stored index order;
                    // pieces whose name contains "loop" pass true as the last argument.
                    // deleteTrack later removes these by counting back from the trigger count, so
                    // they must remain the most recent triggers.
                    List<int> chckpoints = new_track.getExtCheckpoints();

                    for(int i = 0; i < chckpoints.Count; ++i) {
                        Transform chckPoint = new_track.getObj().transform.GetChild(chckpoints[i]);
                        TriggersManager.Instance.addTrigger ("track", name, chckPoint.position, chckPoint.rotation, name.Contains("loop"));
                    }
                }
            }
            else
            {
                // The finish trigger is pushed trigger_meta_offset units along the previous fin's
                // forward axis instead of sitting at the fin. For example, a fin at (0,0,0) facing
                // +z puts the trigger at (0,0,75).
                Vector3 pos_trigger = lastTr.position;
                pos_trigger += lastTr.forward * trigger_meta_offset;
                
                // Add track to Circuit
                TriggersManager.Instance.addTrigger ("track", name, pos_trigger, lastTr.rotation, false);
                addTrackToCircuit(new_track, true);

                // The last auto checkpoint is replaced by a finish auto trigger indexed by the
                // current trigger count. When the meta piece is removed, deleteTrack restores the
                // checkpoint through restoreAutoTriggerDeletedByMeta.
                TriggersManager.Instance.deleteLastAutoCheckpoint();
                TriggersManager.Instance.addAutoTrigger(name, TriggersManager.Instance.GetNumTriggers(), true);
            }
                
        }

        // These run even when the piece was rejected, so the selection, height and caps always
        // follow the current last piece.
        actual_track = circuit_tracks.Count - 1;
        updateActualHeight ();
        updateTapa ();
    }

    /// <summary>
    /// Places obj as the start piece, first giving it the start template's spline lists by
    /// reference. On an empty circuit the piece is added only when addTrackToBoard accepts its
    /// pose, with no external checkpoints and no junction point dropped. With exactly one piece,
    /// the old start is removed and the call repeats, which then takes the empty-circuit branch.
    /// With more pieces, only the spline copy happens.
    /// </summary>
    public void addSalidaToCircuit(GameObject obj) {
        GameObject obj_salida = Instance.getTrack("t_r_l6_salida").getObj();
        obj.GetComponent<Spline>().splines = obj_salida.GetComponent<Spline>().splines;
        obj.GetComponent<Spline>().nogroundIndxs = obj_salida.GetComponent<Spline>().nogroundIndxs;

        if (circuit_tracks.Count == 0) 
        {
            string name = SALIDA_NAME;
            Track new_track = tracks[name];

            List<Vector3> temp = new_track.getTiles();
            bool fits = addTrackToBoard (new_track, obj.transform, true);

            if(fits) {
                // And to the circuit
                Track track = new Track(name, obj, new_track.getTiles(), new_track.isSpecial(), new List<int>());
                track.setMaterialID (0);
                addTrackToCircuit (track, false);

                //Añadimos trigger
                TriggersManager.Instance.addTrigger ("track", name, obj.transform.position, obj.transform.rotation, false);
                // The start's auto trigger gets index 1, since the circuit now holds exactly one
                // piece.
                TriggersManager.Instance.addAutoTrigger (name, circuit_tracks.Count, true);
            }

            updateActualHeight ();
        } else if (circuit_tracks.Count == 1) 
        {
            deleteSalidaCircuit ();
            addSalidaToCircuit (obj);
        }

    }

    /// <summary>
    /// Marks the grid cells covered by a piece whose entry is at lastObj when b is true, and frees
    /// them when b is false. On any failed check it returns false without changing the board. To
    /// place a piece, callers pass the previous piece's fin as lastObj. To free it, they pass the
    /// piece's own transform, which matches because pieces are created at that fin's position and
    /// rotation.
    /// </summary>
    public bool addTrackToBoard(Track track, Transform lastObj, bool b, bool loading = false)
    {
        bool special = track.isSpecial();
        List<Vector3> tiles = track.getTiles();
        GameObject obj = track.getObj();

        // Entry cell: the point half a tile ahead of and half a vertical tile above lastObj,
        // converted by getTilexyz. The exit cell below repeats this from the piece's own fin,
        // rotated by lastObj, and steps half a tile back along the fin's rotated forward axis.
        Vector3 posicionNewTr = lastObj.position + lastObj.forward * tablero.getTileSize()/2 + lastObj.up * tablero.getTileUpSize()/2;
        Vector3 positionBoardActual = tablero.getTilexyz(posicionNewTr);   

        //Cogemos el punto_fin del nuevo objeto
        Transform newF = track.getObj().transform.FindChild("fin");
        // The fin is expressed in the template's local space and then rotated by lastObj, so the
        // exit is computed as if the piece already stood at lastObj, before any clone exists.
        Vector3 fin2 = track.getObj().transform.InverseTransformPoint(newF.position);

        //Se lo pasamos a world coord desde el lastObj y con la altura del track lo colocamos sobre el punto actual.
        fin2 = lastObj.rotation * fin2;

        Vector3 rotForward =  lastObj.rotation * (newF.localRotation * Vector3.forward);
        Vector3 rotUp = lastObj.rotation * (newF.localRotation * Vector3.up);

        //posicion del nuevo track
        Vector3 posSiguTr = lastObj.position + fin2 - rotForward * tablero.getTileSize()/2 + rotUp * tablero.getTileUpSize()/2;

        //Convertimos la posicion al tablero
        Vector3 newPosSiguTr = tablero.getTilexyz(posSiguTr);
        
        string lastTrackName = string.Empty;
        if(circuit_tracks.Count > 0) {
            lastTrackName = circuit_tracks[(circuit_tracks.Count - 1)].getName();
        }
        

        //Comprobamos si hemos añadido la opcion o la hemos borrado y señalamos si la pieza esta dentro del board o no
        if (b == true && !loading) {
            if (!(positionBoardActual.x < tablero.getWidth()))
                return false;
            if (!(positionBoardActual.x >= 0))
                return false;
            if (!(positionBoardActual.z < tablero.getHeight()))
                return false;
            if (!(positionBoardActual.z >= 0))
                return false;
            if (!(Mathf.Abs(positionBoardActual.y) <= tablero.getUpMin(true))) {
                return false;
            }
            //Si el destino esta dentro del foreach buscador se sale fuera del foreach y continua
            if (!(newPosSiguTr.x < tablero.getWidth()))
                return false;
            if (!(newPosSiguTr.x >= 0))
                return false;
            if (!(newPosSiguTr.z < tablero.getHeight()))
                return false;
            if (!(newPosSiguTr.z >= 0))
                return false;
            if (!(Mathf.Abs(newPosSiguTr.y) <= tablero.getUpMin(true)))
            {
                return false;
            }
        }

        //Si no hay error a continuacion se toma la lista de tiles propia del track 
        //mas la posicion del board (x,y,z), y se coloca todo eso en una lista new_tiles con la nueva posicion del track

        List<Vector3> new_tiles = new List<Vector3>();
        // Each tile offset is laid along lastObj's right, up and forward axes from the entry cell,
        // then rounded. Example: with lastObj yawed 90 degrees (forward +x, right -z), entry
        // (10,0,5) and tile (1,0,2), moving 2 along +x and 1 along -z gives (12,0,4).
        // Mathf.RoundToInt sends exact halves to the even integer.
        for (int i=0;i < tiles.Count; i++)
        {
            // Identificar la rotacion de la nueva pista
            //Vector3.up / right / forward
            Vector3 find_tile = tiles[i]; //x y z
            Vector3 me_ubico = positionBoardActual;
            Vector3 ejey = lastObj.transform.up * find_tile.y;
            Vector3 ejez = lastObj.transform.forward * find_tile.z;
            Vector3 ejex = lastObj.transform.right * find_tile.x;
            me_ubico += ejey + ejez + ejex;
            me_ubico.x = Mathf.RoundToInt (me_ubico.x);
            me_ubico.y = Mathf.RoundToInt (me_ubico.y);
            me_ubico.z = Mathf.RoundToInt (me_ubico.z);
            // A tile outside the board fails in every mode, removal and loading included; an
            // occupied cell fails only when placing without loading. Nothing is written until
            // every tile has passed, and then setUsed writes b to all of them, so a failure leaves
            // the board untouched.
            if(me_ubico.x < tablero.getWidth() && me_ubico.x >= 0 && me_ubico.z < tablero.getHeight() && me_ubico.z >= 0)
            {
                //Comprobacion si hay un hueco ya en el board. Si lo hay se sale y no continua   
                if (tablero.getUsed(me_ubico) && b && !loading)
                {
                    return false;
                }
                new_tiles.Add(me_ubico);
            }
            else
            {
                return false;
            }

        }

        //Una vez se comprueba que la lista con las nuevas piezas es correcta y todas caben en el board y no hay huecos se completa el board
        for (int i=0;i < new_tiles.Count; i++)
        {
            //Si coinciden cada tile con la posicion actual se colocan en board True a diferencia del false
            tablero.setUsed(new_tiles[i], b);
        }

        // Refresh Ambient Assets
        EnvironmentsManager.Instance.validateExtAssets();

        // Reaching here means the board was updated, and EnvironmentsManager has been asked to
        // revalidate its assets against it.
        return true;
    }


    /// <summary>
    /// Removes the last piece unless only the start piece remains; the start is removed by
    /// deleteSalidaCircuit instead. The piece's trap and fence go back to AssetsManager and
    /// FenceManager with false. Then the piece leaves the list, its cells are freed, its lane
    /// points are trimmed, its GameObject is destroyed and its triggers are deleted. Height and
    /// circuit state are recomputed in both cases, which expects the start piece to still be in the
    /// list.
    /// </summary>
    public void deleteTrack()
    {
        int number_of_track = circuit_tracks.Count;
        actual_track = number_of_track - 1;

        if(number_of_track > 1) {
            Track track = circuit_tracks[number_of_track - 1];
            GameObject obj = track.getObj();
            //Miramos que ultima pista hay para ir al board y ponerla a false

            // Get the Trigger ID before delete it
            string trapID = track.getTrapID().ToString();

            // Check Scenario Trap: If the track has a Trap, active the AddAssetButton
            if (track.getTrapID() != -1)
            {
                AssetsManager.Instance.addAssetActualTrack (track.getTrapID(), false);
            }

            //Check Scenario Fence:
            FenceManager.Instance.addFenceActualTrack (track.getFenceID(), false);

            circuit_tracks.RemoveAt (number_of_track - 1); //eliminamos la pista de la lista
            // Frees the cells from the piece's own transform, which equals the pose of the
            // previous fin it was created at, so the same cells are cleared as were marked.
            addTrackToBoard(track, obj.transform, false); //eliminamos la pista del board
            
            //Delete spline points
            int nPointsToDelete = 0;
            for (int i = 0; i < CircuitSplines.Count; ++i) 
            {
                // The count comes from spline 0 of the piece, whatever spline each lane used,
                // minus one for the junction point dropped when the piece was added. For example,
                // a piece with 6 points per spline removes the last 5 points of each lane.
                nPointsToDelete = obj.GetComponent<Spline>().splines[0].point_list.Count - 1;
                CircuitSplines[i].point_list.RemoveRange(CircuitSplines[i].point_list.Count - nPointsToDelete, nPointsToDelete);
            }
            Destroy(obj);

            // ********* BORRAR TRIGGERS *********
            int numTriggers = TriggersManager.Instance.GetNumTriggers ();

            // Primero eliminar el trigger Principal
            TriggersManager.Instance.deleteTrigger ("TriggerTrack", numTriggers);


            // Segundo eliminar los triggers de CheckPoints
            if(track.hasExtCheckpoint()) {
                int nExtCheckpoints = track.getExtCheckpoints().Count;
                int it = 1;

                while(it <= nExtCheckpoints) {
                    TriggersManager.Instance.deleteTrigger ("TriggerTrack", numTriggers - it);
                    ++it;
                }
            }
            actual_track = circuit_tracks.Count - 1;

            //Restore OneFinishTrigger
            if(track.getName() == META_NAME) {
                // Removing the finish undoes the auto trigger swap made when it was added, using
                // the remaining piece count.
                TriggersManager.Instance.restoreAutoTriggerDeletedByMeta(circuit_tracks.Count);
            }
        }

        
        updateActualHeight();
        updateCircuitState();
        
    }

    /// <summary>
    /// Removes the start piece at index 0 and frees its cells. addSalidaToCircuit calls it to place
    /// the start again, and clearCircuitTracks calls it once every other piece is gone. Points are
    /// trimmed from the end of each lane, and trigger 1 is deleted.
    /// </summary>
    public void deleteSalidaCircuit() 
    {
        Track track = circuit_tracks[0];
        GameObject obj = track.getObj();

        circuit_tracks.RemoveAt(0);
        addTrackToBoard(track, obj.transform, false);

        val = circuit_tracks.Count;
        //Delete spline points
        int nPointsToDelete = 0;
        for (int i = 0; i < CircuitSplines.Count; ++i) 
        {
            //Si el numero de circuit tracks se encuentra a 0 hay que borrar el 1º punto que no está
            //atatcado al track, en caso de que este los puntos que se crean pertenecen al destino del track y
            //si se borra el ultimo track que es el ultimo punto de la spline al borrar la pista el track de delante estalla.
            if(circuit_tracks.Count != 0) {
                nPointsToDelete = obj.GetComponent<Spline>().splines[0].point_list.Count - 1;
            }
            else {
                nPointsToDelete = obj.GetComponent<Spline>().splines[0].point_list.Count;
            }
            // With 6 points per spline and no piece left after it, 6 points are removed from each
            // lane; if pieces remained, 5 would be removed.
            CircuitSplines[i].point_list.RemoveRange(CircuitSplines[i].point_list.Count - nPointsToDelete, nPointsToDelete);
        }
        TriggersManager.Instance.deleteTrigger ("TriggerTrack", 1);
    }

    /// <summary>
    /// Moves the start piece to new_pos and rotation. Its cells are freed at the old pose, and
    /// every lane is cleared and refilled from a spline of the start piece. TriggerTrack_1 is then
    /// moved trigger_salida_offset units ahead along the new forward axis, and the cells are marked
    /// again at the new pose. Because every lane is cleared first, the rebuilt lanes contain only
    /// the start piece's points.
    /// </summary>
    public void modifySalidaTrack(Vector3 new_pos, Quaternion rotation) {
        Track track = circuit_tracks[0];
        GameObject obj = track.getObj();

        addTrackToBoard(track, obj.transform, false);
        obj.transform.position = new_pos;
        obj.transform.rotation = rotation;
        Spline spline = obj.GetComponent<Spline>();

        for (int i = 0; i < CircuitSplines.Count; ++i) {
            CircuitSplines[i].point_list.Clear();
        }

        for (int i = 0; i < CircuitSplines.Count; ++i) 
        {
            List<_spline> splines_ = spline.GetSplines();
            List<Vector3> point_list;
            // Each lane draws its own random index, so lanes may follow different splines of the
            // start; lastIndexes is not touched.
            int randSpline = UnityEngine.Random.Range(0, splines_.Count);
            point_list = splines_[randSpline].point_list;

            for (int j = 0; j < point_list.Count; ++j) {
                CircuitSplines[i].point_list.Add(obj.transform.TransformPoint(point_list[j]));
            }
        }

        string trigName = "TriggerTrack_" + 1;
        Transform trigger = TriggersManager.Instance.getTriggerGameObject("track", trigName).transform;
        trigger.position = obj.transform.position + obj.transform.forward * trigger_salida_offset;
        trigger.rotation = obj.transform.rotation;

        addTrackToBoard(track, obj.transform, true);  
    }
    
    
    /// <summary>
    /// Draws editor gizmos: each lane as cubes joined by lines, coloured yellow, blue and red for
    /// lanes 0 to 2, with any further lane keeping the last colour set. Each used board cell then
    /// gets a translucent red cube.
    /// </summary>
    public void OnDrawGizmos()
    {
        //Origen del circuito es el path compuesto por multiples tracks: track[0].track[1].track[2]
        for (int i = 0; i < CircuitSplines.Count; ++i) 
        {
            List<Vector3> point_list = CircuitSplines[i].point_list;
            if(i == 0) {
                Gizmos.color = Color.yellow;
            }
            else if(i == 1) {
                Gizmos.color = Color.blue;        
            }
            else if(i == 2) {
                Gizmos.color = Color.red;          
            }


            for (int j = 0; j < point_list.Count; ++j)
                Gizmos.DrawCube (point_list[j], new Vector3(2.5f,2.5f,2.5f));
            for (int j = 0; j < point_list.Count; ++j)
            {
                int k = j + 1;
                if (k < point_list.Count)
                    Gizmos.DrawLine(point_list[j], point_list[k]);
            }
        }

        // Se dibujan cubos para mostrar las posiciones del board donde pueden o no colocarse los tracks
        Gizmos.color = new Color(1, 0, 0, 0.3f);
        for (int y = 0; y < tablero.getUpMax(false); ++y)
        {
            // board_matrix is a flat array ordered by layer, then row, then column: index =
            // y*width*height + z*width + x. For example, with width 40 and height 40, the cell at
            // x 3, z 2, layer 1 is 1600 + 80 + 3 = 1683.
            int offsetY = (y * tablero.getWidth() * tablero.getHeight());
            for(int z = 0; z < tablero.getHeight(); ++z)
            {
                int offsetZ = (z * tablero.getWidth());
                for(int x = 0; x < tablero.getWidth(); ++x)
                {
                    int offsetX = (offsetY + offsetZ + x);
                    //Se añade al circuito
                    if (tablero.board_matrix[offsetX])
                    {
                        // Cubes sit at cell centres, since column x spans x*tileSize to
                        // (x+1)*tileSize. The vertical position starts from a fixed 50 and adds
                        // the layer mapped by UnconvertHeightToZeroRange times the vertical tile
                        // size, plus half a vertical tile.
                        float posz = z * tablero.getTileSize() + tablero.getTileSize()/2;
                        float posx = x * tablero.getTileSize() + tablero.getTileSize()/2;
                        float posy = 50.0f;
                        posy += tablero.UnconvertHeightToZeroRange(y) * tablero.getTileUpSize() + tablero.getTileUpSize()/2;
                        Vector3 pos = new Vector3 (posx,posy,posz);
                        Gizmos.DrawCube(pos, new Vector3 (tablero.getTileSize(), tablero.getTileUpSize(), tablero.getTileSize()));
                    }
                }
            }
        }
    }
        

    //Returns actual number of tracks on board and the actual size of circuit
    public int getCircuitSize()
    {
        return circuit_tracks.Count;
    }

    //Returns an specific track
    public Track getCircuitTrack(int num)
    {
        // Throws ArgumentOutOfRangeException for num outside 0 to Count - 1.
        return circuit_tracks[num];
    }

    public Vector3 getSplinePoint(int path, int num) {
        // path selects the lane, from 0 to numSplines - 1, and num selects a point within it.
        return CircuitSplines[path].point_list[num];
    }

    public int getSplineSize(int path) {
        return CircuitSplines[path].point_list.Count;
    }

    public List<Track> getCircuitTracks() {
        // Returns the live list, so a caller's changes alter the circuit directly.
        return circuit_tracks;
    }

    public void changeMaterial(int mat_id)
    {
        // Applies to the selected piece, so actual_track must index an existing piece.
        Track track = getActualTrack();
        track.setMaterialID(mat_id);
    }

    public void plusActualTrack()
    {
        // Clamped to the last index; on an empty circuit actual_track stays as it was.
        actual_track = actual_track < (circuit_tracks.Count - 1) ? actual_track + 1 : actual_track;
    }

    //Sets new actual_track value
    public void minusActualTrack()
    {
        actual_track = actual_track > 0 ? actual_track - 1 : 0;
    }
    //Sets new actual_track if it exist
    public void setActualTrack(int id)
    {
        // The outgoing piece gets setMaterialID with its own current ID before the index moves.
        // After the switch, the editor's trap, fence and material buttons are refreshed, and the
        // new piece's SkinSelector receives 1.0 through setSelectedShaderValue.
        Track t = getActualTrack();
        if(t != null) {
            t.setMaterialID(t.getMaterialID());
        }

        actual_track = id;

        EditorManager.Instance.updateTrapsButtons();
        EditorManager.Instance.updateFenceButtons();
        EditorManager.Instance.UpdateMaterialButtons();

        Instance.getActualTrack().getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1.0f);
    }

    public int setActualTrackByName(string name) {
        // Maps a piece's GameObject name to its circuit index: the start name gives 0, and any
        // other name gives the number after its last underscore, as added by addTrackToCircuit.
        // For example, "t_e_x2_7" selects and returns 7. A name containing the finish name first
        // selects the last piece, and its suffix is then parsed like any other.
        if(name == "t_r_l6_salida") {
            setActualTrack(0);
            return 0;
        }

        if(name.Contains("t_r_l4_meta")) {
            int ID = circuit_tracks.Count - 1;
            setActualTrack(ID);
        }

        int pos = name.LastIndexOf("_") + 1;
        if(pos != -1) {
            string substr = name.Substring(pos, name.Length - pos);
            // Convert.ToInt32 throws on a non-numeric or empty tail, and the catch turns that into
            // -1 without changing the selection.
            try {
                int ID = Convert.ToInt32(substr);
                setActualTrack(ID);
                return ID;
            }
            catch  {
                return -1;
            }
        }
        return -1;
    }

    //Returns actual track object
    public Track getActualTrack()
    {
        // Indexes circuit_tracks directly, so an empty circuit throws here.
        return circuit_tracks[actual_track];
    }

    //Returns actual track ID
    public int getActualTrackID()
    {
        return actual_track;
    }


    //Returns last track
    public Track getLastTrack()
    {
        // Requires a non-empty circuit; when the start piece is the only one, it is the piece
        // returned.
        return circuit_tracks[circuit_tracks.Count - 1];
    }
        
    /// <summary>
    /// Empties the circuit in order. deleteTrack runs once for each piece after the start, each
    /// time removing the current last one, and deleteSalidaCircuit then removes the start, so
    /// cells, lane points and triggers are all released. The list is cleared again, and every child
    /// of this object, where pieces are parented, is destroyed at the end of the frame by Unity's
    /// Destroy.
    /// </summary>
    public void clearCircuitTracks()
    {
        if (circuit_tracks.Count > 0) {
            int numTracks = getCircuitSize();
            for (int i = 0; i < numTracks - 1; ++i) {
                deleteTrack ();
            }
            deleteSalidaCircuit ();
            actual_track = 0;
        }

        circuit_tracks.Clear();

        foreach(Transform c in this.transform) {
            Destroy(c.gameObject);
        }
    }

    /// <summary>
    /// Dry run of addTrackToBoard for placing track after lastObj: it never writes to the board.
    /// The piece tested is the variant GetPrevSustitutionName would actually place, such as the In
    /// entry of a family instead of its plain piece, and that lookup needs a non-empty circuit.
    /// Without restrictions every piece is valid; otherwise a full circuit, or one whose state is
    /// closed or open, rejects the piece before any cell is examined.
    /// </summary>
    public bool isValidTrackonBoard(Track track, Transform lastObj) {
        Pair<string, string> previousNames = GetPrevSustitutionName(track.getObj());
        Track final_track = getTrack(previousNames.Second);

        if (!SceneManager.Instance.WithRestrictions())
        {
            return true;
        }

        // CStates.open is set when the finish is last, and closed when the loop meets the start, so
        // both mean nothing more may be attached.
        if (circuit_tracks.Count == maxNumTracks || circuit_state == (sbyte)CStates.closed || circuit_state == (sbyte)CStates.open)
        {
            return false;
        }

        GameObject obj = final_track.getObj();

        //Cogemos el track objetivo
        Vector3 posicionNewTr = lastObj.position + lastObj.forward * tablero.getTileSize()/2 + lastObj.up * tablero.getTileUpSize()/2;
        Vector3 positionBoardActual = tablero.getTilexyz(posicionNewTr);   

        //Cogemos el punto_fin del nuevo objeto
        Transform newF = obj.transform.FindChild("fin");
        Vector3 fin2 = obj.transform.InverseTransformPoint(newF.position);

        //Se lo pasamos a world coord desde el lastObj y con la altura del track lo colocamos sobre el punto actual.
        fin2 = lastObj.rotation * fin2;

        Vector3 rotForward =  lastObj.rotation * (newF.localRotation * Vector3.forward);
        Vector3 rotUp = lastObj.rotation * (newF.localRotation * Vector3.up);

        //posicion del nuevo track
        Vector3 posSiguTr = lastObj.position + fin2 - rotForward * tablero.getTileSize()/2 + rotUp * tablero.getTileUpSize()/2;

        //Convertimos la posicion al tablero
        Vector3 newPosSiguTr = tablero.getTilexyz(posSiguTr);
        
        string lastTrackName = string.Empty;
        if(circuit_tracks.Count > 0) {
            lastTrackName = circuit_tracks[(circuit_tracks.Count - 1)].getName();
        }

        //Comprobamos si hemos añadido la opcion o la hemos borrado y señalamos si la pieza esta dentro del board o no
        if (!(positionBoardActual.x < tablero.getWidth()))
            return false;
        if (!(positionBoardActual.x >= 0))
            return false;
        if (!(positionBoardActual.z < tablero.getHeight()))
            return false;
        if (!(positionBoardActual.z >= 0))
            return false;
        if (!(Mathf.Abs(positionBoardActual.y) <= tablero.getUpMin(true))) {
            return false;
        }
        //Si el destino esta dentro del foreach buscador se sale fuera del foreach y continua
        if (!(newPosSiguTr.x < tablero.getWidth()))
            return false;
        if (!(newPosSiguTr.x >= 0))
            return false;
        if (!(newPosSiguTr.z < tablero.getHeight()))
            return false;
        if (!(newPosSiguTr.z >= 0))
            return false;
        if (!(Mathf.Abs(newPosSiguTr.y) <= tablero.getUpMin(true)))
        {
            return false;
        }

        
        //Si no hay error a continuacion se toma la lista de tiles propia del track 
        //mas la posicion del board (x,y,z), y se coloca todo eso en una lista new_tiles con la nueva posicion del track
        List<Vector3> tiles = final_track.getTiles();
        List<Vector3> new_tiles = new List<Vector3>();


        // Same tile mapping as addTrackToBoard; any tile off the board or on a used cell rejects
        // the piece.
        for (int i=0;i < tiles.Count; i++)
        {
            // Identificar la rotacion de la nueva pista
            //Vector3.up / right / forward
            Vector3 find_tile = tiles[i]; //x y z
            Vector3 me_ubico = positionBoardActual;
            Vector3 ejey = lastObj.transform.up * find_tile.y;
            Vector3 ejez = lastObj.transform.forward * find_tile.z;
            Vector3 ejex = lastObj.transform.right * find_tile.x;
            me_ubico += ejey + ejez + ejex;
            me_ubico.x = Mathf.RoundToInt (me_ubico.x);
            me_ubico.y = Mathf.RoundToInt (me_ubico.y);
            me_ubico.z = Mathf.RoundToInt (me_ubico.z);
            
            if(me_ubico.x < tablero.getWidth() && me_ubico.x >= 0 && me_ubico.z < tablero.getHeight() && me_ubico.z >= 0)
            {
                //Comprobacion si hay un hueco ya en el board. Si lo hay se sale y no continua   
                if (tablero.getUsed(me_ubico))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        return true;
    }

    public int getActualHeight()
    {
        return actual_h;
    }

    public void setActualHeight(int height)
    {
        // Overwrites the value from updateActualHeight; the next add or delete replaces it again.
        actual_h = height;
    }

    public int getNumTotalTracks() {
        // Counts registered templates, not the pieces in the circuit.
        return tracks.Count;
    }


    /// <summary>
    /// Circuit states kept as sbyte in circuit_state. This class sets only open, closed and under;
    /// downloaded and scanned are only compared, in isDownloaded and isScaned.
    /// </summary>
    public enum CStates
    {
        open = 0,
        closed = 1,
        under = 2,
        downloaded = 3,
        scanned = 4
    };
    /// <summary>
    /// Derives the state from the two ends of the chain. A last piece named META_NAME makes it
    /// open. Otherwise the loop is closed when the last fin lies within 1 unit of the first piece's
    /// origin, so a distance of 0.4 closes it and 1.0 does not. Anything else is under
    /// construction. At least one piece is needed, since both ends are read by index.
    /// </summary>
    private void updateCircuitState() {
        int size = circuit_tracks.Count;
        Track lastTrack = circuit_tracks[size -1];
        Track firstTrack = circuit_tracks[0];
        
        if(lastTrack.getName() == META_NAME) {
            setCircuitStateOpen();
        }
        else {
            Vector3 lastPosition = lastTrack.getObj().transform.FindChild("fin").transform.position;
            Vector3 firstPosition = firstTrack.getObj().transform.position;
            float diff = Vector3.Distance(lastPosition, firstPosition);
            
            if(diff < 1.0f) {
                setCircuitStateClosed();
            }
            else {
                // setCircuitStateUnder hides the start's "tapa" and closeSalida then shows it
                // again, so the net result is "tapa" visible with ini/t_1 and ini/t_2 hidden.
                setCircuitStateUnder();
                closeSalida();
            }
        }
    }

    private void setCircuitStateUnder() {
        if (circuit_tracks.Count > 0) {
            circuit_state = (sbyte)CStates.under;
            // Needs a "tapa" child on the start piece, since FindChild returns null when it is
            // absent.
            GameObject tapa = circuit_tracks[0].getObj().transform.FindChild("tapa").gameObject;
            tapa.SetActive(false);
                    
        } else {
            circuit_state = -1;
        }
    }

    /// <summary>
    /// Shows the start piece's "tapa" child and hides t_1 and t_2 under its "ini" child; the open
    /// and under states both end here.
    /// </summary>
    public void closeSalida() {
        //cerrar la salida
        GameObject tapa = circuit_tracks[0].getObj().transform.FindChild("tapa").gameObject;
        tapa.SetActive(true);
        //quitamos las tapas parte alta y baja salida
        GameObject t1 = circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_1").gameObject;
        t1.SetActive(false);
        GameObject t2 = circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_2").gameObject;
        t2.SetActive(false);
    }

    /// <summary>
    /// Only hides "tapa"; t_1 and t_2 keep whatever state updateTapa or closeSalida left them in.
    /// </summary>
    public void openSalida() {
        GameObject tapa = circuit_tracks[0].getObj().transform.FindChild("tapa").gameObject;
        tapa.SetActive(false);
    }
    private void setCircuitStateOpen() {
        if (circuit_tracks.Count > 0) {
            circuit_state = (sbyte)CStates.open;
            closeSalida();
        } else {
            circuit_state = -1;
        }
    }
    private void setCircuitStateClosed() {
        if (circuit_tracks.Count > 0) {
            circuit_state = (sbyte)CStates.closed;
            openSalida();
        } else {
            circuit_state = -1;
        }
    }

    public sbyte getCircuitState()
    {
        return circuit_state;
    }

    /// <summary>
    /// Returns the constant for under, not the current state; compare it with getCircuitState.
    /// </summary>
    public sbyte getUnderConstruction() {
        return (sbyte)CStates.under;
    }
    public bool isOpen() {
        return circuit_state == (sbyte)CStates.open;
    }
    public bool isClosed() {
        return circuit_state == (sbyte)CStates.closed;
    }
    public bool isUnder() {
        return circuit_state == (sbyte)CStates.under;
    }
    public bool isDownloaded() {
        return circuit_state == (sbyte)CStates.downloaded;
    }
    public bool isScaned() {
        return circuit_state == (sbyte)CStates.scanned;
    }

    ///// Get a specific spline point
    public int getNearSplinePoint(Vector3 pos, int splineIndx) {
        // Linear scan for the point of lane splineIndx closest to pos. Among equally close points
        // the first one wins. When no point is nearer than 1000 units, or the lane is empty, index
        // 0 is returned.
        float distMin = 1000.0f;
        int closestPoint = 0;
        List<Vector3> point_list = CircuitSplines[splineIndx].point_list;
        for (int i = 0; i < point_list.Count; ++i) {
            float dist = Vector3.Distance(pos, point_list[i]);
            if(distMin > dist) {
                distMin = dist;
                closestPoint = i;
            }   
        }
        return closestPoint;
    }

    /// <summary>
    /// Same search, returning both the index and the point. The lane must hold at least one point,
    /// because point_list[closestPoint] is read even when nothing was found.
    /// </summary>
    public Pair<int, Vector3> getNearSplinePointPos(Vector3 pos, int splineIndx) {
        float distMin = 1000.0f;
        int closestPoint = 0;

        List<Vector3> point_list = CircuitSplines[splineIndx].point_list;
        for (int i = 0; i < point_list.Count; ++i) {
            float dist = Vector3.Distance(pos, point_list[i]);
            if(distMin > dist) {
                distMin = dist;
                closestPoint = i;
            }   
        }
        Pair<int, Vector3> returnPair = new Pair<int, Vector3>();
        returnPair.First  = closestPoint;
        returnPair.Second = point_list[closestPoint];

        return returnPair;
    }

    /// Get board center position
    public Vector3 getBoardCenterPosition(){
        return tablero.getCenterPosition();
    }


    /// <summary>
    /// Shows the cap for the open end of the chain, placed at the last piece's fin and turned 180
    /// degrees. With more than one piece, when the loop is not closed and the chain does not end
    /// with the finish, the cap is picked by name family and then by fence ID. A lone start piece
    /// gets tapa1, while a closed or finish-ended chain, or an empty one, hides every cap.
    /// Afterwards FenceManager.deactivateFin is called when a cap is active or when the last
    /// object's name begins with the finish name.
    /// </summary>
    public void updateTapa () 
    {

        // tapa1 stands for all eight caps because InstantiateTapas creates them together.
        if (tapa1 == null)
            InstantiateTapas ();

        if (circuit_tracks.Count > 1) 
        {
            // Reads the Track's name member for the finish comparison, while the branches below
            // use getName.
            if (!isClosed () && circuit_tracks [circuit_tracks.Count - 1].name != "t_r_l4_meta") 
            {
                // Family first, fence second: a hose piece always gets tapa_hose. x2 and tunnel
                // caps apply only to plain and In variants, so a last piece t_e_x2_Out with fence
                // 2 falls through to the standard tapa2.
                if (hoseName(circuit_tracks [circuit_tracks.Count - 1].getName())) 
                {
                    tapa1.SetActive (false);
                    tapa2.SetActive (false);
                    tapa3.SetActive (false);
                    tapa_hose.SetActive (true);
                    tapa_hose.transform.position = getLastTrack().getObj().transform.FindChild ("fin").transform.position;
                    tapa_hose.transform.rotation = getLastTrack().getObj().transform.FindChild("fin").transform.rotation;
                    tapa_hose.transform.Rotate (tapa1.transform.up, 180);
                    tapa_x2_1.SetActive(false);
                    tapa_x2_2.SetActive(false);
                    tapa_x2_3.SetActive(false);
                    tapa_tunnel.SetActive(false);
                }
                else if (x2NameTapa(circuit_tracks[circuit_tracks.Count - 1].getName()))
                {
                    // Fence IDs 1 to 3 select tapa_x2_1 to tapa_x2_3; any other fence ID on an x2
                    // piece changes no cap.
                    if(circuit_tracks[circuit_tracks.Count - 1].getFenceID() == 1)
                    {
                        tapa1.SetActive (false);
                        tapa2.SetActive (false);
                        tapa3.SetActive (false);
                        tapa_hose.SetActive(false);
                        tapa_x2_1.SetActive(true);
                        tapa_x2_2.SetActive(false);
                        tapa_x2_3.SetActive(false);
                        tapa_tunnel.SetActive(false);

                        tapa_x2_1.transform.position = getLastTrack().getObj().transform.FindChild ("fin").transform.position;
                        tapa_x2_1.transform.rotation = getLastTrack().getObj().transform.FindChild("fin").transform.rotation;
                        tapa_x2_1.transform.Rotate (tapa1.transform.up, 180);
                    }
                    else if(circuit_tracks[circuit_tracks.Count - 1].getFenceID() == 2)
                    {
                        tapa1.SetActive (false);
                        tapa2.SetActive (false);
                        tapa3.SetActive (false);
                        tapa_hose.SetActive(false);
                        tapa_x2_1.SetActive(false);
                        tapa_x2_2.SetActive(true);
                        tapa_x2_3.SetActive(false);
                        tapa_tunnel.SetActive(false);

                        tapa_x2_2.transform.position = getLastTrack().getObj().transform.FindChild ("fin").transform.position;
                        tapa_x2_2.transform.rotation = getLastTrack().getObj().transform.FindChild("fin").transform.rotation;
                        tapa_x2_2.transform.Rotate (tapa2.transform.up, 180);
                    }
                    else if(circuit_tracks[circuit_tracks.Count - 1].getFenceID() == 3)
                    {
                        tapa1.SetActive (false);
                        tapa2.SetActive (false);
                        tapa3.SetActive (false);
                        tapa_hose.SetActive(false);
                        tapa_x2_1.SetActive(false);
                        tapa_x2_2.SetActive(false);
                        tapa_x2_3.SetActive(true);
                        tapa_tunnel.SetActive(false);

                        tapa_x2_3.transform.position = getLastTrack().getObj().transform.FindChild ("fin").transform.position;
                        tapa_x2_3.transform.rotation = getLastTrack().getObj().transform.FindChild("fin").transform.rotation;
                        tapa_x2_3.transform.Rotate (tapa3.transform.up, 180);
                    }

                }
                else if(tunnelNameTapa(circuit_tracks[circuit_tracks.Count - 1].getName()))
                {
                    tapa1.SetActive (false);
                    tapa2.SetActive (false);
                    tapa3.SetActive (false);
                    tapa_hose.SetActive(false);
                    tapa_x2_1.SetActive(false);
                    tapa_x2_2.SetActive(false);
                    tapa_x2_3.SetActive(false);
                    tapa_tunnel.SetActive(true);

                    tapa_tunnel.transform.position = getLastTrack().getObj().transform.FindChild ("fin").transform.position;
                    tapa_tunnel.transform.rotation = getLastTrack().getObj().transform.FindChild("fin").transform.rotation;
                    tapa_tunnel.transform.Rotate (tapa1.transform.up, 180);
                }
                else if (circuit_tracks [circuit_tracks.Count - 1].getFenceID() == 1) 
                {
                    tapa1.SetActive (true);
                    tapa2.SetActive (false);
                    tapa3.SetActive (false);
                    tapa_hose.SetActive (false);
                    tapa_x2_1.SetActive(false);
                    tapa_x2_2.SetActive(false);
                    tapa_x2_3.SetActive(false);
                    tapa_tunnel.SetActive(false);

                    tapa1.transform.position = getLastTrack ().getObj ().transform.FindChild ("fin").transform.position;
                    tapa1.transform.rotation = getLastTrack ().getObj ().transform.FindChild ("fin").transform.rotation;
                    tapa1.transform.Rotate (tapa1.transform.up, 180);
                } 
                else if (circuit_tracks [circuit_tracks.Count - 1].getFenceID () == 2) 
                {
                    tapa1.SetActive (false);
                    tapa2.SetActive (true);
                    tapa3.SetActive (false);
                    tapa_hose.SetActive(false);
                    tapa_x2_1.SetActive(false);
                    tapa_x2_2.SetActive(false);
                    tapa_x2_3.SetActive(false);
                    tapa_tunnel.SetActive(false);

                    tapa2.transform.position = getLastTrack ().getObj ().transform.FindChild ("fin").transform.position;
                    tapa2.transform.rotation = getLastTrack ().getObj ().transform.FindChild ("fin").transform.rotation;
                    tapa2.transform.Rotate (tapa2.transform.up, 180);
                } 
                else if (circuit_tracks [circuit_tracks.Count - 1].getFenceID () == 3) 
                {
                    tapa1.SetActive (false);
                    tapa2.SetActive (false);
                    tapa3.SetActive (true);
                    tapa_hose.SetActive(false);
                    tapa_x2_1.SetActive(false);
                    tapa_x2_2.SetActive(false);
                    tapa_x2_3.SetActive(false);
                    tapa_tunnel.SetActive(false);

                    tapa3.transform.position = getLastTrack ().getObj ().transform.FindChild ("fin").transform.position;
                    tapa3.transform.rotation = getLastTrack ().getObj ().transform.FindChild ("fin").transform.rotation;
                    tapa3.transform.Rotate (tapa3.transform.up, 180);
                }

                // SkinSelector stays on for the four standard caps and off for the x2 and tunnel
                // ones, whichever cap is showing.
                tapa1.GetComponent<SkinSelector> ().enabled = true;
                tapa2.GetComponent<SkinSelector> ().enabled = true;
                tapa3.GetComponent<SkinSelector> ().enabled = true;
                tapa_hose.GetComponent<SkinSelector>().enabled = true;

                tapa_x2_1.GetComponent<SkinSelector>().enabled = false;
                tapa_x2_2.GetComponent<SkinSelector>().enabled = false;
                tapa_x2_3.GetComponent<SkinSelector>().enabled = false;
                tapa_tunnel.GetComponent<SkinSelector>().enabled = false;


            }
            else 
            {
                tapa1.GetComponent<SkinSelector> ().enabled = false;
                tapa2.GetComponent<SkinSelector> ().enabled = false;
                tapa3.GetComponent<SkinSelector> ().enabled = false;
                tapa_hose.GetComponent<SkinSelector>().enabled = false;

                tapa_x2_1.GetComponent<SkinSelector>().enabled = false;
                tapa_x2_2.GetComponent<SkinSelector>().enabled = false;
                tapa_x2_3.GetComponent<SkinSelector>().enabled = false;
                tapa_tunnel.GetComponent<SkinSelector>().enabled = false;

                tapa1.SetActive (false);
                tapa2.SetActive (false);
                tapa3.SetActive (false);
                tapa_hose.SetActive(false);
                tapa_x2_1.SetActive(false);
                tapa_x2_2.SetActive(false);
                tapa_x2_3.SetActive(false);
                tapa_tunnel.SetActive(false);

                // On a closed loop ending in a tunnel or hose Out or InOut piece, the start piece
                // shows a tube instead of a cap. Fence 1 or 2 shows ini/t_1, and fence 3 shows
                // ini/t_2, with the first grandchild under t_2's first child hidden and the second
                // shown.
                if (isClosed()) 
                {
                    string name = circuit_tracks[circuit_tracks.Count - 1].getName();
                    if( name == "t_e_Tunnel_Out" || name == "t_e_Tunnel_l_Out" || name == "t_e_Tunnel_r_Out" ||
                        name == "t_e_Tunnel_InOut" || name == "t_e_Tunnel_l_InOut" || name == "t_e_Tunnel_r_InOut" ||
                        name == "t_e_hose_Out_ug" || name == "t_e_hose_l_Out_ug" || name == "t_e_hose_r_Out_ug" ||
                        name == "t_e_hose_InOut_ug" || name == "t_e_hose_l_InOut_ug" || name == "t_e_hose_r_InOut_ug") 
                    {
                        //t_1 tube
                        if(circuit_tracks[circuit_tracks.Count - 1].getFenceID() == 1 ||
                            circuit_tracks[circuit_tracks.Count - 1].getFenceID() == 2) 
                        {
                            GameObject t1 = circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_1").gameObject;
                            t1.SetActive(true);
                        }

                        //t_2 tube
                        if(circuit_tracks[circuit_tracks.Count - 1].getFenceID() == 3) 
                        {
                            GameObject t2 = circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_2").gameObject;
                            t2.SetActive(true);
                            
                            GameObject tapa2t2 = t2.transform.GetChild(0).GetChild(0).gameObject;
                            tapa2t2.SetActive(false);
                            
                            GameObject tapa3t2 = t2.transform.GetChild(0).GetChild(1).gameObject;
                            tapa3t2.SetActive(true);
                        }
                    }
                }
            }
        } 
        else if (circuit_tracks.Count == 1) 
        {
            // A lone start piece always gets tapa1. Its pose comes from the scene object found
            // under the exact name t_r_l6_salida, so an object with that name must exist.
            tapa1.SetActive (true);
            tapa2.SetActive (false);
            tapa3.SetActive (false);
            tapa_hose.SetActive(false);
            tapa_x2_1.SetActive(false);
            tapa_x2_2.SetActive(false);
            tapa_x2_3.SetActive(false);
            tapa_tunnel.SetActive(false);

            tapa1.GetComponent<SkinSelector>().enabled = true;
            tapa2.GetComponent<SkinSelector>().enabled = false;
            tapa3.GetComponent<SkinSelector>().enabled = false;
            tapa_hose.GetComponent<SkinSelector>().enabled = false;
            tapa_x2_1.GetComponent<SkinSelector>().enabled = false;
            tapa_x2_2.GetComponent<SkinSelector>().enabled = false;
            tapa_x2_3.GetComponent<SkinSelector>().enabled = false;
            tapa_tunnel.GetComponent<SkinSelector>().enabled = false;

            tapa1.transform.position = GameObject.Find ("t_r_l6_salida").transform.FindChild ("fin").transform.position;
            tapa1.transform.rotation = GameObject.Find ("t_r_l6_salida").transform.FindChild ("fin").transform.rotation;
            tapa1.transform.Rotate (tapa3.transform.up, 180);
        } 
        else 
        {
            tapa1.GetComponent<SkinSelector> ().enabled = false;
            tapa2.GetComponent<SkinSelector> ().enabled = false;
            tapa3.GetComponent<SkinSelector> ().enabled = false;
            tapa_hose.GetComponent<SkinSelector>().enabled = false;

            tapa_x2_1.GetComponent<SkinSelector>().enabled = false;
            tapa_x2_2.GetComponent<SkinSelector>().enabled = false;
            tapa_x2_3.GetComponent<SkinSelector>().enabled = false;
            tapa_tunnel.GetComponent<SkinSelector>().enabled = false;

            tapa1.SetActive (false);
            tapa2.SetActive (false);
            tapa3.SetActive (false);
            tapa_hose.SetActive(false);
            tapa_x2_1.SetActive(false);
            tapa_x2_2.SetActive(false);
            tapa_x2_3.SetActive(false);
            tapa_tunnel.SetActive(false);
        }

        // Any visible cap switches off the fence at the fin through FenceManager.
        if(bTapaEnabled())
        {
            FenceManager.Instance.deactivateFin();
        }
        
        //tracks 3x3 not fin
        if(circuit_tracks.Count > 1)
        {
            // The length check keeps Substring(0, 11) from throwing. 11 is the length of
            // "t_r_l4_meta", so clone names such as "t_r_l4_meta_9" match.
            if(circuit_tracks[circuit_tracks.Count - 1].getObj().name.Length >= 11)
            {
                if(circuit_tracks[circuit_tracks.Count - 1].getObj().name.Substring(0,11) == "t_r_l4_meta")
                {
                    FenceManager.Instance.deactivateFin();
                }
            }
        }

    }

    private void InstantiateTapas () 
    {
        // Each cap is created at the origin from its Resources prefab and hidden; updateTapa
        // positions and shows it later.
        tapa1 = Instantiate (Resources.Load ("ex_Tapa"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa1.SetActive (false);
        
        tapa2 = Instantiate (Resources.Load ("ex_Tapa_v2"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa2.SetActive (false);
        
        tapa3 = Instantiate (Resources.Load ("ex_Tapa_v3"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa3.SetActive (false);
        
        tapa_hose = Instantiate (Resources.Load ("ex_Tapa_hose"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa_hose.SetActive (false);
        
        tapa_x2_1 = Instantiate (Resources.Load ("ex_Tapa_x2"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa_x2_1.SetActive (false);
        
        tapa_x2_2 = Instantiate (Resources.Load ("ex_Tapa_x2_v2"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa_x2_2.SetActive (false);
        
        tapa_x2_3 = Instantiate (Resources.Load ("ex_Tapa_x2_v3"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa_x2_3.SetActive (false);
        
        tapa_tunnel = Instantiate (Resources.Load ("ex_Tapa_Tunnel"), Vector3.zero, Quaternion.identity) as GameObject;
        tapa_tunnel.SetActive (false);

    }

    /// <summary>
    /// Reads activeSelf, the caps' own active flags.
    /// </summary>
    public bool bTapaEnabled()
    {
        if(tapa1.activeSelf   || tapa2.activeSelf   || tapa3.activeSelf   || tapa_hose.activeSelf || 
            tapa_x2_1.activeSelf || tapa_x2_2.activeSelf || tapa_x2_3.activeSelf || tapa_tunnel.activeSelf)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// Decides how hose, x2 and tunnel pieces connect. Second is the template name that should
    /// actually be placed, and First is the name that should replace the current last piece, or
    /// empty when it stays. Nine blocks, one per family and side, run in turn on the same name and
    /// previousTrack, so a later block sees any rename made earlier and may overwrite
    /// previousTrack. Branches that assign name to itself only keep the rest of their block from
    /// matching.
    /// </summary>
    public Pair<string, string> GetPrevSustitutionName(GameObject trackToCheck)
    {
        //Se comprueba si la track actual es del tipo:
        //t_e_hose_ug
        //t_e_hose_r_ug
        //t_e_hose_l_ug
        //t_e_x2
        //t_e_x2_l
        //t_e_x2_r

        //Se comprueba que track se encuentra delante:

        //t_e_hose_ug:
            //Si esta "t_e_hose_Out_ug"  /  "t_e_hose_In_ug"  /  "NADA"
            //            \->t_e_hose_ug            \->t_e_hose_In_ug
        //t_e_hose_r_ug
            //t_e_hose_r_In_ug  /  t_e_hose_r_ug  /  t_e_hose_r_Out_ug
        //t_e_hose_l_ug
            //t_e_hose_l_In_ug  /  t_e_hose_l_ug  /  t_e_hose_l_Out_ug

        //t_e_x2
            //t_e_x2_In  /  t_e_x2_r_In  /  t_e_x2_l_In
            //t_e_x2     /  t_e_x2_r     /t_e_x2_l
            //t_e_x2_Out /   t_e_x2_r_Out    /    t_e_x2_l_Out
        //t_e_x2_r

        //t_e_x2_l

        //t_e_tunnel
        //t_e_tunnel_r
        //t_e_tunnel_l

        string name = trackToCheck.name;
        // The last piece is read here, so the circuit must not be empty; both tags come from each
        // object's TrackInfo component.
        string lastTrackName = TracksManager.Instance.getLastTrack().getName();
        string previousTrack = string.Empty;

        //Casos hose
        TrackSpecialTag trackToCheckType = trackToCheck.GetComponent<TrackInfo>().specialTag;
        TrackSpecialTag lastTrackType = TracksManager.Instance.getLastTrack().getObj().GetComponent<TrackInfo>().specialTag;
        Pair<string, string> returnPair = new Pair<string, string>();

        // Starting a hose after a piece whose tag is not variable_hose places the In variant:
        // t_e_hose_ug becomes t_e_hose_In_ug, and First stays empty.
        if(name == "t_e_hose_ug" && lastTrackType != TrackSpecialTag.variable_hose)
        {
            name = "t_e_hose_In_ug";
        }
        else if(name == "t_e_hose_ug" && (lastTrackName == "t_e_hose_In_ug" || lastTrackName == "t_e_hose_r_In_ug" || lastTrackName == "t_e_hose_l_In_ug"))
        {
            name = name;
        }
        else if(name == "t_e_hose_ug" && (lastTrackName == "t_e_hose_ug" || lastTrackName == "t_e_hose_r_ug" || lastTrackName == "t_e_hose_l_ug"))
        {
            name = name;
        }
        else if(name == "t_e_hose_ug" && lastTrackName == "t_e_hose_Out_ug")
        {
            // Placing a hose after an Out or InOut end turns that end back into the plain piece of
            // its side. For example, a last piece t_e_hose_r_Out_ug gives First t_e_hose_r_ug,
            // while Second stays t_e_hose_ug.
            previousTrack = "t_e_hose_ug";
        }
        else if(name == "t_e_hose_ug" && lastTrackName == "t_e_hose_r_Out_ug")
        {
            previousTrack = "t_e_hose_r_ug";
        }
        else if(name == "t_e_hose_ug" && lastTrackName == "t_e_hose_l_Out_ug")
        {
            previousTrack = "t_e_hose_l_ug";
        }
        else if(name == "t_e_hose_ug" && lastTrackName == "t_e_hose_InOut_ug")
        {
            previousTrack = "t_e_hose_ug";
        }
        else if(name == "t_e_hose_ug" && lastTrackName == "t_e_hose_r_InOut_ug")
        {
            previousTrack = "t_e_hose_r_ug";
        }
        else if(name == "t_e_hose_ug" && lastTrackName == "t_e_hose_l_InOut_ug")
        {
            previousTrack = "t_e_hose_l_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_In_ug")
        {
            // A piece that is not a variable hose closes the hose: an In end becomes InOut and a
            // plain end becomes Out, so a last piece t_e_hose_ug gives First t_e_hose_Out_ug.
            previousTrack = "t_e_hose_InOut_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_ug")
        {
            previousTrack = "t_e_hose_Out_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_Out_ug")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_InOut_ug")
        {
            name = name;
        }


        // The right and left hose blocks mirror the first one, each accepting In, plain and Out
        // ends from any side of the hose family.
        if(name == "t_e_hose_r_ug" && lastTrackType != TrackSpecialTag.variable_hose)
        {
            name = "t_e_hose_r_In_ug";
        }
        else if(name == "t_e_hose_r_ug" && (lastTrackName == "t_e_hose_r_In_ug" ||
            lastTrackName == "t_e_hose_In_ug" || lastTrackName == "t_e_hose_l_In_ug"))
        {
            name = name;
        }
        else if(name == "t_e_hose_r_ug" && (lastTrackName == "t_e_hose_r_ug" || lastTrackName == "t_e_hose_ug" || lastTrackName == "t_e_hose_l_ug"))
        {
            name = name;
        }
        else if(name == "t_e_hose_r_ug" && lastTrackName == "t_e_hose_r_Out_ug")
        {
            previousTrack = "t_e_hose_r_ug";
        }
        else if(name == "t_e_hose_r_ug" && lastTrackName == "t_e_hose_Out_ug")
        {
            previousTrack = "t_e_hose_ug";
        }
        else if(name == "t_e_hose_r_ug" && lastTrackName == "t_e_hose_l_Out_ug")
        {
            previousTrack = "t_e_hose_l_ug";
        }
        else if(name == "t_e_hose_r_ug" && lastTrackName == "t_e_hose_InOut_ug")
        {
            previousTrack = "t_e_hose_ug";
        }
        else if(name == "t_e_hose_r_ug" && lastTrackName == "t_e_hose_r_InOut_ug")
        {
            previousTrack = "t_e_hose_r_ug";
        }
        else if(name == "t_e_hose_r_ug" && lastTrackName == "t_e_hose_l_InOut_ug")
        {
            previousTrack = "t_e_hose_l_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_r_In_ug")
        {
            previousTrack = "t_e_hose_r_InOut_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_r_ug")
        {
            previousTrack = "t_e_hose_r_Out_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_r_Out_ug")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_r_InOut_ug")
        {
            name = name;
        }


        if(name == "t_e_hose_l_ug" && lastTrackType != TrackSpecialTag.variable_hose)
        {
            name = "t_e_hose_l_In_ug";
        }
        else if(name == "t_e_hose_l_ug" && (lastTrackName == "t_e_hose_l_In_ug" ||
            lastTrackName == "t_e_hose_r_In_ug" || lastTrackName == "t_e_hose_In_ug"))
        {
            name = name;
        }
        else if(name == "t_e_hose_l_ug" && (lastTrackName == "t_e_hose_l_ug" || lastTrackName == "t_e_hose_ug" || lastTrackName == "t_e_hose_r_ug"))
        {
            name = name;
        }
        else if(name == "t_e_hose_l_ug" && lastTrackName == "t_e_hose_l_Out_ug")
        {
            previousTrack = "t_e_hose_l_ug";
        }
        else if(name == "t_e_hose_l_ug" && lastTrackName == "t_e_hose_Out_ug")
        {
            previousTrack = "t_e_hose_ug";
        }
        else if(name == "t_e_hose_l_ug" && lastTrackName == "t_e_hose_r_Out_ug")
        {
            previousTrack = "t_e_hose_r_ug";
        }
        else if(name == "t_e_hose_l_ug" && lastTrackName == "t_e_hose_l_InOut_ug")
        {
            previousTrack = "t_e_hose_l_ug";
        }
        else if(name == "t_e_hose_l_ug" && lastTrackName == "t_e_hose_InOut_ug")
        {
            previousTrack = "t_e_hose_ug";
        }
        else if(name == "t_e_hose_l_ug" && lastTrackName == "t_e_hose_r_InOut_ug")
        {
            previousTrack = "t_e_hose_r_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_l_In_ug")
        {
            previousTrack = "t_e_hose_l_InOut_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_l_ug")
        {
            previousTrack = "t_e_hose_l_Out_ug";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_l_Out_ug")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.variable_hose && lastTrackName == "t_e_hose_l_InOut_ug")
        {
            name = name;
        }

        //Casos x2
        if(name == "t_e_x2" && lastTrackType != TrackSpecialTag.varible_x2)
        {
            // The x2 blocks follow the same pattern with the varible_x2 tag and the _In, _Out and
            // _InOut names.
            name = "t_e_x2_In";
        }
        else if(name == "t_e_x2" && ( lastTrackName == "t_e_x2_In" || lastTrackName == "t_e_x2_r_In" || lastTrackName == "t_e_x2_l_In"))
        {
            name = name;
        }
        else if(name == "t_e_x2" && ( lastTrackName == "t_e_x2" || lastTrackName == "t_e_x2_r" || lastTrackName == "t_e_x2_l"))
        {
            name = name;
        }
        else if(name == "t_e_x2" && lastTrackName == "t_e_x2_Out")
        {
            previousTrack = "t_e_x2";
        }
        else if(name == "t_e_x2" && lastTrackName == "t_e_x2_r_Out")
        {
            previousTrack = "t_e_x2_r";
        }
        else if(name == "t_e_x2" && lastTrackName == "t_e_x2_l_Out")
        {
            previousTrack = "t_e_x2_l";
        }
        else if(name == "t_e_x2" && lastTrackName == "t_e_x2_InOut")
        {
            previousTrack = "t_e_x2";
        }
        else if(name == "t_e_x2" && lastTrackName == "t_e_x2_r_InOut")
        {
            previousTrack = "t_e_x2_r";
        }
        else if(name == "t_e_x2" && lastTrackName == "t_e_x2_l_InOut")
        {
            previousTrack = "t_e_x2_l";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_In")
        {
            previousTrack = "t_e_x2_InOut";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2")
        {
            previousTrack = "t_e_x2_Out";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_Out")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_InOut")
        {
            name = name;
        }


        /*-----------------x2_r*/
        if(name == "t_e_x2_r" && lastTrackType != TrackSpecialTag.varible_x2)
        {
            name = "t_e_x2_r_In";
        }
        else if(name == "t_e_x2_r" && ( lastTrackName == "t_e_x2_r_In" || lastTrackName == "t_e_x2_In" || lastTrackName == "t_e_x2_l_In"))
        {
            name = name;
        }
        else if(name == "t_e_x2_r" && ( lastTrackName == "t_e_x2_r" || lastTrackName == "t_e_x2" || lastTrackName == "t_e_x2_l"))
        {
            name = name;
        }
        else if(name == "t_e_x2_r" && lastTrackName == "t_e_x2_r_Out")
        {
            previousTrack = "t_e_x2_r";
        }
        else if(name == "t_e_x2_r" && lastTrackName == "t_e_x2_Out")
        {
            previousTrack = "t_e_x2";
        }
        else if(name == "t_e_x2_r" && lastTrackName == "t_e_x2_l_Out")
        {
            previousTrack = "t_e_x2_l";
        }
        else if(name == "t_e_x2_r" && lastTrackName == "t_e_x2_InOut")
        {
            previousTrack = "t_e_x2";
        }
        else if(name == "t_e_x2_r" && lastTrackName == "t_e_x2_r_InOut")
        {
            previousTrack = "t_e_x2_r";
        }
        else if(name == "t_e_x2_r" && lastTrackName == "t_e_x2_l_InOut")
        {
            previousTrack = "t_e_x2_l";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_r_In")
        {
            previousTrack = "t_e_x2_r_InOut";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_r")
        {
            previousTrack = "t_e_x2_r_Out";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_r_Out")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_r_InOut")
        {
            name = name;
        }
        /*---------------x2_l*/
        if(name == "t_e_x2_l" && lastTrackType != TrackSpecialTag.varible_x2)
        {
            name = "t_e_x2_l_In";
        }
        else if(name == "t_e_x2_l" && ( lastTrackName == "t_e_x2_l_In" || lastTrackName == "t_e_x2_r_In" || lastTrackName == "t_e_x2_In"))
        {
            name = name;
        }
        else if(name == "t_e_x2_l" && ( lastTrackName == "t_e_x2_l" || lastTrackName == "t_e_x2" || lastTrackName == "t_e_x2_r"))
        {
            name = name;
        }
        else if(name == "t_e_x2_l" && lastTrackName == "t_e_x2_l_Out")
        {
            previousTrack = "t_e_x2_l";
        }
        else if(name == "t_e_x2_l" && lastTrackName == "t_e_x2_Out")
        {
            previousTrack = "t_e_x2";
        }
        else if(name == "t_e_x2_l" && lastTrackName == "t_e_x2_r_Out")
        {
            previousTrack = "t_e_x2_r";
        }
        else if(name == "t_e_x2_l" && lastTrackName == "t_e_x2_l_InOut")
        {
            previousTrack = "t_e_x2_l";
        }
        else if(name == "t_e_x2_l" && lastTrackName == "t_e_x2_InOut")
        {
            previousTrack = "t_e_x2";
        }
        else if(name == "t_e_x2_l" && lastTrackName == "t_e_x2_r_InOut")
        {
            previousTrack = "t_e_x2_r";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_l_In")
        {
            previousTrack = "t_e_x2_l_InOut";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_l")
        {
            previousTrack = "t_e_x2_l_Out";
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_l_Out")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.varible_x2 && lastTrackName == "t_e_x2_l_InOut")
        {
            name = name;
        }

        /*Tunnels*/

        /*--------------------tunnel*/
        if(name == "t_e_Tunnel" && lastTrackType != TrackSpecialTag.variable_Tunnel)
        {
            // The tunnel blocks do the same with the variable_Tunnel tag. For example, t_e_Tunnel
            // after a piece without that tag returns Second t_e_Tunnel_In and an empty First.
            name = "t_e_Tunnel_In";
        }
        else if(name == "t_e_Tunnel" && ( lastTrackName == "t_e_Tunnel_In" || lastTrackName == "t_e_Tunnel_r_In" || lastTrackName == "t_e_Tunnel_l_In"))
        {
            name = name;
        }
        else if(name == "t_e_Tunnel" && ( lastTrackName == "t_e_Tunnel" || lastTrackName == "t_e_Tunnel_r" || lastTrackName == "t_e_Tunnel_l"))
        {
            name = name;
        }
        else if(name == "t_e_Tunnel" && lastTrackName == "t_e_Tunnel_Out")
        {
            previousTrack = "t_e_Tunnel";
        }
        else if(name == "t_e_Tunnel" && lastTrackName == "t_e_Tunnel_r_Out")
        {
            previousTrack = "t_e_Tunnel_r";
        }
        else if(name == "t_e_Tunnel" && lastTrackName == "t_e_Tunnel_l_Out")
        {
            previousTrack = "t_e_Tunnel_l";
        }
        else if(name == "t_e_Tunnel" && lastTrackName == "t_e_Tunnel_InOut")
        {
            previousTrack = "t_e_Tunnel";
        }
        else if(name == "t_e_Tunnel" && lastTrackName == "t_e_Tunnel_r_InOut")
        {
            previousTrack = "t_e_Tunnel_r";
        }
        else if(name == "t_e_Tunnel" && lastTrackName == "t_e_Tunnel_l_InOut")
        {
            previousTrack = "t_e_Tunnel_l";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_In")
        {
            previousTrack = "t_e_Tunnel_InOut";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel")
        {
            previousTrack = "t_e_Tunnel_Out";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_Out")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_InOut")
        {
            name = name;
        }
        /*---------------tunnel_r*/
        if(name == "t_e_Tunnel_r" && lastTrackType != TrackSpecialTag.variable_Tunnel)
        {
            name = "t_e_Tunnel_r_In";
        }
        else if(name == "t_e_Tunnel_r" && ( lastTrackName == "t_e_Tunnel_r_In" || lastTrackName == "t_e_Tunnel_In" || lastTrackName == "t_e_Tunnel_l_In"))
        {
            name = name;
        }
        else if(name == "t_e_Tunnel_r" && ( lastTrackName == "t_e_Tunnel_r" || lastTrackName == "t_e_Tunnel" || lastTrackName == "t_e_Tunnel_l"))
        {
            name = name;
        }
        else if(name == "t_e_Tunnel_r" && lastTrackName == "t_e_Tunnel_r_Out")
        {
            previousTrack = "t_e_Tunnel_r";
        }
        else if(name == "t_e_Tunnel_r" && lastTrackName == "t_e_Tunnel_Out")
        {
            previousTrack = "t_e_Tunnel";
        }
        else if(name == "t_e_Tunnel_r" && lastTrackName == "t_e_Tunnel_l_Out")
        {
            previousTrack = "t_e_Tunnel_l";
        }
        else if(name == "t_e_Tunnel_r" && lastTrackName == "t_e_Tunnel_InOut")
        {
            previousTrack = "t_e_Tunnel";
        }
        else if(name == "t_e_Tunnel_r" && lastTrackName == "t_e_Tunnel_r_InOut")
        {
            previousTrack = "t_e_Tunnel_r";
        }
        else if(name == "t_e_Tunnel_r" && lastTrackName == "t_e_Tunnel_l_InOut")
        {
            previousTrack = "t_e_Tunnel_l";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_r_In")
        {
            previousTrack = "t_e_Tunnel_r_InOut";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_r")
        {
            previousTrack = "t_e_Tunnel_r_Out";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_r_Out")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_r_InOut")
        {
            name = name;
        }
        /*---------------tunnel_l*/
        if(name == "t_e_Tunnel_l" && lastTrackType != TrackSpecialTag.variable_Tunnel)
        {
            name = "t_e_Tunnel_l_In";
        }
        else if(name == "t_e_Tunnel_l" && ( lastTrackName == "t_e_Tunnel_l_In" || lastTrackName == "t_e_Tunnel_r_In" || lastTrackName == "t_e_Tunnel_In"))
        {
            name = name;
        }
        else if(name == "t_e_Tunnel_l" && ( lastTrackName == "t_e_Tunnel_l" || lastTrackName == "t_e_Tunnel" || lastTrackName == "t_e_Tunnel_r"))
        {
            name = name;
        }
        else if(name == "t_e_Tunnel_l" && lastTrackName == "t_e_Tunnel_l_Out")
        {
            previousTrack = "t_e_Tunnel_l";
        }
        else if(name == "t_e_Tunnel_l" && lastTrackName == "t_e_Tunnel_Out")
        {
            previousTrack = "t_e_Tunnel";
        }
        else if(name == "t_e_Tunnel_l" && lastTrackName == "t_e_Tunnel_r_Out")
        {
            previousTrack = "t_e_Tunnel_r";
        }
        else if(name == "t_e_Tunnel_l" && lastTrackName == "t_e_Tunnel_l_InOut")
        {
            previousTrack = "t_e_Tunnel_l";
        }
        else if(name == "t_e_Tunnel_l" && lastTrackName == "t_e_Tunnel_InOut")
        {
            previousTrack = "t_e_Tunnel";
        }
        else if(name == "t_e_Tunnel_l" && lastTrackName == "t_e_Tunnel_r_InOut")
        {
            previousTrack = "t_e_Tunnel_r";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_l_In")
        {
            previousTrack = "t_e_Tunnel_l_InOut";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_l")
        {
            previousTrack = "t_e_Tunnel_l_Out";
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_l_Out")
        {
            name = name;
        }
        else if(trackToCheckType != TrackSpecialTag.variable_Tunnel && lastTrackName == "t_e_Tunnel_l_InOut")
        {
            name = name;
        }

        // A piece that matched no branch comes back unchanged, with First empty.
        returnPair.First = previousTrack;
        returnPair.Second = name;
        return returnPair;
    }

    public string checkSpecialConnections(GameObject trackToCheck) {
        // Applies GetPrevSustitutionName. If the last piece needs a different variant,
        // trackSubstitution swaps it first, and the returned name is what the caller should place
        // next.
        Pair<string, string> substitutionNames = GetPrevSustitutionName(trackToCheck);

        //Sustituir pista por tipo de construccion Out
        if(substitutionNames.First != string.Empty) {
            trackSubstitution(substitutionNames.First);
        }
        return substitutionNames.Second;
    }

    public void checkSpecialConnectionsDelete(string previousTrackToCheck, string previous2TrackToCheck)
    {
        // Undoes a closing swap on the current last piece: Out becomes the plain piece and InOut
        // becomes In, each through trackSubstitution. Names outside these families change nothing.
        if(previousTrackToCheck == "t_e_hose_Out_ug")
        {
            trackSubstitution("t_e_hose_ug");
        }
        else if(previousTrackToCheck == "t_e_hose_InOut_ug")
        {
            trackSubstitution("t_e_hose_In_ug");
        }
        else if(previousTrackToCheck == "t_e_hose_r_Out_ug")
        {
            trackSubstitution("t_e_hose_r_ug");
        }
        else if(previousTrackToCheck == "t_e_hose_r_InOut_ug")
        {
            trackSubstitution("t_e_hose_r_In_ug");
        }
        else if(previousTrackToCheck == "t_e_hose_l_Out_ug")
        {
            trackSubstitution("t_e_hose_l_ug");
        }
        else if(previousTrackToCheck == "t_e_hose_l_InOut_ug")
        {
            trackSubstitution("t_e_hose_l_In_ug");
        }
        else if(previousTrackToCheck == "t_e_x2_Out")
        {
            trackSubstitution("t_e_x2");
        }
        else if(previousTrackToCheck == "t_e_x2_InOut")
        {
            trackSubstitution("t_e_x2_In");
        }
        else if(previousTrackToCheck == "t_e_x2_l_Out")
        {
            trackSubstitution("t_e_x2_l");
        }
        else if(previousTrackToCheck == "t_e_x2_l_InOut")
        {
            trackSubstitution("t_e_x2_l_In");
        }
        else if(previousTrackToCheck == "t_e_x2_r_Out")
        {
            trackSubstitution("t_e_x2_r");
        }
        else if(previousTrackToCheck == "t_e_x2_r_InOut")
        {
            trackSubstitution("t_e_x2_r_In");
        }
        else if(previousTrackToCheck == "t_e_Tunnel_Out")
        {
            trackSubstitution("t_e_Tunnel");
        }
        else if(previousTrackToCheck == "t_e_Tunnel_InOut")
        {
            trackSubstitution("t_e_Tunnel_In");
        }
        else if(previousTrackToCheck == "t_e_Tunnel_l_Out")
        {
            trackSubstitution("t_e_Tunnel_l");
        }
        else if(previousTrackToCheck == "t_e_Tunnel_l_InOut")
        {
            trackSubstitution("t_e_Tunnel_l_In");
        }
        else if(previousTrackToCheck == "t_e_Tunnel_r_Out")
        {
            trackSubstitution("t_e_Tunnel_r");
        }
        else if(previousTrackToCheck == "t_e_Tunnel_r_InOut")
        {
            trackSubstitution("t_e_Tunnel_r_In");
        }
    }

    public string checkSpecialConnectionsClose(string endTrack)
    {
        // Closes a family at the end of the chain: plain becomes Out and In becomes InOut,
        // substituted in place and returned, so t_e_x2_l_In returns t_e_x2_l_InOut. Any other name
        // is returned unchanged, with no substitution.
        if(endTrack == "t_e_hose_In_ug")
        {
            trackSubstitution("t_e_hose_InOut_ug");
            return "t_e_hose_InOut_ug";
        }
        else if(endTrack == "t_e_hose_ug")
        {
            trackSubstitution("t_e_hose_Out_ug");
            return "t_e_hose_Out_ug";
        }
        else if(endTrack == "t_e_hose_r_In_ug")
        {
            trackSubstitution("t_e_hose_r_InOut_ug");
            return "t_e_hose_r_InOut_ug";
        }
        else if(endTrack == "t_e_hose_r_ug")
        {
            trackSubstitution("t_e_hose_r_Out_ug");
            return "t_e_hose_r_Out_ug";
        }
        else if(endTrack == "t_e_hose_l_In_ug")
        {
            trackSubstitution("t_e_hose_l_InOut_ug");
            return "t_e_hose_l_InOut_ug";
        }
        else if(endTrack == "t_e_hose_l_ug")
        {
            trackSubstitution("t_e_hose_l_Out_ug");
            return "t_e_hose_l_Out_ug";
        }
        else if(endTrack == "t_e_x2_In")
        {
            trackSubstitution("t_e_x2_InOut");
            return "t_e_x2_InOut";
        }
        else if(endTrack == "t_e_x2")
        {
            trackSubstitution("t_e_x2_Out");
            return "t_e_x2_Out";
        }
        else if(endTrack == "t_e_x2_l_In")
        {
            trackSubstitution("t_e_x2_l_InOut");
            return "t_e_x2_l_InOut";
        }
        else if(endTrack == "t_e_x2_l")
        {
            trackSubstitution("t_e_x2_l_Out");
            return "t_e_x2_l_Out";
        }
        else if(endTrack == "t_e_x2_r_In")
        {
            trackSubstitution("t_e_x2_r_InOut");
            return "t_e_x2_r_InOut";
        }
        else if(endTrack == "t_e_x2_r")
        {
            trackSubstitution("t_e_x2_r_Out");
            return "t_e_x2_r_Out";
        }
        else if(endTrack == "t_e_Tunnel_In")
        {
            trackSubstitution("t_e_Tunnel_InOut");
            return "t_e_Tunnel_InOut";
        }
        else if(endTrack == "t_e_Tunnel")
        {
            trackSubstitution("t_e_Tunnel_Out");
            return "t_e_Tunnel_Out";
        }
        else if(endTrack == "t_e_Tunnel_l_In")
        {
            trackSubstitution("t_e_Tunnel_l_InOut");
            return "t_e_Tunnel_l_InOut";
        }
        else if(endTrack == "t_e_Tunnel_l")
        {
            trackSubstitution("t_e_Tunnel_l_Out");
            return "t_e_Tunnel_l_Out";
        }
        else if(endTrack == "t_e_Tunnel_r_In")
        {
            trackSubstitution("t_e_Tunnel_r_InOut");
            return "t_e_Tunnel_r_InOut";
        }
        else if(endTrack == "t_e_Tunnel_r")
        {
            trackSubstitution("t_e_Tunnel_r_Out");
            return "t_e_Tunnel_r_Out";
        }

        return endTrack;
        
    }

    /// <summary>
    /// Replaces the last piece with the template trackToAdd while keeping its fence, trap and
    /// material. The three IDs are read before deleteTrack, which hands them back to FenceManager
    /// and AssetsManager. The new piece is added without a trap and selected, then gets the IDs
    /// again with true, and the material buttons and caps are refreshed. addTrackToCircuit places
    /// the new piece at the previous piece's fin, so the replacement takes the same spot.
    /// </summary>
    public void trackSubstitution(string trackToAdd)
    {
        int fenceID = TracksManager.Instance.getLastTrack().getFenceID();
        int trapID = TracksManager.Instance.getLastTrack().getTrapID();
        int matID = TracksManager.Instance.getLastTrack().getMaterialID();

        TracksManager.Instance.deleteTrack();
        TracksManager.Instance.addTrackToCircuit(trackToAdd, false, null);
        setActualTrack(circuit_tracks.Count - 1);
        FenceManager.Instance.addFenceActualTrack(fenceID, true);
        TracksManager.Instance.getActualTrack().setFenceID(fenceID);
        AssetsManager.Instance.addAssetActualTrack(trapID, true);
        TracksManager.Instance.getActualTrack().setTrapID(trapID);
        TracksManager.Instance.changeMaterial(matID);
        EditorManager.Instance.UpdateMaterialButtons();
        TracksManager.Instance.updateTapa();
    }

    public string checkTrackRecoverNum(string name)
    {
        // Maps every variant of a family to its base template name, and the four t_e_O_l4 pieces
        // to t_e_O_l4_1; any other name passes through.
        if(name == "t_e_O_l4_1" || name == "t_e_O_l4_2" ||name == "t_e_O_l4_3" ||name == "t_e_O_l4_4" )
            return "t_e_O_l4_1";
        
        if(name == "t_e_hose_ug" || name == "t_e_hose_In_ug" || name == "t_e_hose_Out_ug" || name == "t_e_hose_InOut_ug")
            return "t_e_hose_ug";
        
        if(name == "t_e_hose_r_ug" || name == "t_e_hose_r_In_ug" || name == "t_e_hose_r_Out_ug" || name == "t_e_hose_r_InOut_ug")
            return "t_e_hose_r_ug";

        if(name == "t_e_hose_l_ug" || name == "t_e_hose_l_In_ug" || name == "t_e_hose_l_Out_ug" || name == "t_e_hose_l_InOut_ug")
            return "t_e_hose_l_ug";

        if(name == "t_e_x2" || name == "t_e_x2_In" || name == "t_e_x2_Out" || name == "t_e_x2_InOut")
            return "t_e_x2";
        
        if(name == "t_e_x2_l" || name == "t_e_x2_l_In" || name == "t_e_x2_l_Out" || name == "t_e_x2_l_InOut")
            return "t_e_x2_l";

        if(name == "t_e_x2_r" || name == "t_e_x2_r_In" || name == "t_e_x2_r_Out" || name == "t_e_x2_r_InOut")
            return "t_e_x2_r";

        if(name == "t_e_Tunnel" || name == "t_e_Tunnel_In" || name == "t_e_Tunnel_Out" || name == "t_e_Tunnel_InOut")
            return "t_e_Tunnel";

        if(name == "t_e_Tunnel_l" || name == "t_e_Tunnel_l_In" || name == "t_e_Tunnel_l_Out" || name == "t_e_Tunnel_l_InOut")
            return "t_e_Tunnel_l";
        
        if(name == "t_e_Tunnel_r" || name == "t_e_Tunnel_r_In" || name == "t_e_Tunnel_r_Out" || name == "t_e_Tunnel_r_InOut")
            return "t_e_Tunnel_r";
        
        return name;
    }

    public bool hoseName(string nameTr)
    {
        // True for all four variants of each of the three hose templates.
        if(nameTr == "t_e_hose_ug" || nameTr == "t_e_hose_In_ug" || nameTr == "t_e_hose_Out_ug" || nameTr == "t_e_hose_InOut_ug")
        {
            return true;
        }
        if(nameTr == "t_e_hose_r_ug" || nameTr == "t_e_hose_r_In_ug" || nameTr == "t_e_hose_r_Out_ug" || nameTr == "t_e_hose_r_InOut_ug")
        {
            return true;
        }
        if(nameTr == "t_e_hose_l_ug" || nameTr == "t_e_hose_l_In_ug" || nameTr == "t_e_hose_l_Out_ug" || nameTr == "t_e_hose_l_InOut_ug")
        {
            return true;
        }
        return false;
    }

    public bool x2NameTapa(string nameTr)
    {
         // Plain and In variants only, the ones that leave an x2 open; updateTapa uses this to
         // pick an x2 cap.
         if(nameTr == "t_e_x2" || nameTr == "t_e_x2_In")
        {
            return true;
        }
        if(nameTr == "t_e_x2_l" || nameTr == "t_e_x2_l_In")
        {
            return true;
        }
        if(nameTr == "t_e_x2_r" || nameTr == "t_e_x2_r_In")
        {
            return true;
        }
        return false;
    }

    public bool x2NameSpecialTrigger(string nameTr)
    {
        // Plain and Out variants of the three x2 templates; In and InOut are excluded.
        if(nameTr == "t_e_x2" || nameTr == "t_e_x2_Out")
        {
            return true;
        }
        if(nameTr == "t_e_x2_l" || nameTr == "t_e_x2_l_Out")
        {
            return true;
        }
        if(nameTr == "t_e_x2_r" || nameTr == "t_e_x2_r_Out")
        {
            return true;
        }
        return false;
    }

    public bool tunnelName(string nameTr)
    {
        // True for all four variants of each tunnel template.
        if(nameTr == "t_e_Tunnel" || nameTr == "t_e_Tunnel_In" ||
            nameTr == "t_e_Tunnel_Out" || nameTr == "t_e_Tunnel_InOut")
        {
            return true;
        }
        if(nameTr == "t_e_Tunnel_l" || nameTr == "t_e_Tunnel_l_In" ||
            nameTr == "t_e_Tunnel_l_Out" || nameTr == "t_e_Tunnel_l_InOut")
        {
            return true;
        }
        if(nameTr == "t_e_Tunnel_r" || nameTr == "t_e_Tunnel_r_In" ||
            nameTr == "t_e_Tunnel_r_Out" || nameTr == "t_e_Tunnel_r_InOut")
        {
            return true;
        }
        return false;
    }

    public bool tunnelNameTapa(string nameTr)
    {
        // Plain and In tunnel variants, the ones updateTapa covers with tapa_tunnel.
        if(nameTr == "t_e_Tunnel" || nameTr == "t_e_Tunnel_In")
        {
            return true;
        }
        if(nameTr == "t_e_Tunnel_l" || nameTr == "t_e_Tunnel_l_In")
        {
            return true;
        }
        if(nameTr == "t_e_Tunnel_r" || nameTr == "t_e_Tunnel_r_In")
        {
            return true;
        }
        return false;
    }

    public bool tunnelNameSpecialTrigger(string nameTr)
    {
        // Plain and Out variants of the three tunnel templates.
        if(nameTr == "t_e_Tunnel" || nameTr == "t_e_Tunnel_Out" )
        {
            return true;
        }
        if(nameTr == "t_e_Tunnel_l" || nameTr == "t_e_Tunnel_l_Out" )
        {
            return true;
        }
        if(nameTr == "t_e_Tunnel_r" || nameTr == "t_e_Tunnel_r_Out" )
        {
            return true;
        }
        return false;
    }
}
