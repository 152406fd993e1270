/*
 * Holds a player's league stats in two groups, builder (B_) and runner (R_), filled from server
 * dictionaries by the two update methods; neither method sets the rank fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public struct OnlineLeagueUser{
	
	
	//	B_ - Builder Stats
	public int B_numPlayed;
	public int B_numWin;
	public int B_score;
	public int B_downloads;
	public int B_likes;
	public int B_rank;
	
	//	R_ = Runners Stats
	public int R_numPlayed;
	public int R_numWin;
	public int R_score;
	public int R_rank;
	
	/// <summary>
	/// Being a struct, calling this on a copy leaves the stored value unchanged, and a missing key
	/// throws from the dictionary indexer.
	/// </summary>
	public void UpdatePlayerRunnerStats(Dictionary<string,object> data)
	{
		R_numPlayed = Convert.ToInt32(data["numPlayed"]); 
		R_numWin 	= Convert.ToInt32(data["numWin"]); 
		R_score 	= Convert.ToInt32(data["score"]); 
	}
	
	public void UpdatePlayerBuilderStats(Dictionary<string,object> data)
	{
		B_numPlayed = Convert.ToInt32(data["numPlayed"]); 
		B_numWin 	= Convert.ToInt32(data["numWin"]); 
		B_score 	= Convert.ToInt32(data["score"]); 
		B_downloads = Convert.ToInt32(data["downloads"]); 
		B_likes 	= Convert.ToInt32(data["likes"]); 	
	}
}
