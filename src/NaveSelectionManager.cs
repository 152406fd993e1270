/*
 * Keeps the hangar's ship choice across scenes. It shows a display copy of the current ship on a
 * pedestal and remembers a skin and colour index per ship. It collects one (ship, skin) and one
 * (ship, RGB) pair per player until numPlayers have picked, then starts the game scene. Ship ids
 * are values of the Naves enum, whose names give the resource paths under Naves/. Awake sizes the
 * arrays, and instantiateNavesSelection must receive a pedestal before selectNave(int) can reuse
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaveSelectionManager : MonoBehaviour {

	public GameObject naveSelected = null;
	private int numNaves;
	private int naveSelectedInt;
	public  int[] naveSelectedSkin;
	public  int[] naveSelectedRGB;
	public  bool[] navesLocked;
	private int numPlayers = 1;
	/// <summary>
	/// One pair per player, in pick order. StartManager empties both lists.
	/// </summary>
	public List<KeyValuePair<int, int>> navesSeleccionadas = new List<KeyValuePair<int, int>>();
	public List<KeyValuePair<int, int>> rgbsSeleccionados = new List<KeyValuePair<int, int>>();


	public string what = "skin";
	public string whatSkin = "0";
	public string whatShip = "0";
	public string whatRGB = "0";
	private Transform peanaFinal;

	public int GetNaveSelectedInt()
	{
		return naveSelectedInt;
	}

	public GameObject GetShipObject(int id) {
		string path = "Naves/"+((Naves)id).ToString();
		return (GameObject) Resources.Load (path, typeof(GameObject));
	}

	public string GetShipName(int id) {
		return ((Naves)id).ToString();
	}
		
	private static NaveSelectionManager _instance = null;
	public static NaveSelectionManager Instance
	{
		get {
			return _instance;
		}
	}


	void Awake()
	{
		_instance = GetComponent<NaveSelectionManager>();
		transform.name = "(Singleton)"+transform.name;
		DontDestroyOnLoad (this);
		// Both arrays have one slot per Naves name and are indexed by ship id.
		numNaves = System.Enum.GetNames (typeof(Naves)).Length;
		naveSelectedSkin = new int[numNaves];
		naveSelectedRGB = new int[numNaves];
	}

	public void StartManager() {
		EnvironmentsManager.Instance.LoadEnvironmentSelected ();
		navesSeleccionadas = new List<KeyValuePair<int,int>>();
		rgbsSeleccionados = new List<KeyValuePair<int,int>>();
		EnvironmentsManager.Instance.setSkybox ();
		EnvironmentsManager.Instance.setLightsHangar();
		EnvironmentsManager.Instance.setFlare ();
	}

	public int getNumPlayers() {
		return numPlayers;
	}

	public void setNumPlayers(int n) {
		numPlayers = n;
	}

	public void selectNave(int num) {
		naveSelectedInt = num;
		instantiateNavesSelection (true, 0, peanaFinal);
	}

	public void instantiateNavesSelection(bool destroyPrev, int pos, Transform peana)
	{
		peanaFinal = peana;
		// destroyPrev removes the pedestal's first child, which is the previous display ship, so
		// the pedestal must already hold one when it is true.
		if (destroyPrev)
			Destroy(peanaFinal.GetChild(0).gameObject);

		string path = "Naves/"+((Naves)naveSelectedInt).ToString();
		GameObject objeto = Instantiate (Resources.Load(path), peanaFinal.position + peanaFinal.up*1.2f , peanaFinal.rotation) as GameObject;
		objeto.GetComponent<RespawnFX>().Respawn();
		// Colliders, control and sound components are stripped so the copy is only for display.
		foreach(CapsuleCollider c in objeto.GetComponents<CapsuleCollider>()){
			Destroy(c);
		}
		Destroy (objeto.GetComponent<Supersalida> ());
		Destroy (objeto.GetComponent<CameraController> ());
		Destroy (objeto.GetComponent<CarSimpleController> ());
		Destroy (objeto.GetComponent<CollisionTriggerControl> ());
		Destroy (objeto.GetComponentInChildren<EngineSound> ());
		Destroy (objeto.GetComponent<UpdateControlInput> ());
		Destroy (objeto.transform.FindChild ("PlayerName").gameObject);

		// Drops the 7-character "(Clone)" suffix Unity adds on Instantiate. The child lookup
		// further down uses this trimmed name.
		objeto.name = objeto.name.Substring (0, objeto.name.Length - 7);
		objeto.transform.parent = peanaFinal;

		naveSelected = objeto;
		naveSelected.GetComponent<SkinSelector>().changeSkin( naveSelectedSkin[naveSelectedInt] , false );
		string str = naveSelectedInt.ToString ();
		if (str.Length<2)str = "0" + str;
		// The colour comes from the ship's RGBProfiles, looked up by the stored skin and RGB
		// indices, after the skin itself is applied above.
		naveSelected.GetComponent<SkinSelector> ().setRGB (naveSelected.GetComponent<RGBProfiles> ().getRGB ( naveSelectedSkin[naveSelectedInt] , naveSelectedRGB [naveSelectedInt] ) );

		//GC
		Resources.UnloadUnusedAssets ();

		Particles_Propulsor particles = objeto.transform.FindChild (objeto.transform.name).GetComponentInChildren<Particles_Propulsor> ();
		particles._isdestellosHangar = true;
	}



	public bool selectNave() {
		navesSeleccionadas.Add (new KeyValuePair<int, int>(naveSelectedInt, naveSelectedSkin [naveSelectedInt]) );
		rgbsSeleccionados.Add (new KeyValuePair<int, int> (naveSelectedInt, naveSelectedRGB[naveSelectedInt]) );
		
		// Example with numPlayers 2: the first call leaves one pair, so the selection goes back to
		// ship 0 with skin 0 and RGB 0 for the next player. The second call makes the count 2 and
		// returns StartGameScene's result.
		if (navesSeleccionadas.Count >= (numPlayers)) {
			return SceneManager.Instance.StartGameScene();
		} else {
			naveSelectedInt = 0;
			naveSelectedSkin [0] = 0;
			naveSelectedRGB [0] = 0;
		}

		return true;
	}

	public string shareNavePicked() {
		// Builds the ship name, an underscore and the skin index, and reports it as an analytics
		// event.
		string str = ((Naves)naveSelectedInt).ToString() + "_" + naveSelectedSkin[naveSelectedInt];

		UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents> ().selectShip(str);
		
		return str;
	}

	public string navePickedString() {
		string name = GetShipName (naveSelectedInt);
		return name + "_" + naveSelectedSkin[naveSelectedInt];
	}
}
