using System.Collections.Generic; 
using System;

public class MatchLeague {
	
	//Properties
	public string idCircuit;	    // Circuit	id
	public string idRival;			// user id rival
	public float record;			// time record of player against rival			
	public string date;				// date of match		
	public bool win;				// player wins
	public int score;				// score of match
	
	//Constructor
	public MatchLeague(Dictionary<string,object> matchinfo)
		{
			idCircuit 	= matchinfo["idCircuit"].ToString();
			idRival		= matchinfo["idRival"].ToString();
			record		= float.Parse(matchinfo["record"].ToString());
			date	 	= matchinfo["date"].ToString();
			// Upper-casing makes "true", "True" and "TRUE" all count as a win; any other text,
			// including "1", is a loss.
			string winS = matchinfo["win"].ToString().ToUpper();
			win			= winS == "TRUE" ? true : false;
			// Score comes from the "points" key.
			score		= Convert.ToInt32(matchinfo["points"]);
		}
}
