/*
 * Holds the shared state of the UserInfoManager MonoBehaviour; its code consists of field
 * declarations only. String-keyed tables cover environments, slots, tracks, levels, naves and
 * tiers, next to single player, stats and promo objects. Price tables are split by rarity word
 * (Basic, Rare, Special, Mystic), by item category, and into a Kohins family and a Tokens family.
 * Plain string lists record which track, ship, skin and RGB ids are unlocked or not. Flags and
 * timestamps cover rewards, server progress uploads and whether prices have been set.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;

public partial class UserInfoManager : MonoBehaviour {
	/***Main behaviour **/
	private Dictionary<string, EnvironmentsInfoClass> environmentsInfo;
	/// <summary>
	/// These private maps have no initializer, so each stays null until assigned; a lookup or Count
	/// before that throws NullReferenceException rather than finding nothing.
	/// </summary>
	private Dictionary<string, SlotsInfoClass> slotsInfo;
	private Dictionary<string, TracksInfoClass> tracksInfo;
	/// <summary>
	/// Unlike the maps around it, this one stores bare int values per string key rather than an
	/// info object.
	/// </summary>
	private Dictionary<string, int> tracksBackInfo;
	private Dictionary<string, LevelsInfoClass> levelsInfo;
	private PlayerInfoClass playerInfo;
	private StatsInfoClass statsInfo;
	private PromoInfo promoInfo;
	private Dictionary<string, NavesInfoClass> navesInfo;
	private Dictionary<string, TierInfoConsultClass> tierInfo;
	public DailyChallengeInfo dailyChallengeInfo;

	/// <summary>
	/// Starts as an empty map, so reads before any fill see zero entries instead of null. Values
	/// are typed as TierInfoConsultClassBase, so it can hold objects of that class or any type
	/// derived from it.
	/// </summary>
	public Dictionary<string, TierInfoConsultClassBase> tierInfoOnlineStore = new Dictionary<string, TierInfoConsultClassBase>();
	public bool skipAnimStartRace = false;

	private string idTierSelected = "";
	private OnlineLoadingAndError LoadingAndErrorPurchase;

	public bool videoBonusDiario = false;
	private int bonusDiario = 0;
	public bool tournamentPass1 = false;
	//Prices Ahora Nuevos por Rare
	public Dictionary<string, TierInfoClass> tierInfoBasicTracksKohins;
	/// <summary>
	/// Each price table is keyed by string and has no initializer, so it is null until assigned.
	/// Unity does not serialize Dictionary fields, so being public does not make these tables
	/// editable in the inspector.
	/// </summary>
	public Dictionary<string, TierInfoClass> tierInfoRareTracksKohins;
	public Dictionary<string, TierInfoClass> tierInfoSpecialTracksKohins;
	public Dictionary<string, TierInfoClass> tierInfoMysticTracksKohins;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicTracksNKohins;
	public Dictionary<string, TierInfoClass> tierInfoRareTracksNKohins;
	public Dictionary<string, TierInfoClass> tierInfoSpecialTracksNKohins;
	public Dictionary<string, TierInfoClass> tierInfoMysticTracksNKohins;

	public Dictionary<string, TierInfoClass> tierInfoBasicShipKohins;
	public Dictionary<string, TierInfoClass> tierInfoRareShipKohins;
	public Dictionary<string, TierInfoClass> tierInfoSpecialShipKohins;
	public Dictionary<string, TierInfoClass> tierInfoMysticShipKohins;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicSkinKohins;
	public Dictionary<string, TierInfoClass> tierInfoRareSkinKohins;
	public Dictionary<string, TierInfoClass> tierInfoSpecialSkinKohins;
	public Dictionary<string, TierInfoClass> tierInfoMysticSkinKohins;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicRGBKohins;

	public Dictionary<string, TierInfoClass> tierInfoBasicSlotKohins;
	public Dictionary<string, TierInfoClass> tierInfoRareSlotKohins;
	public Dictionary<string, TierInfoClass> tierInfoSpecialSlotKohins;
	public Dictionary<string, TierInfoClass> tierInfoMysticSlotKohins;

	public Dictionary<string, TierInfoClass> tierInfoBasicEnvAssetKohins;
	public Dictionary<string, TierInfoClass> tierInfoRareEnvAssetKohins;
	public Dictionary<string, TierInfoClass> tierInfoSpecialEnvAssetKohins;
	public Dictionary<string, TierInfoClass> tierInfoMysticEnvAssetKohins;
	
	
	/// <summary>
	/// The Tokens tables follow the Kohins layout of category by rarity word. Unlike the Kohins
	/// side, RGB here has all four rarity words.
	/// </summary>
	public Dictionary<string, TierInfoClass> tierInfoBasicTracksTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareTracksTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialTracksTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticTracksTokens;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicTracksNTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareTracksNTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialTracksNTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticTracksNTokens;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicShipTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareShipTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialShipTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticShipTokens;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicSkinTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareSkinTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialSkinTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticSkinTokens;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicRGBTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareRGBTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialRGBTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticRGBTokens;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicSlotTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareSlotTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialSlotTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticSlotTokens;
	
	public Dictionary<string, TierInfoClass> tierInfoBasicEnvAssetTokens;
	public Dictionary<string, TierInfoClass> tierInfoRareEnvAssetTokens;
	public Dictionary<string, TierInfoClass> tierInfoSpecialEnvAssetTokens;
	public Dictionary<string, TierInfoClass> tierInfoMysticEnvAssetTokens;
	
	//Ganados En Torneo
	public List<string> unlockedTracks = new List<string>();
	/// <summary>
	/// Unity serializes public List&lt;string&gt; fields, so a list saved on the scene object
	/// replaces this empty initializer when the component loads.
	/// </summary>
	public List<string> unlockedShips = new List<string>();
	public List<string> unlockedSkins = new List<string>();
	public List<string> unlockedRGBs = new List<string>();

	//Load Xml box list
	public List<string> noUnlockedTracks = new List<string>();
	/// <summary>
	/// List&lt;string&gt; accepts duplicates and Contains scans every element. Code that must
	/// record an id only once has to test Contains before Add.
	/// </summary>
	public List<string> noUnlockedShips = new List<string>();
	public List<string> noUnlockedSkins = new List<string>();
	public List<string> noUnlockedRGBs = new List<string>();
	
	//Nuevos Kohins
	public List<string> unlockedSkinsKohins = new List<string>();
	public List<string> noUnlockedSkinsKohins = new List<string>();
	
	public List<string> unlockedShipsKohins = new List<string>();
	public List<string> noUnlockedShipsKohins = new List<string>();

	//No unlock visual tracks common
	public List<string> noUnlockedTracksBasic = new List<string>();
	/// <summary>
	/// Each rarity word gets its own list, so an id's rarity is known from which list holds it,
	/// with no separate lookup.
	/// </summary>
	public List<string> noUnlockedTracksRare = new List<string>();
	public List<string> noUnlockedTracksSpecial = new List<string>();
	public List<string> noUnlockedTracksMystic = new List<string>();
	
	//Unlock visual tracks common
	public List<string> unlockedTracksBasic = new List<string>();
	public List<string> unlockedTracksRare = new List<string>();
	public List<string> unlockedTracksSpecial = new List<string>();
	public List<string> unlockedTracksMystic = new List<string>();

	//No unlock visual tracks COHIN
	public List<string> noUnlockedTracksBasicKohins = new List<string>();
	public List<string> noUnlockedTracksRareKohins = new List<string>();
	public List<string> noUnlockedTracksSpecialKohins = new List<string>();
	public List<string> noUnlockedTracksMysticKohins = new List<string>();
	
	public List<string> noUnlockedShipsBasic = new List<string>();
	public List<string> noUnlockedShipsRare = new List<string>();
	public List<string> noUnlockedShipsSpecial = new List<string>();
	public List<string> noUnlockedShipsMystic = new List<string>();
	
	//No unlock visual ships COHIN
	public List<string> noUnlockedShipsBasicKohins = new List<string>();
	/// <summary>
	/// The Kohins-suffixed ship lists parallel the plain ones by rarity word but are separate
	/// instances, so an id can sit in both without either list knowing.
	/// </summary>
	public List<string> noUnlockedShipsRareKohins = new List<string>();
	public List<string> noUnlockedShipsSpecialKohins = new List<string>();
	public List<string> noUnlockedShipsMysticKohins = new List<string>();
	
	public List<string> noUnlockedSkinsBasic = new List<string>();
	public List<string> noUnlockedSkinsRare = new List<string>();
	public List<string> noUnlockedSkinsSpecial = new List<string>();
	public List<string> noUnlockedSkinsMystic = new List<string>();

	//No unlock visual skins COHIN
	public List<string> noUnlockedSkinsBasicKohins = new List<string>();
	public List<string> noUnlockedSkinsRareKohins = new List<string>();
	public List<string> noUnlockedSkinsSpecialKohins = new List<string>();
	public List<string> noUnlockedSkinsMysticKohins = new List<string>();
	
	/**Dalremex Free**/
	public List<string> dalremexTracks = new List<string>();
	/**Nombres de las naves **/
	public List<string> naveNames = new List<string>();
	/**Tiempo de indice para animación**/
	public TimeSpan elapsedEnergyTime;
	/// <summary>
	/// Public ints are serialized by Unity, so this starting count of 0 only holds when the scene
	/// object stores no other value.
	/// </summary>
	public int NumEnvUnlockedGraphic = 0;
	public int NumAssetUnlockedGraphic = 0;

	/// <summary>
	/// Without an initializer these private ints start at 0.
	/// </summary>
	private int lastLevel;
	private int lastWorld;
	/// <summary>
	/// The initializer gives 3, but as a serialized public int the inspector value takes
	/// precedence.
	/// </summary>
	public int rgbPlayer = 3;
	/// <summary>
	/// Both reward flags start true. As serialized bools, a value saved on the scene object
	/// overrides that.
	/// </summary>
	public bool rewardBoxAvaliable = true;
	public bool rewardChristmas1Avaliable = true;

	/// <summary>
	/// Created when the component is constructed, so launchRewardC is never null unless something
	/// assigns null to it.
	/// </summary>
	public LaunchRewardClass launchRewardC = new LaunchRewardClass();
	
	/// <summary>
	/// DateTime is a struct and Unity does not serialize it, so this starts as DateTime.MinValue.
	/// Any elapsed-time check against it looks very old until it is set.
	/// </summary>
	public DateTime timeUploadServerProgress;
	public bool bUdpateProgressToServer = false;

	/// <summary>
	/// xmlData is private and unserialized, so it starts null, unlike the public myXML below.
	/// </summary>
	private string xmlData;
	private FileInfo _FileLocation;
	
	/// <summary>
	/// Being a public string, myXML is serialized and can carry text saved in the inspector.
	/// </summary>
	public string myXML;

	/// <summary>
	/// Both flags default to false; each one is separate, so either can be true while the other is
	/// still false.
	/// </summary>
	public bool pricesServerSetted;
	public bool pricesStoreSetted;
	/// <summary>
	/// timePricesSetted also defaults to DateTime.MinValue. It is not reset when the flags above
	/// change unless code assigns it.
	/// </summary>
	private DateTime timePricesSetted;
}
