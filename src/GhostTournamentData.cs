using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists



/// <summary>
/// Ghost tournament mode: by default 2 laps, no ghosts, and a valid-ghost time limit of 120.
/// </summary>
[Serializable]
public class GhostTournamentData : GhostInfiniteData
{
    public float maxTimeValidGhost;

    public GhostTournamentData()
    {
        className = "Ghost Tournament";

        ghostPerLap = false;
        numGhosts = 0;
        colGhost = false;
        numLaps = 2;
        maxTimeValidGhost = 120f;
    }
} 
