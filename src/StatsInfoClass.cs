/*
 * Holds four independent bool flags with no logic; each defaults to false.
 */
using UnityEngine;

public class StatsInfoClass
{
    public bool infiniteEditor;
    public bool packNaves;
    public bool infiniteEnergy;
    public bool packNaves2;
}
