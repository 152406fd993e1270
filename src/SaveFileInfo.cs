/*
 * Holds a summary of one save—nickname, currency counts, furthest sector and level, and
 * unlocked-item counts—parsed from save XML and shown on a save-selection panel. LoadSaveFileInfo
 * keeps the raw text, parses it and sets exist to false on empty input or on any exception.
 * SetValuesOnGUI writes the fields into TextMesh children found by name, with extra changes for a
 * cloud conflict. Restart clears the fields whose counts LoadSaveFileInfo adds to.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

[Serializable]
public class SaveFileInfo
{
	public string nickname;

	public int kohins;

	public int tokens;

	/// <summary>
	/// lastSector and lastLevel are the highest sector, and the highest level within it, among
	/// levels whose pos is above -1.
	/// </summary>
	public int lastSector;

	public int lastLevel;

	public int numTracksUnlocked;

	public int numSlotsUnlocked;

	public int numShipsUnlocked;

	public int numEnvironmentsUnlocked;

	public int numAssetsUnlocked;

	/// <summary>
	/// Raw XML from the last non-empty load.
	/// </summary>
	public string _data;

	public bool exist;

	/// <summary>
	/// Shown as the panel title in the conflict case; nothing in this class sets it.
	/// </summary>
	public string deviceName;

	/// <summary>
	/// An overload, not an override of object.Equals, so == and collections still compare
	/// references; _data, exist and deviceName do not affect the result.
	/// </summary>
	public bool Equals(SaveFileInfo saveFile)
	{
		if (this.nickname == saveFile.nickname && this.kohins == saveFile.kohins && this.tokens == saveFile.tokens && this.lastSector == saveFile.lastSector && this.lastLevel == saveFile.lastLevel && this.numTracksUnlocked == saveFile.numTracksUnlocked && this.numSlotsUnlocked == saveFile.numSlotsUnlocked && this.numShipsUnlocked == saveFile.numShipsUnlocked && this.numEnvironmentsUnlocked == saveFile.numEnvironmentsUnlocked)
		{
			if (this.numAssetsUnlocked == saveFile.numAssetsUnlocked)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unlock counters are incremented during loading, so clear an existing instance before loading
	/// into it again; exist, _data and deviceName are left as they are.
	/// </summary>
	public void Restart()
	{
		this.nickname = string.Empty;
		this.kohins = 0;
		this.tokens = 0;
		this.lastSector = 0;
		this.lastLevel = 0;
		this.numTracksUnlocked = 0;
		this.numSlotsUnlocked = 0;
		this.numShipsUnlocked = 0;
		this.numEnvironmentsUnlocked = 0;
		this.numAssetsUnlocked = 0;
	}

	public void LoadSaveFileInfo(string data)
	{
		// Only the exact empty string counts as no save; null reaches the parser and ends in the
		// catch.
		if (data == string.Empty)
		{
			this.exist = false;
			return;
		}
		try
		{
			// These are set before parsing, so a failure leaves the bad text in _data, resets
			// exist in the catch, and keeps any fields already filled.
			this._data = data;
			this.exist = true;
			XmlDocument xmlDocument = new XmlDocument();
			// A null resolver stops the document from loading external resources.
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(new StringReader(data));
			// Children of the first playerInfo element anywhere in the document are walked as
			// sections; if there is no match, the access below throws and the catch handles it.
			string xpath = "//playerInfo";
			XmlNodeList sectionNodes = xmlDocument.SelectNodes(xpath);
			sectionNodes = sectionNodes[0].ChildNodes;
			foreach (XmlNode sectionNode in sectionNodes)
			{
				// A nested playerInfo section holds player elements; name, tokens and kohins come
				// from the last one.
				if (sectionNode.Name == "playerInfo")
				{
					XmlNodeList playerNodes = sectionNode.ChildNodes;
					foreach (XmlNode playerNode in playerNodes)
					{
						if (playerNode.Name == "player")
						{
							this.nickname = playerNode.Attributes.GetNamedItem("name").Value;
							this.tokens = Convert.ToInt32(playerNode.Attributes.GetNamedItem("tokens").Value);
							this.kohins = Convert.ToInt32(playerNode.Attributes.GetNamedItem("kohins").Value);
						}
					}
				}
				else if (sectionNode.Name == "levelsInfo")
				{
					XmlNodeList levelNodes = sectionNode.ChildNodes;
					int maxSector = 0;
					int maxLevel = 0;
					foreach (XmlNode levelNode in levelNodes)
					{
						if (levelNode.Name == "level")
						{
							string levelId = levelNode.Attributes.GetNamedItem("id").Value;
							int levelPos = Convert.ToInt32(levelNode.Attributes.GetNamedItem("pos").Value);
							// Ids split on '_' into sector and level. Ids 2_5, 3_1 and 3_4 give
							// lastSector 3 and lastLevel 4, because a higher sector resets the
							// level even to a smaller one.
							if (levelPos > -1)
							{
								char[] separator = new char[]
								{
									'_'
								};
								string[] idParts = levelId.Split(separator);
								int sector = Convert.ToInt32(idParts[0]);
								int level = Convert.ToInt32(idParts[1]);
								if (sector > maxSector)
								{
									maxSector = sector;
									maxLevel = level;
								}
								else if (sector == maxSector && level > maxLevel)
								{
									maxLevel = level;
								}
							}
						}
					}
					this.lastSector = maxSector;
					this.lastLevel = maxLevel;
				}
				else if (sectionNode.Name == "tracksInfo")
				{
					XmlNodeList trackNodes = sectionNode.ChildNodes;
					foreach (XmlNode trackNode in trackNodes)
					{
						if (trackNode.Name == "track")
						{
							// Convert.ToBoolean accepts "true" or "false" in any case; other text
							// throws and marks the save as missing.
							bool trackAvailable = Convert.ToBoolean(trackNode.Attributes.GetNamedItem("avaliable").Value);
							if (trackAvailable)
							{
								this.numTracksUnlocked++;
							}
						}
					}
				}
				else if (sectionNode.Name == "slotsInfo")
				{
					XmlNodeList slotNodes = sectionNode.ChildNodes;
					foreach (XmlNode slotNode in slotNodes)
					{
						if (slotNode.Name == "slot")
						{
							bool slotAvailable = Convert.ToBoolean(slotNode.Attributes.GetNamedItem("avaliable").Value);
							if (slotAvailable)
							{
								this.numSlotsUnlocked++;
							}
						}
					}
				}
				else if (sectionNode.Name == "navesInfo")
				{
					XmlNodeList shipNodes = sectionNode.ChildNodes;
					foreach (XmlNode shipNode in shipNodes)
					{
						if (shipNode.Name == "nave")
						{
							bool shipAvailable = Convert.ToBoolean(shipNode.Attributes.GetNamedItem("avaliable").Value);
							if (shipAvailable)
							{
								this.numShipsUnlocked++;
							}
						}
					}
				}
				else if (sectionNode.Name == "environmentsInfo")
				{
					XmlNodeList environmentNodes = sectionNode.ChildNodes;
					foreach (XmlNode environmentNode in environmentNodes)
					{
						if (environmentNode.Name == "environment")
						{
							bool available = Convert.ToBoolean(environmentNode.Attributes.GetNamedItem("avaliable").Value);
							if (available)
							{
								// Assets are counted only inside available environments, and
								// assets with id 0 are not counted.
								this.numEnvironmentsUnlocked++;
								XmlNodeList assetNodes = environmentNode.ChildNodes;
								foreach (XmlNode assetNode in assetNodes)
								{
									if (assetNode.Name == "asset")
									{
										int assetId = Convert.ToInt32(assetNode.Attributes.GetNamedItem("id").Value);
										available = Convert.ToBoolean(assetNode.Attributes.GetNamedItem("avaliable").Value);
										if (assetId != 0 && available)
										{
											this.numAssetsUnlocked++;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		catch (Exception)
		{
			// Any exception, including a missing attribute or a non-numeric value, marks the save
			// as missing.
			this.exist = false;
		}
	}

	public void SetValuesOnGUI(Transform gui, bool icloudConflict = false)
	{
		// Every named child path must exist under gui; FindChild returns null for a missing name,
		// and the next call then throws.
		gui.FindChild("PhotoMark").FindChild("PhotoMarkQuad").FindChild("PilotName").GetComponent<TextMesh>().text = this.nickname;
		gui.FindChild("KohinsIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.kohins.ToString();
		gui.FindChild("TokensIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.tokens.ToString();
		gui.FindChild("TracksIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.numTracksUnlocked.ToString();
		gui.FindChild("EnvironmentsIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.numEnvironmentsUnlocked.ToString();
		gui.FindChild("AssetsIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.numAssetsUnlocked.ToString();
		gui.FindChild("SlotsIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.numSlotsUnlocked.ToString();
		gui.FindChild("ShipsIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = this.numShipsUnlocked.ToString();
		TextMesh component = gui.FindChild("LevelIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		// Builds two lines, a localized label with the sector and a localized label with the
		// level; lastSector 3 and lastLevel 4 give lines ending ": 3" and ": 4".
		component.text = string.Concat(new object[]
		{
			LanguageManager.Instance.getText(65),
			": ",
			this.lastSector,
			"\n",
			LanguageManager.Instance.getText(42),
			": ",
			this.lastLevel
		});
		// Re-enabling the TextSelector first undoes the disabling done by an earlier conflict
		// call.
		gui.FindChild(gui.name + "Quad").FindChild("Title").GetComponent<TextSelector>().enabled = true;
		if (icloudConflict)
		{
			// In the conflict case, the title shows deviceName, the select button shows the remote
			// icon instead of the local one, and this panel's confirm button gets a different
			// buttonType.
			gui.FindChild(gui.name + "Quad").FindChild("Title").GetComponent<TextSelector>().enabled = false;
			gui.FindChild(gui.name + "Quad").FindChild("Title").GetComponent<TextMesh>().text = this.deviceName;
			gui.FindChild("SelectButton").FindChild("LocalIcon").gameObject.SetActive(false);
			gui.FindChild("SelectButton").FindChild("RemoteIcon").gameObject.SetActive(true);
			gui.FindChild("PopUpConfirm").FindChild(gui.name).GetComponent<ButtonScriptQuad>().buttonType = 219;
			gui.parent.FindChild("TitleWindow").FindChild("TitleWindowQuad").GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(430);
		}
		else
		{
			gui.parent.FindChild("TitleWindow").FindChild("TitleWindowQuad").GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(429);
		}
	}
}
