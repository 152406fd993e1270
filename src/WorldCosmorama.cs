/*
 * Holds one world's levels and environment. Awake parses its numeric ID from the GameObject's
 * name, so that name must be an integer string.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldCosmorama : MonoBehaviour {

    public Camera cam;

    public List<LevelGUI> levels;
    public bool unlocked;
    private int id;

    public Environments environment;





    void Awake()
    {
        id = System.Convert.ToInt32(transform.name);
    }



    public int GetID()
    {
        return id;
    }
    public int GetEnvironmentID()
    {
        return (int)environment;
    }

}
