/*
 * Adds ghost settings for the Ghost Club mode on top of the shared rules, stored as a rulesGC
 * element after the base XML.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists



[Serializable]
public class GhostClubData : GameRulesData
{
    public bool ghostPerLap;
    public int numGhosts;

    public GhostClubData()
    {
        className = "Ghost Club";

        ghostPerLap = true;
        numGhosts = 4;
    }

    public override void ReadXML(XmlNode n)
    {
        // Reads the shared rules first, then ghostPerLap (1 means on) and numGhost from the single
        // rulesGC element. With no match or several, the values stay as they were.
        base.ReadXML(n);

        string query;           


        query = "//rulesGC";

        XmlNodeList node_gmode = n.SelectNodes(query);

        if (node_gmode.Count == 1)
        {
            XmlNode nodeGM = node_gmode[0] as XmlNode;

            ghostPerLap = nodeGM.Attributes.GetNamedItem("ghostPerLap").Value == "1" ? true : false;
            numGhosts = Convert.ToInt32(nodeGM.Attributes.GetNamedItem("numGhost").Value);
        }
        else
        {
            Debug.Log("XML ROTO");
        }

    }

    public override string WriteXML()
    {
        int gLap = ghostPerLap == true ? 1 : 0;
        string xmlString = string.Empty;
        xmlString += base.WriteXML();
        // The attribute is written as numGhost, the name ReadXML looks up; the defaults give
        // ghostPerLap = "1" numGhost = "4".
        xmlString += "<rulesGC ghostPerLap = \"" + gLap + "\"  numGhost = \"" + numGhosts + "\" >";
        xmlString += "</rulesGC>\n";

        return xmlString;
    }
   
}
