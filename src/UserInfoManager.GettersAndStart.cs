/*
 * Holds the player's profile data for the game in a singleton component that survives scene loads:
 * ship, track, slot, environment and tier dictionaries, plus stats, promotions and the daily
 * challenge. Awake sets the static instance and allocates every container and the loading/error
 * overlay; Start then fills them by creating a default player, loading defaults, XML and tier XML,
 * works out the daily bonus, and applies the saved audio settings. Getters that use the indexer
 * throw on an unknown key, while the availability checks return false instead. The energy-reward
 * methods grant energy and then change scene or start or restart an online match, and Update ticks
 * energy time and uploads progress once the user is logged in.
 */
using UnityEngine;
using System.Collections.Generic;
public partial class UserInfoManager : MonoBehaviour{

	public int dailyPepeteN = 1;
	public char dailyPepeteDifficult = 'E';
	
	/// <summary>
	/// Set only in Awake, so Instance returns null until that Awake has run; a second component's
	/// Awake would overwrite it.
	/// </summary>
	private static UserInfoManager _instance = null;
	string xmlVersion = "1.0";
	
	public void setIdTierSelected(string _id){idTierSelected = _id;}
	/// <summary>
	/// The Dictionary indexer throws KeyNotFoundException if idTierSelected was never set to a key
	/// of tierInfoOnlineStore.
	/// </summary>
	public TierInfoConsultClassBase getTierSelected(){return tierInfoOnlineStore[idTierSelected];}
	
	public DailyChallengeInfo GetDailyChallengeInfo(){return dailyChallengeInfo;}
	
	/// <summary>
	/// Holds the value Start computes; it reads 0 before Start runs.
	/// </summary>
	public int getBonusDiario(){return bonusDiario;}
	
	bool externalToInternalAvailable = true;
	
	public static UserInfoManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	/*
	 *	Return informacion de las estadisticas del jugador
	 */
	public StatsInfoClass GetStatsInfo()
	{
		return statsInfo;
	}
	
	/*
	 * 	Return informacion de las promociones
	 */
	public PromoInfo GetPromoInfo()
	{
		return promoInfo;
	}
	
	/*
	 *	Return informacion del tier actual seleccionado
	 */
	public TierInfoConsultClass GetTierInfo(string name)
	{
		// Unlike the slot and environment checks below, there is no fallback here, so an unknown
		// name throws.
		return tierInfo[name];
	}
	
	/*
	 *	Return la informacion del rango del usuario
	 */
	public LevelsInfoClass GetLevelUser(string name)
	{
		return levelsInfo[name];
	}
	
	/*
	 *	Return la informacion del usuario 
	 */
	public PlayerInfoClass GetPlayerInfo()
	{
		return playerInfo;
	}
	
	/*
	 *	Return la informacion de la nave segun su id
	 */
	public NavesInfoClass GetNaveInfo(string id)
	{
		// Ship keys are two characters: an id of "7" is looked up as "07", while "12" passes
		// through unchanged.
		if (id.Length<2){
			id = "0"+id;
		}
		return navesInfo[id];
	}
	
	public bool naveInfoExist(string id)
	{
		// Pads the id the same way as GetNaveInfo, so a true result here means GetNaveInfo will
		// not throw for the same id.
		if (id.Length<2){
			id = "0"+id;
		}
		return navesInfo.ContainsKey(id);
	}
	
	/*
	 *	Return la informacion de las pistas segun su id
	 */
	public TracksInfoClass GetTrack(string id)
	{
		return tracksInfo[id];
	}
	
	/*
	 *	Return tracks backs
	 */
	public int GetTracksBack(string slotID)
	{
		// Awake seeds keys "0" to "19" with zero, so any other slot id falls through to the 0
		// default.
		if (tracksBackInfo.ContainsKey (slotID)) {
			return tracksBackInfo [slotID];
		} 
		else 
		{
			return 0;
		}	
	}
	
	/*
	 *	Return num de pistas desbloqueadas
	 */
	public int GetNumTracksUnlocked()
	{
		int num = 0;
		// Counts only tracks whose avaliable flag is set; an empty dictionary gives 0.
		foreach (TracksInfoClass tInfo in tracksInfo.Values){
			if (tInfo.avaliable){
				num++;	
			}
		}
		return num;
	}
	
