/*
 * Single Race rules keep, besides the shared values, a ship name, difficulty and skin for each
 * computer racer in three parallel lists. The constructor fills four random racers, ReadXML
 * replaces them from a rulesSR element, and WriteXML writes them back as IA children of IAs. The
 * lists must therefore stay the same length and hold at least numIaPlayers entries. SetDescription
 * fills a menu entry and counts the player plus the computer racers.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Globalization;                   // Needed for number formats
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists

// Gamemods class

[Serializable]
public class SingleRaceData : GameRulesData
{
  

    /// <summary>
    /// Index i of iaPlayers, skinsIA and difficultyIA describes the same racer.
    /// </summary>
    public int numIaPlayers;
    public List<string> iaPlayers;
    public List<int> skinsIA;
    public List<float> difficultyIA;

    static Vector4 UVS = new Vector4(0f, 0.595f, 0.096f, 0.692f);
    static string DESCRIPTION = LanguageManager.Instance.getText(61);
    static string LONG_DESCRIPTION = LanguageManager.Instance.getText(61);


    public SingleRaceData()
    {
        className = "Single Race";

        numIaPlayers = 4;

        CreateIAPlayers();
    }

    public Vector4 getUVS()
    {
        return UVS;
    }
    public string getDescription()
    {
        DESCRIPTION = LanguageManager.Instance.getText(61);
        LONG_DESCRIPTION = LanguageManager.Instance.getText(61);
        return DESCRIPTION;
    }
    /// <summary>
    /// Builds numIaPlayers racers with difficulty 1 and skin 0, so numIaPlayers must be set before
    /// the call.
    /// </summary>
    private void CreateIAPlayers()
    {
        // Pasamos la lista de naves.
        iaPlayers = new List<string>();
        skinsIA = new List<int>();
        difficultyIA = new List<float>();
        int size = Enum.GetNames(typeof(NavesName)).Length;

        for (int i = 0; i < numIaPlayers; i++)
        {
            // Random nave IA .
            int navType = UnityEngine.Random.Range(1, size);
            iaPlayers.Add(((NavesName)navType).ToString());
            difficultyIA.Add(1f);
            skinsIA.Add(0);
        }
    }


    public override void ReadXML(XmlNode n)
    {
        //// READ RULES
        base.ReadXML(n);

        string query;
        

        query = "//rulesSR";




        // Read IAS
        XmlNodeList node_rules = n.SelectNodes(query);
        if (node_rules.Count == 1)
        {
            XmlNode node = node_rules[0] as XmlNode;

            // numIaPlayers comes from the attribute while the lists get one entry per IA child, so
            // the two match only if the file keeps them equal.
            int numIA = Convert.ToInt32(node.Attributes.GetNamedItem("numIAs").Value);
            numIaPlayers = numIA;

            // //IAs is searched from the document root, like the other queries.
            XmlNode ias = node.SelectSingleNode("//IAs");

            XmlNodeList nodeEditorList = ias.ChildNodes;
            // The three lists are cleared together so their indices stay aligned.
            iaPlayers.Clear();
            difficultyIA.Clear();
            skinsIA.Clear();
            foreach (XmlNode node_element in nodeEditorList)
            {
                string ship = node_element.Attributes.GetNamedItem("name").Value;
                // The conversion uses the invariant culture, and so does the ToString in WriteXML,
                // so the decimal separator does not depend on the device.
                float diff= Convert.ToSingle(node_element.Attributes.GetNamedItem("diff").Value, CultureInfo.InvariantCulture);
                int skin = Convert.ToInt32(node_element.Attributes.GetNamedItem("skin").Value);

                iaPlayers.Add(ship);
                difficultyIA.Add(diff);
                skinsIA.Add(skin);
                
            }
        }
        else
        {
            Debug.Log("XML ROTO");
        }

        
    }

    public override string WriteXML()
    {
        string xmlString = string.Empty;

        xmlString += base.WriteXML();

        // With no computer racers, no rulesSR is written; reading that file back only
        // logs a message and keeps the constructor's four random racers.
        if (numIaPlayers > 0)
        {
            xmlString += "<rulesSR numIAs = \"" + numIaPlayers.ToString() + "\">\n";

            xmlString += "<IAs>\n";
            // Loops to numIaPlayers rather than the lists' Count. With four default racers this
            // writes four IA lines, each with a ship name, diff = "1" and skin = "0".
            for (int i = 0; i < numIaPlayers; i++)
            {
                xmlString += "<IA name = \"" + iaPlayers[i] + "\" ";
                xmlString += "diff = \"" + difficultyIA[i].ToString(CultureInfo.InvariantCulture) + "\" ";
                xmlString += "skin = \"" + skinsIA[i].ToString() + "\" ";
                xmlString += "/>\n";
            }
            xmlString += "</IAs>\n";


            xmlString += "</rulesSR>\n";
        }
        return xmlString;
    }

    public override void PrintInfo()
    {
        base.PrintInfo();
        for (int i = 0; i < iaPlayers.Count; i++)
        {
        }
    }

    public override void SetDescription(ButtonScriptQuad bsqIcon, TextMesh text1, TextMesh text2, TextMesh text3, TextMesh text4)
    {
        bsqIcon.normalUVini = bsqIcon.selectedUVini = bsqIcon.inactiveUVini = new Vector2(UVS[0], UVS[1]);
        bsqIcon.normalUVfin = bsqIcon.selectedUVfin = bsqIcon.inactiveUVfin = new Vector2(UVS[2], UVS[3]);
        text1.text = LanguageManager.Instance.translateGameMode(className.ToUpper());
        text2.text = getDescription();
        text3.text = LanguageManager.Instance.getText(83) + ": " + numLaps;
        // The count shown adds one for the player, so four computer racers show 5.
        text4.text = LanguageManager.Instance.getText(234) + ": " + (numIaPlayers + 1);
    }
}
