/*
 * Plays the weekend tournament reward cinematic and grants the prize for the player's final rank.
 * Start loads the environment and launches the manager's CheckPrize coroutine. GivePrizes then
 * sets the ship poses and starts animate with the data in UserInfoManager.launchRewardC. animate
 * first calls giveRewards, which adds currencies, unlocks the skin or box and sets numRGB. It then
 * steps through that rank's prize objects with timed waits and sounds. For ranks 1 and 2 it also
 * spawns a display copy of the ship with InstantiateNave and places it with moveNave. bEnd is
 * false while a sequence runs and true after it finishes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Se encarga de las animaciones cinematicas de los premios
/// </summary>
public class RewardScreenWeekly : MonoBehaviour {

	//cosas
	public GameObject weekendGUI;
	public TextMesh position;
	public TextMesh time;
	public GameObject[] ranksGUI;
	public GameObject naveUsada;
	public GameObject[] prizes1;
	public GameObject[] prizes2;
	public GameObject[] prizes3;
	public GameObject[] prizes4;
	public GameObject[] prizes5;
	public GameObject[] prizes6;
	
	//posiciones rotaciones de la nave
	private Vector3 navePos;
	private Vector3 naveRot;
	private Vector3 naveScale;
	private Vector3 navePosStart;
	private Vector3 naveRotStart;
	private Vector3 naveScaleStart;
		
	//se termino o no
	public bool bEnd;
	
	//timer
	private float timer;

	//numero que indica el tipo de color RGB
	private int numRGB;

	//game object nave a mover
	private GameObject nave;

	void Start () {
		//seleccionar entorno
		EnvironmentsManager.Instance.selectEnvironment( 7 );
		// The environment is selected before it is loaded, and the skybox and flare are then
		// applied to it.
		EnvironmentsManager.Instance.LoadEnvironmentSelected();
		EnvironmentsManager.Instance.setSkybox();
		EnvironmentsManager.Instance.setFlare();

		// The coroutine runs on this component, so Unity stops it if this object is disabled or
		// destroyed.
		StartCoroutine(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().CheckPrize());
	}

	//funcion game object
	public void GivePrizes(){
		// Cleared here and set true again only at the end of animate.
		bEnd = false;
		// These are two poses. The Start values are the hidden-behind pose applied by moveNave(0);
		// the plain ones are the reward pose used by InstantiateNave and moveNave(1). They must be
		// set before animate runs.
		navePosStart = new Vector3(0.0f,-1.51f,-0.111f);
		naveRotStart = new Vector3(1.735f,225.637f,1.73f);
		naveScaleStart = new Vector3(1,1,1);
		navePos = new Vector3(-1.2f,-1.9f,-0.4f);
		naveRot = new Vector3(1.7f,571.7f,1.7f);
		naveScale = new Vector3(0.55f,0.55f,0.55f);

		//adaptar la posicion a los movile devices
		float widthOriginal = SceneManager.Instance.GetComponent<GraphicProfilesManager>().originalRes.x;
		float heightOriginal = SceneManager.Instance.GetComponent<GraphicProfilesManager>().originalRes.y;
		float ratio = widthOriginal/heightOriginal;
		if(ratio >= 1.7f){//1280 - 720
			navePos.x = -1.7f;
		}
		else if(ratio >= 1.6f){
			navePos.x = -1.7f;
		}

		LaunchRewardClass l = UserInfoManager.Instance.launchRewardC;
		// The ship index, rank, position text and time text all come from the launch data stored
		// on UserInfoManager.
		StartCoroutine(animate(l.nave, l.prizeNum, l.pos, l.t));
	}

	//se encarga de mover la nave a traves de su espera con WaitForSeconds lo que hace que sea posible dar los premios y moverla
	IEnumerator animate(int naveInt, int prizeNum, string pos, string t){
		
		// giveRewards must run before any InstantiateNave call, because it sets numRGB, the colour
		// profile for the spawned ship in ranks 1 and 2.
		AudioManager.Instance.playFX(AudioManager.EventsType.mysticUnlock);
		giveRewards(prizeNum, naveInt);
		weekendGUI.SetActive( true );
		position.text = pos;
		time.text = t;
		// The used-ship marker is a child found by the ship index written as text. For example,
		// index 3 looks for a child named "3".
		naveUsada.transform.FindChild(naveInt.ToString()).gameObject.SetActive(true);

		yield return new WaitForSeconds(1.5f);
		
		// Each step hides the previous prize object and shows the next one, while element 0 stays
		// visible. Ranks 1–3 have five steps, ranks 4–5 have four and rank 6 has three. Only ranks
		// 1 and 2 use the ship model.
		switch (prizeNum){
		
			
		case 1:
		#region RANK1
			// Sets the extra reward flag only when the login gift is "turbo_sled" and ship "09" is
			// not yet available.
			if(UserInfoManager.Instance.GetComponent<LoginUserManager>().christmas_gift == "turbo_sled" && !UserInfoManager.Instance.GetNaveInfo("09").avaliable){
				UserInfoManager.Instance.rewardChristmas1Avaliable = true;
			}
			
			AudioManager.Instance.playFX(AudioManager.EventsType.superMedal);

			prizes1[0].SetActive(true);
			prizes1[1].SetActive(true);

			yield return new WaitForSeconds(1.65f);

			AudioManager.Instance.playFX(AudioManager.EventsType.newChallenge);
			
			prizes1[1].SetActive(false);
			prizes1[2].SetActive(true);

			// The spawned copy is visible from this step, and the next step hides it again.
			InstantiateNave(naveInt,prizes1[2].transform,numRGB);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.rareUnlock);

			nave.SetActive(false);
			prizes1[2].SetActive(false);
			prizes1[3].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.rareUnlock);
			
			prizes1[3].SetActive(false);
			prizes1[4].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.specialUnlock);

			prizes1[4].SetActive(false);
			prizes1[5].SetActive(true);
			// Moves the same ship instance to the reward pose and respawns it under the final
			// prize object.
			moveNave(1,prizes1[5].transform.GetChild(3));
		#endregion
			break;
		
		case 2:
		#region RANK2
			
			AudioManager.Instance.playFX(AudioManager.EventsType.superMedal);

			prizes2[0].SetActive(true);
			prizes2[1].SetActive(true);

			yield return new WaitForSeconds(1.65f);
			
			AudioManager.Instance.playFX(AudioManager.EventsType.newChallenge);

			prizes2[1].SetActive(false);
			prizes2[2].SetActive(true);

			InstantiateNave(naveInt,prizes2[2].transform,numRGB);

			yield return new WaitForSeconds(2f);

			AudioManager.Instance.playFX(AudioManager.EventsType.rareUnlock);
			
			nave.SetActive(false);
			prizes2[2].SetActive(false);
			prizes2[3].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.rareUnlock);
			
			prizes2[3].SetActive(false);
			prizes2[4].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.specialUnlock);

			prizes2[4].SetActive(false);
			prizes2[5].SetActive(true);
			moveNave(1,prizes2[5].transform.GetChild(3));
			
		#endregion
			break;
		
		case 3:
		#region RANK3
			
			AudioManager.Instance.playFX(AudioManager.EventsType.superMedal);

			prizes3[0].SetActive(true);
			prizes3[1].SetActive(true);
			
			yield return new WaitForSeconds(1.65f);

			// Rank 3 uses the medal sound at each step and shows no ship.
			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes3[1].SetActive(false);
			prizes3[2].SetActive(true);
			
			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes3[2].SetActive(false);
			prizes3[3].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);
			
			prizes3[3].SetActive(false);
			prizes3[4].SetActive(true);
			
			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.specialUnlock);

			prizes3[4].SetActive(false);
			prizes3[5].SetActive(true);
		#endregion
			break;
		
			
			
		case 4:
		#region RANK4
			
			AudioManager.Instance.playFX(AudioManager.EventsType.medal);
			
			prizes4[0].SetActive(true);
			prizes4[1].SetActive(true);
			
			yield return new WaitForSeconds(2.0f);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes4[1].SetActive(false);
			prizes4[2].SetActive(true);
			
			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes4[2].SetActive(false);
			prizes4[3].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.specialUnlock);
			
			prizes4[3].SetActive(false);
			prizes4[4].SetActive(true);
		#endregion
			break;
			
		case 5:
		#region RANK5

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);
			
			prizes5[0].SetActive(true);
			prizes5[1].SetActive(true);
			
			yield return new WaitForSeconds(2.0f);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes5[1].SetActive(false);
			prizes5[2].SetActive(true);
			
			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes5[2].SetActive(false);
			prizes5[3].SetActive(true);

			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.specialUnlock);
			
			prizes5[3].SetActive(false);
			prizes5[4].SetActive(true);
		#endregion
			break;
			
		case 6:
		#region RANK6

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);
			
			prizes6[0].SetActive(true);
			prizes6[1].SetActive(true);
			
			yield return new WaitForSeconds(2.0f);

			AudioManager.Instance.playFX(AudioManager.EventsType.medal);

			prizes6[1].SetActive(false);
			prizes6[2].SetActive(true);
			
			yield return new WaitForSeconds(2);

			AudioManager.Instance.playFX(AudioManager.EventsType.specialUnlock);

			prizes6[2].SetActive(false);
			prizes6[3].SetActive(true);
		#endregion	
			break;
		}
		
		// Set after any rank's sequence, including a rank with no matching case.
		bEnd = true;

		yield return null;
	}
	
	//animar o devolver a la posicion inicial
	void moveNave(int mode,Transform pr = null){
		//vuelta inicial (ojo no usarla si la nave no esta a la derecha atras de todo)
		if(mode == 0){ 
			// Mode 0 applies the start pose and mode 1 the reward pose. Any other mode keeps the
			// current transform and only shows and respawns the ship.
			nave.transform.position = navePosStart;
			Quaternion q = Quaternion.identity;
			q.eulerAngles = naveRotStart;
			nave.transform.rotation = q;
			nave.transform.localScale = naveScaleStart;
		}
		//animacion de del premio
		else if(mode == 1){
			nave.transform.position = navePos;
			Quaternion q = Quaternion.identity;
			q.eulerAngles = naveRot;
			nave.transform.rotation = q;
			nave.transform.localScale = naveScale;
		}
		nave.SetActive(true);
		new WaitForEndOfFrame();
		// Needs a RespawnFX component on the loaded ship prefab.
		nave.GetComponent<RespawnFX>().Respawn();
	}
	
	//instanciar la nave
	void InstantiateNave(int numNave,Transform prizeT,int numRGB){
		// The prefab is loaded from Resources under "Naves/" plus the ship name that
		// NaveSelectionManager gives for the index.
		string strNave = "Naves/"+NaveSelectionManager.Instance.GetShipName(numNave);
		Quaternion q = Quaternion.identity;
		q.eulerAngles = naveRot;

		// The spawn pose is overridden by moveNave(0) at the end of this method.
		nave = Instantiate(Resources.Load(strNave),navePos,q) as GameObject;
		//eliminar estorbos
		foreach(CapsuleCollider c in nave.GetComponents<CapsuleCollider>()) {
			Destroy(c);
		}
		Destroy(nave.GetComponent<Supersalida>()); 
		Destroy(nave.GetComponent<CameraController>());
		Destroy(nave.GetComponent<CarSimpleController>());
		Destroy(nave.GetComponent<CollisionTriggerControl>());
		Destroy(nave.GetComponentInChildren<EngineSound>());
		Destroy(nave.GetComponent<UpdateControlInput>()); 
		Destroy(nave.transform.FindChild("PlayerName").gameObject);
		//nuevos parametros
		nave.GetComponent<SkinSelector>().changeSkin(4, false);
		nave.GetComponent<SkinSelector>().setRGB( nave.GetComponent<RGBProfiles>().getRGB(4, numRGB) );
		nave.GetComponentInChildren<Particles_Propulsor>().bParticlesNormal = false;
		nave.GetComponentInChildren<Particles_Propulsor>().bParticlesGhost = false;
		// Hiding the ship and then calling moveNave(0) reactivates it at the start pose and plays
		// the respawn effect.
		nave.SetActive(false);
		moveNave(0);
	}
	
	//establecer competicion como concluida
	void giveRewards(int prizeNum, int numNave){
		UserInfoManager _UI = UserInfoManager.Instance;
		WeekendTournamentManager wtm = _UI.GetComponent<WeekendTournamentManager>();
		// Rank 1 shows ranksGUI[0], so the array is indexed from rank minus one.
		ranksGUI[prizeNum-1].SetActive(true);

		switch (prizeNum){
		
		//cada premio que tiene una nave te desbloquea esa nave que ha sido conseguida por raking

		
		case 1://premio super
			// The skin code is read by position: two characters of ship id, then one digit of
			// skin, then one digit of colour. For example, "0921" gives ship "09", skin 2 and
			// colour 1.
			string nameNave = _UI.getTournamentSkin(numNave.ToString());
			//desbloqueas skin
			_UI.UnlockSkin(nameNave.Substring(0,2),System.Convert.ToInt32(nameNave.Substring(2,1)));
			//desbloqueas RGB, modificas numero RGB
			_UI.UnlockRGB(nameNave.Substring(0,2),System.Convert.ToInt32(nameNave.Substring(2,1)),System.Convert.ToInt32(nameNave.Substring(3,1)));
			// Stored for the InstantiateNave call that animate makes later.
			numRGB = System.Convert.ToInt32(nameNave.Substring(3,1));
			//recompensas premio rango
			_UI.GetPlayerInfo().tokens += wtm.getVariableRewardRango(prizeNum,"tokens");
			_UI.GetPlayerInfo().kohins += wtm.getVariableRewardRango(prizeNum,"kohins");
			break;
		
		case 2://plata premio
			nameNave = _UI.getTournamentSkin(numNave.ToString());
			//desbloqueas skin
			_UI.UnlockSkin(nameNave.Substring(0,2),System.Convert.ToInt32(nameNave.Substring(2,1)));
			//desbloqueas RGB y modificas numero RGB
			_UI.UnlockRGB(nameNave.Substring(0,2),System.Convert.ToInt32(nameNave.Substring(2,1)),System.Convert.ToInt32(nameNave.Substring(3,1)));
			numRGB = System.Convert.ToInt32(nameNave.Substring(3,1));
			//desbloquear premio de rango
			_UI.GetPlayerInfo().tokens += wtm.getVariableRewardRango(prizeNum,"tokens");
			_UI.GetPlayerInfo().kohins += wtm.getVariableRewardRango(prizeNum,"kohins");
			break; 
		
		case 3://box X premio
			// Ranks 3–5 set the same box flag and differ only in their currency amounts.
			_UI.rewardBoxAvaliable = true;
			//premio rango
			_UI.GetPlayerInfo().tokens += wtm.getVariableRewardRango(prizeNum,"tokens");
			_UI.GetPlayerInfo().kohins += wtm.getVariableRewardRango(prizeNum,"kohins");
			break;
		
		case 4://box power premio
			_UI.rewardBoxAvaliable = true;
			//premio rango
			_UI.GetPlayerInfo().tokens += wtm.getVariableRewardRango(prizeNum,"tokens");
			_UI.GetPlayerInfo().kohins += wtm.getVariableRewardRango(prizeNum,"kohins");
			break;
		
		case 5://box vertical premio
			_UI.rewardBoxAvaliable = true;
			//premio rango
			_UI.GetPlayerInfo().tokens += wtm.getVariableRewardRango(prizeNum,"tokens");
			_UI.GetPlayerInfo().kohins += wtm.getVariableRewardRango(prizeNum,"kohins");
			break;
		
		case 6://nada premio
			//premio rango
			_UI.GetPlayerInfo().tokens += wtm.getVariableRewardRango(prizeNum,"tokens");
			_UI.GetPlayerInfo().kohins += wtm.getVariableRewardRango(prizeNum,"kohins");
			break;
		}

		
		// Called once after the switch, whichever rank was granted.
		UserInfoManager.Instance.CreateXML();
	}
}
