/*
 * Keeps a fixed-size array of circuit slots addressed by 1-based slot numbers, behind a lazily
 * created singleton that persists across scene loads. Slots can be selected, looked up, compared
 * and merged by best times, created empty, renamed, and deleted. Saving builds an XML-like string,
 * passes it through Utilities.Encrypt and writes it to a per-slot .bin file. On Android and iOS
 * the files sit under SceneManager's persistent data path, elsewhere under the data path's XML
 * folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

/// <summary>
/// manager for circuit slots, restricts available slots in Controller according to how many slots are filled,
/// stores slots loaded from XML's and holds function to create new tracks and save them to XML's.
/// </summary>
public class CircuitSlotManager : MonoBehaviour {

    /// <summary>
    /// Backing field for Instance; stays null until Instance is first read or a scene component
    /// runs.
    /// </summary>
    private static CircuitSlotManager _instance = null;
    /// <summary>
    /// Read once in Awake to size circuits, so changing it after Awake does not resize the array.
    /// </summary>
    public int numSlots = 20;
    public CircuitSlot[] circuits;
    /// <summary>
    /// A 1-based slot number, used as the default position by the methods that take -1.
    /// </summary>
    public int slotSelected = 0;
    public bool b;
    public bool startCircuitSelectMode { get { return b; } set { b = value; } }
    public bool bIsOngoingInProgress;
    public bool tutorial;
    private bool onlineGhostRecord = false;

    /// <summary>
    /// pos is 1-based: pos 1 stores into circuits[0]. A pos of 0 or above numSlots throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void setSlot(int pos, CircuitSlot slot)
    {
        circuits[pos - 1] = slot;
    }

    public bool isOnlineGhostRec()
    {
        return onlineGhostRecord;
    }

    public int getSlotSelected()
    {
        return slotSelected;
    }

    /// <summary>
    /// With onlySet false, this also sets this manager's flag b, clears b on LevelsManager and
    /// OnlineSlotManager, and enables SceneManager restrictions. With onlySet true, only the number
    /// is stored.
    /// </summary>
    public void setSlotSelected(int slotid, bool onlySet = false)
    {
        slotSelected = slotid;
        if(!onlySet)
        {
            b = true;
            LevelsManager.Instance.b = false;
            OnlineSlotManager.Instance.b = false;
            SceneManager.Instance.setRestrictions(true);
        }
    }

    public static CircuitSlotManager Instance
    {
        get
        {
            // AddComponent runs Awake at once, so the new instance already has its circuits array
            // and is marked to survive scene loads.
            if (_instance == null)
            {
                GameObject gameObject = new GameObject();

                _instance = gameObject.AddComponent<CircuitSlotManager>();
                gameObject.name = "(singleton) " + typeof(CircuitSlotManager).ToString();
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Keeps the manager and its loaded slots when scenes change. circuits is allocated here
        // with numSlots empty entries.
        DontDestroyOnLoad(this);
        circuits = new CircuitSlot[numSlots];
    }

    public void addCircuitSlot(int pos, CircuitSlot cS)
    {
        circuits[pos - 1] = cS;
    }

    /// <summary>
    /// Only searches and merges nothing. It returns the 0-based index of the first non-null slot
    /// that isSameTracks matches, or -1. The 0-based index is what mergeSlots expects as idSlot.
    /// </summary>
    public int findSlotandMerge(CircuitSlot cs)
    {
        for (int i = 0; i < circuits.Length; i++)
        {
            if (circuits[i] != null)
            {
                bool areSame = isSameTracks(circuits[i], cs);
                if (areSame)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Two slots match when finish position, environment ID, asset ID and the track list are equal,
    /// compared in order. Circuit name, creator and times are ignored, so the same tracks in a
    /// different order do not match.
    /// </summary>
    public bool isSameTracks(CircuitSlot cs1, CircuitSlot cs2)
    {
        if (cs1.getPosMeta() != cs2.getPosMeta())
            return false;

        if (cs1.getEnviromentID() != cs2.getEnviromentID())
            return false;

        if (cs1.getEnvironmentAssetID() != cs2.getEnvironmentAssetID())
            return false;

        List<TrackData> trackList1 = cs1.getTracksData();
        List<TrackData> trackList2 = cs2.getTracksData();

        if (trackList1.Count != trackList2.Count)
            return false;

        for (int i = 0; i < trackList1.Count; i++)
        {
            if (trackList1[i].trackName != trackList2[i].trackName)
                return false;
            if (trackList1[i].fence != trackList2[i].fence)
                return false;
            if (trackList1[i].trap != trackList2[i].trap)
                return false;
            if (trackList1[i].material != trackList2[i].material)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Adds every best time of the stored slot at 0-based idSlot to cs1 through addBestTime. It
    /// returns cs1 itself, modified, not a copy.
    /// </summary>
    public CircuitSlot mergeSlots(CircuitSlot cs1, int idSlot)
    {
        CircuitSlot cs2 = circuits[idSlot];
        List<float> bt = cs2.getBestTimes();
        for (int i = 0; i < bt.Count; i++)
        {
            cs1.addBestTime(bt[i]);
        }
        return cs1;
    }

    /// <summary>
    /// pos is 1-based, and -1 means the selected slot. For pos 3 it deletes slotFileName + "3.bin"
    /// and ghostFileName + "3User.bin". FileInfo.Delete does nothing when a file is missing, and
    /// the array entry is cleared afterwards.
    /// </summary>
    public void deleteCircuitSlot(int pos = -1)
    {
        if (pos == -1)
            pos = slotSelected;

        int posAux = pos;
        FileInfo theSourceFile = null;
        FileInfo gSourceFile = null;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            theSourceFile = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.slotFileName + posAux.ToString() + ".bin");
            gSourceFile = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.ghostFileName + posAux + "User.bin");
        }
        else
        {
            theSourceFile = new FileInfo(Application.dataPath + "/XML/" + Utilities.slotFileName + posAux.ToString() + ".bin");
            gSourceFile = new FileInfo(Application.dataPath + "/XML/" + Utilities.ghostFileName + posAux + "User.bin");
        }

        theSourceFile.Delete();
        gSourceFile.Delete();
        circuits[pos - 1] = null;
    }

    /// <summary>
    /// Removes only the user ghost file of the slot and leaves the slot file and array entry alone.
    /// </summary>
    public void deleteGhost(int pos = -1)
    {
        if (pos == -1)
            pos = slotSelected;

        int posAux = pos;
        FileInfo gSourceFile = null;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gSourceFile = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.ghostFileName + posAux + "User.bin");
        }
        else 
        {
            gSourceFile = new FileInfo(Application.dataPath + "/XML/" + Utilities.ghostFileName + posAux + "User.bin");
        }

        if (gSourceFile.Exists)
            gSourceFile.Delete();
    }

    /// <summary>
    /// With 20 slots, pos 20 returns circuits[19] and pos 21 returns null instead of throwing.
    /// </summary>
    public CircuitSlot getCircuitSlot(int pos = -1)
    {
        if (pos == -1)//valor por defecto
            pos = slotSelected;

        if (pos < circuits.Length + 1)
            return circuits[pos - 1];
        else
            return null;
    }

    /// <summary>
    /// Works on the selected slot. If it is empty, a new slot is made with no tracks, a finish
    /// position at the origin, the slot number as its name, and NUM_BEST_TIMES times each set to
    /// 1000. An existing slot is kept and stored again, and nothing is written to disk here.
    /// </summary>
    public void createNewSlot(string _creatorname, string _circuitname)
    {
        int pos = slotSelected;
        CircuitSlot aux = getCircuitSlot(pos);

        string _date = System.DateTime.Now.ToString("d/MM/yyyy");
        List<float> _bestTimes = new List<float>();
        for (int i = 0; i < CircuitSlot.NUM_BEST_TIMES; i++)
            _bestTimes.Add(1000.0f);
        if (aux == null)
        {
            aux = new CircuitSlot(null);
            aux.createCircuitSlot(new List<TrackData>(), new Vector3(0, 0, 0), 0, pos.ToString(), _circuitname, _creatorname, _date, TracksManager.Instance.getUnderConstruction(), _bestTimes, true, true, -1, 0, 0);
        }

        addCircuitSlot(pos, aux);
        // ResetTracksBack receives the selected slot as a 0-based index string, so slot 3 passes
        // "2".
        UserInfoManager.Instance.ResetTracksBack((Instance.slotSelected - 1).ToString());
    }

    /// <summary>
    /// The result is 0-based; add 1 before passing it to setSlot or addCircuitSlot.
    /// </summary>
    public int getEmptySlot()
    {
        for (int i = 0; i < circuits.Length; i++)
        {
            if (circuits[i] == null)
                return i;
        }
        return -1;
    }

    public int getCircuitSlotsSize()
    {
        return circuits.Length;
    }

    /// <summary>
    /// The output is format version 2. Only the circuit and creator names are XML-escaped; the
    /// other values are inserted as they are. It writes one Time element per best time and one
    /// track element per TrackData.
    /// </summary>
    public void CreateXMLCircuitSlot(CircuitSlot cS)
    {
        string aux;
        Vector3 posMeta = cS.getPosMeta();
        float anglesalida = cS.getAngleSalida();
        int xmlversionCircuit = 2;

        aux = "<obj name= \"" + cS.getName() + "\" v = \"" + xmlversionCircuit + "\">\n";
        aux += "<data name =\"" + cS.getName() + "\" cname =\"" + System.Security.SecurityElement.Escape(cS.getCircuitName()) + "\" rname =\"" + System.Security.SecurityElement.Escape(cS.getCreatorName()) + "\" date =\"" + cS.getDate() + "\" state =\"" + cS.getSlotState() + "\" environmentID =\"" + cS.getEnviromentID() + "\" asset =\"" + cS.getEnvironmentAssetID() + "\" numPlayed =\"" + cS.getNumPlayed() + "\">\n";
        List<float> _bestTimes = cS.getBestTimes();
        if (_bestTimes != null)
        {
            for (int i = 0; i < _bestTimes.Count; i++)
            {
                aux += "\t<Time time =\"" + _bestTimes[i] + "\"></Time>\n";
            }
        }
        aux += "</data>\n";
        aux += "<position x =\"" + posMeta.x + "\" y =\"" + posMeta.y + "\" z =\"" + posMeta.z + "\"></position>\r\n";
        aux += "<anglesalida angle = \"" + anglesalida + "\"></anglesalida>\r\n";

        List<TrackData> tracksAux = cS.getTracksData();
        for (int i = 0; i < tracksAux.Count; i++)
        {
            aux += "<track name =\"" + tracksAux[i].trackName + "\" material =\"" + tracksAux[i].material + "\" trap =\"" + tracksAux[i].trap + "\" fence =\"" + tracksAux[i].fence + "\"";
            aux += ">";
            aux += "\r\n</track>\r\n";
        }
        aux += "</obj>\r\n\r\n";
        // The slot name must be a numeric string, since it becomes the file number;
        // Convert.ToInt32 throws FormatException otherwise. createNewSlot and
        // ReplaceSlotByDownloaded both set it from the slot number.
        int slotID = Convert.ToInt32(cS.getName());

        FileInfo theSourceFile = null;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            theSourceFile = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.slotFileName + slotID.ToString() + ".bin");
        }
        else
        {
            theSourceFile = new FileInfo(Application.dataPath + "/XML/" + Utilities.slotFileName + slotID.ToString() + ".bin");
        }

        theSourceFile.Delete();
        StreamWriter writer = theSourceFile.CreateText();
        // The whole text is encrypted before it is written, so the file on disk is not plain XML.
        writer.Write(Utilities.Encrypt(aux));
        writer.Close();
    }

    /// <summary>
    /// The comparison is exact and case-sensitive, and empty slots are skipped.
    /// </summary>
    public bool ExistCircuitWithName(string name)
    {
        for (int i = 0; i < circuits.Length; i++)
        {
            CircuitSlot c = circuits[i];
            if (c != null && c.getCircuitName() == name)
                return true;
        }

        return false;
    }

    /// <summary>
    /// id is a 0-based index here, unlike setSlot. The rename is skipped when any slot already uses
    /// newName, including the same slot, and the new name is not saved to file.
    /// </summary>
    public void RenameCircuit(int id, string newName)
    {
        if (!ExistCircuitWithName(newName))
        {
            CircuitSlot c = circuits[id];
            c.setCircuitName(newName);
        }
    }

    /// <summary>
    /// Steps run in this order: write the track XML through the TrackXMLCreator on the scene object
    /// named "XMLCreator", play the save animation, delete the selected slot's ghost, and hide the
    /// save menu. Tracks are reset only for an open or closed track, and the scene changes only
    /// when the editor wants to exit.
    /// </summary>
    public void SaveDownloadedCircuit()
    {
        GameObject.Find("XMLCreator").GetComponent<TrackXMLCreator>().CreateXML(true);
        EditorManager.Instance.executeSaveAnimation();
        Instance.deleteGhost();
        EditorManager.Instance.activateSaveMenu(false);
        if (TracksManager.Instance.isOpen() || TracksManager.Instance.isClosed())
        {
            UserInfoManager.Instance.ResetTracksBack((Instance.slotSelected - 1).ToString());
        }
        if (EditorManager.Instance.wantExit)
        {
            SceneManager.Instance.changeScene("SlotView");
        }
    }

    /// <summary>
    /// Any slot already in that position is deleted first, files included. The online slot is then
    /// copied and given the slot number as its name, which CreateXMLCircuitSlot needs for the file
    /// name. It gets state 3, is stored and written, and the previous scene is restored.
    /// </summary>
    public void ReplaceSlotByDownloaded(int numSlot = -1)
    {
        if (numSlot == -1)
            numSlot = slotSelected;

        if (circuits[numSlot - 1] != null) //si ya hay un slot en esa posicion fuera el
        {
            deleteCircuitSlot(numSlot);
        }

        CircuitSlot cs = new CircuitSlot(OnlineSlotManager.Instance.getCircuitSlot());
        cs.setSlotName(numSlot);
        cs.setSlotState(3);
        setSlot(numSlot, cs);

        CreateXMLCircuitSlot(cs);

        SceneManager.Instance.backScene();
    }

}
