using System;

/// <summary>
/// Competitor chest, in percent: a rare item (a special one otherwise), and a ship as second
/// prize (a skin otherwise).
/// </summary>
[Serializable]
public class CofreCompetidorProbability
{
	public float ProbRare = 60f;
	public float ProbShip = 30f;
}
