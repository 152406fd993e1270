using UnityEngine;
using System.Collections.Generic;


/*! \brief Asset class, for keeping info about assets.
 * 
 * */
public class Asset {

	/*! \brief name of the asset objects belong to */
	string name;
	
	/*! \brief resources path of asset */
	string resourcesPath;
	
	/*! \brief list of tiles occupied by this asset (x,z)(y unused) */
	List<Vector3> tiles = new List<Vector3>();
	
	
	/*! \brief constructor requires object name, path and occupied tile list
	 * 
	 * 
	 * */
	public Asset(string _objName, string _path, List<Vector3> _tiles)
	{
		name = _objName;
		resourcesPath = _path;
		// Stores the caller's list itself, so later edits by either side are shared.
		tiles = _tiles;
	}
	
	/*! \brief returns object name */
	public string getName()
	{
		return name;
	}

	/*! \brief returns object */
	public GameObject getObj()
	{
		// Loads on every call and yields null when the path holds no GameObject.
		return Resources.Load(resourcesPath) as GameObject;
	}

	/*! \brief returns tiles occupied by this object */
	public List<Vector3> getTiles()
	{
		// Returns the stored list itself; callers can change it.
		return tiles;
	}

	
}
