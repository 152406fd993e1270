using System;

/// <summary>
/// Reward chest chances in percent, added up in this order; what is left gives an RGB.
/// </summary>
[Serializable]
public class CofreRecompensaProbability
{
	public float ProbKohins = 40f;
	public float ProbTokens = 30f;
	public float ProbPista = 20f;
}