	public bool GetSlotAvaliable(string id)
	{		
		if (slotsInfo.ContainsKey(id)){
			return slotsInfo[id].avaliable;	
		} else {
			return false;
		}
	}
	
	public bool GetEnvironmentAvaliable(string id)
	{
		if (environmentsInfo.ContainsKey(id)){
			return environmentsInfo[id].avaliable;	
		} else {
			return false;	
		}	
	}
	
	public bool GetEnvironmentAssetAvaliable(string idEnv, int idAsset)
	{
		// An unknown environment id gives false, and so does one whose asset list is too short.
		// For example, idAsset 2 needs at least 4 entries and reads entry 3.
		if (environmentsInfo.ContainsKey(idEnv)){
			
			// Asset idAsset is entry idAsset+1 (entry 0 is the environment's own); an asset the
			// profile has no entry for is not available.
			if (environmentsInfo[idEnv].assets.Count>idAsset+1)
			{
				return environmentsInfo[idEnv].assets[idAsset+1].avaliable;
			} else {
				return false;	
			}
		}
		else 
		{
			return false;	
		}
	}
	
	void Awake ()
	{
			
		_instance = this.GetComponent<UserInfoManager>();
		transform.name = "(Singleton)"+transform.name;

		// Keeps the object and its children across scene loads, so the data allocated here is not
		// rebuilt on each scene change.
		DontDestroyOnLoad(this);	
				
		//tiers
		slotsInfo = new Dictionary<string, SlotsInfoClass>();
		tracksInfo = new Dictionary<string, TracksInfoClass>();
		tracksBackInfo = new Dictionary<string, int>();
		
		// Creates keys "0" to "19", each starting at 0.
		for (int i=0; i<20;i++){
			tracksBackInfo.Add(i.ToString(),0);	
		}
		levelsInfo = new Dictionary<string, LevelsInfoClass>();
		playerInfo = new PlayerInfoClass();
		statsInfo = new StatsInfoClass();
		promoInfo = new PromoInfo();
		navesInfo = new Dictionary<string, NavesInfoClass>();
		environmentsInfo = new Dictionary<string, EnvironmentsInfoClass>();
		tierInfo = new Dictionary<string, TierInfoConsultClass>();
		
		// One dictionary per rarity (Basic, Rare, Special, Mystic), item kind and currency. Kohins
		// has only a Basic RGB entry, while Tokens has all four. All of them are allocated here so
		// they exist before Start runs its loaders.
		tierInfoBasicTracksKohins = new Dictionary<string, TierInfoClass>();
		tierInfoRareTracksKohins = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialTracksKohins = new Dictionary<string, TierInfoClass>();
		tierInfoMysticTracksKohins = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicTracksNKohins = new Dictionary<string, TierInfoClass>();
		tierInfoRareTracksNKohins = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialTracksNKohins = new Dictionary<string, TierInfoClass>();
		tierInfoMysticTracksNKohins = new Dictionary<string, TierInfoClass>();
		

		tierInfoBasicShipKohins = new Dictionary<string, TierInfoClass>();
		tierInfoRareShipKohins = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialShipKohins = new Dictionary<string, TierInfoClass>();
		tierInfoMysticShipKohins = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicSkinKohins = new Dictionary<string, TierInfoClass>();
		tierInfoRareSkinKohins = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialSkinKohins = new Dictionary<string, TierInfoClass>();
		tierInfoMysticSkinKohins = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicRGBKohins = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicSlotKohins = new Dictionary<string, TierInfoClass>();
		tierInfoRareSlotKohins = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialSlotKohins = new Dictionary<string, TierInfoClass>();
		tierInfoMysticSlotKohins = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicEnvAssetKohins = new Dictionary<string, TierInfoClass>();
		tierInfoRareEnvAssetKohins = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialEnvAssetKohins = new Dictionary<string, TierInfoClass>();
		tierInfoMysticEnvAssetKohins = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicTracksTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareTracksTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialTracksTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticTracksTokens = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicTracksNTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareTracksNTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialTracksNTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticTracksNTokens = new Dictionary<string, TierInfoClass>();
		

		tierInfoBasicShipTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareShipTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialShipTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticShipTokens = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicSkinTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareSkinTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialSkinTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticSkinTokens = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicRGBTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareRGBTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialRGBTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticRGBTokens = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicSlotTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareSlotTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialSlotTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticSlotTokens = new Dictionary<string, TierInfoClass>();
		
		tierInfoBasicEnvAssetTokens = new Dictionary<string, TierInfoClass>();
		tierInfoRareEnvAssetTokens = new Dictionary<string, TierInfoClass>();
		tierInfoSpecialEnvAssetTokens = new Dictionary<string, TierInfoClass>();
		tierInfoMysticEnvAssetTokens = new Dictionary<string, TierInfoClass>();
		
		naveNames = new List<string>();
		launchRewardC = new LaunchRewardClass();
		
		// The overlay is instantiated from Resources and parented under this persistent object, so
		// it survives scene loads along with it.
		LoadingAndErrorPurchase = ((GameObject)Instantiate(Resources.Load("Promotionals/OnlineLoadingAndError"))).GetComponent<OnlineLoadingAndError>();
		LoadingAndErrorPurchase.transform.parent = gameObject.transform;
		LoadingAndErrorPurchase.gameObject.SetActive(true);
		
		dailyChallengeInfo = new DailyChallengeInfo();
		
		// Runs only after every container above exists.
		StartBaseStats();
		
	}
	
		
	
