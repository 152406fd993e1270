using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton holding the selected environment and environment asset (the main asset
/// of the circuit's scenery) and setting a scene up with them: sky, lights, flare and assets.
/// An environment is the Environment component of the prefab "Environments/&lt;id&gt;".
/// </summary>
public class EnvironmentsManager : MonoBehaviour
{
	public const string ENVIRONMENT_PATH = "Environments/";

	private static EnvironmentsManager _instance = null;

	private int selectedEnvironment = 0;
	// -1 when no main asset is chosen.
	private int selectedEnvironmentAsset = -1;
	public int previousSelectedEnvironmentID = 0;

	// The environment last loaded with LoadEnvironmentSelected.
	private Environment environment;
	private GameObject flare;
	// Extra assets placed in the scene by setEnvironmentScene.
	private List<GameObject> extAssets = new List<GameObject>();

	public static EnvironmentsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject();
				_instance = gameObject.AddComponent<EnvironmentsManager>();
				gameObject.name = "(singleton) " + typeof(EnvironmentsManager).ToString();
			}
			return _instance;
		}
	}

	void Awake()
	{
		// The selection is made in the menus and used in the editor and race scenes.
		DontDestroyOnLoad(this);
	}

	public int GetNumEnvironments()
	{
		return System.Enum.GetNames(typeof(Environments)).Length;
	}

	/// <summary>
	/// Selects environment id, remembering the one selected before in
	/// previousSelectedEnvironmentID.
	/// </summary>
	public void selectEnvironment(int id = -1)
	{
		previousSelectedEnvironmentID = selectedEnvironment;
		selectedEnvironment = id;
	}

	public void selectEnvironmentAsset(int id = -1)
	{
		selectedEnvironmentAsset = id;
	}

	public int getSelectedIDEnvironment()
	{
		return selectedEnvironment;
	}

	public int getSelectedIDEnvironmentAsset()
	{
		return selectedEnvironmentAsset;
	}

	/// <summary>
	/// With -1, the environment loaded by LoadEnvironmentSelected; otherwise environment id.
	/// </summary>
	public Environment getEnvironment(int id = -1)
	{
		if (id == -1)
			return environment;
		GameObject prefab = Resources.Load(ENVIRONMENT_PATH + id) as GameObject;
		return prefab.GetComponent<Environment>();
	}

	public void LoadEnvironmentSelected()
	{
		environment = getEnvironment(selectedEnvironment);
	}

	public void setSkybox()
	{
		RenderSettings.skybox = environment.getSkybox();
	}

	public void setLights()
	{
		RenderSettings.ambientLight = environment.ambientLightColor;
		Light sun = FindObjectOfType<Light>();
		if (sun != null)
		{
			sun.color = environment.directionalLightColor;
			sun.intensity = environment.lightIntensity;
			sun.transform.rotation = Quaternion.Euler(environment.lightDirection);
		}
	}

	/// <summary>
	/// The hangar keeps its own lamps; only the ambient light follows the environment.
	/// </summary>
	public void setLightsHangar()
	{
		RenderSettings.ambientLight = environment.ambientLightColor;
	}

	/// <summary>
	/// Replaces the flare placed before by the environment's one.
	/// </summary>
	public void setFlare()
	{
		if (flare != null)
			Destroy(flare);
		if (environment.Flare != null)
			flare = Instantiate(environment.Flare) as GameObject;
	}

	/// <summary>
	/// Sets the editor or race scene up: loads the selected environment with its sky, lights,
	/// flare and turbo colour, places the selected main asset (taking its board tiles) and the
	/// extra assets, which validateExtAssets hides where the circuit runs.
	/// </summary>
	public void setEnvironmentScene()
	{
		LoadEnvironmentSelected();
		setSkybox();
		setLights();
		setFlare();
		environment.SetTurboIceColor();

		if (selectedEnvironmentAsset >= 0)
		{
			GameObject main = environment.getMainAsset(selectedEnvironmentAsset);
			AssetsManager.Instance.addEnvironmentAsset(main.name, main.transform.position, main.transform.rotation, main.transform.localScale);
		}

		extAssets.Clear();
		foreach (GameObject prefab in environment.getExtAssets())
		{
			extAssets.Add(Instantiate(prefab) as GameObject);
		}
		validateExtAssets();
	}

	/// <summary>
	/// Hides every extra asset standing on a board tile the circuit uses and shows the others.
	/// </summary>
	public void validateExtAssets()
	{
		Board board = TracksManager.Instance.getBoard();
		foreach (GameObject asset in extAssets)
		{
			// Assets of a scene left behind are gone.
			if (asset == null)
				continue;
			Vector3 tile = board.getTilexyz(asset.transform.position);
			bool onBoard = tile.x >= 0 && tile.x < board.getWidth() && tile.z >= 0 && tile.z < board.getHeight();
			asset.SetActive(!(onBoard && board.getUsed(tile)));
		}
	}
}
