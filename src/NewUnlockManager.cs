/*
 * Tracks which unlocked items are still new to the player. Ships, skins, tracks, slots,
 * environments, environment assets and the editor and online flags are each kept in memory and in
 * PlayerPrefs, under a prefixed key, as the strings "true" or "false". Start loads ships, skins
 * and slots; tracks, environments and assets are read only when their load methods are called.
 * Unlock methods set a flag, watched methods clear it, and checkNewUnlocks clears flags for items
 * that UserInfoManager reports as unavailable.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewUnlockManager : MonoBehaviour {

	/// <summary>
	/// Indexed by ship number. The dictionaries are keyed by id strings.
	/// </summary>
	private List<bool> naves = null;
	private Dictionary<string,bool> skins = null;
	private Dictionary<string,bool> pistas = null;
	/// <summary>
	/// Unlike the other dictionaries, slot keys here keep the "NewSlot" prefix.
	/// </summary>
	private Dictionary<string,bool> slots = null;
	private Dictionary<string,bool> environments = null;
	private Dictionary<string,bool> environmentAssets = null;
	/// <summary>
	/// bDaily and bWeekly are read from PlayerPrefs in Start. The editor and online flags have
	/// their own unlock and watch methods.
	/// </summary>
	private bool bEditor,bOnline,bDaily,bWeekly;
	private bool textB;


	private static NewUnlockManager _instance = null;
	public static NewUnlockManager Instance
	{
		get {
			return _instance;
		}
	}


	void Awake()
	{
		_instance = GetComponent<NewUnlockManager>();
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// The collections are null until Start runs, so no other method may be called before then.
	/// </summary>
	void Start () {
		naves = new List<bool> ();
		pistas = new Dictionary<string, bool>();
		skins = new Dictionary<string, bool>();
		slots = new Dictionary<string, bool>();
		environments = new Dictionary<string, bool>();
		environmentAssets = new Dictionary<string, bool>();


		// Loads ships 0 to 19, each with skins 0 to 7 and six variants per skin. Skin keys are the
		// two-digit ship id plus the skin digit, with a variant digit added for variants: ship 3,
		// skin 2 gives "032", and variant 4 gives "0324".
		for (int j=0; j<20; j++) {
			string a = PlayerPrefs.GetString ("NewNave" + j, "false");
			naves.Add(PlayerPrefs.GetString ("NewNave" + j, "false") == "true");
			for(int i=0; i<8; i++) {

				string str = j.ToString ();
				if (str.Length == 1)
					str = "0" + str;
				
				skins.Add (str+i, PlayerPrefs.GetString ("NewSkin" + str + i, "false") == "true");

				for(int k=0; k<6; k++){
					skins.Add (str+i+k, PlayerPrefs.GetString ("NewSkin" + str + i + k, "false") == "true");
				}

			}
			// Slot keys use the ship number without padding, for example "NewSlot3".
			loadSlot (j.ToString ());
		}

		bEditor = PlayerPrefs.GetString ("NewEditor", "false") == "true"; 
		bOnline = PlayerPrefs.GetString ("NewOnline", "false") == "true";
		bDaily = PlayerPrefs.GetString ("NewDaily", "false") == "true";
		bWeekly = PlayerPrefs.GetString ("NewWeekly", "false") == "true";
	}

	public void newNaveUnlocked(int nave) {
		// Ship numbers outside the loaded list are ignored.
		if (naves.Count > nave) {
			naves [nave] = true;
			PlayerPrefs.SetString ("NewNave" + nave.ToString (), "true");
			string str = nave.ToString ();
			if (str.Length == 1)
				str = "0" + str;
			// For ship 3 this flags the skin keys "03" and "030".
			newSkinUnlocked (str);
			newSkinUnlocked (str + "0");
		}

	}

	public void newNaveWatched(int nave) {
		if (naves.Count > nave) {
			naves [nave] = false;
			PlayerPrefs.SetString ("NewNave" + nave.ToString (), "false");
		}
			
	}

	public bool getNewNaveUnlocked(int nave) {
		if (naves.Count > nave)
			return naves [nave];
		else
			return false;
	}


	/// <summary>
	/// A key that is not known yet is added, so any string can become a skin flag.
	/// </summary>
	public void newSkinUnlocked(string skin) {
		if (skins.ContainsKey(skin)){
			PlayerPrefs.SetString ("NewSkin" + skin, "true");
			skins[skin] = true;
		} else {
			PlayerPrefs.SetString ("NewSkin" + skin, "true");
			skins.Add (skin, true);
		}		
	}

	public void newSkinWatched(string skin) {
		if (skins.ContainsKey(skin)){
			PlayerPrefs.SetString ("NewSkin" + skin, "false");
			skins[skin] = false;
		} else {
			PlayerPrefs.SetString ("NewSkin" + skin, "false");
			skins.Add (skin, false);
		}		
	}

	public bool getNewUnlockedSkin(string skin) {
		if (skins.ContainsKey(skin))
			return skins[skin];
		else
			return false;
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// A track reads as not new in getNewUnlockedTrack until it has been loaded, unlocked or
	/// watched here.
	/// </summary>
	public void loadTrack(string track)
	{
		if (pistas.ContainsKey (track)){
			bool b = PlayerPrefs.GetString ("NewTrack" + track, "false") == "true";
			pistas[track] = b;
		}
		else{
			bool b = PlayerPrefs.GetString ("NewTrack" + track, "false") == "true";
			pistas.Add (track, b);
		}
	}

	public void unlockTrack(string track)
	{
		if (pistas.ContainsKey (track)){
			PlayerPrefs.SetString ("NewTrack" + track, "true");
			pistas[track] = true;
		}
		else{
			PlayerPrefs.SetString ("NewTrack" + track, "true");
			pistas.Add (track, true);

		}

		// Unlocking a track also makes UserInfoManager recheck its editor track unlocks.
		UserInfoManager.Instance.checkUnlockedTracksEditor1 ();
	}

	public void trackWatched(string track)
	{
		if (pistas.ContainsKey (track)){
			PlayerPrefs.SetString ("NewTrack" + track, "false");
			pistas[track] = false;
		}
		else{
			PlayerPrefs.SetString ("NewTrack" + track, "false");
			pistas.Add (track, false);

		}
	}

	public bool getNewUnlockedTrack(string id) {
		if (pistas.ContainsKey(id))
			return pistas[id];
		else
			return false;
	}

	public void loadSlot(string slot)
	{
		if (slots.ContainsKey ("NewSlot" + slot)) {
			bool b = PlayerPrefs.GetString ("NewSlot" + slot, "false") == "true";
			slots ["NewSlot" + slot] = b;
		} else {
			bool b = PlayerPrefs.GetString ("NewSlot" + slot, "false") == "true";
			slots.Add ("NewSlot" + slot, b);
		}
	}

	public void unlockSlot(string slot)
	{
		if (slots.ContainsKey ("NewSlot" + slot)) {
			PlayerPrefs.SetString ("NewSlot" + slot, "true");
			slots ["NewSlot" + slot] = true;
		} else {
			PlayerPrefs.SetString ("NewSlot" + slot, "true");
			slots.Add ("NewSlot" + slot, true);

		}

	}

	public void slotWatched(string slot)
	{
		if (slots.ContainsKey ("NewSlot" + slot)) {
			PlayerPrefs.SetString ("NewSlot" + slot, "false");
			slots ["NewSlot" + slot] = false;
		} else {
			PlayerPrefs.SetString ("NewSlot" + slot, "false");
			slots.Add ("NewSlot" + slot, false);

		}
	}

	public bool getNewUnlockedSlot(string id) {
		if (slots.ContainsKey("NewSlot" + id))
			return slots["NewSlot" + id];
		else
			return false;
	}

	public void UnlockEditor() {
		bEditor = true;
		PlayerPrefs.SetString ("NewEditor", "true");
	}

	public void UnlockOnline() {
		bOnline = true;
		PlayerPrefs.SetString ("NewOnline", "true");
	}

	public void WatchEditor() {
		bEditor = false;
		PlayerPrefs.SetString ("NewEditor", "false");
	}

	public void WatchOnline() {
		bOnline = false;
		PlayerPrefs.SetString ("NewOnline", "false");
	}

	public bool getEditor() {
		return bEditor;
	}

	public bool getOnline() {
		return bOnline;
	}

	public void loadEnvironment(string env)
	{
		if (environments.ContainsKey (env)) {
			bool b = PlayerPrefs.GetString ("NewEnvironment" + env, "false") == "true";
			environments [env] = b;
		} else {
			bool b = PlayerPrefs.GetString ("NewEnvironment" + env, "false") == "true";
			environments.Add (env, b);
		}
	}

	public void unlockEnvironment(string env)
	{
		if (environments.ContainsKey (env)) {
			PlayerPrefs.SetString ("NewEnvironment" + env, "true");
			environments [env] = true;
		} else {
			PlayerPrefs.SetString ("NewEnvironment" + env, "true");
			environments.Add (env, true);

		}

	}

	public void environmentWatched(string env)
	{
		if (environments.ContainsKey (env)) {
			PlayerPrefs.SetString ("NewEnvironment" + env, "false");
			environments [env] = false;
		} else {
			PlayerPrefs.SetString ("NewEnvironment" + env, "false");
			environments.Add (env, false);

		}
	}

	public bool getEnvironment(string env) {
		if (environments.ContainsKey (env)) {
			return environments [env];
		}
		return false;
	}

	public void loadEnvironmentAsset(string envA)
	{
		if (environmentAssets.ContainsKey (envA)) {
			bool b = PlayerPrefs.GetString ("NewEnvironmentAsset" + envA, "false") == "true";
			environmentAssets [envA] = b;
		} else {
			bool b = PlayerPrefs.GetString ("NewEnvironmentAsset" + envA, "false") == "true";
			environmentAssets.Add (envA, b);
		}
	}

	public void unlockEnvironmentAsset(string envA)
	{
		if (environmentAssets.ContainsKey (envA)) {
			PlayerPrefs.SetString ("NewEnvironmentAsset" + envA, "true");
			environmentAssets [envA] = true;
		} else {
			PlayerPrefs.SetString ("NewEnvironmentAsset" + envA, "true");
			environmentAssets.Add (envA, true);

		}

	}

	public void environmentAssetWatched(string envA)
	{
		if (environmentAssets.ContainsKey (envA)) {
			PlayerPrefs.SetString ("NewEnvironmentAsset" + envA, "false");
			environmentAssets [envA] = false;
		} else {
			PlayerPrefs.SetString ("NewEnvironmentAsset" + envA, "false");
			environmentAssets.Add (envA, false);

		}
	}

	public bool getEnvironmentAsset(string envA) {
		if (environmentAssets.ContainsKey (envA)) {
			return environmentAssets [envA];
		} else {
			return false;
		}
	}

	/// <summary>
	/// Returns the last target index whose asset id (the selected environment id followed by the
	/// index) is flagged new, or 0 if none is. Example: environment "2", three targets, flags on
	/// "20" and "22" gives 2.
	/// </summary>
	public int EnvironmentAssetSelectionPosStart()
	{
		int pos = 0;
		for (int i=0; i<EnvironmentAssetSelection.Instance.targets.Count; i++) {
			if (getEnvironmentAsset (EnvironmentsManager.Instance.getSelectedIDEnvironment () + i.ToString ())) {
				pos = i;
			}
		}

		return pos;
	}

	public void checkNewUnlocks(){
		// The keys are copied to a list first because slotWatched writes to the dictionary being
		// walked.
		List<string> l1 = new List<string> (slots.Keys);
		for (int j=0; j<l1.Count; j++) {
			string str = l1 [j];
			// Strips the prefix back off to get the plain slot id that the lookups expect.
			str = str.Replace ("NewSlot", string.Empty);
			if( !UserInfoManager.Instance.GetSlotAvaliable(str) && getNewUnlockedSlot(str) ) {
				slotWatched(str);
			}
		}
		for (int j=0; j<naves.Count; j++) {
			string str = j.ToString ();
			if (str.Length < 2)
				str = "0" + str;
			if (UserInfoManager.Instance.naveInfoExist (str)) {
				NavesInfoClass nI = UserInfoManager.Instance.GetNaveInfo (str);
				if (!nI.avaliable && naves[j]) {
					newNaveWatched(j);
				}
				for (int i=0; i<nI.skins.Count; i++) {
					string skinId = nI.skins [i].id;
					// Skin keys are the padded ship id followed by the skin id from the ship's
					// info.
					if (!nI.skins[i].avaliable && skins [str + skinId]) {
						newSkinWatched (str + skinId);
					}
				}

			}

		}

		List<string> l2 = new List<string> (pistas.Keys);
		for (int j=0; j<l2.Count; j++) {
			string str = l2 [j];
			if( !UserInfoManager.Instance.GetTrack(str).avaliable  && pistas[str] ) {
				trackWatched(str);
			}
		}

		List<string> l3 = new List<string> (environments.Keys);
		for (int j=0; j<l3.Count; j++) {
			string str = l3 [j];
			if( !UserInfoManager.Instance.GetEnvironmentAvaliable(str)  && environments[str] ) {
				environmentWatched(str);
			}
		}

		List<string> l5 = new List<string> (environmentAssets.Keys);
		for (int j=0; j<l5.Count; j++) {
			string str = l5 [j];
			// Asset keys are a one-character environment id followed by a number. The availability
			// lookup takes that number minus one: "312" checks environment "3", index 11.
			if (str.Length >= 2) {
				string prefix = str.Substring (0, 1);
				string suffix = str.Substring (1, str.Length - 1);
				if (!UserInfoManager.Instance.GetEnvironmentAssetAvaliable (prefix, System.Convert.ToInt32 (suffix) - 1) && environmentAssets [str]) {
					environmentAssetWatched (str);
				}
			}
		}

		// The editor and online flags are cleared while the player info says those modes are not
		// unlocked.
		if (!UserInfoManager.Instance.GetPlayerInfo ().bUnlockEditor) {
			WatchEditor ();
		}
		if (!UserInfoManager.Instance.GetPlayerInfo ().bUnlockOnline) {
			WatchOnline ();
		}
	}

}