	// Use this for initialization
	void Start (){
		
		dailyChallengeInfo.ReadDailyInfoPlayerPref();
	
		// A default player, default stats, promos and tracks-back are set up first, then loadXML
		// and loadTierXML run. The daily bonus below reads playerInfo only after all of these
		// loads.
		createPlayer("Username", 0,0,0,0, false);
		loadDefaultStats();
		loadDefaultPromoInfo();
		loadTracksBack();
		
		loadXML();
		
		loadTierXML();

		videoBonusDiario = false;
		bonusDiario = 0;
		
		// superDailyAward always gives 50. Otherwise numDailyAwards maps 0→0, 1→20, 2→30, 3→40,
		// and 4 or more→50, while a negative count gives 0. For example, 3 awards give a bonus of
		// 40.
		if (playerInfo.superDailyAward){
			bonusDiario = 50;
		} else {
			switch(playerInfo.numDailyAwards){
				case 0:
					bonusDiario = 0;	
					break;
				case 1:
					bonusDiario = 20;
					break;
				case 2:
					bonusDiario = 30;
					break;
				case 3:
					bonusDiario = 40;
					break;
				case 4:
					bonusDiario = 50;
					break;
				case 5:
					bonusDiario = 50;
					break;
				default:
					if (playerInfo.numDailyAwards>5){
						bonusDiario = 50;	
					} else {
						bonusDiario = 0;	
					}
					break;
			}
		}
		checkUnlock();	
		setDalremexTracks();
		
		setStartLevelAndSectorSelected();
		
		setLastLevelAndSector();
		
		//settea el volumen con el que se guardo
		AudioManager.Instance.GetComponent<OptionsVolume>().setMusicVolume(GetPlayerInfo().musicVolume);
		AudioManager.Instance.GetComponent<OptionsVolume>().setSFXVolume(GetPlayerInfo().sfxVolume);
		// The mute flags are applied after the volumes are set, and the SFX mute and the overall
		// mute are handled independently.
		if (GetPlayerInfo().muteSFX){
			AudioManager.Instance.GetComponent<OptionsVolume>().muteFX();	
		} else {
			AudioManager.Instance.GetComponent<OptionsVolume>().unMuteFX();			
		}
		
		if (GetPlayerInfo().mute){
			AudioManager.Instance.GetComponent<OptionsVolume>().mute();	
		} else {
			AudioManager.Instance.GetComponent<OptionsVolume>().unMute();			
		}
	}
	
	public int maxEnergyVideo = 2;
	/// <summary>
	/// The amount of energy each video-reward method below grants.
	/// </summary>
	public int energyToAdd = 2;
	
	//volver a jugar(modo historia)
	public void AddEnergyVideo(){
		AddEnergy(energyToAdd);
	}
	
	//recompensas primera partida
	public void AddEnergyVideoAndFinishRewards(){
		// Grants no energy; it only sets ProgressionManager's levelName to "finish".
		ProgressionManager.Instance.levelName = "finish";	
	}
	
