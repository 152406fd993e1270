using System;

/// <summary>
/// Constructor chest: a basic track with this chance in percent, a rare one otherwise.
/// </summary>
[Serializable]
public class CofreConstructorProbability
{
	public float ProbBasic = 60f;
}
