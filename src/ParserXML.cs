/*
 * Reads two XML text assets at startup and turns them into game data. Awake parses the spline file
 * first, then the assets file. Each obj element in the spline file becomes one track, built from
 * its tile coordinates and ordered splines and passed to TracksManager. Each obj element in the
 * assets file becomes a named list of tile coordinates passed to AssetsManager. A missing
 * attribute or an unparsable number throws and stops the rest of the parse.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class ParserXML : MonoBehaviour
{
    public TextAsset splineDataTextFile;
    public TextAsset assetsDataTextFile;

    void Awake()
    {
        string xmlData = splineDataTextFile.text;
        ParseSplineXML(xmlData);

        xmlData = assetsDataTextFile.text;
        ParseAssetsXML(xmlData);
    }

	void ParseAssetsXML(string xmlData)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external references such as DTDs are not fetched while loading the
        // string.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new StringReader(xmlData));

        // "//obj" matches obj elements at any depth, not only direct children of the root.
        string xpath = "//obj";
        XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xpath);

        foreach (XmlNode nodeTrack in xmlNodeList)
        {
            string assetName = nodeTrack.Attributes.GetNamedItem("name").Value;

            List<Vector3> listaNodeTiles = new List<Vector3>();

            XmlNodeList childNodeTiles = nodeTrack.ChildNodes;
            int jj = 1;
            foreach (XmlNode nodeTrackData in childNodeTiles)
            {
                if (nodeTrackData.Name == "tile")
                {
                    if (assetName == "Env_1_Asset_1") { jj++; }
                    // Invariant culture makes "1.5" parse the same on devices whose locale uses a
                    // comma as the decimal separator.
                    float y = float.Parse(nodeTrackData.Attributes.GetNamedItem("y").Value, CultureInfo.InvariantCulture);
                    Vector3 tilecoord = new Vector3(float.Parse(nodeTrackData.Attributes.GetNamedItem("x").Value, CultureInfo.InvariantCulture), y, float.Parse(nodeTrackData.Attributes.GetNamedItem("z").Value, CultureInfo.InvariantCulture));
                    listaNodeTiles.Add((tilecoord));
                }
            }
			// One call per obj element, with its name and its tiles in document order.
			AssetsManager.Instance.addGenericEnvironmentAsset(assetName, listaNodeTiles);
        }
    }

    void ParseSplineXML(string xmlData)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new StringReader(xmlData));

        string xpath = "//obj";
        XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xpath);
        
        foreach (XmlNode nodeTrack in xmlNodeList)
        {
            string trackName = nodeTrack.Attributes.GetNamedItem("name").Value;

            List<Vector3> listaNodeTiles = new List<Vector3>();
            // Splines go into this list in order, so index n holds the spline named with number
            // n+1.
            List<_spline> listaNodeSplines = new List<_spline>();

            XmlNodeList childNodeTiles = nodeTrack.ChildNodes;
            
            foreach (XmlNode nodeTrackData in childNodeTiles)
            {
                // Child elements named anything other than tile or spline are ignored.
                if (nodeTrackData.Name == "tile")
                {
                    // Creamos un Tile y apuntamos a la lista de tiles
                    float y = float.Parse(nodeTrackData.Attributes.GetNamedItem("y").Value, CultureInfo.InvariantCulture);
					Vector3 tilecoord = new Vector3(float.Parse(nodeTrackData.Attributes.GetNamedItem("x").Value, CultureInfo.InvariantCulture), y, float.Parse(nodeTrackData.Attributes.GetNamedItem("z").Value, CultureInfo.InvariantCulture));
                    listaNodeTiles.Add((tilecoord));

                }
                else 
                    if (nodeTrackData.Name == "spline")
                {
					//Creamos un spline y apuntamos a nuestra lista de splines, metemos sus puntos.
					List<Vector3> points = new List<Vector3>();
					
					// Every child of a spline element is read as a point, so each child needs x, y
					// and z attributes.
					XmlNodeList childNodeSpline = nodeTrackData.ChildNodes;
                    foreach (XmlNode nodeSpline in childNodeSpline)
                    {
                        float x = float.Parse(nodeSpline.Attributes.GetNamedItem("x").Value, CultureInfo.InvariantCulture);
						// Spline point heights are negated, so y="2.5" becomes -2.5, while tile y
						// values above are kept as written.
						float y = -1.0f * float.Parse(nodeSpline.Attributes.GetNamedItem("y").Value, CultureInfo.InvariantCulture);
						float z = float.Parse(nodeSpline.Attributes.GetNamedItem("z").Value, CultureInfo.InvariantCulture);
                        Vector3 point = new Vector3(x, y, z);
                        points.Add(point);
                    }
					
					string splineName = nodeTrackData.Attributes.GetNamedItem("name").Value;
					string[] name_vec = splineName.Split('_');
					
					// A name of exactly "spline" counts as number 1; otherwise the second
					// underscore-separated token is the number, so "spline_3_g" splits into
					// ["spline","3","g"] and gives 3.
					int namenum = (splineName == "spline") ? 1 : int.Parse(name_vec[1]);
					
					// Ground is true only when a third token exists and is exactly "g", as in
					// "spline_3_g"; "spline_3" is not ground.
					bool ground = (name_vec.Length > 2 && name_vec[2].ToString() == "g")? true : false;
					
					// Splines must come in numeric order: after two are accepted, Count is 2 and
					// the next one must be number 3. A spline out of order is logged and dropped,
					// and later splines are still compared against the unchanged count.
					if ( (namenum - 1) != listaNodeSplines.Count) {
						Debug.LogError("ERROR: " + trackName + " tiene algun problema con sus splines en el XML");
					}
					else {
						_spline newSpline = new _spline();
						newSpline.point_list = points;
						newSpline.ground = ground;
						listaNodeSplines.Add(newSpline);
					}
                }
            }
            // The track is created even if some of its splines were rejected above.
            TracksManager.Instance.createTrack(trackName, listaNodeSplines, listaNodeTiles);
        }
    }
}
