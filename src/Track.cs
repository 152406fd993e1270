/*
 * Holds one placed track piece: its scene object, the tiles it covers, its height flag, its
 * external checkpoints, and the material, trap and fence IDs that are later saved for each piece.
 * TrackInfo is the component a piece object carries to report its TrackType.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using Security;

[System.Serializable]
public class Track
{
	public string name;
	GameObject obj;
	int materialID;
	int trapID;
	int fenceID;
	List <Vector3> tiles = new List<Vector3>();
	bool specialHeight;
	// para los checkpoints.
	List<int> exCheck;
	TrackType trackType;

	/// <summary>
	/// Defaults are material 0, trap 0 and fence 1. The type is read from the object's TrackInfo,
	/// so trackObj must carry one; otherwise GetComponent yields null and this line throws. The
	/// tile and checkpoint lists are kept by reference.
	/// </summary>
	public Track(string objName, GameObject trackObj, List <Vector3> til, bool special, List <int> _exCheckpoint) 
	{
		name = objName;
		obj = trackObj;
		tiles = til;	
		
		// por default tiene material 0.
		materialID = 0;
		specialHeight = special;
		exCheck = _exCheckpoint;
		trapID = 0;
		fenceID = 1;
		trackType = trackObj.GetComponent<TrackInfo>().type;
	}

	public TrackType getTrackType()
	{
		return trackType;
	}
	
	public string getName()
	{
		return name;
	}
	
	public GameObject getObj()
	{
		return obj;
	}
	
	public List <Vector3> getTiles()
	{
		return tiles;
	}
	
	public int getMaterialID()
	{
		return materialID;
	}
	
	public bool isSpecial()
	{
		return specialHeight;
	}
	
	public bool hasExtCheckpoint()
	{
		return (exCheck.Count > 0);
	}
	
	public List<int> getExtCheckpoints()
	{
		return exCheck;
	}
	
	/// <summary>
	/// Keeps the stored ID and the visible skin in step by passing the ID on to the object's
	/// SkinSelector.
	/// </summary>
	public void setMaterialID(int i) 
	{
		materialID = i;
		obj.GetComponent<SkinSelector>().changeSkin(i, false);
	}

	public int getTrapID()
	{
		return trapID;
	}

	public void setTrapID(int id)
	{
		trapID = id;
	}

	public int getFenceID()
	{
		return fenceID;
	}

	public void setFenceID(int id)
	{
		fenceID = id;
	}
}

public class TrackInfo : MonoBehaviour {
	public TrackType type;
	public TrackSpecialTag specialTag;

}
