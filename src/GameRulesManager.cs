using UnityEngine;


using System;                                     // needed for enum


using System.Collections.Generic;                // needed for generic list

/// <summary>
/// GameRules Manager
/// Tiene todas las realas que estan el la escena.
/// </summary>
public class GameRulesManager : MonoBehaviour
{
    /// <summary>
    /// Reglas.
    /// </summary>
    public GameRules rules;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    private static GameRulesManager _instance = null;
    /// <summary>
    /// Created on first use when none is in the scene; the created object is not kept across scene
    /// loads.
    /// </summary>
    public static GameRulesManager Instance
    {
        get
        {
            if (_instance == null) // instance == null
            {
                GameObject container = new GameObject(); // new target

                _instance = container.AddComponent<GameRulesManager>();
                container.name = "(singleton) " + typeof(GameRulesManager).ToString();
            }
            return _instance;
        }
    } // end Instance

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // asignar el objeto actual a _instance
        _instance = GetComponent<GameRulesManager>();
        // Imprimir el nombre del transform en la consola
        transform.name = "(Singleton)" + transform.name;
    } // end Awake
    /// <summary>
    /// With no data, the editor scene gets a GhostTournamentDalremexEditor setup and every other
    /// scene gets GhostInfinite.
    /// </summary>
    public void StartRules(GameRulesData data = null)
    {

        string gameModeName = string.Empty;
        if (data == null)
        {
            if (SceneManager.Instance.isDalremexEditor())
            {
                gameModeName = "GhostTournamentDalremexEditor";
            }
            else
            {
                gameModeName = "GhostInfinite";
            }
        }
        else
        {
            gameModeName = data.className;
            // The class name without spaces names the prefab, e.g. "Single Race" becomes
            // "SingleRace".
            gameModeName = gameModeName.Replace(" ", string.Empty);
        }
        string gameModePath = "GameModes/" + gameModeName;
        GameRules prefabRules = Resources.Load<GameObject>(gameModePath).GetComponent<GameRules>();
        // The prefab is made inactive before cloning, so the copy's Awake and OnEnable wait until
        // GRData is set; the loaded prefab's active state is restored afterwards.
        bool prefabWasActive = prefabRules.gameObject.activeSelf;
        prefabRules.gameObject.SetActive(false);
        rules = Instantiate(prefabRules) as GameRules;
        prefabRules.gameObject.SetActive(prefabWasActive);

        if (data == null)
        {
            if (SceneManager.Instance.isDalremexEditor())
            {
                rules.GRData = new GhostTournamentDalremexEditorData();
            }
            else
            {
                rules.GRData = new GhostInfiniteData();
            }
        }
        else
        {
            rules.GRData = data;
        }
        // The copy is activated only now, after its data is in place.
        rules.gameObject.SetActive(true);
    }

    public GameRulesData CreateGameRulesData(string classname)
    {
        // Turns a mode name into its data class name, e.g. "Ghost Vs" becomes "GhostVsData"; an
        // unknown name gives a null Type and CreateInstance throws.
        classname = classname.Replace(" ", string.Empty);
        classname += "Data";
        Type t = Type.GetType(classname);
        GameRulesData rd = Activator.CreateInstance(t, true) as GameRulesData;

        return rd;
    }
}
