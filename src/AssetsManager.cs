using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that places the trap on the track being edited and the environment assets of a
/// scene. Trap prefabs load from Resources "Traps/&lt;id&gt;", asset prefabs from
/// "EnvironmentAssets/&lt;name&gt;"; placed assets become children of this object.
/// </summary>
public class AssetsManager : MonoBehaviour
{
	public const string TRAP_PATH = "Traps/";
	public const string ASSET_PATH = "EnvironmentAssets/";

	// Assets of the catalogue with the board tiles they cover, keyed by name.
	private Dictionary<string, Asset> genericAssets = new Dictionary<string, Asset>();

	private static AssetsManager _instance = null;
	public static AssetsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject a = new GameObject();
				_instance = a.AddComponent<AssetsManager>();
				a.name = "(singleton) " + typeof(AssetsManager).ToString();
			}
			return _instance;
		}
	}

	/// <summary>
	/// With b true, puts trap id on the actual track, replacing the trap it had; with b false,
	/// removes trap id if the track carries it, leaving the track without trap (-1).
	/// </summary>
	public void addAssetActualTrack(int trap, bool b)
	{
		Track track = TracksManager.Instance.getActualTrack();
		if (!b && track.getTrapID() != trap)
			return;

		Transform old = track.getObj().transform.FindChild("trap_" + track.getTrapID());
		if (old != null)
			Destroy(old.gameObject);

		if (b)
		{
			GameObject prefab = Resources.Load(TRAP_PATH + trap) as GameObject;
			if (prefab != null)
			{
				Transform t = track.getObj().transform;
				GameObject inst = Instantiate(prefab, t.position, t.rotation) as GameObject;
				inst.name = "trap_" + trap;
				inst.transform.parent = t;
			}
			track.setTrapID(trap);
		}
		else
		{
			track.setTrapID(-1);
		}
	}

	/// <summary>
	/// Registers a catalogue asset and the tiles it covers, relative to its own tile.
	/// </summary>
	public void addGenericEnvironmentAsset(string name, List<Vector3> positions)
	{
		genericAssets[name] = new Asset(name, ASSET_PATH + name, positions);
	}

	/// <summary>
	/// Places asset name; a catalogue asset also takes its tiles on the circuit board so no piece
	/// can be built through it.
	/// </summary>
	public GameObject addEnvironmentAsset(string name, Vector3 pos, Quaternion rot, Vector3 scale)
	{
		GameObject prefab;
		if (genericAssets.ContainsKey(name))
			prefab = genericAssets[name].getObj();
		else
			prefab = Resources.Load(ASSET_PATH + name) as GameObject;

		GameObject inst = Instantiate(prefab, pos, rot) as GameObject;
		inst.transform.localScale = scale;
		inst.transform.parent = transform;

		if (genericAssets.ContainsKey(name))
		{
			Board board = TracksManager.Instance.getBoard();
			Vector3 tile = board.getTilexyz(pos);
			foreach (Vector3 t in genericAssets[name].getTiles())
			{
				Vector3 covered = tile + rot * t;
				covered = new Vector3(Mathf.RoundToInt(covered.x), tile.y, Mathf.RoundToInt(covered.z));
				// Scenery may reach past the board; only the tiles on it are taken.
				if (covered.x >= 0 && covered.x < board.getWidth() && covered.z >= 0 && covered.z < board.getHeight())
					board.setUsed(covered, true);
			}
		}
		return inst;
	}
}
