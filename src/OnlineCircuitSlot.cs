using System.Collections.Generic; 
using System;
 

[Serializable] 
public class OnlineCircuitSlot {
	
	//Properties
	public CircuitSlot circuitSlot;		// Circuit
	public string date;					// Date of the creation of circuit	
	
	public string idCreatorUser;		// User that has created the circuit
	
	public int numPlayed; 				// number of times played
	public int numWin;					// number of times won
	
	public int score;					// circuit score
	public int downloads;				// number of downloads
	public int likes;					// number oh likes
	
	public float record;				// time record of all users who played
	public float worldRecord;			// Time world record of the circuit
	
	public string facebookid;			// Facebook id of the circuit creator
	public string nickname;				// Nickname of the circuit creator
	
	// League
	public bool unlockedGhost;			// Player has record for battle with the ghost
	public string circuitname;
	public bool win;					// Player wins the battle
	public int winscore;				// Points of the player
	public float wintime;				// Time record of the player
	
	
	
	//Constructor
	public OnlineCircuitSlot(Dictionary<string,object> circuitData = null)
		{
			// With no data, only circuitSlot is set (to null); every other field keeps its
			// default.
			if(circuitData != null)
			{
				date 		= circuitData["date"].ToString();
				// The creator comes from the "idCosmicUser" key.
				idCreatorUser=circuitData["idCosmicUser"].ToString();
			 	numPlayed 	= Convert.ToInt32(circuitData["numPlayed"]);
				numWin 		= Convert.ToInt32(circuitData["numWin"]);
				// The +1 keeps the divisor nonzero when numPlayed is 0; e.g. 2 wins in 3 plays
				// gives 2/4 = 0.5.
				float div = (float) numWin/(float)(numPlayed+1);
				// Truncated toward zero, so 3 * 0.5 = 1.5 becomes score 1.
				score 		= (int)(3*div);
				downloads 	= Convert.ToInt32(circuitData["downloads"]);
				// The circuit name comes from the "idCircuit" key.
				circuitname = circuitData["idCircuit"].ToString();
				circuitSlot = new CircuitSlot();
				string xml = Utilities.parseStringGamedonia(circuitData["xmlCircuit"].ToString(),false);
				circuitSlot = Utilities.ParseTrackXML(xml);
				likes 		= Convert.ToInt32(circuitData["likes"]);
				record 		= float.Parse(circuitData["record"].ToString());
				worldRecord = float.Parse(circuitData["worldRecord"].ToString());
				// Both creator keys are optional and fall back to an empty id or the "Username"
				// text.
				if(circuitData.ContainsKey("facebookid")){
					facebookid  = circuitData["facebookid"].ToString();
				}
				else{
					facebookid = string.Empty;
				}
				if(circuitData.ContainsKey("nickname")){
					nickname = circuitData["nickname"].ToString();
				}
				else{
					nickname = "Username";	
				}
			}
			else
			{
				circuitSlot = null;
			}
		}
}
