/*
 * Describes the Ghost Vs mode. Its rules add ghost per lap, ghost count and ghost collision in a
 * rulesGVS element, and it fills a menu entry with an icon region and localized texts. The static
 * texts are fetched from LanguageManager when the type is first used and fetched again on every
 * getDescription call.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists



[Serializable]
public class GhostVsData : GameRulesData
{
    public bool ghostPerLap;
    public int numGhosts;
    public bool colGhost;
    /// <summary>
    /// The first two components are the start UV and the last two the end UV of the icon, giving
    /// start (0.099, 0.595) and end (0.195, 0.692).
    /// </summary>
    static Vector4 UVS = new Vector4(0.099f, 0.595f, 0.195f, 0.692f);
    static string DESCRIPTION = LanguageManager.Instance.getText(70);
    static string LONG_DESCRIPTION = LanguageManager.Instance.getText(70);


    public GhostVsData()
    {
        className = "Ghost Vs";

        ghostPerLap = true;
        numGhosts = 2;
        colGhost = false;
    }

    public Vector4 getUVS()
    {
       return UVS;
    }
    public string getDescription()
    {
        DESCRIPTION = LanguageManager.Instance.getText(70);
        LONG_DESCRIPTION = LanguageManager.Instance.getText(70);
        return DESCRIPTION;
    }


    public override void ReadXML(XmlNode n)
    {
        base.ReadXML(n);

        string query;
       


        query = "//rulesGVS";

        XmlNodeList node_gmode = n.SelectNodes(query);

        if (node_gmode.Count == 1)
        {
            XmlNode nodeGM = node_gmode[0] as XmlNode;

            ghostPerLap = nodeGM.Attributes.GetNamedItem("ghostPerLap").Value == "1" ? true : false;
            numGhosts = Convert.ToInt32(nodeGM.Attributes.GetNamedItem("numGhost").Value);
            // All three attributes here are read without a null check, unlike the optional ones in
            // the Ghost Infinite reader.
            colGhost = nodeGM.Attributes.GetNamedItem("colGhost").Value == "1" ? true : false;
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
        xmlString += "<rulesGVS ghostPerLap = \"" + gLap + "\"  numGhost = \"" + numGhosts + "\"  colGhost = \"" + clG + "\" >";
        xmlString += "</rulesGVS>\n";

        return xmlString;
    }
    public override void SetDescription(ButtonScriptQuad bsqIcon, TextMesh text1, TextMesh text2, TextMesh text3, TextMesh text4)
    {
        // The same UV pair is set for the normal, selected and inactive states, so the icon does
        // not change with selection. text1 gets the translated upper-case class name, text2 the
        // description, text4 a label with numLaps, and text3 is hidden.
        bsqIcon.normalUVini = bsqIcon.selectedUVini = bsqIcon.inactiveUVini = new Vector2(UVS[0], UVS[1]);
        bsqIcon.normalUVfin = bsqIcon.selectedUVfin = bsqIcon.inactiveUVfin = new Vector2(UVS[2], UVS[3]);
        text1.text = LanguageManager.Instance.translateGameMode(className.ToUpper());
        text2.text = getDescription();
        text4.text = LanguageManager.Instance.getText(83) + ": " + numLaps;
        
        text3.gameObject.SetActive(false);
    }
}
