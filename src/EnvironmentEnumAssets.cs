/// <summary>
/// Environment whose assets the level asset tool offers; the value is the environment id.
/// </summary>
public enum EnvironmentEnumAssets
{
	Mystic_Asteroid = 0,
	Nebula = 1,
	Space_Base = 2,
	Vector_Area = 3
}
