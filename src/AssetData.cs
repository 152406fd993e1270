using UnityEngine;

/// <summary>
/// One scenery asset of a level: the asset name and its position, rotation (Euler degrees) and
/// scale.
/// </summary>
public class AssetData
{
	public string name;
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale;
}
