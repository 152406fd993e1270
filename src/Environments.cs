/// <summary>
/// Environment ids. The name, with '_' as a space and upper-cased, is the key that
/// LanguageManager.translateEnvironment translates.
/// </summary>
public enum Environments
{
	Mystic_Asteroid = 0,
	Nebula = 1,
	Space_Base = 2,
	Vector_Area = 3
}
