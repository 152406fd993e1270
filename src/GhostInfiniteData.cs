/*
 * Stores Ghost Infinite settings (ghost per lap, ghost count and ghost collision) as a rulesGI
 * element after the shared rules. The tournament data classes derive from it.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists



[Serializable]
public class GhostInfiniteData : GameRulesData
{
    public bool ghostPerLap;
    public int numGhosts;
    public bool colGhost;

    public GhostInfiniteData()
    {
        className = "Ghost Infinite";

        ghostPerLap = true;
        numGhosts = 1;
        colGhost = false;
    }

    public override void ReadXML(XmlNode n)
    {
        // Shared rules are read first; a missing rulesGI is only logged.
        base.ReadXML(n);

        string query;           


        query = "//rulesGI";

        XmlNodeList node_gmode = n.SelectNodes(query);

        if (node_gmode.Count == 1)
        {
            XmlNode nodeGM = node_gmode[0] as XmlNode;

            ghostPerLap = nodeGM.Attributes.GetNamedItem("ghostPerLap").Value == "1" ? true : false;

            // numGhost and colGhost are optional and keep their current values when absent. A file
            // with only ghostPerLap therefore keeps the constructor's 1 ghost and collision off.
            XmlNode _tempNode = nodeGM.Attributes.GetNamedItem("numGhost") as XmlNode;

            if (_tempNode != null)
                numGhosts = Convert.ToInt32(_tempNode.Value);

             _tempNode = nodeGM.Attributes.GetNamedItem("colGhost")as XmlNode;

            if (_tempNode != null)
                colGhost = _tempNode.Value == "1" ? true : false;
        }
        else
        {
            Debug.Log("XML ROTO");
        }

    }

    public override string WriteXML()
    {
        int gLap = ghostPerLap == true ? 1 : 0;
        int clG = colGhost == true ? 1 : 0;
        string xmlString = string.Empty;
        xmlString += base.WriteXML();
        // Flags are written as 1 or 0 so ReadXML can test for 1. The defaults give ghostPerLap
        // "1", numGhost "1" and colGhost "0".
        xmlString += "<rulesGI ghostPerLap = \"" + gLap + "\"  numGhost = \"" + numGhosts + "\"  colGhost = \"" + clG + "\" >";
        xmlString += "</rulesGI>\n";

        return xmlString;
    }
   
}
