using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows what a chest gave. Cofres fills the prizes: desbloqueables (key, what it is: "KOHINS",
/// "TOKENS", "Nave", "Skin", "RGB", "Track", "TrackN", "Slot", "Environment", "Asset"; the
/// currencies also come as amount and kind), their tier in desbloqueablesTier, the ship of a skin
/// in desbloqueables2 and the pieces of a "TrackN" in tracksN. One prize is shown at a time: the
/// first when the chest opens, the next at each OK (bOK, ButtonScriptQuad); the OK after the last
/// one sets bFinish. prizeText reads the prize on show.
/// </summary>
public class CameraRenderCofre : MonoBehaviour
{
	public Dictionary<string, string> desbloqueables = new Dictionary<string, string>();
	public Dictionary<string, string> desbloqueablesTier = new Dictionary<string, string>();
	public Dictionary<string, string> desbloqueables2 = new Dictionary<string, string>();
	public string mode = string.Empty;
	public int tracksN = 0;
	public bool bOK = false;
	public bool bFinish = false;
	public TextMesh prizeText;

	// The prize on show.
	public string itemKey = string.Empty;
	public string itemType = string.Empty;
	public string itemTier = string.Empty;
	public string itemNave = string.Empty;

	/// <summary>
	/// A new chest: no prizes, and the first one is shown as soon as it is added.
	/// </summary>
	public void reset()
	{
		desbloqueables.Clear();
		desbloqueablesTier.Clear();
		desbloqueables2.Clear();
		tracksN = 0;
		bOK = true;
		bFinish = false;
		itemKey = itemType = itemTier = itemNave = string.Empty;
	}

	void Update()
	{
		if (bOK && desbloqueables.Count > 0)
		{
			bOK = false;
			foreach (KeyValuePair<string, string> item in desbloqueables)
			{
				itemKey = item.Key;
				itemType = item.Value;
				break;
			}
			itemTier = desbloqueablesTier.ContainsKey(itemKey) ? desbloqueablesTier[itemKey] : string.Empty;
			itemNave = desbloqueables2.ContainsKey(itemKey) ? desbloqueables2[itemKey] : string.Empty;
			desbloqueables.Remove(itemKey);
			desbloqueablesTier.Remove(itemKey);
			desbloqueables2.Remove(itemKey);
		}
		prizeText.text = bFinish ? string.Empty : (itemKey + " " + itemType + " " + itemTier + " " + itemNave).Trim();
	}
}
