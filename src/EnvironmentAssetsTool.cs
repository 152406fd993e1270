/*
 * Builds asset layouts in the scene. UpdateEnvironment refills the `assets` palette from the
 * environment picked by actualEnvironment, with main assets first and extras after. SetAssetToAdd
 * chooses a prefab, and InstantiateAsset places a copy under AssetsManager's transform.
 * GenerateAssetSceneFileXML then writes every child of that transform as an XML file under
 * Application.dataPath/XML/LevelsExport. WriteAssetsInfoJSON serialises the assetsAdded list as
 * JSON instead.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EnvironmentAssetsTool : MonoBehaviour
{
    public List<GameObject> assets = new List<GameObject>();
    public EnvironmentEnumAssets actualEnvironment;
    public GameObject assetToAdd;
    public Environment environment;
    public List<GameObject> assetsAdded;


    public bool activeControl;

    public void GenerateAssetSceneFileXML()
    {
        string name = string.Empty;
        // Picks the file name: "<circuit name>_Assets" when this flag is set, otherwise "<level
        // unique name>_A".
        if (CircuitSlotManager.Instance.b)
        {
            CircuitSlot circuitSlot = CircuitSlotManager.Instance.getCircuitSlot();
            name = circuitSlot.getCircuitName() + "_Assets";
        }
        else
        {
            name = LevelsManager.Instance.getLevelSelected().getUniqueName() + "_A";
        }

        string xml = string.Empty;
        xml = WriteAssetsInfo(name);

        StreamWriter writer;
        FileInfo t1 = new FileInfo(Application.dataPath + "/XML/LevelsExport/" + name + ".xml");
        // FileInfo.Delete does nothing when the file is absent, so each export starts a fresh
        // file; CreateText still needs the LevelsExport folder to exist.
        t1.Delete();
        writer = t1.CreateText();
        writer.Write(xml);
        writer.Close();
    }

    private string WriteAssetsInfoJSON(string name)
    {
        SimpleJSON.JSONClass jsonFile = new SimpleJSON.JSONClass();
        jsonFile["version"].AsInt = 1;
        jsonFile["level"]["name"] = name;

        int lastIndex = 0;

        foreach (GameObject obj in assetsAdded)
        {
            // Skips null or destroyed entries; lastIndex grows only for written entries, so the
            // JSON array indices stay contiguous.
            if (obj)
            {
                Vector3 pos = obj.transform.position;
                Vector3 scale = obj.transform.localScale;
                Vector3 rot = obj.transform.rotation.eulerAngles;

                // Each entry stores name, world position (x,y,z), local scale (sx,sy,sz) and Euler
                // rotation in degrees (rx,ry,rz).
                jsonFile["level"]["assets"][lastIndex]["name"] = obj.name;
                jsonFile["level"]["assets"][lastIndex]["x"].AsFloat = pos.x;
                jsonFile["level"]["assets"][lastIndex]["y"].AsFloat = pos.y;
                jsonFile["level"]["assets"][lastIndex]["z"].AsFloat = pos.z;

                jsonFile["level"]["assets"][lastIndex]["sx"].AsFloat = scale.x;
                jsonFile["level"]["assets"][lastIndex]["sy"].AsFloat = scale.y;
                jsonFile["level"]["assets"][lastIndex]["sz"].AsFloat = scale.z;

                jsonFile["level"]["assets"][lastIndex]["rx"].AsFloat = rot.x;
                jsonFile["level"]["assets"][lastIndex]["ry"].AsFloat = rot.y;
                jsonFile["level"]["assets"][lastIndex]["rz"].AsFloat = rot.z;

                lastIndex++;
            }
        }

        string exportString = jsonFile.ToString("");
        return exportString;
    }
    private string WriteAssetsInfo(string name)
    {
        string xml = "<Level name = \"" + name + "\" >\n";

        GameObject assets = AssetsManager.Instance.gameObject;

        // Only direct children of the AssetsManager object are exported, which is where
        // InstantiateAsset parents new placements.
        for (int i = 0; i < assets.transform.childCount; i++)
        {
            GameObject asset = assets.transform.GetChild(i).gameObject;
            Vector3 pos = asset.transform.position;
            Vector3 scale = asset.transform.localScale;
            Vector3 rot = asset.transform.rotation.eulerAngles;
            string name_asset = asset.name;
            // Strips the instantiation suffix so the stored name matches the prefab, e.g.
            // "Rock(Clone)" becomes "Rock".
            name_asset = name_asset.Replace("(Clone)", string.Empty);

            Debug.Log("NA: " + name_asset);

            // Numbers go in through string concatenation, so they use the current culture's number
            // format.
            xml += "<Asset name = \"" + name_asset + "\" x = \"" + pos.x + "\" y = \"" + pos.y + "\" z = \"" + pos.z + "\" sx = \"" + scale.x + "\" sy = \"" + scale.y + "\" sz = \"" + scale.z + "\" rx = \"" + rot.x + "\" ry = \"" + rot.y + "\" rz = \"" + rot.z + "\" /> \n";
        }

        xml += "</Level>";

        return xml;
    }

    public void UpdateEnvironment()
    {
        // The enum value is cast to an environment index; the palette is rebuilt only when a
        // different Environment object comes back, so repeated calls with the same choice keep the
        // list.
        Environment auxEnvi = EnvironmentsManager.Instance.getEnvironment((int)actualEnvironment);
        if (auxEnvi != environment)
        {
            environment = auxEnvi;
            assets.Clear();
            // Main assets fill palette indices 0..count-1 and extras follow, so an index below the
            // main count always refers to a main asset.
            int numMainAssets = environment.main_asset.Count;
            for (int i = 0; i < numMainAssets; i++)
            {
                assets.Add(environment.getMainAsset(i));
            }

            List<GameObject> extraList = environment.getExtAssets();
            foreach (GameObject extraGO in extraList)
            {
                assets.Add(extraGO);
            }
        }
    }

    public void SetAssetToAdd(GameObject asset)
    {
        this.assetToAdd = asset;
    }

    public void InstantiateAsset(Vector3 position)
    {
        // Name is read before instantiating and reassigned, so the placed copy carries no
        // "(Clone)" suffix.
        string name = assetToAdd.name;
        GameObject assetInstance = Instantiate(this.assetToAdd, position, Quaternion.identity) as GameObject;
        assetInstance.name = name;
        // With activeControl set, the selection stays for repeated placements; otherwise one click
        // uses it up.
        if (!activeControl)
        {
            this.assetToAdd = null;
        }
        assetInstance.transform.parent = AssetsManager.Instance.transform;

    }


    public void RayCastClick(Vector3 mousePos)
    {
        // Does nothing unless a prefab is selected; it scans every hit, not only the nearest, and
        // stops at the first one tagged "Grid" in the returned array, which RaycastAll does not
        // sort by distance.
        if (assetToAdd)
        {
            Ray ray = Camera.current.ScreenPointToRay(mousePos);
            RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.tag == "Grid")
                {
                    Vector3 position = hits[i].point;
                    return;
                }
            }
        }
    }
}
