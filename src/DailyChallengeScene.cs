using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the "DailyChallengeScene". Its children named "E", "M" and "H" are today's three
/// challenges; each one's circuit and environment follow from the day number. States: 1 shows the
/// three, 2 one selected (its button plays it), 3 the prize of the last win waiting to be claimed.
/// </summary>
public class DailyChallengeScene : MonoBehaviour {

	//Circuits D_<difficulty>_1 .. D_<difficulty>_numCircuits in XML/LevelsDaily
	public int numCircuits = 3;
	public GameObject rewardsPopUp;

	private int state = 1;
	private Transform selected;
	private Dictionary<string, LevelDailyChallenge> dailies = new Dictionary<string, LevelDailyChallenge>();
	private CameraDaily cam;

	void Start()
	{
		cam = Camera.main.GetComponent<CameraDaily>();

		int day = DailyChallengeInfo.GetDayNumber();
		int numEnvironments = EnvironmentsManager.Instance.GetNumEnvironments();
		for (int i = 0; i < DailyChallengeInfo.DIFFICULTIES.Length; i++) {
			char difficulty = DailyChallengeInfo.DIFFICULTIES[i];
			int circuit = (day + i) % numCircuits + 1;
			dailies[difficulty.ToString()] = new LevelDailyChallenge((day + i) % numEnvironments, i + 1, circuit, difficulty);
		}

		DailyChallengeInfo info = UserInfoManager.Instance.GetDailyChallengeInfo();
		if (info.winLastMatch) {
			selected = transform.FindChild(info.dailyLevel.GetDifficulty().ToString());
			rewardsPopUp.SetActive(true);
			SetState(3);
		}
		else {
			SetState(1);
		}
	}

	public int GetState()
	{
		return state;
	}

	public void SetState(int s)
	{
		state = s;
		if (s == 1) {
			cam.RestartCameraValues(transform, 0f);
		}
		else {
			cam.RestartCameraValues(selected, 0f);
		}
	}

	/// <summary>
	/// go is the challenge object, named after its difficulty.
	/// </summary>
	public void SetDailySelected(GameObject go)
	{
		selected = go.transform;
	}

	/// <summary>
	/// Loads the selected challenge's circuit and goes to the hangar.
	/// </summary>
	public void PlayDailyLevelSelected()
	{
		LevelDailyChallenge level = dailies[selected.name];
		level.ReadTracksFromXML();
		level.ReadAssetsFromXML();
		UserInfoManager.Instance.GetDailyChallengeInfo().dailyLevel = level;
		LevelsManager.Instance.setLevelDailyChallengeSelected(level);
		EnvironmentsManager.Instance.selectEnvironment(level.getSectorID());
		SceneManager.Instance.changeScene("Menu Naves");
	}

	public void ClaimPrizes()
	{
		GivePrizes(1);
	}

	/// <summary>
	/// Reward of the video: double coins.
	/// </summary>
	public void MultiplyRewardsCoins()
	{
		GivePrizes(2);
	}

	/// <summary>
	/// The prize coins (times factor) and the difficulty's medals, once per win.
	/// </summary>
	private void GivePrizes(int factor)
	{
		DailyChallengeInfo info = UserInfoManager.Instance.GetDailyChallengeInfo();
		if (!info.winLastMatch)
			return;
		info.winLastMatch = false;

		UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, info.dailyLevel.GetPrize() * factor, true);
		UserInfoManager.Instance.GetPlayerInfo().numDailyMedals += info.dailyLevel.medals;
		UserInfoManager.Instance.CreateXML();

		rewardsPopUp.SetActive(false);
		SetState(1);
	}
}
