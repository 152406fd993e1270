/*
 * Builds a racing circuit in the scene on Awake from one of three sources: a predefined level, an
 * editor slot or an online league slot. Flags on LevelsManager, CircuitSlotManager and
 * OnlineSlotManager choose the source. Each loader sets the environment scene, places the start
 * piece ("salida") and swings it around a pivot ahead of itself, then moves it beside the goal
 * tile. It then appends each stored track piece in order with its material, trap asset and fence,
 * and scales the triggers. Game rules start unless bOnlyVisible is set. Editor slots also place
 * decorative assets read from an XML file under Application.dataPath/XML/Levels; in the
 * "EditorDalremex" scene each placed asset is registered with the EnvironmentAssetsTool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SimpleJSON;


public class SelectTrack : MonoBehaviour
{
	/// <summary>
	/// When true, the circuit is built but GameRulesManager.StartRules is not called, in all three
	/// loaders.
	/// </summary>
	public bool bOnlyVisible = false;
	int SceneSelected;
    /// <summary>
    /// Start piece object handed to TracksManager.addSalidaToCircuit; if nothing is assigned in the
    /// inspector, Awake looks it up by TracksManager.SALIDA_NAME.
    /// </summary>
    public GameObject objeto = null;

	// Use this for initialization
	void Awake ()
	{
        // The lookup must happen here, before the loaders run, because they pass objeto on to
        // addSalidaToCircuit.
        if (objeto == null)
        {
            objeto = GameObject.Find(TracksManager.Instance.SALIDA_NAME);
        }

        // Exactly one of the three manager flags must be true; with none set, or with more than
        // one, the error is logged and no circuit is built.
        if (LevelsManager.Instance.b && !CircuitSlotManager.Instance.b && !OnlineSlotManager.Instance.b)
        {
            this.LoadCosmoramaLevel();
        }
        else if(!LevelsManager.Instance.b && CircuitSlotManager.Instance.b && !OnlineSlotManager.Instance.b)
        {
            this.LoadEditorSlot();
        }
        else if(!LevelsManager.Instance.b && !CircuitSlotManager.Instance.b && OnlineSlotManager.Instance.b)
        {
            this.LoadOnlineLegueSlot();
        }else{
            Debug.LogError("HAY CONFLICTO ENTRE INICIAR EL JUEGO COMO CIRCUIT SLOT O COMO LEVEL");
        }
				
	}

    // Use this for initialization
    void Start ()
	{
		

	}

    /// <summary>
    /// Builds from LevelsManager's selected Level. Unlike the slot loaders it has no first-time
    /// branch and selects no environment IDs here. Environment assets come from the Level's own
    /// asset list, checkpoints are not combined, and the rules receive the level's rules data.
    /// </summary>
    private void LoadCosmoramaLevel()
    {
        //LEVELS SCENE LOAD
        Level temp_level = LevelsManager.Instance.getLevelSelected();

        //LOAD ENVIRONMENT,ENVIRONMENT ASSET AND SALIDA
        EnvironmentsManager.Instance.setEnvironmentScene();
        List<TrackData> temp_tracks_data = temp_level.getTracksData();
        List<AssetData> temp_assets_data = temp_level.getAssetData();
        // The start piece has to be added first, because circuit_tracks[0] is read below as the
        // start track.
        TracksManager.Instance.addSalidaToCircuit(objeto);
        Vector3 temp_pos_meta = temp_level.getPosMeta();
        // The level stores the goal as tile coordinates; the board converts them to a world
        // position.
        temp_pos_meta = TracksManager.Instance.getBoard().getPositionFromTile(temp_pos_meta);
        int temp_angle = temp_level.getAngleSalida();

        //TRACKS
        Track track_salida = TracksManager.Instance.circuit_tracks[0];
        // The pivot lies 75 units ahead of the start piece along its forward axis, so the
        // RotateAround below swings the piece around that point rather than spinning it in place.
        GameObject obj_salida = track_salida.getObj();
        Vector3 circuit_pos_pivote = obj_salida.transform.position;
        circuit_pos_pivote = circuit_pos_pivote + obj_salida.transform.forward * 75f;

        //Add the track to the board
        TracksManager.Instance.addTrackToBoard(track_salida, obj_salida.transform, false, true);


        //ORIENTANDO LA SALIDA CORRECTAMENTE DESDE EL PIVOTE
        obj_salida.transform.RotateAround(circuit_pos_pivote, Vector3.up, temp_angle);

        // The int cast truncates the z component of the rotated forward vector. At angle 0,
        // forward is (0,0,1), so z is 1 and the goal shifts half a tile along x. At angle 90,
        // forward is (1,0,0), so z is 0 and the shift is along z instead.
        if ((int)obj_salida.transform.forward.z != 0)
        {
            // Moves the goal point half a tile across the direction of travel, for example 5 units
            // when the tile size is 10.
            temp_pos_meta = temp_pos_meta + Vector3.right * TracksManager.Instance.getBoard().getTileSize() / 2;
        }
        else
        {
            temp_pos_meta = temp_pos_meta + Vector3.forward * TracksManager.Instance.getBoard().getTileSize() / 2;
        }

        //MUEVO LA POSICION DE LA SALIDA
        TracksManager.Instance.modifySalidaTrack(temp_pos_meta, obj_salida.transform.rotation);

        // Pieces are appended in stored order. addTrackToCircuit makes each one the actual track,
        // and the material, trap and fence calls that follow act on that actual track, so they
        // must come after it.
        foreach (TrackData data in temp_tracks_data)
        {
            TracksManager.Instance.addTrackToCircuit(data.trackName, true, data.trap);
            Track track_ = TracksManager.Instance.getActualTrack();
            track_.setMaterialID(data.material);


            //ADD ASSET ACTUAL TRACK
            if (!string.IsNullOrEmpty(data.trap))
            {
                // The trap is stored as a string; Convert.ToInt32 throws a FormatException if it
                // is not numeric.
                AssetsManager.Instance.addAssetActualTrack(Convert.ToInt32(data.trap), true);
            }

            //ADD FENCE
            FenceManager.Instance.addFenceActualTrack(Convert.ToInt32(data.fence), true);
            
            // Runs once per piece, after that piece's trap and fence are added.
            TracksManager.Instance.updateTapa();
        }

        //ADJUST TRIGGERS SIZE
        TriggersManager.Instance.scaleTriggers();


        // Each environment asset is placed from its stored position, Euler rotation in degrees and
        // scale.
        foreach (AssetData data in temp_assets_data)
        {
            Quaternion rot2 = Quaternion.Euler(data.rotation);
            GameObject temp = AssetsManager.Instance.addEnvironmentAsset(data.name, data.position, rot2, data.scale);
        }

        // Rules start only after every piece, trigger and asset is in place.
        if (!bOnlyVisible)
        {
            GameRulesManager.Instance.StartRules(temp_level.getGameRulesData());
        }

    }

    /// <summary>
    /// Builds from the CircuitSlotManager slot returned for -1. It selects that slot's environment
    /// and environment asset before setting the scene, and afterwards may read assets from an XML
    /// file named after the circuit.
    /// </summary>
    private void LoadEditorSlot()
    {
        int environment_id, environment_asset_id;


        CircuitSlot temp_level = CircuitSlotManager.Instance.getCircuitSlot(-1);

        // A slot on its first use has no stored circuit, so only the environment scene is set.
        // Otherwise the build follows the same steps as LoadCosmoramaLevel.
        if (!temp_level.isFirstTime())
        {
            //TEMPORAL PARA QUE NO PETE EL PRIMER SLOT QUE ESTA A NULL
            environment_id = temp_level.getEnviromentID();
            environment_asset_id = temp_level.getEnvironmentAssetID();
            EnvironmentsManager.Instance.selectEnvironment(environment_id);
            EnvironmentsManager.Instance.selectEnvironmentAsset(environment_asset_id);

            //LOAD ENVIRONMENT,ENVIRONMENT ASSET AND SALIDA
            EnvironmentsManager.Instance.setEnvironmentScene();
            List<TrackData> temp_tracks_data = temp_level.getTracksData();
            TracksManager.Instance.addSalidaToCircuit(objeto);
            Vector3 temp_pos_meta = temp_level.getPosMeta();
            temp_pos_meta = TracksManager.Instance.getBoard().getPositionFromTile(temp_pos_meta);
            int temp_angle = temp_level.getAngleSalida();

            //TRACKS
            Track track_salida = TracksManager.Instance.circuit_tracks[0];
            GameObject obj_salida = track_salida.getObj();
            Vector3 circuit_pos_pivote = obj_salida.transform.position;
            circuit_pos_pivote = circuit_pos_pivote + obj_salida.transform.forward * 75f;


            //Add the track to the board
            TracksManager.Instance.addTrackToBoard(track_salida, obj_salida.transform, false, true);

            //ORIENTANDO LA SALIDA CORRECTAMENTE DESDE EL PIVOTE
            obj_salida.transform.RotateAround(circuit_pos_pivote, Vector3.up, temp_angle);

            if ((int)obj_salida.transform.forward.z != 0)
            {
                temp_pos_meta = temp_pos_meta + Vector3.right * TracksManager.Instance.getBoard().getTileSize() / 2;
            }
            else
            {
                temp_pos_meta = temp_pos_meta + Vector3.forward * TracksManager.Instance.getBoard().getTileSize() / 2;
            }

            //MUEVO LA POSICION DE LA SALIDA
            TracksManager.Instance.modifySalidaTrack(new Vector3(temp_pos_meta.x, temp_pos_meta.y, temp_pos_meta.z), obj_salida.transform.rotation);

            foreach (TrackData data in temp_tracks_data)
            {
                TracksManager.Instance.addTrackToCircuit(data.trackName, true, data.trap);
                Track track_ = TracksManager.Instance.getActualTrack();
                track_.setMaterialID(data.material);


                //ADD ASSET ACTUAL TRACK
                if (!string.IsNullOrEmpty(data.trap))
                {
                    AssetsManager.Instance.addAssetActualTrack(Convert.ToInt32(data.trap), true);
                }


                FenceManager.Instance.addFenceActualTrack(Convert.ToInt32(data.fence), true);


                TracksManager.Instance.updateTapa();
            }

            // Checkpoints are combined before the triggers are scaled, in both slot loaders.
            TriggersManager.Instance.combineCheckpoints();

            TriggersManager.Instance.scaleTriggers();
        }
        else
        {
            EnvironmentsManager.Instance.setEnvironmentScene();
        }


        if (!bOnlyVisible)
        {
            // Slots pass no rules data to StartRules.
            GameRulesManager.Instance.StartRules(null);
        }



        // SceneManager here is the project's own singleton, not Unity's; the unqualified name
        // resolves to it.
        if (!SceneManager.Instance.WithRestrictions())
        {
            // The asset file is named after the circuit plus "_Assets" and read as XML. This also
            // runs for a first-time slot, and a missing file is silently skipped.
            ReadAssetsFromXML(temp_level.getCircuitName() + "_Assets");
        }


    }

    /// <summary>
    /// Follows LoadEditorSlot step by step, but takes the slot from OnlineSlotManager and never
    /// reads an asset file.
    /// </summary>
    private void LoadOnlineLegueSlot()
	{
        int environment_id, environment_asset_id;

		
		CircuitSlot temp_level = OnlineSlotManager.Instance.getCircuitSlot(-1);

        if (!temp_level.isFirstTime())
        {
			//TEMPORAL PARA QUE NO PETE EL PRIMER SLOT QUE ESTA A NULL
			environment_id = temp_level.getEnviromentID();
			environment_asset_id = temp_level.getEnvironmentAssetID();
			EnvironmentsManager.Instance.selectEnvironment(environment_id);
			EnvironmentsManager.Instance.selectEnvironmentAsset(environment_asset_id);

            //LOAD ENVIRONMENT,ENVIRONMENT ASSET AND SALIDA
            EnvironmentsManager.Instance.setEnvironmentScene();
            List<TrackData> temp_tracks_data = temp_level.getTracksData();
            TracksManager.Instance.addSalidaToCircuit(objeto);
            Vector3 temp_pos_meta = temp_level.getPosMeta();
            temp_pos_meta = TracksManager.Instance.getBoard().getPositionFromTile(temp_pos_meta);
            int temp_angle = temp_level.getAngleSalida();

            //TRACKS
            Track track_salida = TracksManager.Instance.circuit_tracks[0];
            GameObject obj_salida = track_salida.getObj();
            Vector3 circuit_pos_pivote = obj_salida.transform.position;
            circuit_pos_pivote = circuit_pos_pivote + obj_salida.transform.forward * 75f;


            //Add the track to the board
            TracksManager.Instance.addTrackToBoard(track_salida, obj_salida.transform, false, true);

            //ORIENTANDO LA SALIDA CORRECTAMENTE DESDE EL PIVOTE
            obj_salida.transform.RotateAround(circuit_pos_pivote, Vector3.up, temp_angle);

            if ((int)obj_salida.transform.forward.z != 0)
            {
                temp_pos_meta = temp_pos_meta + Vector3.right * TracksManager.Instance.getBoard().getTileSize() / 2;
            }
            else
            {
                temp_pos_meta = temp_pos_meta + Vector3.forward * TracksManager.Instance.getBoard().getTileSize() / 2;
            }

            //MUEVO LA POSICION DE LA SALIDA
            TracksManager.Instance.modifySalidaTrack(new Vector3(temp_pos_meta.x, temp_pos_meta.y, temp_pos_meta.z), obj_salida.transform.rotation);

            foreach (TrackData data in temp_tracks_data)
            {
                TracksManager.Instance.addTrackToCircuit(data.trackName, true, data.trap);
                Track track_ = TracksManager.Instance.getActualTrack();
                track_.setMaterialID(data.material);


                //ADD ASSET ACTUAL TRACK
                if (!string.IsNullOrEmpty(data.trap))
                {
                    AssetsManager.Instance.addAssetActualTrack(Convert.ToInt32(data.trap), true);
                }


                FenceManager.Instance.addFenceActualTrack(Convert.ToInt32(data.fence), true);


                TracksManager.Instance.updateTapa();
            }

            TriggersManager.Instance.combineCheckpoints();

            TriggersManager.Instance.scaleTriggers();
        }
        else
        {
            EnvironmentsManager.Instance.setEnvironmentScene();
        }


        if (!bOnlyVisible)
        {
            GameRulesManager.Instance.StartRules(null);
        }
    }

    /// <summary>
    /// Reads Application.dataPath/XML/Levels/&lt;name&gt;.json as text and hands it to
    /// ParseLevelAssetJSON; if the file does not exist it returns without placing anything.
    /// </summary>
    private void ReadAssetsFromJSON(string name)
	{
		
		string conFilePath;
		string data = string.Empty;
		conFilePath = Application.dataPath + "/XML/Levels/";
	
		FileInfo theSourceFile = null;
		string filePath = conFilePath + name + ".json";

		theSourceFile = new FileInfo(filePath);
		if (theSourceFile != null && theSourceFile.Exists)
		{
		  

			// The whole file is read into memory and the reader is closed before parsing starts.
			StreamReader reader = File.OpenText(filePath);
			data = reader.ReadToEnd();
            reader.Close();

            ParseLevelAssetJSON(data);

		}
		else
		{
			return;
		}
	}

    /// <summary>
    /// Works like ReadAssetsFromJSON but reads &lt;name&gt;.xml from the same folder and parses it
    /// with ParseLevelAssetXML; it is the reader LoadEditorSlot uses.
    /// </summary>
    private void ReadAssetsFromXML(string name)
    {

		string conFilePath;
		string data = string.Empty;
		conFilePath = Application.dataPath + "/XML/Levels/";
	
		FileInfo theSourceFile = null;
		string filePath = conFilePath + name + ".xml";

		theSourceFile = new FileInfo(filePath);
		if (theSourceFile != null && theSourceFile.Exists)
		{
		  

			StreamReader reader = File.OpenText(filePath);
			data = reader.ReadToEnd();
            reader.Close();

            ParseLevelAssetXML(data);

		}
		else
		{
			return;
		}
    }

    /// <summary>
    /// Expects an object whose "level" member holds an "assets" array. Each entry carries a name,
    /// position x/y/z, Euler rotation rx/ry/rz and scale sx/sy/sz; every entry becomes one
    /// environment asset.
    /// </summary>
    private void ParseLevelAssetJSON(string data)
    {
        JSONNode jsonClass = JSONNode.Parse(data);

        int version = jsonClass["version"].AsInt;

        string templevelName = (string)jsonClass["level"]["name"];
        JSONArray assets = jsonClass["level"]["assets"].AsArray;


        foreach (JSONNode jsonClass2 in assets)
        {
            string temp_assetName = (string)jsonClass2["name"];

            Vector3 temp_assetPos = new Vector3(jsonClass2["x"].AsFloat, jsonClass2["y"].AsFloat, jsonClass2["z"].AsFloat);
            Vector3 temp_assetRot = new Vector3(jsonClass2["rx"].AsFloat, jsonClass2["ry"].AsFloat, jsonClass2["rz"].AsFloat);
            Vector3 temp_assetScale = new Vector3(jsonClass2["sx"].AsFloat, jsonClass2["sy"].AsFloat, jsonClass2["sz"].AsFloat);

            Quaternion temp_Qrot = Quaternion.Euler(temp_assetRot);
            // The scene name is fully qualified here because the bare SceneManager name refers to
            // the project's class. In the editor scene, each asset is renamed to its asset name
            // and added to the tool's assetsAdded list; elsewhere it is only placed.
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("EditorDalremex",System.StringComparison.OrdinalIgnoreCase))
            {
               GameObject temp = AssetsManager.Instance.addEnvironmentAsset(temp_assetName,
                                                                            temp_assetPos,
                                                                            temp_Qrot,
                                                                            temp_assetScale);

                temp.name = temp_assetName;

                GameObject.Find("EnvironmentAssetsTool").GetComponent<EnvironmentAssetsTool>().assetsAdded.Add(temp);
            }
            else
            {
				AssetsManager.Instance.addEnvironmentAsset(temp_assetName, temp_assetPos, temp_Qrot, temp_assetScale);
            }

        }
    }

    /// <summary>
    /// Visits every Level element anywhere in the document and places one environment asset for
    /// each Asset child, using the same attribute names as the JSON format. Other child elements
    /// are ignored.
    /// </summary>
    private void ParseLevelAssetXML(string xmlData)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver set, external resources the XML refers to are not fetched while
        // loading.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(new StringReader(xmlData));

        string xmlPathPattern = "//Level";
        XmlNodeList myNodeList = xmlDocument.SelectNodes(xmlPathPattern);
        foreach (XmlNode node in myNodeList)
        {
            // GetNamedItem returns null when an attribute is absent, so a Level without "name", or
            // an Asset missing any of its ten attributes, throws a NullReferenceException.
            string levelName = node.Attributes.GetNamedItem("name").Value;
            XmlNodeList levelContent = node.ChildNodes;
            foreach (XmlNode levelItem in levelContent)
            {
                // Parsing the asset tag at level
                if (levelItem.Name == "Asset")
                {
                    string name = levelItem.Attributes.GetNamedItem("name").Value;

                    // POSITION
                    Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
                    pos.x = Convert.ToSingle(levelItem.Attributes.GetNamedItem("x").Value);
                    pos.y = Convert.ToSingle(levelItem.Attributes.GetNamedItem("y").Value);
                    pos.z = Convert.ToSingle(levelItem.Attributes.GetNamedItem("z").Value);
                    // SCALE
                    Vector3 scale = new Vector3(0f, 0f, 0f);
                    scale.x = Convert.ToSingle(levelItem.Attributes.GetNamedItem("sx").Value);
                    scale.y = Convert.ToSingle(levelItem.Attributes.GetNamedItem("sy").Value);
                    scale.z = Convert.ToSingle(levelItem.Attributes.GetNamedItem("sz").Value);
                    // ROTATION
                    Vector3 euler = new Vector3(0f, 0f, 0f);
                    euler.x = Convert.ToSingle(levelItem.Attributes.GetNamedItem("rx").Value);
                    euler.y = Convert.ToSingle(levelItem.Attributes.GetNamedItem("ry").Value);
                    euler.z = Convert.ToSingle(levelItem.Attributes.GetNamedItem("rz").Value);
                    Quaternion rot = Quaternion.Euler(euler);


					if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("EditorDalremex",System.StringComparison.OrdinalIgnoreCase))
					{
						GameObject temp = AssetsManager.Instance.addEnvironmentAsset(name,
																					 pos,
																					 rot,
																					 scale);
                        temp.name = name;
                        GameObject.Find("EnvironmentAssetsTool").GetComponent<EnvironmentAssetsTool>().assetsAdded.Add(temp);
					}
					else
					{
						AssetsManager.Instance.addEnvironmentAsset(name, pos, rot, scale);
					}
                }
            }
        }
    }
}
