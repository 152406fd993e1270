/*
 * Survival Time rules add initialTime, plusTimePerCheckpoint, timeLessPerLap and a per-lap flag,
 * stored as a rulesSvT element after the shared rules. Like the other mode classes, it also fills
 * a menu entry with its own icon region and localized texts. The texts are refreshed from
 * LanguageManager each time getDescription runs.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists

[Serializable]
public class SurvivalTimeData : GameRulesData
{
    public float initialTime;
    public int timeLessPerLap;
    public bool perLap;
    // 3 default
    public float plusTimePerCheckpoint = 3f;


    static Vector4 UVS = new Vector4(0.3f, 0.595f, 0.396f, 0.692f);
    static string DESCRIPTION = LanguageManager.Instance.getText(67);
    static string LONG_DESCRIPTION = LanguageManager.Instance.getText(67);

    public SurvivalTimeData()
    {
        className = "Survival Time";
    }
    public Vector4 getUVS()
    {
        return UVS;
    }
    public string getDescription()
    {
        DESCRIPTION = LanguageManager.Instance.getText(67);
        LONG_DESCRIPTION = LanguageManager.Instance.getText(67);
        return DESCRIPTION;
    }
    public override void ReadXML(XmlNode n)
    {
        //// READ RULES
        base.ReadXML(n);

        string query;
        // Rulesvt
        query = "//rulesSvT";
        XmlNodeList node_rules = n.SelectNodes(query);
        // initialTime, plusPerCheck and timeLessPerLap are all read without a null check. Only
        // perLap may be absent, which leaves it off.
        if (node_rules.Count == 1)
        {
            XmlNode node = node_rules[0] as XmlNode;
            initialTime = Convert.ToSingle(node.Attributes.GetNamedItem("initialTime").Value);
            plusTimePerCheckpoint = Convert.ToSingle(node.Attributes.GetNamedItem("plusPerCheck").Value);
            // timeLessPerLap is an integer, so a value such as 2.5 makes Convert.ToInt32 throw a
            // FormatException.
            timeLessPerLap = Convert.ToInt32(node.Attributes.GetNamedItem("timeLessPerLap").Value);
            float _per = 0f;
            if (node.Attributes.GetNamedItem("perLap") != null)
                _per = Convert.ToSingle(node.Attributes.GetNamedItem("perLap").Value);
            perLap = _per == 0f ? false : true;
        }
        else
        {
            Debug.Log("XML ROTO");
        }
    }

    public override string WriteXML()
    {
        // Unlike SurvivalRaceData, the flag is written as an int. Both produce the text 1 or 0,
        // which ReadXML reads as a float.
        int _per = perLap == true ? 1 : 0;
        string xmlString = string.Empty;
        xmlString += base.WriteXML();

        xmlString += "<rulesSvT initialTime = \"" + initialTime.ToString() + "\" ";
        xmlString += "plusPerCheck = \"" + plusTimePerCheckpoint.ToString() + "\" ";
        xmlString += "timeLessPerLap = \"" + timeLessPerLap.ToString() + "\" ";
        xmlString += "perLap = \"" + _per.ToString() + "\">\n";

        xmlString += "</rulesSvT>\n";

        return xmlString;
    }
    public override void SetDescription(ButtonScriptQuad bsqIcon, TextMesh text1, TextMesh text2, TextMesh text3, TextMesh text4)
    {
        bsqIcon.normalUVini = bsqIcon.selectedUVini = bsqIcon.inactiveUVini = new Vector2(UVS[0], UVS[1]);
        bsqIcon.normalUVfin = bsqIcon.selectedUVfin = bsqIcon.inactiveUVfin = new Vector2(UVS[2], UVS[3]);
        text1.text = LanguageManager.Instance.translateGameMode(className.ToUpper());
        text2.text = getDescription();
        // Both branches show numLaps and differ only in the localized label.
        if(perLap)
            text4.text = LanguageManager.Instance.getText(83) + ": " + numLaps;
        else
            text4.text = LanguageManager.Instance.getText(233) + ": " + numLaps;
        // The third text shows initialTime after its label.
        text3.text = LanguageManager.Instance.getText(68) + ": " + initialTime;
    }
}
