/*
 * Builds the saved form of the circuit being edited. CreateXML takes circuit track 0 as the start
 * place and turns its position into a board tile and its yaw into whole degrees. It collects the
 * other tracks' IDs as TrackData and passes the slot to CircuitSlotManager to be written. addAsset
 * and addTrack append XML fragments to a string buffer instead.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using Security;

public class TrackXMLCreator : MonoBehaviour
{
	private string _FileLocation, _FileName ;
	private string _data;

	public void CreateXML(bool update)
	{
		Transform startPlace = TracksManager.Instance.getCircuitTrack(0).getObj().transform;
		Vector3 tile = TracksManager.Instance.getBoard().getTilexyz(startPlace.position);
		
		float X = tile.x;
		float Z = tile.z;
		float Y = tile.y;
		// The yaw is rounded to the nearest degree, so 89.6 becomes 90.
		int rotation = Mathf.RoundToInt(startPlace.eulerAngles.y);
		
		CircuitSlot c = CircuitSlotManager.Instance.getCircuitSlot(-1);;
		
		c.setEnvironment(EnvironmentsManager.Instance.getSelectedIDEnvironment());
		c.setEnvironmentAsset(EnvironmentsManager.Instance.getSelectedIDEnvironmentAsset());
		
		// The flag skips track 0, which already gave the start position above.
		bool check = false;
		List <TrackData> trackDataList = new List <TrackData> ();
		foreach (Track t in TracksManager.Instance.getCircuitTracks())
		{
			if(check)
			{
				TrackData td = new TrackData();
				td.trackName = t.getName().ToString();
				td.material = t.getMaterialID();
				td.fence = t.getFenceID();
				int tempTrapID = t.getTrapID();
				// A trap ID of -1 is stored as null rather than as the text "-1".
				if(tempTrapID != -1)
					td.trap = tempTrapID.ToString();
				else
					td.trap = null;
				
				trackDataList.Add(td);
			}
			check = true;
		}
		
		string date = DateTime.Now.ToString("d/MM/yyyy");
		// Without update, only the environment settings above change on the slot before it is
		// written. Tracks, start, rotation, date and state are left as they were.
		if(update)
		{
			c.updateEditionCircuitSlot(	trackDataList, new Vector3(X, Y, Z),
			                           rotation, date, TracksManager.Instance.getCircuitState());
		}
		
		CircuitSlotManager.Instance.CreateXMLCircuitSlot(c);
	}

	public void addAsset(string info)
	{
		_data += "\n\t<asset> " + info.ToString() + " </asset>";
	}

	public void addTrack(Track track, string material)
	{
		_data +=  "<track name =\"" + track.getName().ToString() + "\" material =\"" + material.ToString() + "\"";
		if(track.getTrapID() != -1)
			_data += " trap =\"" + track.getTrapID().ToString() + "\" ";
		
		// A nonzero fence is written as its value and zero as "0", so the fence attribute is
		// always present.
		if(track.getFenceID() != 0)
			_data += " fence =\"" + track.getFenceID().ToString() + "\" ";
		else
			_data += " fence =\"0\" ";
		
		_data += ">";

		_data += "\n</track>\n";
	}
}
