using UnityEngine;

/// <summary>
/// Keeps its object across scene loads. It acts in Start, so a copy whose DontDestroy is removed
/// right after it is made (as GameRules does with the GUI camera copies) stays in its scene.
/// </summary>
public class DontDestroy : MonoBehaviour {

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
}
