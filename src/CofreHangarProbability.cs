using System;

/// <summary>
/// Hangar chest chances in percent, added up in this order; what is left gives an RGB.
/// </summary>
[Serializable]
public class CofreHangarProbability
{
	public float ProbKohins = 40f;
	public float ProbTokens = 40f;
}
