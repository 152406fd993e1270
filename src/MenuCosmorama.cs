using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Campaign map of the "Menu" scene. The worlds hang from this object (world "N" / "Levels" / level
/// "M" with its LevelGUI), and the state says what the camera shows: the title, the worlds, the
/// levels of one world, or one selected level.
/// </summary>
public class MenuCosmorama : MonoBehaviour {

	public enum CosmoramaState {
		INTRO = -1,				//Title screen, before "press to start"
		WORLD = 0,				//Main menu, swiping between the worlds
		SECTORS_CIRCLE = 1,		//The levels of the actual world
		LEVELS = 2,				//One level selected, its play window shown
		LEVEL_TRANSITION = 3	//One level selected while the camera travels, no play window
	}

	public CosmoramaState state = CosmoramaState.INTRO;

	//Worlds in order of their id
	public List<WorldCosmorama> worlds;
	public float distanceBetweenWorlds = 10f;

	//Prefab of the path drawn between a level and the next one
	public GameObject path;
	public GameObject popUpNaves;

	public int actualWorld;
	//Index in worlds[actualWorld].levels, that is the level id - 1
	public int actualLevel;

	private bool blocked;
	private CameraCosmorama cam;

	private static MenuCosmorama _instance = null;
	public static MenuCosmorama Instance
	{
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = GetComponent<MenuCosmorama>();
	}

	/// <summary>
	/// Back from a campaign race the map opens on the level played; otherwise on the level the
	/// player reached, behind the title until a level has been chosen.
	/// </summary>
	void Start()
	{
		cam = Camera.main.GetComponent<CameraCosmorama>();

		Level played = LevelsManager.Instance.getLevelSelected();
		if (LevelsManager.Instance.b && played != null && played.GetType().ToUpper() == "LEVEL") {
			actualWorld = played.getSectorID();
			actualLevel = played.getId() - 1;
			state = CosmoramaState.LEVELS;
		}
		else {
			actualWorld = UserInfoManager.Instance.GetPlayerInfo().environmentSelected;
			actualLevel = UserInfoManager.Instance.GetPlayerInfo().levelSelected - 1;
			state = played != null && played.getUniqueName() != null ? CosmoramaState.WORLD : CosmoramaState.INTRO;
		}
		actualWorld = Mathf.Clamp(actualWorld, 0, worlds.Count - 1);
		actualLevel = Mathf.Clamp(actualLevel, 0, worlds[actualWorld].levels.Count - 1);

		UpdateCamera();
	}

	/// <summary>
	/// While the worlds are shown, the world in front of the camera is the actual one.
	/// </summary>
	void Update()
	{
		if (state == CosmoramaState.WORLD && distanceBetweenWorlds > 0f) {
			actualWorld = Mathf.Clamp(Mathf.RoundToInt(cam.despX / distanceBetweenWorlds), 0, worlds.Count - 1);
		}
	}

	public int GetState()
	{
		return (int)state;
	}

	public void SetState(int s)
	{
		state = (CosmoramaState)s;
		UpdateCamera();
	}

	/// <summary>
	/// Forward goes title, worlds, levels of the world, selected level; back goes the other way down
	/// to the worlds.
	/// </summary>
	public void ChangeState(bool b)
	{
		int s = GetState();
		if (b) {
			s = Mathf.Min(s + 1, (int)CosmoramaState.LEVELS);
		}
		else {
			s = Mathf.Max(Mathf.Min(s, (int)CosmoramaState.LEVELS) - 1, (int)CosmoramaState.WORLD);
		}
		SetState(s);
	}

	public void setBlocked(bool b)
	{
		blocked = b;
	}

	public bool isBlocked()
	{
		return blocked;
	}

	/// <summary>
	/// level is the level id (from 1), world the world id. Selecting while the levels are shown
	/// focuses the level.
	/// </summary>
	public void SelectLevel(int level, int world)
	{
		actualWorld = world;
		actualLevel = level - 1;
		if (state >= CosmoramaState.SECTORS_CIRCLE) {
			state = CosmoramaState.LEVELS;
		}
		UpdateCamera();
	}

	/// <summary>
	/// Next unlocked level when a level is selected, next world otherwise.
	/// </summary>
	public void NextSelection()
	{
		if (blocked)
			return;
		if (state >= CosmoramaState.LEVELS) {
			LevelGUI next = GetActualLevel().GetComponent<LevelGUI>().GetNextLevel();
			if (next != null && next.isActiveVal()) {
				SelectLevel(next.id, next.worldID);
			}
		}
		else if (actualWorld < worlds.Count - 1) {
			actualWorld++;
			actualLevel = 0;
			UpdateCamera();
		}
	}

	public void PrevSelection()
	{
		if (blocked)
			return;
		if (state >= CosmoramaState.LEVELS) {
			LevelGUI prev = GetActualLevel().GetComponent<LevelGUI>().GetPrevLevel();
			if (prev != null) {
				SelectLevel(prev.id, prev.worldID);
			}
		}
		else if (actualWorld > 0) {
			actualWorld--;
			actualLevel = 0;
			UpdateCamera();
		}
	}

	public GameObject GetActualLevel()
	{
		return worlds[actualWorld].levels[actualLevel].gameObject;
	}

	public Transform GetActualSector()
	{
		return worlds[actualWorld].transform;
	}

	/// <summary>
	/// Selected level to the hangar, then the race.
	/// </summary>
	public void PlayLevel()
	{
		SelectActualLevel(false);
		SceneManager.Instance.changeScene("Menu Naves");
	}

	/// <summary>
	/// The first race: the tutorial picks the ship itself, which starts the race.
	/// </summary>
	public void PlayLevelTutorial()
	{
		SelectActualLevel(true);
	}

	private void SelectActualLevel(bool tutorial)
	{
		LevelGUI levelGUI = GetActualLevel().GetComponent<LevelGUI>();
		LevelsManager.Instance.setLevelSelected(levelGUI.level.getUniqueName());
		LevelsManager.Instance.tutorial = tutorial;
		EnvironmentsManager.Instance.selectEnvironment(worlds[actualWorld].GetEnvironmentID());
	}

	/// <summary>
	/// While the path to a new level grows, the camera travels to that level; then the input that
	/// the medals animation blocked is released.
	/// </summary>
	public IEnumerator LevelsCameraTransition(float t)
	{
		LevelGUI next = GetActualLevel().GetComponent<LevelGUI>().GetNextLevel();
		state = CosmoramaState.LEVEL_TRANSITION;
		if (next != null) {
			cam.RestartCameraValues(next.transform, 0f);
		}
		yield return new WaitForSeconds(t);
		setBlocked(false);
		cam.GetComponent<SwipeDetectionCosmorama>().BlockSwipeTouch(false);
	}

	/// <summary>
	/// The level button shows the icon of its game mode.
	/// </summary>
	public void AssignUVs(GameRulesData data, ButtonScriptQuad button)
	{
		Vector4 uvs;
		if (data is SurvivalRaceData) {
			uvs = ((SurvivalRaceData)data).getUVS();
		}
		else if (data is SingleRaceData) {
			uvs = ((SingleRaceData)data).getUVS();
		}
		else if (data is SurvivalTimeData) {
			uvs = ((SurvivalTimeData)data).getUVS();
		}
		else if (data is GhostVsData) {
			uvs = ((GhostVsData)data).getUVS();
		}
		else {
			return;
		}
		button.setNormalTexture(uvs);
		button.setSelectedTexture(uvs);
		button.setActualTexture(uvs);
	}

	/// <summary>
	/// Worlds: the camera slides along them from the first one. Levels of a world: it looks at the
	/// world. Selected level: it looks at the level.
	/// </summary>
	private void UpdateCamera()
	{
		if (state <= CosmoramaState.WORLD) {
			cam.RestartCameraValues(worlds[0].transform, actualWorld * distanceBetweenWorlds);
		}
		else if (state == CosmoramaState.SECTORS_CIRCLE) {
			cam.RestartCameraValues(GetActualSector(), 0f);
		}
		else {
			cam.RestartCameraValues(GetActualLevel().transform, 0f);
		}
	}
}