	//editor de nave
	public void AddEnergyVideoAndFinishEditor(){
		AddEnergy(energyToAdd);
		SceneManager.Instance.changeScene("slotView");
	}
	
	public int numCosmoramaWinsBox = 3;
	
	//cosmoar primer ganador
	public void AddEnergyVideoAndFinishCosmorama(){
		AddEnergy(energyToAdd);
		SceneManager.Instance.changeScene("Menu");
	}
	
	//cosmoar venta caja
	public void AddEnergyVideoAndFinishCosmorama2(){
		AddEnergy(energyToAdd);
		SceneManager.Instance.changeScene("MenuUnlock");
	}
	
	//online league
	public void AddEnergyVideoAndFinishOnlineLeague(){
		AddEnergy(energyToAdd);
		SceneManager.Instance.changeScene("OnlineLeagueSlotView");
	}
	
	//online league
	public void AddEnergyVideoAndPlay(){
		// Energy is added before deciding where to go. In match-circuit mode, with
		// OnlineSlotManager's b set, the match coroutine runs on this persistent object; otherwise
		// the race scene loads.
		UpdatePlayerEnergy(playerInfo.name, true, energyToAdd);
		if(OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
		{
			StartCoroutine(OnlineSlotManager.Instance.CreateMatch());
		}
		else
		{
			SceneManager.Instance.changeScene("RacingGame");	
		}
	}
	
	public void AddEnergyVideoAndRestart(){
		UpdatePlayerEnergy(playerInfo.name, true, energyToAdd);
		if(OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
		{
			OnlineSlotManager.Instance.RestartMatch();
		}
		else
		{
			// Time.timeScale persists across scene loads, so it is reset to 1 along with unmuting
			// before the race reloads; otherwise the restarted race could start frozen or silent.
			Time.timeScale = 1.0f;
			AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
			SceneManager.Instance.changeScene("RacingGame");	
		}
	}
	
	
	public void AddEnergy(int num){
		UpdatePlayerEnergy(playerInfo.name, true, num);
	}
	
	public void UnlockAllTracks(){
		foreach (TracksInfoClass _tInfo in tracksInfo.Values){
			
			// NewUnlockManager is notified only for tracks that were locked, so tracks already
			// available are not reported again.
			if (!_tInfo.avaliable){
				NewUnlockManager.Instance.unlockTrack(_tInfo.id);
			}
			
			_tInfo.avaliable = true;
			
		}
		// Raises SceneManager's saving flag after the changes are made.
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public void UnlockSlotsPack1(){
		// c is the slot's position in slotsInfo's enumeration and becomes both the "slot"+c tier
		// key and the unlock id. j counts the non-kohins slots unlocked so far.
		int c = 0;
		int j = 0;
		foreach (SlotsInfoClass _sInfo in slotsInfo.Values){
			// Position 1 is skipped entirely.
			if (c != 1){
				// Slots priced in kohins are all unlocked; the tierInfo indexer throws if "slot"+c
				// has no entry.
				if (tierInfo["slot"+c.ToString()].priceType == "kohins"){
					if (!_sInfo.avaliable){
						NewUnlockManager.Instance.unlockSlot(c.ToString());
					}
					_sInfo.avaliable = true;
				} else {
					// At most two locked non-kohins slots are unlocked (j of 0 and 1). For
					// example, if locked slots 2, 3 and 4 are all non-kohins, 2 and 3 unlock and 4
					// stays locked.
					if (!_sInfo.avaliable 	&& j <= 1){
						if (!_sInfo.avaliable){
							NewUnlockManager.Instance.unlockSlot(c.ToString());
						}
						_sInfo.avaliable = true;
						j++;
					}
				}
			}
			c++;
			
		}
		SceneManager.Instance.bSavingAvaliable = true;
	}

	void Update(){
		updateEnergyTime();
		// The flag is cleared only after the upload starts, so a pending upload is retried each
		// frame until the user logs in.
		if (bUdpateProgressToServer){
			if (GetComponent<LoginUserManager>().isLoggedIn()){
				StartCoroutine(GetComponent<LoginUserManager>().SetProgress(xmlData));  
				bUdpateProgressToServer = false;
			}
		}
	}

	public bool bDeleteTrackFirst = true;
}
