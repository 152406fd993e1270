/*
 * Drives the scene where the player picks an asset of the selected environment. Awake registers
 * the singleton and asks EnvironmentsManager to load the environment and apply its skybox, lights
 * and flare. It then places each main asset under targets[1..n] and cycles the extra assets over
 * the children of targets[0]. NextTarget and PrevTarget move a cursor over these slots and point
 * the camera's CameraSlots at the matching target. SelectAsset stores the cursor in
 * EnvironmentsManager and the current circuit slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentAssetSelection : MonoBehaviour
{
    public int num_actualAsset;
    public int totalAssets;
    public Camera cam;
    public List<Transform> targets;
    public TextMesh AssetName;
    private Environment env;

    private static EnvironmentAssetSelection _instance;

    public static EnvironmentAssetSelection Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = GetComponent<EnvironmentAssetSelection>();

        transform.name = "(Singleton)" + transform.name;
        cam = Camera.main;
        EnvironmentsManager.Instance.LoadEnvironmentSelected();
        EnvironmentsManager.Instance.setSkybox();
        EnvironmentsManager.Instance.setLights();
        EnvironmentsManager.Instance.setFlare();

        env = EnvironmentsManager.Instance.getEnvironment();
        // targets needs totalAssets + 1 entries, because main asset i goes to targets[i + 1] and
        // targets[0] holds the extra-asset anchors.
        totalAssets = env.main_asset.Count;
        for (int i = 0; i < totalAssets; i++)
        {
            GameObject inst_obj = Instantiate(env.main_asset[i], targets[i + 1].position, targets[i + 1].rotation) as GameObject;
            inst_obj.transform.parent = targets[i + 1];
		}

		List<GameObject> extra_obj =  env.extra_assets;

		int j = 0;



        foreach (Transform t in targets[0])
        {
			// The modulo repeats the extra prefabs when there are more anchors than prefabs, so
			// extra_assets must be non-empty; with 2 prefabs and 5 anchors the indices run
			// 0,1,0,1,0.
			int a = (j++) % extra_obj.Count;
			GameObject inst_obj = Instantiate(extra_obj[a], t.position, t.rotation) as GameObject;
			inst_obj.transform.localScale *= 10f;
            inst_obj.transform.parent = t;
        }
        // -1 selects targets[0], the extra-asset view; main asset k is at targets[k + 1].
        this.num_actualAsset = -1;
        int dist = NewUnlockManager.Instance.EnvironmentAssetSelectionPosStart();
        for (int i = 0; i < dist; i++)
        {
            this.NextTarget();
        }
    }

    public void NextTarget()
    {
        // Clamps at totalAssets - 1, so with 3 main assets the cursor runs -1..2 and the camera
        // index runs 0..3.
        this.num_actualAsset = this.num_actualAsset + 1 >= this.totalAssets ? this.num_actualAsset : this.num_actualAsset + 1;
        this.cam.GetComponent<CameraSlots>().target_position = this.targets[this.num_actualAsset + 1].position;
        return;
    }

    public void PrevTarget()
    {
        // Lower bound is -1, which keeps the camera index at 0 or above.
        this.num_actualAsset = this.num_actualAsset - 1 < -1 ? this.num_actualAsset : this.num_actualAsset - 1;
        this.cam.GetComponent<CameraSlots>().target_position = this.targets[this.num_actualAsset + 1].position;
        return;
    }

    public void SelectAsset()
    {
        // May pass -1 when the cursor is still on the extra-asset view.
        EnvironmentsManager.Instance.selectEnvironmentAsset(this.num_actualAsset);
		CircuitSlotManager.Instance.getCircuitSlot().setEnvironmentAsset(this.num_actualAsset);
    }
}
