/*
 * Spawns the main menu prefab on Awake and hides parts of it depending on the active scene, so one
 * menu prefab serves every scene with only the parts that scene needs.
 */
using UnityEngine;

public class GuiMenuInstantiate : MonoBehaviour 
{ 
	public GameObject Menu_Principal;
	public GameObject Menu;

	public GameObject Principales;
	public GameObject Back;
	public GameObject CosmoramaGUI;

    void Awake()
    {
		// The prefab reference is replaced by the spawned instance, so from here on the fields
		// point at scene objects, not assets.
		Menu_Principal = Instantiate(Menu_Principal);
		Menu_Principal.SetActive(true);

		Menu = Menu_Principal.transform.FindChild ("Menus").gameObject;
		Principales = Menu_Principal.transform.FindChild ("Principales").gameObject;
		Back = Menu_Principal.transform.FindChild ("Back").gameObject;
		CosmoramaGUI = Menu_Principal.transform.FindChild ("CosmoramaGUI").gameObject;

		string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// Scene names match without regard to case, so a scene named "slots" gets the same layout
		// as "Slots".
		System.StringComparison cmp = System.StringComparison.OrdinalIgnoreCase;

		if (sceneName.Equals("EnvironmentAssetSelection", cmp)) 
		{
			Principales.SetActive (false);
			CosmoramaGUI.SetActive (false);

			Back.transform.FindChild("WeeklyAlias").gameObject.SetActive (false);
			Back.transform.FindChild("DailyAlias").gameObject.SetActive (false);
		} 
		else if (sceneName.Equals("EnvironmentSelection", cmp) || sceneName.Equals("Menu Naves", cmp) || sceneName.Equals("Slots", cmp) || sceneName.Equals("SlotView", cmp)  || sceneName.Equals("OnlineLeagueSlotView", cmp) || sceneName.Equals("OnlineLeague", cmp)  || sceneName.Equals("DailyChallengeScene", cmp) || sceneName.Equals("WeekendTournamentScene", cmp))
		{
			Principales.SetActive (false);
			CosmoramaGUI.SetActive (false);
			Back.SetActive (false);
		}
    }
}
