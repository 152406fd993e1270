using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UserInfoManager : MonoBehaviour {

	/*
	 *	Altas y cambios del perfil (catalogo, datos por defecto y valores que se cargan del XML)
	 */

	/// <summary>
	/// Sets a slot's availability, adding the slot the first time.
	/// </summary>
	public void UpdateSlot(string slot, bool b)
	{
		if (slotsInfo.ContainsKey(slot)){
			slotsInfo[slot].avaliable = b;
		} else {
			SlotsInfoClass sInfo = new SlotsInfoClass();
			sInfo.id = Convert.ToInt32(slot);
			sInfo.avaliable = b;
			slotsInfo.Add(slot, sInfo);
		}
	}

	/// <summary>
	/// Sets a ship with its skins; ids and flags are parallel arrays. Each ship gets its own skin
	/// objects, although every ship receives the same arrays.
	/// </summary>
	public void UpdateNave(string nave, bool b, string[] a, bool[] c)
	{
		NavesInfoClass nInfo = new NavesInfoClass();
		nInfo.id = nave;
		nInfo.avaliable = b;
		nInfo.skins = new List<SkinInfoClass>();
		for (int i = 0; i < a.Length; i++){
			SkinInfoClass sInfo = new SkinInfoClass();
			sInfo.id = a[i];
			sInfo.avaliable = c[i];
			nInfo.skins.Add(sInfo);
		}
		navesInfo[nave] = nInfo;
	}

	/// <summary>
	/// Registers a track piece with its availability and stock. A piece already known keeps what
	/// it has: the editor registers its whole catalogue (locked, no stock) every time it loads.
	/// </summary>
	public void UpdateTrack(string track, bool b, int n)
	{
		if (!tracksInfo.ContainsKey(track)){
			TracksInfoClass tInfo = new TracksInfoClass();
			tInfo.id = track;
			tInfo.avaliable = b;
			tInfo.num = n;
			tracksInfo.Add(track, tInfo);
		}
	}

	/// <summary>
	/// Sets an environment with its assets; ids and flags are parallel arrays.
	/// </summary>
	public void UpdateEnvironment(string env, bool b, string[] a, bool[] c)
	{
		EnvironmentsInfoClass eInfo = new EnvironmentsInfoClass();
		eInfo.id = Convert.ToInt32(env);
		eInfo.avaliable = b;
		eInfo.assets = new List<AssetsInfoClass>();
		for (int i = 0; i < a.Length; i++){
			AssetsInfoClass aInfo = new AssetsInfoClass();
			aInfo.id = Convert.ToInt32(a[i]);
			aInfo.avaliable = c[i];
			eInfo.assets.Add(aInfo);
		}
		environmentsInfo[env] = eInfo;
	}

	/// <summary>
	/// A level not yet known is registered as given (LevelsManager adds every level with -1, -1f:
	/// not completed, no record). A known level only improves: a better position (lower, -1 is
	/// none) and a better time (lower, -1 is none).
	/// </summary>
	public void UpdateLevel(string level, int a, float b)
	{
		if (!levelsInfo.ContainsKey(level)){
			LevelsInfoClass lInfo = new LevelsInfoClass();
			lInfo.id = level;
			lInfo.pos = a;
			lInfo.timeRecord = b;
			levelsInfo.Add(level, lInfo);
			return;
		}
		LevelsInfoClass l = levelsInfo[level];
		if (a != -1 && (l.pos == -1 || a < l.pos)){
			l.pos = a;
		}
		if (b > 0 && (l.timeRecord <= 0 || b < l.timeRecord)){
			l.timeRecord = b;
		}
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// Currencies and energy: with b the amount is added (negative to spend), without it the
	/// value is set.
	/// </summary>
	public void UpdatePlayerKohins(string s, int amount, bool b)
	{
		playerInfo.kohins = b ? playerInfo.kohins + amount : amount;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UpdatePlayerTokens(string s, int amount, bool b)
	{
		playerInfo.tokens = b ? playerInfo.tokens + amount : amount;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UpdatePlayerEnergy(string s, bool b, int amount)
	{
		playerInfo.energy = b ? playerInfo.energy + amount : amount;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/*
	 *	Desbloqueos: cada uno avisa a NewUnlockManager solo si el objeto estaba bloqueado
	 */

	/// <summary>
	/// Ship ids are padded like GetNaveInfo, so "1" and "01" unlock the same ship.
	/// </summary>
	public void UnlockNave(string nave)
	{
		if (nave.Length<2){
			nave = "0"+nave;
		}
		if (!navesInfo[nave].avaliable){
			NewUnlockManager.Instance.newNaveUnlocked(Convert.ToInt32(nave));
		}
		navesInfo[nave].avaliable = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UnlockSkin(string nave, int skin)
	{
		unlockSkinId(nave, skin.ToString());
	}

	/// <summary>
	/// A colour is the skin id "skin"+"rgb" of the ship, e.g. ship "01", skin 1, colour 2 is "12".
	/// </summary>
	public void UnlockRGB(string nave, int a, int b)
	{
		unlockSkinId(nave, a.ToString() + b.ToString());
	}

	private void unlockSkinId(string nave, string idSkin)
	{
		if (nave.Length<2){
			nave = "0"+nave;
		}
		SkinInfoClass sInfo = navesInfo[nave].skins.Find(x => x.id == idSkin);
		if (!sInfo.avaliable){
			NewUnlockManager.Instance.newSkinUnlocked(nave + idSkin);
		}
		sInfo.avaliable = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UnlockSlot(string slot)
	{
		if (!slotsInfo[slot].avaliable){
			NewUnlockManager.Instance.unlockSlot(slot);
		}
		slotsInfo[slot].avaliable = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UnlockEnvironment(string env)
	{
		if (!environmentsInfo[env].avaliable){
			NewUnlockManager.Instance.unlockEnvironment(env);
		}
		environmentsInfo[env].avaliable = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// asset is the selection's number (tier "environmentAsset"+env+asset), which is entry
	/// asset+1 of the environment's list, as GetEnvironmentAssetAvaliable and the "new" badge
	/// (env + (asset+1)) read it; entry 0 is the environment's own, always available.
	/// </summary>
	public void UnlockEnvironmentAsset(string env, int asset)
	{
		AssetsInfoClass aInfo = environmentsInfo[env].assets[asset+1];
		if (!aInfo.avaliable){
			NewUnlockManager.Instance.unlockEnvironmentAsset(env + (asset+1).ToString());
		}
		aInfo.avaliable = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UpdateTrackAvaliable(string track, bool b)
	{
		if (b && !tracksInfo[track].avaliable){
			NewUnlockManager.Instance.unlockTrack(track);
		}
		tracksInfo[track].avaliable = b;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// Chest prizes: each unlocks the first locked item, in order, and reports whether there was
	/// one. NumEnvUnlockedGraphic / NumAssetUnlockedGraphic tell the chest what to show.
	/// </summary>
	public bool UnlockFirstSlotAvaliable()
	{
		foreach (SlotsInfoClass sInfo in slotsInfo.Values){
			if (!sInfo.avaliable){
				UnlockSlot(sInfo.id.ToString());
				return true;
			}
		}
		return false;
	}

	public bool UnlockFirstEnvironmentAvaliable()
	{
		foreach (EnvironmentsInfoClass eInfo in environmentsInfo.Values){
			if (!eInfo.avaliable){
				UnlockEnvironment(eInfo.id.ToString());
				NumEnvUnlockedGraphic = eInfo.id;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only assets of environments the player already has.
	/// </summary>
	public bool UnlockFirstAssetAvaliable()
	{
		foreach (EnvironmentsInfoClass eInfo in environmentsInfo.Values){
			if (eInfo.avaliable){
				for (int i = 1; i < eInfo.assets.Count; i++){
					if (!eInfo.assets[i].avaliable){
						UnlockEnvironmentAsset(eInfo.id.ToString(), i-1);
						NumEnvUnlockedGraphic = eInfo.id;
						NumAssetUnlockedGraphic = i-1;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Pack 1 holds ships "01" to "04", pack 2 (unlockShipsPack2) ships "05" to "09". A pack counts
	/// as unlocked when all its ships are, however they were got.
	/// </summary>
	public bool navesFromPackUnlocked()
	{
		return navesUnlocked(new string[] {"01", "02", "03", "04"});
	}

	public bool navesFromPackUnlocked2()
	{
		return navesUnlocked(new string[] {"05", "06", "07", "08", "09"});
	}

	private bool navesUnlocked(string[] naves)
	{
		foreach (string nave in naves){
			if (!navesInfo.ContainsKey(nave) || !navesInfo[nave].avaliable){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same content as unlockShipsPack2 for ships "01" to "04": each ship with base skins 0 to 2
	/// and their colours 0 to 3, announcing only what was locked, and the "GetItButton" of the ship
	/// on show in "Menu Naves" hidden.
	/// </summary>
	public void unlockShipsPack1()
	{
		foreach (string nave in new string[] {"01", "02", "03", "04"}){
			if (navesInfo.ContainsKey(nave)){
				UnlockNave(nave);
				foreach (SkinInfoClass sInfo in navesInfo[nave].skins){
					if (Convert.ToInt32(sInfo.id.Substring(0,1)) < 3 && (sInfo.id.Length == 1 || Convert.ToInt32(sInfo.id.Substring(1,1)) < 4)){
						unlockSkinId(nave, sInfo.id);
					}
				}
			}
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu Naves" && NaveSelectionManager.Instance.GetNaveSelectedInt() == Convert.ToInt32(nave)){
				if (GameObject.Find("GetItButton") != null){
					GameObject.Find("GetItButton").SetActive(false);
				}
			}
		}
		updateUnlockedItemsCofre();
		statsInfo.packNaves = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// The weekend tournament's prize skin of a ship is its skin 4 (kept out of every chest), in
	/// the first of its colours not yet owned (the last one when all are): "NNSR", e.g. "0941".
	/// </summary>
	public string getTournamentSkin(string s)
	{
		if (s.Length<2){
			s = "0"+s;
		}
		string idSkin = "40";
		foreach (SkinInfoClass sInfo in navesInfo[s].skins){
			if (sInfo.id.Length == 2 && sInfo.id.Substring(0,1) == "4"){
				idSkin = sInfo.id;
				if (!sInfo.avaliable){
					break;
				}
			}
		}
		return s + idSkin;
	}

	/*
	 *	Perfil nuevo y valores por defecto (antes de cargar el XML)
	 */

	public void createPlayer(string name, int a, int b, int c, int d, bool e)
	{
		playerInfo = new PlayerInfoClass();
		playerInfo.name = name;
		playerInfo.kohins = a;
		playerInfo.tokens = b;
		playerInfo.exp = c;
		playerInfo.level = d;
		playerInfo.superDailyAward = e;
		// The dates are written to the XML and parsed back as dates: never an award yet, energy
		// counted from now.
		playerInfo.dateLastDailyAward = DateTime.MinValue.ToString();
		playerInfo.dateLastEnergy = DateTime.Now.ToString();
	}

	public void loadDefaultStats()
	{
		statsInfo = new StatsInfoClass();
	}

	public void loadDefaultPromoInfo()
	{
		promoInfo.lastFbPromoKey = string.Empty;
		promoInfo.lastFbNotification = string.Empty;
		promoInfo.lastCrossPromoKey = string.Empty;
		promoInfo.isRateApp = false;
	}

	/*
	 *	Piezas devueltas por slot (tracksBackInfo, guardadas en PlayerPrefs junto al XML): piezas
	 *	puestas en el circuito del slot desde que se guardo, que se devuelven al borrarlas
	 */

	public void loadTracksBack()
	{
		for (int i = 0; i < 20; i++){
			tracksBackInfo[i.ToString()] = PlayerPrefs.GetInt("TracksBack" + i, 0);
		}
	}

	public void saveTracksBack()
	{
		foreach (KeyValuePair<string, int> slot in tracksBackInfo){
			PlayerPrefs.SetInt("TracksBack" + slot.Key, slot.Value);
		}
	}

	public void UpdateTracksBack(string s, bool b)
	{
		tracksBackInfo[s] = Mathf.Max(0, GetTracksBack(s) + (b ? 1 : -1));
	}

	public void ResetTracksBack(string s)
	{
		tracksBackInfo[s] = 0;
	}

	/// <summary>
	/// The pieces of the saved circuit given back while editing (EditorManager.tempTracksRecovered)
	/// are not written as stock: the saved circuit still holds them until it is saved again.
	/// CreateXML takes them out (false) before writing and puts them back (true) after.
	/// </summary>
	public void revertTracksRecoveredNum(bool b)
	{
		if (EditorManager.Instance == null){
			return;
		}
		foreach (string track in EditorManager.Instance.tempTracksRecovered){
			GetTrack(track).num += b ? 1 : -1;
		}
	}

	/// <summary>
	/// Deleting the selected slot gives its pieces back to the stock, except the start and finish
	/// (they use no stock), with the infinite editor (nothing was used) and for circuits that were
	/// downloaded or scanned (not built with the player's pieces).
	/// </summary>
	public void recoverCircuitTracks()
	{
		CircuitSlot slot = CircuitSlotManager.Instance.getCircuitSlot(-1);
		if (statsInfo.infiniteEditor || slot.getSlotState() == (sbyte)CircuitSlotState.ONLINE_LOCKED || slot.getSlotState() == (sbyte)CircuitSlotState.QR_SCANNED){
			return;
		}
		foreach (TrackData tData in slot.getTracksData()){
			string track = TracksManager.Instance.checkTrackRecoverNum(tData.trackName);
			if (track != TracksManager.Instance.META_NAME && track != TracksManager.Instance.SALIDA_NAME){
				GetTrack(track).num++;
			}
		}
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// Tracks that belong to Dalremex (profileType "dalremex" in tierInfo): not chest prizes.
	/// </summary>
	public void setDalremexTracks()
	{
		dalremexTracks.Clear();
		foreach (TierInfoConsultClass tInfo in tierInfo.Values){
			if (tInfo.type == "pieza" && tInfo.profileType == "dalremex"){
				dalremexTracks.Add(tInfo.id);
			}
		}
	}

	/// <summary>
	/// Called by NewUnlockManager each time an editor piece is unlocked: the first one completes
	/// the achievement.
	/// </summary>
	public void checkUnlockedTracksEditor1()
	{
		SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._UNLOCKEDTRACKSEDITOR_1, 100);
	}

	/*
	 *	Energia: un punto cada 30 minutos, hasta los cinco que cuenta EnergyGUI
	 */

	public const int MAX_ENERGY = 5;
	public const int ENERGY_POINT_SECONDS = 30*60;

	/// <summary>
	/// Each frame: below five points the time since the last point (elapsedEnergyTime, which EnergyTime
	/// counts down; at load the time since dateLastEnergy) grows with the game's clock, and every 30
	/// minutes of it gives a point. At five points it waits, and the next point counts from when energy
	/// drops below five.
	/// </summary>
	private void updateEnergyTime()
	{
		if (playerInfo.energy >= MAX_ENERGY){
			elapsedEnergyTime = TimeSpan.Zero;
			playerInfo.dateLastEnergy = DateTime.Now.ToString();
			return;
		}
		elapsedEnergyTime += TimeSpan.FromSeconds(Time.unscaledDeltaTime);
		if (elapsedEnergyTime.TotalSeconds >= ENERGY_POINT_SECONDS){
			elapsedEnergyTime -= TimeSpan.FromSeconds(ENERGY_POINT_SECONDS);
			playerInfo.dateLastEnergy = (DateTime.Now - elapsedEnergyTime).ToString();
			UpdatePlayerEnergy(playerInfo.name, true, 1);
		}
	}

	/*
	 *	Premio diario y reto diario
	 */

	public void UpdateNumDailyAward(string s, int n)
	{
		playerInfo.numDailyAwards = n;
		updateBonusDiario();
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UpdateSuperDailyAward(string s, bool b)
	{
		playerInfo.superDailyAward = b;
		updateBonusDiario();
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// Same scale as Start: super award 50, otherwise 0, 20, 30, 40 and 50 from the fourth award.
	/// </summary>
	private void updateBonusDiario()
	{
		int n = playerInfo.numDailyAwards;
		bonusDiario = playerInfo.superDailyAward ? 50 : (n <= 0 ? 0 : Mathf.Min(10 + 10*n, 50));
	}

	public void UpdateDateDailyAward(string s)
	{
		// Parsed back with Convert.ToDateTime by DailyBonus.
		playerInfo.dateLastDailyAward = DateTime.Now.ToString();
		SceneManager.Instance.bSavingAvaliable = true;
	}

	public void UpdateDateDailyChallenge(string a, string b)
	{
		playerInfo.dateLastDailyChallengeUpdate = b;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	/// <summary>
	/// Reward of the daily bonus video (day 5 tile): the tokens shown on it, "+6".
	/// </summary>
	public void buttonDailyBonusVideo()
	{
		videoBonusDiario = true;
		UpdatePlayerTokens(playerInfo.name, 6, true);
	}

	/*
	 *	Compras: pasan siempre por la tienda (Purchaser)
	 */

	/// <summary>
	/// Buys the selected store tier (setIdTierSelected) through the store.
	/// </summary>
	public void StartPurchaseStore()
	{
		LoadingAndErrorPurchase.StartLoading();
		GetComponent<Purchaser>().BuyProductID(getTierSelected());
	}

	public void RestoreAllPurchases()
	{
		LoadingAndErrorPurchase.StartLoading();
		GetComponent<Purchaser>().RestorePurchases();
	}

	/// <summary>
	/// The store has answered (paid or not).
	/// </summary>
	public void PurchaseFinished()
	{
		LoadingAndErrorPurchase.StopLoading();
	}

	/// <summary>
	/// Gives a store tier, only if the store answered it paid (Purchaser keeps those answers).
	/// "UEd" unlimited editor, "packNaves"/"packNaves2" ship packs, "infiniteEnergy", "TPN" the
	/// weekend pass (its attempts are added on the tournament server; it stays pending until the
	/// server has added them), any other tier with units (numConsumables) gives that many tokens.
	/// Restored purchases (b) give only what is kept for good, not the consumables.
	/// </summary>
	public void PurchaseConfirmed(string productId, bool b)
	{
		Purchaser purchaser = GetComponent<Purchaser>();
		if (!purchaser.isPaid(productId)){
			return;
		}
		if (productId == "TPN" && !b){
			StartCoroutine(GetComponent<WeekendTournamentManager>().AddAttemptsToUserWeekendPassN());
			return;
		}
		purchaser.delivered(productId);

		if (productId == "UEd"){
			statsInfo.infiniteEditor = true;
			UnlockAllTracks();
			UnlockSlotsPack1();
		} else if (productId == "packNaves"){
			unlockShipsPack1();
		} else if (productId == "packNaves2"){
			unlockShipsPack2();
		} else if (productId == "infiniteEnergy"){
			statsInfo.infiniteEnergy = true;
		} else if (!b && tierInfoOnlineStore.ContainsKey(productId) && tierInfoOnlineStore[productId].numConsumables > 0){
			UpdatePlayerTokens(playerInfo.name, tierInfoOnlineStore[productId].numConsumables, true);
		}
		CreateXML();
	}
}
