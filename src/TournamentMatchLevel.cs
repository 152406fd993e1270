/*
 * A Level for tournament races, typed TOURNAMENTLEVEL with GhostTournamentData rules, holding
 * rivals, a circuit ID string and a lap count that defaults to 2.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class TournamentMatchLevel : Level
{
	public List<TournamentRival> rivals;
    public string circuitIDString;
    public int numLaps = 2;

	public TournamentMatchLevel()
	{
        gamerulesData = new GhostTournamentData();
		this.type = "TOURNAMENTLEVEL";
	}
}
