/// <summary>
/// What a ButtonScriptSelectedByOptions button stands for in the options menu.
/// </summary>
public enum OptionsSelectButton
{
	ControlClassic = 0,
	ControlAccelerometer = 1,
	MusicON = 2,
	MusicOFF = 3,
	SFXON = 4,
	SFXOFF = 5,
	GraphicLow = 6,
	GraphicMedium = 7,
	GraphicHight = 8,
	GraphicUltra = 9,
	Language0 = 10,
	Language1 = 11,
	Language2 = 12,
	Language3 = 13,
	Language4 = 14,
	Language5 = 15,
	Language6 = 16,
	Language7 = 17,
	Language8 = 18,
	Language9 = 19,
	ShadowsOn = 20,
	ShadowsOff = 21
}

public enum ControlType
{
	Normal = 0,
	Classic = 1,
	Accelerometer = 2,
	Joystick = 3,
	Pad = 4
}

/// <summary>
/// Same numbers as LanguageManager.selectedLanguage and its text lists.
/// </summary>
public enum Language
{
	English = 0,
	Spanish = 1,
	French = 2,
	German = 3,
	Italian = 4,
	Portuguese = 5,
	Japanese = 6,
	Korean = 7,
	Chinese = 8,
	Russian = 9
}

/// <summary>
/// Ships by id ("00" is 0): each name is its prefab under Resources/Naves/.
/// </summary>
public enum Naves
{
	Nave00 = 0,
	Nave01 = 1,
	Nave02 = 2,
	Nave03 = 3,
	Nave04 = 4,
	Nave05 = 5,
	Nave06 = 6,
	Nave07 = 7,
	Nave08 = 8,
	Nave09 = 9
}

/// <summary>
/// Ship prefab names the computer racers are drawn from (index 0 is never drawn).
/// </summary>
public enum NavesName
{
	Nave00 = 0,
	Nave01 = 1,
	Nave02 = 2,
	Nave03 = 3,
	Nave04 = 4,
	Nave05 = 5,
	Nave06 = 6,
	Nave07 = 7,
	Nave08 = 8,
	Nave09 = 9
}

public enum LeaderGhostLock
{
	unlocked = 0,
	locked = 1,
	outdated = 2
}

public enum alignEnum
{
	None = 0,
	NoAlign = 1,
	AlignTop = 2,
	AlignBottom = 3
}

/// <summary>
/// Game modes by the name of their rules prefab (Resources/GameModes/) and data class (name + "Data").
/// </summary>
public enum GameMode
{
	SingleRace = 0,
	SurvivalRace = 1,
	SurvivalTime = 2,
	GhostVs = 3,
	GhostInfinite = 4,
	GhostClub = 5,
	GhostTournament = 6,
	GhostTournamentDalremexEditor = 7
}

/// <summary>
/// Index of a quality level in the quality settings (QualitySettings.SetQualityLevel).
/// </summary>
public enum GraphicQuality
{
	Fastest = 0,
	Fast = 1,
	Simple = 2,
	Good = 3,
	Beautiful = 4,
	Fantastic = 5
}
