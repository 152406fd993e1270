using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists



/// <summary>
/// The same defaults as GhostTournamentData, with the same class name; StartRules creates it
/// directly when no data is given in that editor scene.
/// </summary>
[Serializable]
public class GhostTournamentDalremexEditorData : GhostInfiniteData
{
    /// <summary>
    /// The inherited read and write use the base fields of the same name, not these.
    /// </summary>
    public bool ghostPerLap;
    public int numGhosts;
    public bool colGhost;
    public float maxTimeValidGhost;

    public GhostTournamentDalremexEditorData()
    {
        className = "Ghost Tournament";

        ghostPerLap = base.ghostPerLap = false;
        numGhosts = base.numGhosts = 0;
        colGhost = base.colGhost = false;
        numLaps = 2;
        maxTimeValidGhost = 120f;
    }
} 
