/*
 * Loads every level from XML resources when the object wakes, keeps them in a dictionary keyed by
 * unique name, and records which level is selected for the next session. Awake sets the static
 * instance before LoadLevels runs, because each parsed level is registered through
 * Instance.AddLevel. For each level, LoadLevels reads the rules here, and the Level reads its
 * tracks and assets, which ParseTrackXML and ParseLevelAssetXML can fill in. A separate AI
 * difficulty factor in the range -3 to 3 is moved by race results, saved in PlayerPrefs and mapped
 * to an offset through iaValues.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// Level manager. 
/// </summary>
public class LevelsManager : MonoBehaviour
{
    /// <summary>
    /// Set true by the three selection methods. startLevelMode, isOnSession and the daily and
    /// tournament checks all read it.
    /// </summary>
    public bool b = false;
    public bool startLevelMode { get { return b; } set { b = value; } }
    /// <summary>
    /// True only while b is set and the selected level is a LevelDailyChallenge, so a leftover
    /// daily selection does not count once b is cleared.
    /// </summary>
    public bool inDailyChallenge { get { return b && levelSelected is LevelDailyChallenge; } }
    public bool isATournamentMatch() { return b && levelSelected is TournamentMatchLevel; }
    public bool isOnSession() { return b; }
    public bool tutorial = false;
    private static LevelsManager _instance = null;
    private String FileLocationXMLS;

    public Level levelSelected;
    //Diccionario con todos los niveles.
    private Dictionary<string, Level> levels = new Dictionary<string, Level>();

    /// <summary>
    /// Reset to true by setLevelSelected only; the daily and tournament selection methods leave it
    /// as it was.
    /// </summary>
    public bool firstRetry = true;

    /// <summary>
    /// Kept between -3 and 3 by the two difficulty methods, so iaDiffFactor + 3 always indexes
    /// iaValues (0 to 6). The default of 1 is also what PlayerPrefs returns before anything is
    /// saved.
    /// </summary>
    public int iaDiffFactor = 1;
    /// <summary>
    /// Offset per difficulty step, read by getIAaddValue: factor -3 gives index 0 (-0.05f), factor
    /// 0 gives index 3 (0f), factor 3 gives index 6 (0.1f).
    /// </summary>
    float[] iaValues = new float[7] { -0.05f, -0.04f, -0.02f, 0f, 0.03f, 0.06f, 0.1f};
    /// <summary>
    /// Singleton implementation
    /// </summary>
    private void Awake()
    {
        FileLocationXMLS = Application.streamingAssetsPath + "/XML/";
        // Must run before LoadLevels, which registers each level through LevelsManager.Instance.
        _instance = GetComponent<LevelsManager>();
        // Keeps the manager and its loaded levels alive across scene loads.
        DontDestroyOnLoad(this);
        LoadLevels();
        iaDiffFactor = PlayerPrefs.GetInt("iaDiffFactor", 1);
    }

    /// <summary>
    /// Singleton implementation
    /// <returns> The LevelsManager instance. </returns>
    /// </summary>
    public static LevelsManager Instance
    {
        get
        {
            return _instance;
        }
    }
        
    /// <summary>
    /// Adds the level.
    /// <param name="level"> Level to add. </param>
    /// </summary>
    public void AddLevel(Level level)
    {
        // On a duplicate unique name, the error is logged and the level already stored is kept, so
        // the first definition wins.
        if (levels.ContainsKey(level.getUniqueName()))
        {
            Debug.LogError("Ya se ha añadido un nivel con ese nombre: " + level.getUniqueName());
        }
        else
        {
            levels[level.getUniqueName()] = level;
            // Only newly added levels are passed to UserInfoManager, with -1 and -1f as their
            // values.
            UserInfoManager.Instance.UpdateLevel(level.getUniqueName(), -1 , -1f);
        }
    }

    /// <summary>
    /// Gets the level.
    /// <param name="name"> Name of level. </param>
    /// </summary>
    public Level GetLevel(string name)
    {
        Level level;
        // A null name, a missing key and a stored null all lead to the same logged error and a
        // null result.
        if (name == null || !levels.TryGetValue(name, out level) || level == null)
        {
            Debug.LogError("No existe ningun level con nombre: " + name);
            return null;
        }

        return level;
    }

    public void addIADifficulty()
    {
        //Racer del jugador.
        Racer playerRacer = RacerManager.Instance.getRacer(0);

        //rank del jugador.
        int rank = playerRacer.getRank();

        //Diferencia de maximo que puede ser la dificultad.
        int diff;

        // Ranks are zero-based here. Rank 0 allows up to 3, rank 1 up to 2, and every later rank
        // up to 1.
        if (rank == 0)
            //si el jugador es el 1 tiene 3.
            diff = 3;
        else if (rank == 1)
            //si el jugador es el 2 tiene 2.
            diff = 2;
        else if (rank == 2)
            //si el jugador es el 3 tiene 1.
            diff = 1;
        else
            //si es el ultimo tiene 1.
            diff = 1;
        // Above the cap the factor drops by one step, not straight to the cap. Example with rank 1
        // (cap 2): factor 3 becomes 2. Factor 1 becomes 2. Factor -2 is clamped up to 0, because
        // the lower bound here is 0.
        if (iaDiffFactor > diff)
            iaDiffFactor--;
        else
            //calculo el maximo.
            iaDiffFactor = Mathf.Clamp(iaDiffFactor + 1, (int)0, (int)diff);

        // Saved right away so the factor carries over to the next run.
        PlayerPrefs.SetInt("iaDiffFactor", iaDiffFactor);
    }

    public void subsIADifficulty(bool win)
    {
        int min;
        // After a win the floor is the smaller of 1 and the current value. Factor 3 becomes 2,
        // factor 1 stays 1, factor 0 stays 0. After a loss the floor is -3, so -3 stays -3.
        if(win)
            min = Mathf.Min(1, iaDiffFactor);
        else
            min = -3;

        iaDiffFactor = Mathf.Clamp(iaDiffFactor - 1, min, 3);

        PlayerPrefs.SetInt("iaDiffFactor", iaDiffFactor);
    }
    public int getIADiffFactor()
    {
        return iaDiffFactor;
    }
    public float getIAaddValue()
    {
        // Relies on iaDiffFactor staying within -3 to 3. Example: factor 2 reads iaValues[5],
        // which is 0.06f.
        return iaValues[iaDiffFactor+3];   
    }

    /// <summary>
    /// Sets the level selected.
    /// <param name="name"> Name. </param>
    /// </summary>
    public void setLevelSelected(string name)
    {
        firstRetry = true;
        // Unlike GetLevel, the dictionary indexer throws KeyNotFoundException for an unknown name,
        // so name must be one loaded by LoadLevels.
        Level level = levels[name];
        levelSelected = level;
        b = true;
        // Clears the b field on CircuitSlotManager and on OnlineSlotManager, as the other two
        // selection methods also do.
        CircuitSlotManager.Instance.b = false;
        OnlineSlotManager.Instance.b = false;
        SceneManager.Instance.setRestrictions(false);

		// Only regular levels have a previous rank stored, taken from the user's level record.
		// Tournament and daily levels skip this.
		if(!(levelSelected is TournamentMatchLevel) && !(levelSelected is LevelDailyChallenge))
            SceneManager.Instance.setPrevRank(UserInfoManager.Instance.GetLevelUser(levelSelected.getUniqueName()).pos);
    }
    /// <summary>
    /// Unlike setLevelSelected, the level is used as given, with no dictionary lookup, and
    /// firstRetry and the previous rank are left unchanged.
    /// </summary>
    public void setLevelDailyChallengeSelected(Level dailyLevel)
    {
        levelSelected = dailyLevel;
        b = true;
        CircuitSlotManager.Instance.b = false;
        OnlineSlotManager.Instance.b = false;
        SceneManager.Instance.setRestrictions(false);
    }

    public void setLevelTournamentSelected(Level match)
    {
        levelSelected = match;
        b = true;
        CircuitSlotManager.Instance.b = false;
        OnlineSlotManager.Instance.b = false;
        SceneManager.Instance.setRestrictions(false);

        // Tournament matches also switch the environment to the match's sectorID. ParseTrackXML
        // sets that ID from the track data.
        EnvironmentsManager.Instance.selectEnvironment(match.sectorID);
    }

    /// <summary>
    /// Gets the level selected.
    /// </summary>
    public Level getLevelSelected()
    {
        return levelSelected;
    }
    /// <summary>
    /// Carga los niveles del juego
    /// </summary>
    void LoadLevels()
    {
        string xmlFile = "XML/cosmorama";
        
        // The resource must exist: a failed load leaves textAsset null, and reading its text then
        // throws.
        TextAsset textAsset = Resources.Load(xmlFile) as TextAsset;

        string text = textAsset.text;

        XmlDocument xmlDoc = new XmlDocument();
        
        xmlDoc.Load(new StringReader(text));
        
        
        
        string xmlPathPattern = "//cosmorama";
        
        XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xmlPathPattern);
        
        
        
        
        
        // Only the children of the first cosmorama node are read. Only environment nodes among
        // them are handled, and other nodes are skipped.
        xmlNodeList = xmlNodeList[0].ChildNodes;
        
        foreach (XmlNode node in xmlNodeList)
            
        {
            
            if (node.Name == ("environment"))
                
            {
                Int32 environmentID = Convert.ToInt32(node.Attributes.GetNamedItem("id").Value);

                
                
                XmlNodeList levelsNodeList = node.ChildNodes; //levels
                
                foreach (XmlNode levelNode in levelsNodeList)
                    
                {
                    
                    if (levelNode.Name == "level")
                        
                    {
                        
                        Int32 levelID = Convert.ToInt32((levelNode.Attributes.GetNamedItem("id").Value));
                        // Each level takes its environment ID from the parent node, plus its own
                        // id and cid attributes.
                        int circuit_id = Convert.ToInt32(levelNode.Attributes.GetNamedItem("cid").Value);
                        
                        //Crear el nivel
                        Level level = new Level(environmentID, levelID, circuit_id);
                        
                        //Leer el archivo XML
                        ReadXMLRules(level.gameRulesFile, level);
                        level.ReadTracksFromXML();
                        level.ReadAssetsFromXML();
                        LevelsManager.Instance.AddLevel(level);
                        
                    }
                    

                    
                }
                
            }
            
        }

    }

    /// <summary>
    /// Lee las reglas del juego de un archivo XML y los añade a un nivel.
    /// </summary>
    public void ReadXMLRules(string grFile, Level level, string initialPath = "")
	{
		string xmlFile = string.Empty;
		// An empty initialPath falls back to the XML/Levels/ resource folder. Any other prefix is
		// joined to grFile as given, so it must end with its own separator.
		if (initialPath == string.Empty)
		{
			xmlFile = "XML/Levels/" + grFile;
		}
		else
		{
			xmlFile = initialPath + grFile;
		}
		
		TextAsset textAsset = Resources.Load(xmlFile) as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(new StringReader(textAsset.text));
		string xmlPathPattern = "//gmode";
		XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xmlPathPattern);
		
		// Only a file with exactly one gmode node changes the level. With none or several,
		// gamerulesData is left as it was.
		if (xmlNodeList.Count == 1)
		{
			XmlNode nodeGm = xmlNodeList[0];
			string gmode = nodeGm.Attributes.GetNamedItem("name").Value;
			
			// The rules object is created from the mode name and then fills itself from the same
			// node.
			level.gamerulesData = GameRulesManager.Instance.CreateGameRulesData(gmode);
			level.gamerulesData.ReadXML(nodeGm);
			
		}
	}
    
    /// <summary>
    /// Lee los datos del circuito
    /// </summary>
    public void ParseTrackXML(string xmlData, Level level)
    {
        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.Load(new StringReader(xmlData));

        string xmlPathPattern = "//obj";

        XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xmlPathPattern);

        
        //Versión del circuito
        XmlNode trackVersion = xmlNodeList[0];
        // The v attribute is read from the first obj node only, and a missing one counts as
        // version 1. At least one obj node must exist.
        XmlNode node2 = trackVersion.Attributes.GetNamedItem("v");
        float version;
        if (node2 == null)
        {
                version = 1;
        }
        else
        {
            version = Convert.ToSingle(node2.Value); 
        }
        
        
        foreach (XmlNode obj in xmlNodeList)
        {

            String name = obj.Attributes.GetNamedItem("name").Value;

            XmlNodeList dataNodeList = obj.ChildNodes; //data, position, tracks
            foreach (XmlNode dataNode in dataNodeList)
            {
                if (dataNode.Name == "data")
                {
                    if (dataNode.Attributes.GetNamedItem("cname") != null)
                    {
                        level.circuit_name = dataNode.Attributes.GetNamedItem("cname").Value;

                    }
                    
                    // Only tournament match levels take their sectorID from the track data,
                    // through the environmentID attribute.
                    if (level is TournamentMatchLevel &&
                        dataNode.Attributes.GetNamedItem("environmentID") != null)
                    {
                        level.sectorID = Convert.ToInt32(dataNode.Attributes.GetNamedItem("environmentID").Value);
                    }
                }

                if (dataNode.Name == "position")
                {
                    float x = Convert.ToSingle(dataNode.Attributes.GetNamedItem("x").Value, CultureInfo.InvariantCulture);
                    float y = Convert.ToSingle(dataNode.Attributes.GetNamedItem("y").Value, CultureInfo.InvariantCulture);
                    float z = Convert.ToSingle(dataNode.Attributes.GetNamedItem("z").Value, CultureInfo.InvariantCulture);

                    level.posMeta.x = x;
                    level.posMeta.y = y;
                    level.posMeta.z = z;

                    // Data older than version 2 has the finish position lowered by 2 units. For
                    // example, y = 5 in a version 1 file is stored as 3.
                    if (version < 2)
                    {
                        level.posMeta.y -= 2f;
                    }
                }

                if (dataNode.Name == "anglesalida")
                {
                    level.angle_salida = Convert.ToInt32(dataNode.Attributes.GetNamedItem("angle").Value);
                }

                TrackData track;

                // A TrackData is made for every child node, but it is added to tracksData only for
                // track nodes.
                track = new TrackData();

                if (dataNode.Name == "track")
                {
                    track.trackName = dataNode.Attributes.GetNamedItem("name").Value;
                    track.material = Convert.ToInt32(dataNode.Attributes.GetNamedItem("material").Value);
                    if (dataNode.Attributes.GetNamedItem("trap")!= null)
                    {
                        track.trap = dataNode.Attributes.GetNamedItem("trap").Value;
                    }
                    else
                    {
                        // A missing trap attribute becomes the string "0".
                        track.trap = "0";
                    }
                    if (dataNode.Attributes.GetNamedItem("fence") != null)
                    {
                        // A fence of "0" and a missing fence both become 1. Any other value is
                        // parsed as an integer, so "2" gives 2.
                        if(dataNode.Attributes.GetNamedItem("fence").Value=="0")
                        {

                            track.fence = 1;
                        } 
                        else
                        {
                            track.fence = Convert.ToInt32(dataNode.Attributes.GetNamedItem("fence").Value);
                        }


                    }
                    else
                    {
                        track.fence = 1;
                    }
                   
                    level.tracksData.Add(track);
                }




            }



        }
    }
    /// <summary>
    /// Parser para el los assets del nivel
    /// </summary>
    /// <param name="xmlData"></param>
    /// <param name="level"></param>
    public void ParseLevelAssetXML(string xmlData, Level level)
    {
        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.Load(new StringReader(xmlData));

        string xmlPathPattern = "//Level";

        XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xmlPathPattern);

        // Assets from every Level node in the data are added to the one level passed in. The
        // node's name attribute is read but not used to filter.
        foreach (XmlNode level_node in xmlNodeList)
        {
            String name = level_node.Attributes.GetNamedItem("name").Value;

            XmlNodeList asset_nodeList = level_node.ChildNodes; //asset
            foreach (XmlNode asset_node in asset_nodeList)
            {
                if (asset_node.Name == "Asset")
                {
                    string asset_name = asset_node.Attributes.GetNamedItem("name").Value;

                    // Every Asset node must have all nine attributes: x, y, z, sx, sy, sz, rx, ry
                    // and rz. A missing one makes GetNamedItem return null, and reading its Value
                    // throws. Values are parsed with the invariant culture, so the decimal point
                    // is always '.'.
                    Vector3 p = new Vector3(0, 0, 0);
                    p.x = Convert.ToSingle(asset_node.Attributes.GetNamedItem("x").Value, CultureInfo.InvariantCulture);
                    p.y = Convert.ToSingle(asset_node.Attributes.GetNamedItem("y").Value, CultureInfo.InvariantCulture);
                    p.z = Convert.ToSingle(asset_node.Attributes.GetNamedItem("z").Value, CultureInfo.InvariantCulture);

                    Vector3 scale = Vector3.zero;
                    scale.x = Convert.ToSingle(asset_node.Attributes.GetNamedItem("sx").Value, CultureInfo.InvariantCulture);
                    scale.y = Convert.ToSingle(asset_node.Attributes.GetNamedItem("sy").Value, CultureInfo.InvariantCulture);
                    scale.z = Convert.ToSingle(asset_node.Attributes.GetNamedItem("sz").Value, CultureInfo.InvariantCulture);

                    Vector3 rot = Vector3.zero;
                    rot.x = Convert.ToSingle(asset_node.Attributes.GetNamedItem("rx").Value, CultureInfo.InvariantCulture);
                    rot.y = Convert.ToSingle(asset_node.Attributes.GetNamedItem("ry").Value, CultureInfo.InvariantCulture);
                    rot.z = Convert.ToSingle(asset_node.Attributes.GetNamedItem("rz").Value, CultureInfo.InvariantCulture);
                    AssetData newData;
                    newData = new AssetData();
                    newData.name = asset_name;
                    newData.position = p;
                    newData.rotation = rot;
                    newData.scale = scale;
                    // Assets are appended, so parsing the same data twice adds the same assets
                    // twice.
                    level.assets.Add(newData);
                }
            }
        }
    }

    
}
