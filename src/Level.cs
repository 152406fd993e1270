/*
 * Serializable data for one level: ids, completion flag, game rules, asset and track lists, start
 * data and the names of the XML resources behind them. The id constructor sets the kind string and
 * calls the virtual setPathsAndNames, which derives uniqueId and the file names, so subclasses can
 * change the naming and the folder. The Read methods load a TextAsset from Resources at
 * FileLocationXMLS plus a file name, empty the matching list, and pass the text and this level to
 * LevelsManager, which fills it. The getters only return fields.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Level
{
	public int id;
	public int sectorID;
	public int circuitID;
	
	public bool completed;
	public string uniqueId;
	public GameRulesData gamerulesData;
	public List<AssetData> assets = new List<AssetData>();
	public List<TrackData> tracksData = new List<TrackData>();
	
	public Vector3 posMeta;
	public int angle_salida;
	
	public string circuit_name;
	
	public string gameRulesFile;
	public string circuitFile;
	public string assetsFile;
	
	protected string type;
	protected string FileLocationXMLS = "XML/Levels/";
	
	public Level (int _sectorId, int _id, int _circuitId){
		id = _id;
		sectorID = _sectorId;
		completed = false;
		
		circuitID = _circuitId;
    
		// Because this call is virtual, a subclass override runs here before the subclass
		// constructor body has assigned its own fields.
		type = "Level"; 
		setPathsAndNames ();
	}

	/// <summary>
	/// Leaves type and all file names unset; only the field initializers apply.
	/// </summary>
	public Level(){

	}

	/// <summary>
	/// Returns the kind string set by a constructor, not a System.Type; a call through an object
	/// reference reaches object.GetType instead.
	/// </summary>
	public string GetType(){
		return type;
	}

	public string GetFileLocationXMLS(){
		return FileLocationXMLS;
	}

	//read the xml that contains assets information of the current level
	public void ReadAssetsFromXML(){	
				
		string tileXML = string.Empty;		
		string tileFile = FileLocationXMLS + assetsFile;
		// The path is relative to a Resources folder and has no extension; if nothing loads as a
		// TextAsset, the cast gives null and reading .text throws NullReferenceException.
		TextAsset subDebugText = Resources.Load(tileFile) as TextAsset;
		tileXML = subDebugText.text;
		// Emptied first, so reading again starts the parse from an empty list.
		assets.Clear();
			
		LevelsManager.Instance.ParseLevelAssetXML(tileXML, this);
	}

	public void ReadTracksFromXML(){	
				
		string tileXML = string.Empty;		
		string tileFile = FileLocationXMLS + circuitFile;
		TextAsset subDebugText = Resources.Load(tileFile) as TextAsset;
		tileXML = subDebugText.text;
		tracksData.Clear();
			
		LevelsManager.Instance.ParseTrackXML(tileXML, this);
	}
	
	public virtual void setPathsAndNames(){
		// Example: sectorID 2, id 5, circuitID 3 gives uniqueId "2_5", "2_5_GR", "2_3_C" and
		// "2_3_A". Rules are named per level, while circuit and assets are shared by every level
		// of that sector with the same circuit.
		uniqueId = sectorID.ToString() + "_" + id.ToString();
		string circuit = sectorID.ToString() + "_" + circuitID.ToString();
		gameRulesFile = uniqueId +"_GR";
		circuitFile = circuit +"_C";
		assetsFile = circuit +"_A";
		FileLocationXMLS = "XML/Levels/";
	}

	public GameRulesData getGameRulesData(){
		return gamerulesData;
	}
	
	public List<AssetData> getAssetData(){
		return assets;
	}
	
	public List<TrackData> getTracksData(){
		return tracksData;
	}
	
	public string getUniqueName(){
		return uniqueId;
	}
	
	public Vector3 getPosMeta(){
		return posMeta;
	}
	
	public int getAngleSalida(){
		return angle_salida;
	}
	
	public int getSectorID () {
		return sectorID;
	}
	public void setSectorID(int id){
		sectorID = id;
	}
	
	public string getCircuitName(){
		return circuit_name;
	}
	
	public int getId(){
		return id;
	}
}
