using UnityEngine;

/// <summary>
/// A checkpoint trigger that TriggersManager placed by itself, and its checkpoint mesh (null when it
/// has none).
/// </summary>
[System.Serializable]
public class AutoTrigger {

	public GameObject trigger;
	public GameObject mesh;
}
