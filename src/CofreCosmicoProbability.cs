using System;

/// <summary>
/// Cosmic chest, in percent: a special ship (a mystic one otherwise), and slots first (the
/// environments first otherwise).
/// </summary>
[Serializable]
public class CofreCosmicoProbability
{
	public float ProbSpecialShip = 50f;
	public float ProbSlot = 30f;
}
