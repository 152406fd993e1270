using UnityEngine;

/// <summary>
/// Persistent singleton that carries the result of the last race to the "MenuUnlock" scene.
/// levelName is the level just played, "daily" after a daily challenge, "energy" after an online
/// match, and "finish" once nothing is left to show there: MenuUnlock then goes on to the next scene.
/// </summary>
public class ProgressionManager : MonoBehaviour {

	public string levelName = "finish";
	public bool bWin;
	private string nextScene = "Menu";

	private static ProgressionManager _instance = null;
	public static ProgressionManager Instance
	{
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = GetComponent<ProgressionManager>();
		DontDestroyOnLoad (this);
	}

	public void setNextScene(string s)
	{
		nextScene = s;
	}

	/// <summary>
	/// End of a campaign level: remembers it and whether it was won; the map is next.
	/// </summary>
	public void unlock(bool win)
	{
		levelName = LevelsManager.Instance.getLevelSelected().getUniqueName();
		bWin = win;
		nextScene = "Menu";
	}

	/// <summary>
	/// Start of "MenuUnlock". A daily challenge goes back to its scene. After a level or an online
	/// match the progress unlocks are checked, and every numCosmoramaWinsBox wins a reward chest is
	/// offered (its buttons set "finish" when done); otherwise the scene ends at once.
	/// </summary>
	public void checkUnlock()
	{
		if (levelName == "daily") {
			nextScene = "DailyChallengeScene";
		}
		else if (levelName != "finish") {
			UserInfoManager.Instance.checkUnlock();
			UserInfoManager.Instance.CreateXML();
			int wins = UserInfoManager.Instance.GetPlayerInfo().numCosmoramaWins;
			if (bWin && wins > 0 && wins % UserInfoManager.Instance.numCosmoramaWinsBox == 0) {
				bWin = false;
				UserInfoManager.Instance.GetComponent<Cofres>().unlockCofreRecompensa();
				return;
			}
		}
		levelName = "finish";
	}

	/// <summary>
	/// Leaves "MenuUnlock" once its work is finished.
	/// </summary>
	void Update()
	{
		if (levelName == "finish" && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MenuUnlock") {
			levelName = string.Empty;
			string scene = nextScene;
			nextScene = "Menu";
			SceneManager.Instance.changeScene(scene);
		}
	}
}
