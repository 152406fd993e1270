/*
 * A daily challenge level. Its difficulty letter sets the prize and medal count, its files are
 * named from difficulty and circuit with a D_ prefix under their own folder, and a ghost file is
 * added. The constructor loads the game rules at once through LevelsManager.
 */
using UnityEngine;

[System.Serializable]
public class LevelDailyChallenge : Level
{
	protected char difficulty;
	public int numGameRule;

	public int prize;
	public int medals;
	public bool newChallenge;

	public string ghostFile;
	
	public LevelDailyChallenge(int _sectorId, int _id, int _circuitId, char _difficulty, int _numGameRule = 0):base(_sectorId, _id, _circuitId)
	{
		difficulty = _difficulty;
		numGameRule = _numGameRule;
		newChallenge = true;

		// Example: 'M' gives prize 750 and 2 medals; any letter other than E, M or H leaves both
		// at 0.
		switch (difficulty){
			case 'E':
				prize = 500;
				medals = 1;
			break;
			case 'M':
				prize = 750;
				medals = 2;
			break;
			case 'H':
				prize = 1000;
				medals = 3;
			break;
		}

		type = "DailyChallenge";
		
		// Run again because the base constructor's call came before difficulty was assigned.
		setPathsAndNames ();
		LoadGameRulesData ();
	}

	public override void setPathsAndNames(){
		// Example: difficulty 'H', circuitID 4 gives uniqueId "H_4" and files "D_H_4_GR", "_C",
		// "_A", "_G"; sector and id play no part.
		uniqueId = difficulty + "_" + circuitID;
		string circuit = "D_"+uniqueId;
		gameRulesFile = circuit +"_GR";
		circuitFile = circuit +"_C";
		assetsFile = circuit +"_A";
		ghostFile = circuit +"_G";
		
		FileLocationXMLS = "XML/LevelsDaily/";
	}

	public int GetPrize(){
		return prize;
	}

	public char GetDifficulty(){
		return difficulty;
	}

	public void LoadGameRulesData(){
		LevelsManager.Instance.ReadXMLRules(gameRulesFile, this, FileLocationXMLS);
	}

	public bool isNewChallenge(){
		return newChallenge;
	}

	public void visitedChallenge(){
		newChallenge = false;
	}
}
