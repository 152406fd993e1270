/*
 * Holds the rule values shared by every game mode and moves them to and from XML fragments.
 * Subclasses override ReadXML and WriteXML, call the base first and then add their own element.
 * WriteXML emits a rules element with laps, players and a 1/0 finish flag, then RECS/RECL with one
 * ship element per recommended ship, and ReadXML reads the same shape back.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists



[Serializable]
public class GameRulesData
{
    public int numLaps;
    public int numPlayers;
    public bool finishWithObj;

    public List<int> recomp;
    public List<string> recommendedShips;

    public string className;

    /// <summary>
    /// Defaults for a new rules set are 3 laps, 1 player, the finish flag on and empty lists.
    /// Subclass constructors run after this and may change them.
    /// </summary>
    public GameRulesData()
    {
        recomp = new List<int>();
        recommendedShips = new List<string>();
        numLaps = 3;
        numPlayers = 1;
        finishWithObj = true;
    }

    public virtual string WriteXML()
    {
        string xmlString = string.Empty;

        int _fObj = finishWithObj == true ? 1 : 0;

        xmlString += "<rules numLaps = \"" + numLaps.ToString() + "\" ";
        xmlString += "numPlayers = \"" + numPlayers.ToString() + "\" ";
        xmlString += "finishObj = \"" + _fObj.ToString() + "\">\n";

        xmlString += "</rules>\n";

        xmlString += "<RECS>\n<RECL>\n";
        foreach (string ship in recommendedShips)
            xmlString += "<ship name = \"" + ship + "\" />\n";
        xmlString += "</RECL>\n</RECS>\n";

        return xmlString;
    }
    public virtual void ReadXML(XmlNode n)
    {
        //// READ RULES
        string query = "//rules";


        // Read rules 
        XmlNodeList node_rules = n.SelectNodes(query);
        // The path starts with //, so it searches the whole document that n belongs to, not only
        // n's children. Anything but exactly one match is only logged, and the current values
        // stay.
        if (node_rules.Count == 1)
        {
            XmlNode node = node_rules[0] as XmlNode;

            numLaps = Convert.ToInt32(node.Attributes.GetNamedItem("numLaps").Value);
            numPlayers = Convert.ToInt32(node.Attributes.GetNamedItem("numPlayers").Value);

            // Only the text 1 turns the flag on; any other value, such as 0 or true, turns it off.
            finishWithObj = node.Attributes.GetNamedItem("finishObj").Value == "1" ? true : false;
        }
        else
        {
            Debug.Log("XML ROTO");
        }

        // Recommended.
        query = "//RECS";
        node_rules = n.SelectNodes(query);
        if (node_rules.Count == 1)
        {
            XmlNode node = node_rules[0] as XmlNode;

            XmlNode rank = node.SelectSingleNode("//RECL");

            XmlNodeList nodeEditorList = rank.ChildNodes;

            // The list is cleared before reading, so loading twice does not duplicate ships. Each
            // child of RECL must carry a name attribute.
            recommendedShips.Clear();
           
            foreach (XmlNode node_element in nodeEditorList)
            {
                string ship = node_element.Attributes.GetNamedItem("name").Value;
                recommendedShips.Add(ship);
                
            }
        }
        else
        {
            Debug.Log("XML ROTO");
        }


    }

    public virtual void PrintInfo()
    {
        
    }

    public virtual void SetDescription(ButtonScriptQuad bsqIcon, TextMesh text1, TextMesh text2, TextMesh text3, TextMesh text4)
    {

    }
}
