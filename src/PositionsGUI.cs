using UnityEngine;

/// <summary>
/// The race position shown over an AI ship.
/// </summary>
public class PositionsGUI : MonoBehaviour {

	/// <summary>
	/// rank counts from 0 for the leader, who shows 1.
	/// </summary>
	public void updatePos(int rank)
	{
		GetComponentInChildren<TextMesh>().text = (rank + 1).ToString();
	}
}
