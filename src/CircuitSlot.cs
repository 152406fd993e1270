using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data of one circuit slot: its pieces, start position and angle, slot name (its 1-based slot
/// number), circuit name, creator, date, state, best times, environment and environment asset.
/// </summary>
public class CircuitSlot
{
	// Number of best times a slot keeps, as many as createNewSlot fills in and the slot views show.
	public const int NUM_BEST_TIMES = 5;

	public string name;
	private string circuitName;
	private string creatorName;
	private string date;
	private sbyte state;
	private List<TrackData> tracks = new List<TrackData>();
	private Vector3 posMeta;
	private int angleSalida;
	private List<float> bestTimes = new List<float>();
	// True until the circuit has been edited and saved once, so there is nothing to rebuild yet.
	private bool firstTime = true;
	private int environmentID = -1;
	private int environmentAssetID = 0;
	private int numPlayed = 0;

	/// <summary>
	/// With another slot, makes a copy of it; with null, an empty first-time slot.
	/// </summary>
	public CircuitSlot(CircuitSlot other = null)
	{
		if (other != null)
		{
			createCircuitSlot(other.tracks, other.posMeta, other.angleSalida, other.name, other.circuitName, other.creatorName, other.date, other.state,
			                  other.bestTimes, other.firstTime, true, other.environmentID, other.environmentAssetID, other.numPlayed);
		}
	}

	/// <summary>
	/// _editable is accepted for the callers' signature; nothing in the game reads it back.
	/// </summary>
	public void createCircuitSlot(List<TrackData> _tracks, Vector3 _posMeta, int _angle, string _name, string _circuitName, string _creatorName, string _date,
	                              sbyte _state, List<float> _bestTimes, bool _firstTime, bool _editable, int _environmentID, int _environmentAssetID, int _numPlayed)
	{
		tracks = new List<TrackData>(_tracks);
		posMeta = _posMeta;
		angleSalida = _angle;
		name = _name;
		circuitName = _circuitName;
		creatorName = _creatorName;
		date = _date;
		state = _state;
		bestTimes = new List<float>(_bestTimes);
		firstTime = _firstTime;
		environmentID = _environmentID;
		environmentAssetID = _environmentAssetID;
		numPlayed = _numPlayed;
	}

	/// <summary>
	/// Stores the edited circuit; from now on the slot has a circuit to rebuild.
	/// </summary>
	public void updateEditionCircuitSlot(List<TrackData> _tracks, Vector3 _posMeta, int _angle, string _date, sbyte _state)
	{
		tracks = _tracks;
		posMeta = _posMeta;
		angleSalida = _angle;
		date = _date;
		state = _state;
		firstTime = false;
	}

	public void updateStatsCircuitSlot(List<float> _bestTimes, int _numPlayed)
	{
		bestTimes = new List<float>();
		foreach (float t in _bestTimes)
			addBestTime(t);
		numPlayed = _numPlayed;
	}

	public void addNamesAndEnvToSlot(string _creatorName, string _circuitName, int _environmentID)
	{
		creatorName = _creatorName;
		circuitName = _circuitName;
		environmentID = _environmentID;
	}

	/// <summary>
	/// Keeps the best times sorted from fastest, and only the NUM_BEST_TIMES fastest.
	/// </summary>
	public void addBestTime(float time)
	{
		int i = 0;
		while (i < bestTimes.Count && bestTimes[i] <= time)
			i++;
		bestTimes.Insert(i, time);
		if (bestTimes.Count > NUM_BEST_TIMES)
			bestTimes.RemoveAt(bestTimes.Count - 1);
	}

	public float getBestTime()
	{
		return bestTimes[0];
	}

	public List<float> getBestTimes()
	{
		return bestTimes;
	}

	public void setSlotName(int slot)
	{
		name = slot.ToString();
	}

	public void setSlotState(int s)
	{
		state = (sbyte)s;
	}

	public void setCircuitName(string s)
	{
		circuitName = s;
	}

	public void setEnvironment(int id = 0)
	{
		environmentID = id;
	}

	public void setEnvironmentAsset(int id = 0)
	{
		environmentAssetID = id;
	}

	public string getName()
	{
		return name;
	}

	public string getCircuitName()
	{
		return circuitName;
	}

	public string getCreatorName()
	{
		return creatorName;
	}

	public string getDate()
	{
		return date;
	}

	public sbyte getSlotState()
	{
		return state;
	}

	public List<TrackData> getTracksData()
	{
		return tracks;
	}

	public Vector3 getPosMeta()
	{
		return posMeta;
	}

	public int getAngleSalida()
	{
		return angleSalida;
	}

	public bool isFirstTime()
	{
		return firstTime;
	}

	public int getEnviromentID()
	{
		return environmentID;
	}

	public int getEnvironmentAssetID()
	{
		return environmentAssetID;
	}

	public int getNumPlayed()
	{
		return numPlayed;
	}
}
