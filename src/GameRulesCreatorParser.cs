/*
 * Turns a game-mode XML text asset into a live rules object and back. ReadXMLRules needs exactly
 * one gmode element, and its name picks three things: the prefab under GameModes/ in Resources,
 * the GameMode value and, through GameRulesManager, the data class (the name without spaces plus
 * Data). That data object then reads the rest of the document. CreateXMLGameRules wraps the
 * current data's XML in a gmode element and writes it to a file, so actualRules must be set first.
 */
using UnityEngine;


using System;                                

using System.IO;                              
using System.Xml;                             


public class GameRulesCreatorParser : MonoBehaviour
{
    public GameMode gameMode;
    public GameRules actualRules;

    public TextAsset XML;

    public void ReadXMLRules()
    {
        string prueba = this.XML.text;

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(new StringReader(prueba));

        string query;
       
        query = "//gmode";
        XmlNodeList node_gmode = doc.SelectNodes(query);

        if (node_gmode.Count == 1)
        {
            XmlNode node = node_gmode[0] as XmlNode;

            string gameModeName = node.Attributes.GetNamedItem("name").Value;
            string gameModePath = "GameModes/" + gameModeName;

            GameRules rules = Resources.Load<GameObject>(gameModePath).GetComponent<GameRules>();

            // Unity's bool check treats an already destroyed object as false, so only a live
            // previous copy is destroyed.
            if (actualRules)
                Destroy(actualRules.gameObject);

            actualRules = Instantiate(rules);

            gameMode = (GameMode)Enum.Parse(typeof(GameMode), gameModeName);
            actualRules.GRData = GameRulesManager.Instance.CreateGameRulesData(gameModeName);

            actualRules.transform.parent = transform;
            actualRules.GRData.ReadXML(node);



        }
        else
        {
            Debug.Log("EL XML ES INCORRECTO");
        }
       
    }

    public void CreateXMLGameRules()
    {
        // Creamos el nodo
        string xmlString = string.Empty;

        xmlString += "<gmode name = \"" + gameMode.ToString() + "\">\n";

        xmlString += actualRules.GRData.WriteXML();

        xmlString +="</gmode>";

      
        StreamWriter writer;
        // The path is Application.dataPath plus XML/GameModes/ and the mode name with .xml.
        // Deleting first means CreateText starts from an empty file.
        FileInfo t = new FileInfo(Application.dataPath + "/XML/GameModes/" + gameMode.ToString() + ".xml");
        t.Delete();
        writer = t.CreateText();
        writer.Write(xmlString);
        writer.Close();

    }
}
