/*
 * Exposes the last awoken instance through a static property and tags its GameObject name with a
 * "(Singleton)" prefix.
 */
using UnityEngine;

public class PiezasDisponiblesManager : MonoBehaviour 
{
	private static PiezasDisponiblesManager _instance = null;
	public static PiezasDisponiblesManager Instance
	{
		get
		{
			if( _instance == null )
			{
			}
			return _instance;
		}
	}

	void Awake()
	{	
		_instance = GetComponent<PiezasDisponiblesManager>();
		this.transform.name = "(Singleton)"+this.transform.name;
	}

}
