/*
 * Survival Race extends Single Race with an elimination interval and a per-lap flag, written as a
 * rulesSvR element after everything SingleRaceData writes. Its static icon and text fields hide
 * the base class ones, and getUVS and getDescription are not virtual. Which pair runs therefore
 * depends on the type the caller holds; SetDescription here uses this class's own.
 */
using UnityEngine;


using System;                                // Needed for Serialization
using System.IO;                              // Needed for reading files
using System.Xml;                             // Need for reading XML files
using System.Collections;                    // Needed for lists
using System.Collections.Generic;             // Needed for generic Lists

[Serializable]
public class SurvivalRaceData : SingleRaceData
{
    public bool perLap;

    // 15 default
    public float eliminationTime = 15f;

    static Vector4 UVS = new Vector4(0.2f, 0.595f, 0.296f, 0.692f);
    static string DESCRIPTION = LanguageManager.Instance.getText(72);
    static string LONG_DESCRIPTION = LanguageManager.Instance.getText(72);

    public SurvivalRaceData()
    {
        className = "Survival Race";
    }
    public Vector4 getUVS()
    {
        return UVS;
    }
    public string getDescription()
    {
        DESCRIPTION = LanguageManager.Instance.getText(72);
        LONG_DESCRIPTION = LanguageManager.Instance.getText(72);
        return DESCRIPTION;
    }
    public override void ReadXML(XmlNode n)
    {
        //// READ RULES
        base.ReadXML(n);

        string query;
        query = "//rulesSvR";
        // The base has already read the shared rules and rulesSR. eliminationTime is required,
        // while a missing perLap counts as 0.
        XmlNodeList node_rules = n.SelectNodes(query);
        if (node_rules.Count == 1)
        {
            XmlNode node = node_rules[0] as XmlNode;
            eliminationTime = Convert.ToSingle(node.Attributes.GetNamedItem("eliminationTime").Value);
            float _per = 0f;
            if (node.Attributes.GetNamedItem("perLap")!=null)
                _per = Convert.ToSingle(node.Attributes.GetNamedItem("perLap").Value);
            // Any nonzero number turns per-lap on, so "1" and "2" both mean true.
            perLap = _per == 0f ? false : true;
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
        // The flag is written as a number, 1 or 0, to match how ReadXML converts it.
        float _per = perLap == true ? 1 : 0;
        xmlString += "<rulesSvR eliminationTime = \"" + eliminationTime.ToString() + "\" perLap = \"" +_per.ToString() + "\">\n";



        xmlString += "</rulesSvR>\n";
        return xmlString;
    }

    public override void SetDescription(ButtonScriptQuad bsqIcon, TextMesh text1, TextMesh text2, TextMesh text3, TextMesh text4)
    {
        bsqIcon.normalUVini = bsqIcon.selectedUVini = bsqIcon.inactiveUVini = new Vector2(UVS[0], UVS[1]);
        bsqIcon.normalUVfin = bsqIcon.selectedUVfin = bsqIcon.inactiveUVfin = new Vector2(UVS[2], UVS[3]);
        text1.text = LanguageManager.Instance.translateGameMode(className.ToUpper());
        text2.text = getDescription();
        // In per-lap mode the fourth text shows numLaps; otherwise it shows eliminationTime, such
        // as 15 with the default.
        if (perLap)
            text4.text = LanguageManager.Instance.getText(83) + ": " + numLaps;
        else
            text4.text = LanguageManager.Instance.getText(73) + ": " + eliminationTime;
        // Counts the player plus the computer racers.
        text3.text = LanguageManager.Instance.getText(234) + ": " + (numIaPlayers + 1);
    }
}
