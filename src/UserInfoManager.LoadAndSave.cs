/*
 * Reads and writes the player's saved progress as XML, and loads the price tier catalogue. loadXML
 * picks a platform-specific .bin path, decrypts the file and passes the text to loadUserInfoData.
 * That method walks each section under the root element and fills the shared dictionaries and the
 * player, stats and promo objects; when no file exists, StartBaseStats is called instead.
 * CreateXML does the reverse: it rebuilds the same sections from those fields, encrypts them and
 * writes them to the same path, keeps the plain text in xmlData, and may send it to the cloud.
 * loadTierXML reads a bundled resource into lookups by tier, type and currency, and the name
 * methods clean a name before storing it or sending it to the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

public partial class UserInfoManager : MonoBehaviour {

	
	/// <summary>
	/// Parses a decrypted progress document and overwrites the in-memory state section by section.
	/// Levels and tracks are replaced by id, ships are patched in place, and slots and environments
	/// are handed to UpdateSlot and UpdateEnvironment. Most attributes are read without checking
	/// that they exist. A missing required attribute, or a number that cannot be parsed, stops the
	/// load partway through: the sections already read stay applied and xmlData is left unchanged.
	/// </summary>
	public void loadUserInfoData(string data) {

		XmlDocument doc=new XmlDocument();
		// With no resolver, external entities or DTDs referenced by the text are not fetched while
		// the document loads.
		doc.XmlResolver = null;
		doc.Load(new StringReader(data));

		string strPath="//playerInfo";
		
		XmlNodeList xmlSelectionOdd; 
		
		// The //playerInfo path matches both the root and the nested playerInfo section. Results
		// come back in document order, so index 0 is the root, and its children are the sections
		// walked below. A document with no playerInfo element at all throws at index 0.
		xmlSelectionOdd = doc.SelectNodes(strPath);
		xmlSelectionOdd = xmlSelectionOdd[0].ChildNodes;

		foreach(XmlNode node in xmlSelectionOdd)
		{
			// Lectura xml
			if(node.Name == "xmlVersionInfo"){
				// Each of the two version attributes is applied only when present, so a file
				// without them keeps the current xmlVersion and externalToInternalAvailable
				// values. The xmlVersion child element itself must exist.
				XmlNode versionChild = node.SelectSingleNode("xmlVersion");

				if(versionChild.Attributes.GetNamedItem("version") != null)
				{
					string versionAttribute=versionChild.Attributes.GetNamedItem("version").Value;
					xmlVersion = versionAttribute;
				}
				if(versionChild.Attributes.GetNamedItem("externalToInternalAvailable") != null)
				{
					// Convert.ToBoolean accepts True or False in any letter case, which matches
					// the text that bool concatenation produces in the writers.
					bool externalToInternalAvailableAttribute=Convert.ToBoolean(versionChild.Attributes.GetNamedItem("externalToInternalAvailable").Value);
					
					externalToInternalAvailable = externalToInternalAvailableAttribute;
				}
			}
			if(node.Name == "levelsInfo"){

				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "level")
					{
						// id, pos and record are all required on every level element.
						string idAttribute=childNode.Attributes.GetNamedItem("id").Value;
						int posAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("pos").Value);
						// record is parsed with the current culture, just as writeLevels formats
						// it. A value saved as 12.5 reads back as 12.5 only if the decimal
						// separator is the same at save and load.
						float recordAttribute=Convert.ToSingle(childNode.Attributes.GetNamedItem("record").Value);
						
						LevelsInfoClass timeLevelInfo = new LevelsInfoClass();
						timeLevelInfo.id = idAttribute;
						timeLevelInfo.pos = posAttribute;
						timeLevelInfo.timeRecord = recordAttribute;
						// Assigning through the indexer replaces any entry with the same id, so
						// when a level id appears twice the last one read is kept.
						levelsInfo[idAttribute] = timeLevelInfo;

					}
				}
			}else if(node.Name == "slotsInfo"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "slot")
					{
						string idAttribute=childNode.Attributes.GetNamedItem("id").Value;
						bool avaliableAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("avaliable").Value);

						// Slots are not stored directly here; each id and flag is passed to
						// UpdateSlot.
						UpdateSlot(idAttribute, avaliableAttribute);

					}
				}
			}else if(node.Name == "tracksInfo"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "track")
					{
						string idAttribute=childNode.Attributes.GetNamedItem("id").Value;
						bool avaliableAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("avaliable").Value);

						// The unlimited editor flag forces every loaded track to be available.
						// this.statsInfo holds whatever value it has when tracks are read.
						// CreateXML writes statsInfo before tracksInfo, so in a saved file the
						// file's own stats apply. If that order were reversed, the stats from
						// before this load would decide.
						if(this.statsInfo.infiniteEditor){
							avaliableAttribute = true;
						}

						int numAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("num").Value);

						TracksInfoClass tracksInfo = new TracksInfoClass();
						tracksInfo.id = idAttribute;
						tracksInfo.avaliable = avaliableAttribute;
						tracksInfo.num = numAttribute;
						// The this. prefix is needed because the local named tracksInfo hides the
						// field of the same name.
						this.tracksInfo[idAttribute] = tracksInfo;

					}
				}
			}else if(node.Name == "playerInfo"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "player")
					{
						string nameAttribute=childNode.Attributes.GetNamedItem("name").Value;
						int tokensAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("tokens").Value);
						int kohinsAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("kohins").Value);
						int expAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("exp").Value);
						int levelAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("level").Value);
						int numDailyAwardAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("numDailyAward").Value);
						string dateDailyAwardAttribute=childNode.Attributes.GetNamedItem("dateDailyAward").Value;
						bool superDailyAwardAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("superDailyAward").Value);
						string dateEnergyAttribute=childNode.Attributes.GetNamedItem("dateEnergy").Value;
						// Stored energy is kept within the five points the GUI counts, so 7 loads
						// as 5 and -1 loads as 0.
						int energyAttribute=Mathf.Clamp(Convert.ToInt32(childNode.Attributes.GetNamedItem("energy").Value), 0, MAX_ENERGY);
						bool bTutorial1Attribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bTutorial1").Value);
						bool bTutorial2Attribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bTutorial2").Value);
						bool bTutorialEditorAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bTutorialEditor").Value);
						bool bUnlockEditorAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bUnlockEditor").Value);
						bool bUnlockOnlineAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bUnlockOnline").Value);
						bool bUnlockDailyAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bUnlockDaily").Value);
						bool bUnlockWeeklyAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("bUnlockWeekly").Value);
						int levelSelectedAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("levelSelected").Value);
						int environmentSelectedAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("environmentSelected").Value);
						int musicVolumeAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("musicVolume").Value);
						int sfxVolumeAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("sfxVolume").Value);
						bool muteAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("mute").Value);
						bool muteSFXAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("muteSFX").Value);
						int numCosmoramaWinsAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("numGoldCosmoramaWins").Value);
						// dailyMedals is optional. When it is absent, the count comes from the
						// DAILY_MEDALS PlayerPrefs key, which defaults to 0.
						int dailyMedalsAttribute = 0;
						if(childNode.Attributes.GetNamedItem("dailyMedals") != null)
						{
							dailyMedalsAttribute=Convert.ToInt32(childNode.Attributes.GetNamedItem("dailyMedals").Value);
						}else{
							dailyMedalsAttribute=PlayerPrefs.GetInt("DAILY_MEDALS", 0);
						}

						PlayerInfoClass playerInfo = new PlayerInfoClass();
						playerInfo.name = nameAttribute;
						playerInfo.tokens = tokensAttribute;
						playerInfo.kohins = kohinsAttribute;
						playerInfo.level = levelAttribute;
						playerInfo.exp = expAttribute;
						playerInfo.numDailyAwards = numDailyAwardAttribute;
						playerInfo.dateLastDailyAward = dateDailyAwardAttribute;
						playerInfo.superDailyAward = superDailyAwardAttribute;
						playerInfo.dateLastEnergy = dateEnergyAttribute;
						// elapsedEnergyTime is the time since the stored energy date: a date two
						// hours before now gives 2:00:00. Convert.ToDateTime parses that text with
						// the current culture.
						elapsedEnergyTime = DateTime.Now - Convert.ToDateTime(dateEnergyAttribute);
						playerInfo.energy = energyAttribute;
						playerInfo.bTutorial1 = bTutorial1Attribute;
						playerInfo.bTutorial2 = bTutorial2Attribute;
						playerInfo.bUnlockEditor = bUnlockEditorAttribute;
						playerInfo.bUnlockDaily = bUnlockDailyAttribute;
						playerInfo.bUnlockWeekly = bUnlockWeeklyAttribute;
						playerInfo.bUnlockOnline = bUnlockOnlineAttribute;
						playerInfo.bTutorialEditor = bTutorialEditorAttribute;
						playerInfo.levelSelected = levelSelectedAttribute;
						playerInfo.environmentSelected = environmentSelectedAttribute;
						playerInfo.musicVolume = musicVolumeAttribute;
						playerInfo.sfxVolume = sfxVolumeAttribute;
						playerInfo.mute = muteAttribute;
						playerInfo.muteSFX = muteSFXAttribute;
						playerInfo.numCosmoramaWins = numCosmoramaWinsAttribute;
						playerInfo.numDailyMedals = dailyMedalsAttribute;
						// Daily challenge data is optional and keyed on dateDailyChallenge. When
						// that attribute is present, dailyChallengeCompleted must be present as
						// well. Otherwise both fields keep whatever PlayerInfoClass initialises
						// them to.
						if(childNode.Attributes.GetNamedItem("dateDailyChallenge") != null)
						{
							playerInfo.dateLastDailyChallengeUpdate = childNode.Attributes.GetNamedItem("dateDailyChallenge").Value;
							playerInfo.lastDailyChallengeCompleted = Convert.ToBoolean(childNode.Attributes.GetNamedItem("dailyChallengeCompleted").Value);
						}
						// The whole player object is replaced rather than merged, so any
						// PlayerInfoClass field not read above falls back to its initial value.
						this.playerInfo = playerInfo;
					}
				}
			}else if(node.Name == "statsInfo"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				// A fresh stats object starts from its defaults. It is assigned to this.statsInfo
				// only when one of the four recognised children appears, so a statsInfo section
				// containing none of them keeps the previous stats.
				StatsInfoClass statsInfo = new StatsInfoClass();
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "unlimitedEditor")
					{
						bool unlimitedEditorAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("unlimitedEditor").Value);
						
						statsInfo.infiniteEditor = unlimitedEditorAttribute;
						// unlimitedEditor, packNaves and packNaves2 can only switch infinite
						// energy on. unlimitedEnergy instead sets it to its own value, so
						// unlimitedEnergy=false read after packNaves=true turns it back off. The
						// order of the children decides the result.
						if(unlimitedEditorAttribute){
							statsInfo.infiniteEnergy = true;
						}
						
						this.statsInfo = statsInfo;
					}else if(childNode.Name == "packNaves")
					{
						bool packNavesAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("packNaves").Value);
						
						statsInfo.packNaves = packNavesAttribute;
						if(packNavesAttribute){
							statsInfo.infiniteEnergy = true;
						}
						
						this.statsInfo = statsInfo;
					}
					else if(childNode.Name == "unlimitedEnergy")
					{
						bool unlimitedEnergyAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("unlimitedEnergy").Value);
						
						statsInfo.infiniteEnergy = unlimitedEnergyAttribute;
						
						this.statsInfo = statsInfo;
					}
					else if(childNode.Name == "packNaves2")
					{
						bool packNaves2Attribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("packNaves2").Value);
						
						statsInfo.packNaves2 = packNaves2Attribute;
						if(packNaves2Attribute){
							statsInfo.infiniteEnergy = true;
						}
						
						this.statsInfo = statsInfo;
					}
				}
			}else if(node.Name == "promoInfo"){
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "facebookPromo")
					{
						// Promo fields are written into the existing promoInfo object, so any
						// field not present in the file keeps its current value.
						promoInfo.lastFbPromoKey=childNode.Attributes.GetNamedItem("lastPromoKey").Value;
						promoInfo.lastFbNotification=childNode.Attributes.GetNamedItem("lastNotification").Value;
					}else if(childNode.Name == "crossPromo")
					{
						promoInfo.lastCrossPromoKey=childNode.Attributes.GetNamedItem("lastPromoKey").Value;
					}else if(childNode.Name == "rateApp")
					{
						string isRateAppAttribute=childNode.Attributes.GetNamedItem("ratedApp").Value;
						
						// Only the text TRUE, in any letter case, counts as rated. Anything else,
						// including 1, gives false.
						promoInfo.isRateApp = ((isRateAppAttribute.ToUpper() == "TRUE") ? true : false);
					}
				}
			}else if(node.Name == "navesInfo"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "nave")
					{
						// Ships and skins are not created here. navesInfo must already hold each
						// nave id, and that ship's skins list must hold each skin id, or the
						// lookup fails. Only the avaliable flags are copied onto those existing
						// entries.
						string idAttribute=childNode.Attributes.GetNamedItem("id").Value;
						bool avaliableAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("avaliable").Value);
						
						XmlNodeList childXmlSelection = childNode.ChildNodes;
						
						List<SkinInfoClass> lSkinInfo = new List<SkinInfoClass>();
						foreach(XmlNode childNode2 in childXmlSelection)
						{
							if(childNode2.Name == "skin")
							{
								string idSkin=childNode2.Attributes.GetNamedItem("id").Value;
								bool avaliableSkin=Convert.ToBoolean(childNode2.Attributes.GetNamedItem("avaliable").Value);
								SkinInfoClass oSkin = new SkinInfoClass();
								oSkin.id = idSkin;
								oSkin.avaliable = avaliableSkin;
								lSkinInfo.Add(oSkin);
								navesInfo[idAttribute].skins.Find(obj => obj.id == oSkin.id).avaliable = oSkin.avaliable;
							}
						}
						navesInfo[idAttribute].avaliable = avaliableAttribute;
					}
				}
			}else if(node.Name == "environmentsInfo"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "environment")
					{
						string idAttribute=childNode.Attributes.GetNamedItem("id").Value;
						bool avaliableAttribute=Convert.ToBoolean(childNode.Attributes.GetNamedItem("avaliable").Value);
						
						XmlNodeList childXmlSelection = childNode.ChildNodes;
						
						List<AssetsInfoClass> lAssetsInfo = new List<AssetsInfoClass>();
						foreach(XmlNode childNode2 in childXmlSelection)
						{
							if(childNode2.Name == "asset")
							{
								string idAssetAttribute=childNode2.Attributes.GetNamedItem("id").Value;
								bool avaliableAssetAttribute=Convert.ToBoolean(childNode2.Attributes.GetNamedItem("avaliable").Value);
								AssetsInfoClass oAsset = new AssetsInfoClass();
								// Asset ids are parsed as integers and turned back into strings
								// below, so an id written as 07 reaches UpdateEnvironment as 7.
								oAsset.id = Convert.ToInt32(idAssetAttribute);
								oAsset.avaliable = avaliableAssetAttribute;
								lAssetsInfo.Add(oAsset);
							}
						}
						
						// UpdateEnvironment takes parallel arrays: idAssets[i] and
						// avaliableAssets[i] describe the same asset, in file order. An
						// environment with no asset children passes two empty arrays.
						string[] idAssets = new string[lAssetsInfo.Count];
						bool[] avaliableAssets = new bool[lAssetsInfo.Count];
						
						for(int i =0; i< lAssetsInfo.Count; i++)
						{
							idAssets[i] = lAssetsInfo[i].id.ToString();
							avaliableAssets[i] = lAssetsInfo[i].avaliable;
						}
						
						UpdateEnvironment(idAttribute, avaliableAttribute, idAssets, avaliableAssets);
					}
				}
			}
		}

		// These calls run only after every section has been applied.
		setStartLevelAndSectorSelected();
		setLastLevelAndSector();

		// Daily challenge state is then read again from PlayerPrefs, after the player fields have
		// been set.
		dailyChallengeInfo.ReadDailyInfoPlayerPref();

		// A name still equal to the placeholder Username is replaced with the social platform's
		// user name, which changePlayerName also sends to the server. Any other name is sent again
		// only when LoginUserManager reports a login.
		if(this.playerInfo.name == "Username")
		{
			this.changePlayerName(SceneManager.Instance.socialPlay.GetUserName());
		}else if(this.gameObject.GetComponent<LoginUserManager>().isLoggedIn()){
			this.UpdateNameOnServer();
		}
		// xmlData is updated only once the entire load has succeeded.
		xmlData = data;
	}

	/// <summary>
	/// Loads progress from disk. The path matches the one CreateXML writes to: the persistent data
	/// folder on Android and iOS, and the XML folder under dataPath on every other platform.
	/// </summary>
	private void loadXML()
	{

		string path = string.Empty;

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.progressFileName + ".bin";
		}else
		{
			path = Application.dataPath + "/XML/" + Utilities.progressFileName + ".bin";
		}

		string filePath = path;

		_FileLocation = new FileInfo(filePath);

		if(_FileLocation.Exists)
		{
			string profileXml = string.Empty;
			StreamReader reader = File.OpenText(filePath);
			string encryptedData = reader.ReadToEnd();
			reader.Close();
			// The file holds the output of Utilities.Encrypt and is decrypted back to XML before
			// parsing.
			profileXml = Utilities.Decrypt(encryptedData);
			
			loadUserInfoData(profileXml);

			// A successful load flags progress for upload to the server and restarts the
			// ten-minute window that CreateXML checks.
			bUdpateProgressToServer = true;
			timeUploadServerProgress = DateTime.Now;
		}else{
			// Without a save file, loadUserInfoData is skipped and StartBaseStats is called
			// instead; the upload flag and its timestamp are left as they were.
			StartBaseStats();
		}

	}

	/// <summary>
	/// Loads the bundled tier catalogue from Resources and files each tierObj into lookups. Every
	/// entry goes into tierInfo by id with all its attributes. A TierInfoClass holding only the id
	/// and price also goes into one dictionary, chosen by priceType (kohins or tokens), then type,
	/// then tier. For example, tier rare with type skin and priceType tokens lands in
	/// tierInfoRareSkinTokens. Combinations not matched below appear only in tierInfo.
	/// </summary>
	private void loadTierXML()
	{
		string sPath = "XML/tierInfo";

		TextAsset txt = (Resources.Load(sPath) as TextAsset);
		string txtData = txt.ToString();
		
		XmlDocument doc=new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new StringReader(txtData));

		string strPath="//tierInfo";
		
		XmlNodeList xmlSelectionOdd; 
		
		xmlSelectionOdd = doc.SelectNodes(strPath);
		// As in loadUserInfoData, index 0 is the first tierInfo element, and its children are the
		// sections.
		xmlSelectionOdd = xmlSelectionOdd[0].ChildNodes;

		foreach(XmlNode node in xmlSelectionOdd)
		{
			if(node.Name == "tiers"){
				
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "tierObj")
					{
						string tierAttribute = childNode.Attributes.GetNamedItem("tier").Value;
						string typeAttribute = childNode.Attributes.GetNamedItem("type").Value;
						string profileTypeAttribute = childNode.Attributes.GetNamedItem("profileType").Value;
						string idAttribute = childNode.Attributes.GetNamedItem("id").Value;
						// price must be an integer; every tierObj also needs tier, type,
						// profileType, id and priceType.
						int priceAttribute = Convert.ToInt32(childNode.Attributes.GetNamedItem("price").Value);
						string priceTypeAttribute = childNode.Attributes.GetNamedItem("priceType").Value;

						TierInfoClass tierInfoSel = new TierInfoClass();
						tierInfoSel.id = idAttribute;
						tierInfoSel.price = priceAttribute;

						TierInfoConsultClass tierInfoConsult = new TierInfoConsultClass();
						tierInfoConsult.id = idAttribute;
						tierInfoConsult.tier = tierAttribute;
						tierInfoConsult.profileType = profileTypeAttribute;
						tierInfoConsult.type = typeAttribute;
						tierInfoConsult.price = priceAttribute;
						tierInfoConsult.priceType = priceTypeAttribute;
						tierInfo[idAttribute] = tierInfoConsult;

						if(typeAttribute == "nave")
						{
							// Ship ids are added to naveNames whatever their price type or tier.
							naveNames.Add(idAttribute);
						}

						if(priceTypeAttribute == "kohins")
						{
							if(typeAttribute == "pieza")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicTracksKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareTracksKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialTracksKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticTracksKohins[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "piezaN")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicTracksNKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareTracksNKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialTracksNKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticTracksNKohins[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "nave")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicShipKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareShipKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialShipKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticShipKohins[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "skin")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicSkinKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareSkinKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialSkinKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticSkinKohins[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "rgb")
							{
								// In the kohins branch, rgb items go into the basic dictionary
								// whatever their tier. The tokens branch below splits rgb by tier.
								tierInfoBasicRGBKohins[idAttribute] = tierInfoSel;
							}else if(typeAttribute == "slot")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicSlotKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareSlotKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialSlotKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticSlotKohins[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "environmentAsset")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicEnvAssetKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareEnvAssetKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialEnvAssetKohins[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticEnvAssetKohins[idAttribute] = tierInfoSel;
								}
							}
						}else if(priceTypeAttribute == "tokens")
						{
							if(typeAttribute == "pieza")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicTracksTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareTracksTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialTracksTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticTracksTokens[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "piezaN")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicTracksNTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareTracksNTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialTracksNTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticTracksNTokens[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "nave")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicShipTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareShipTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialShipTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticShipTokens[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "skin")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicSkinTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareSkinTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialSkinTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticSkinTokens[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "rgb")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicRGBTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareRGBTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialRGBTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticRGBTokens[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "slot")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicSlotTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareSlotTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialSlotTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticSlotTokens[idAttribute] = tierInfoSel;
								}
							}else if(typeAttribute == "environmentAsset")
							{
								if(tierAttribute == "basic")
								{
									tierInfoBasicEnvAssetTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "rare")
								{
									tierInfoRareEnvAssetTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "special")
								{
									tierInfoSpecialEnvAssetTokens[idAttribute] = tierInfoSel;
								}else if(tierAttribute == "mystic")
								{
									tierInfoMysticEnvAssetTokens[idAttribute] = tierInfoSel;
								}
							}
						}
					}
				}
			}else if(node.Name == "onlinestoretiers"){
				// The online store table is recreated each time this section is read, then filled
				// through CreateOnlinePrice, one call per id. No other attribute of these tierObj
				// elements is read here.
				tierInfoOnlineStore = new Dictionary<string, TierInfoConsultClassBase>();
				XmlNodeList childXmlSelectionOdd = node.ChildNodes;
				
				foreach(XmlNode childNode in childXmlSelectionOdd)
				{
					if(childNode.Name == "tierObj")
					{
						string idAttribute = childNode.Attributes.GetNamedItem("id").Value;

						CreateOnlinePrice(idAttribute);
					}
				}
			}
		}
	}

	public void changePlayerName(string newName)
	{
		// The character class removes double and single quotes, <, >, backslash, /, #, *, + and
		// newline. Because it also contains spaces, every space is removed too. For example, Space
		// Pilot#2024 becomes SpacePilot2024.
		newName = Regex.Replace(newName, "[\" < > \\\\ / # * + ' \\n ]", string.Empty);
		int length = newName.Length;
		// The clamp keeps Substring in range for names shorter than 11 characters, so
		// SpacePilot2024 is cut to SpacePilot2 and a 4-character name stays whole.
		length = Mathf.Clamp(length, 0, 11);
		newName = newName.Substring(0, length);
		playerInfo.name = newName;

		// This flag is set here and cleared at the end of CreateXML.
		SceneManager.Instance.bSavingAvaliable = true;
		this.UpdateNameOnServer();
	}

	/// <summary>
	/// Starts the server rename coroutine on the LoginUserManager attached to this GameObject, so
	/// that component must be present. In the weekend tournament scene, matched ignoring letter
	/// case, the leaderboard name is refreshed as well.
	/// </summary>
	public void UpdateNameOnServer()
	{
		StartCoroutine(this.gameObject.GetComponent<LoginUserManager>().ChangeUserName(playerInfo.name));
		string nombreEscena = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (nombreEscena.Equals("WeekendTournamentScene", StringComparison.OrdinalIgnoreCase))
		{
			UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetWTS().UpdateUserNameInLeaderboard();
		}
	}

	/// <summary>
	/// Applies the same cleaning and 11-character limit as changePlayerName, but does not call
	/// UpdateNameOnServer. Applying a name that came from the server therefore does not start
	/// another rename request.
	/// </summary>
	public void changePlayerNameFromServer(string newName)
	{
		newName = Regex.Replace(newName, "[\" < > \\\\ / # * + ' \\n ]", string.Empty);
		int length = newName.Length;
		length = Mathf.Clamp(length, 0, 11);
		newName = newName.Substring(0, length);
		playerInfo.name = newName;

		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// Registers the social platform's local user id, with Game Center on iOS and with Google Play
	/// on Android. Every other platform does nothing.
	/// </summary>
	public void RegisterGameCenterOrGooglePlay()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StartCoroutine(this.gameObject.GetComponent<LoginUserManager>().RegisterUserGameCenter(Social.localUser.id));
		}else if(Application.platform == RuntimePlatform.Android)
		{
			StartCoroutine(this.gameObject.GetComponent<LoginUserManager>().RegisterUserGooglePlay(Social.localUser.id));
		}
	}

	public string GetPlayerName()
	{
		return playerInfo.name;
	}

	/// <summary>
	/// Serialises the current state and saves it. revertTracksRecoveredNum(false) and
	/// WriteDailyChallengeInfo run before any section is written, and
	/// revertTracksRecoveredNum(true) runs only after a successful write. Sections come out in a
	/// fixed order, with the player section nested inside a root element of the same name, which
	/// loadUserInfoData expects. statsInfo comes before tracksInfo, so the editor flag is already
	/// known when tracks are read back.
	/// </summary>
	public void CreateXML()
	{
		string xmlString = string.Empty;
		revertTracksRecoveredNum(false);

		dailyChallengeInfo.WriteDailyChallengeInfo();

		string resourcePath = string.Empty;

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			resourcePath = SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.progressFileName + ".bin";
		}else
		{
			resourcePath = Application.dataPath + "/XML/" + Utilities.progressFileName + ".bin";
		}

		string filePath = resourcePath;

		// _FileLocation is set to the target path even if generating the text then fails.
		_FileLocation = new FileInfo(filePath);

		try{
			xmlString = "<playerInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<xmlVersionInfo>";
			xmlString += "\n";
			xmlString += writeXMLVersion();
			xmlString += "\t";
			xmlString += "</xmlVersionInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<playerInfo>";
			xmlString += "\n";
			xmlString += writePlayer();
			xmlString += "\t";
			xmlString += "</playerInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<statsInfo>";
			xmlString += "\n";
			xmlString += writeStats();
			xmlString += "\t";
			xmlString += "</statsInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<promoInfo>";
			xmlString += "\n";
			xmlString += writePromoInfo();
			xmlString += "\t";
			xmlString += "</promoInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<levelsInfo>";
			xmlString += "\n";
			xmlString += writeLevels();
			xmlString += "\t";
			xmlString += "</levelsInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<tracksInfo>";
			xmlString += "\n";
			xmlString += writeTracks();
			xmlString += "\t";
			xmlString += "</tracksInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<slotsInfo>";
			xmlString += "\n";
			xmlString += writeSlots();
			xmlString += "\t";
			xmlString += "</slotsInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<navesInfo>";
			xmlString += "\n";
			xmlString += writeNaves();
			xmlString += "\t";
			xmlString += "</navesInfo>";
			xmlString += "\n";
			xmlString += "\t";
			xmlString += "<environmentsInfo>";
			xmlString += "\n";
			xmlString += writeEnvironments();
			xmlString += "\t";
			xmlString += "</environmentsInfo>";
			xmlString += "\n";
			xmlString += "\n";
			xmlString += "</playerInfo>";
		}catch(Exception){
			// Any exception from the write helpers empties the text. Nothing is then written, the
			// post-save steps are skipped, and the file on disk keeps its previous contents.
			Debug.LogError("¡¡ERROR GENERANDO ARCHIVO DE PROGRESO!!");
			xmlString = string.Empty;
		}

		if(!string.IsNullOrEmpty(xmlString))
		{

			FileInfo fileInfo = new FileInfo(filePath);

			// CreateText replaces any existing file, so the previous progress is overwritten in
			// full by the encrypted text.
			StreamWriter writer = fileInfo.CreateText();

			string encryptedData = Utilities.Encrypt(xmlString);

			writer.Write(encryptedData);
			writer.Close();
			// xmlData keeps the plain, unencrypted XML, the same form that loadUserInfoData
			// stores.
			xmlData = xmlString;
			
			updateUnlockedItemsCofre();

			saveTracksBack();

			revertTracksRecoveredNum(true);

			// The cloud copy is the plain XML, and it is sent only while the social user is signed
			// in.
			if(Social.localUser.authenticated)
			{
				SceneManager.Instance.gameProgressTool.cloudPlatform.SaveProgressInCloud(xmlString);
			}

			// Upload to the server is flagged at most once per ten minutes. If the last upload
			// stamp is 5 minutes old, the flag is left alone. If it is 11 minutes old, the flag is
			// set and the window restarts.
			TimeSpan timeSpend = (DateTime.Now.Subtract(timeUploadServerProgress));
			
			if(timeSpend.TotalMinutes > 10)
			{
				bUdpateProgressToServer = true;
				timeUploadServerProgress = DateTime.Now;
			}
		}

		// The saving flag is cleared whether or not the write took place.
		SceneManager.Instance.bSavingAvaliable = false;
	}

	/// <summary>
	/// Each writer emits one self-closing element per dictionary value, indented by two tabs, in
	/// the dictionary's enumeration order. An empty dictionary gives an empty string, which leaves
	/// the section element empty. Here the float record is formatted with the current culture.
	/// </summary>
	private string writeLevels(){
		
		string xmlString = string.Empty;
		
		foreach(LevelsInfoClass level in levelsInfo.Values)
		{
			xmlString += "\t";
			xmlString += "\t";
			xmlString += "<level id=\"" + level.id + "\" pos=\"" + level.pos + "\" record=\"" + level.timeRecord + "\"/>\r\n";
		}
		
		return xmlString;
	}

	private string writeTracks(){
		
		string xmlString = string.Empty;
		
		foreach(TracksInfoClass track in tracksInfo.Values)
		{
			xmlString += "\t";
			xmlString += "\t";
			// Booleans concatenate as True or False, which Convert.ToBoolean reads back. On load,
			// the infinite editor flag can still turn a saved False into available.
			xmlString += "<track id=\"" + track.id + "\" avaliable=\"" + track.avaliable + "\" num=\"" + track.num + "\"/>\r\n";
		}
		
		return xmlString;
	}

	private string writeSlots(){
		
		string xmlString = string.Empty;
		
		foreach(SlotsInfoClass slot in slotsInfo.Values)
		{
			xmlString += "\t";
			xmlString += "\t";
			// Slots are written with only id and avaliable, the two attributes the slot branch of
			// loadUserInfoData reads.
			xmlString += "<slot id=\"" + slot.id + "\" avaliable=\"" + slot.avaliable + "\"/>\r\n";
		}
		
		return xmlString;
	}

	/// <summary>
	/// Writes the single version element that the xmlVersionInfo branch of loadUserInfoData reads.
	/// Both attributes are always written here, though that reader treats each as optional.
	/// </summary>
	private string writeXMLVersion(){
		
		string xmlString = string.Empty;

		xmlString += "\t";
		xmlString += "\t";
		xmlString += "<xmlVersion version=\"" + xmlVersion + "\" externalToInternalAvailable=\"" + externalToInternalAvailable + "\"/>\r\n";
		
		return xmlString;
	}
}
