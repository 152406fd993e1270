using System;

/// <summary>
/// Gift chest: kohins with this chance in percent, tokens otherwise.
/// </summary>
[Serializable]
public class CofreRegaloProbability
{
	public float ProbKohins = 50f;
}
