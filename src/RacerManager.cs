using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Clase que gestiona a los pilotos de la carrera
/// </summary>
public class RacerManager : MonoBehaviour
{
	private static RacerManager _instance = null;	//Referencia a la instancia del RacerManager (Singleton)
	private int numRacers;							//Nº total de pilotos involucrados en la carrera
	public Dictionary<int, Racer> racers = new Dictionary<int, Racer>();	//Pilotos
	public int maxNumRacers = 5;
	/// <summary>
	/// instantiateParrillaOffsetY: Desplazamiento en Y de la salida
	/// </summary>
	private float instantiateParrillaOffsetY = -0.5f;
	public void setNumRacers(int n)
	{
		numRacers = n;
	}
	
	/// <summary>
	/// Time only accrues while the racer is active, so countdown seconds before enableRacers(true)
	/// are never counted; finished or eliminated racers keep their final time.
	/// </summary>
	private void Update()
	{
		//Si hay pilotos..
		if(racers.Count > 0)
		{
			//..y está activo el movimiento, durante los segundos de cuenta atrás no se
			//actualiza el tiempo.
			foreach(KeyValuePair<int,Racer> pairRacer in racers)
			{
				Racer r = pairRacer.Value;
				//Actualiza su tiempo de carrera
				if(r.isActive() && !r.isFinished() && !r.isEliminated())
				{
					r.addTime(Time.deltaTime);
					r.addTimeLap(Time.deltaTime);
				}
			}
		}
	}

	public static RacerManager Instance
	{
		get
		{
			// Creates a fresh GameObject on first access when no instance exists, so a scene that
			// never placed a RacerManager still gets one.
			if(_instance == null)
			{
				GameObject go = new GameObject();
				_instance = go.AddComponent<RacerManager>();
				go.name = "(singleton) " + typeof(RacerManager).ToString();
			}
			return _instance;
		}
	}
	/** Devuelve el Racer con el ID correspondiente **/
	public Racer getRacer(int id)
	{
		// An empty dictionary gives null, but a missing id with other racers present throws
		// KeyNotFoundException.
		if(racers.Count > 0)
		{
			return racers[id];
		}
		return null;
	}
	/** Devuelve el nº de pilotos en la carrera **/
	public int countRacers()
	{
		return racers.Count;
	}
	/** Añade un piloto a la carrera **/
	public void addRacer(Racer rc)
	{
		//Si el piloto ya ha sido añadido, ignorar la acción
		if(racers.ContainsKey(rc.getID()))
		{
			return;
		}
		racers[rc.getID()] = rc;
	}
	/** Activa o desactiva el movimiento de los pilotos **/
	public void enableRacers(bool b)
	{
		// Turning off only clears the active flag; the controllers enabled by a previous true call
		// stay enabled.
		foreach(KeyValuePair<int,Racer> pairRacer in racers)
		{
			if(b)
			{
				pairRacer.Value.getVehicle().GetComponent<CarSimpleController>().bCarSimpleControllerActivated = b;
				pairRacer.Value.getVehicle().GetComponent<CollisionTriggerControl>().enabled = b;
			}
			pairRacer.Value.setActive(b);
		}
	}
	/** Destruye todos a los pilotos de la escena **/
	public void deleteRacers()
	{
		foreach(KeyValuePair<int,Racer> pairRacer in racers)
		{
			GameObject.Destroy(pairRacer.Value.getVehicle());
		}
		racers.Clear();
	}
	/** Destruye a un piloto **/
	public void deleteRacer(int id)
	{
		// Only removes the entry; the vehicle GameObject is left in the scene, unlike
		// deleteRacers.
		racers.Remove(id);
	}
	/** Devuelve el último piloto **/
	public Racer getLastRacer()
	{
		// Eliminated racers are skipped; if every racer is eliminated, id stays 0 and racer 0 is
		// returned.
		int maxRank = -1;
		int id = 0;
		foreach(KeyValuePair<int,Racer> pairRacer in racers)
		{
			if(!pairRacer.Value.isEliminated() && pairRacer.Value.getRank() > maxRank)
			{
				maxRank = pairRacer.Value.getRank();
				id = pairRacer.Key;
			}
		}
		return racers[id];
	}
	/** Devuelve el piloto que ocupa el puesto especificado **/
	public Racer getRacerByPosition(int pos)
	{
		//Comprueba si es el piloto que ocupa la posición asignada
		foreach(KeyValuePair<int,Racer> pairRacer in racers)
		{
			if(pairRacer.Value.getRank() == pos)
			{
				return pairRacer.Value;
			}
		}
		//Posición inválida
		return null;
	}
	/** Devuelve el piloto que va primero en la carrera **/
	public Racer getFirstRacer()
	{
		// Ranks are assumed below 100; if no rank is lower, id stays 0.
		int minRank = 100;
		int id = 0;
		foreach(KeyValuePair<int,Racer> pairRacer in racers)
		{
			if(pairRacer.Value.getRank() < minRank)
			{
				minRank = pairRacer.Value.getRank();
				id = pairRacer.Key;
			}
		}
		return racers[id];
	}
	/** Devuelve el piloto que va segundo en la carrera **/
	public Racer getSecondRacer()
	{
		int minRank = 100;
		int id = 0;
		// Tracks the best and second-best ranks in one pass; when a new best appears, the old best
		// moves to second place. Example: ranks 3, 1, 2 give best 1 and second 2.
		int oldRank = 100;
		int oldId = 0;
		foreach(KeyValuePair<int,Racer> pairRacer in racers)
		{
			if(pairRacer.Value.getRank() < minRank)
			{
				oldRank = minRank;
				oldId = id;
				minRank = pairRacer.Value.getRank();
				id = pairRacer.Key;
			}
			else if(pairRacer.Value.getRank() < oldRank)
			{
				oldRank = pairRacer.Value.getRank();
				oldId = pairRacer.Key;
			}
		}
		return racers[oldId];
	}
	public bool areRacersEnabled()
	{
		// Assumes a racer with id 0 exists; players are numbered from 0 in startRacers.
		return racers[0].getVehicle().GetComponent<CarSimpleController>().enabled;
	}
	/// <summary>
	/// Start the racers.
	/// </summary>
	public void startRacers(List<string> ia_list = null, List<int> ia_skins = null, List<float> ia_difficulty = null)
	{
		//Referencia a la salida atraves de la referencia al objeto "Track01"
		GameObject track01 = TracksManager.Instance.getCircuitTrack(0).getObj();
		int numPlayers = NaveSelectionManager.Instance.getNumPlayers();
		// numRacers must be set through setNumRacers before startRacers; ia_list, ia_skins and
		// ia_difficulty need at least numIA entries each.
		int numIA = numRacers - numPlayers;	//Nº de pilotos que controla la máquina

		NaveSelectionManager nsm = NaveSelectionManager.Instance;
		List<KeyValuePair<int, int>> naves = nsm.navesSeleccionadas; 
		List<KeyValuePair<int, int>> colores = nsm.rgbsSeleccionados;
		//Instancian a los pilotos
		//Jugadores

		for(int i = 0; i < numPlayers; i++)
		{
			//Referencia a la posición de salida
			int offset = 0;

			//If the level is a trainning and gamerules are for race, we use other place
			if(LevelsManager.Instance.b && LevelsManager.Instance.getLevelSelected().gamerulesData.className == "Ghost Vs")
				offset = 1;

			// Grid slots count down from numRacers, so player 0 takes the highest slot. With 5
			// racers it takes salida_5, or salida_6 when offset is 1.
			string index = "salida_" + (numRacers - i + offset);
			Transform tr_pos = track01.transform.FindChild(index);
			GameObject naveSeleccionada = nsm.GetShipObject(naves[i].Key);
			string t_rc_name = naveSeleccionada.name;
			// The prefab name is read before Instantiate, so the racer name has no "(Clone)"
			// suffix.
			naveSeleccionada = Instantiate(naveSeleccionada, tr_pos.position + tr_pos.up * instantiateParrillaOffsetY, tr_pos.rotation) as GameObject;

			//Crea el piloto y le asigna el vehículo seleccionado.
			Racer rc = new Racer(i, t_rc_name, naveSeleccionada, false, tr_pos);
			naveSeleccionada.GetComponent<CollisionTriggerControl>().SetRacer(i, rc);

			naveSeleccionada.GetComponent<SkinSelector>().changeSkin(naves[i].Value, false);

			naveSeleccionada.GetComponent<SkinSelector>().setRGB(naveSeleccionada.GetComponent<RGBProfiles>().getRGB(naves[i].Value, colores[i].Value));
			
			UserInfoManager.Instance.rgbPlayer = colores[i].Value;
			
			//Activa la cámara que sigue al jugador
			naveSeleccionada.GetComponent<CameraController>().enabled = true;

			//Añade el piloto a la lista
			Instance.addRacer(rc);
			//Set the target of the main camera
			GameObject camMain = Camera.main.gameObject;
			camMain.GetComponent<CameraPlayer>().target = naveSeleccionada.transform;
			camMain.GetComponent<CameraPlayer>().enabled = true;
			
			//Disables IA for player pilots
			naveSeleccionada.AddComponent<IAController>();
			naveSeleccionada.GetComponent<IAController>().enabled = false;
			naveSeleccionada.GetComponent<CollisionTriggerControl>().UpdateDistanceToCheckpoint();
		}

		//IA
		for(int i = numPlayers; i < numRacers; i++)
		{
			int j = i - numPlayers;
			// Computer racers fill the lower slots. With 5 racers and 1 player, i=1..4 take
			// salida_4 down to salida_1.
			Transform tr_pos = track01.transform.FindChild("salida_" + (numRacers - i));
			string getPath = "Naves/" + ia_list[j]; //Ruta de las naves en la carpeta Resources
			GameObject naveInstante = Resources.Load<GameObject>(getPath);
			naveInstante = Instantiate(naveInstante, tr_pos.position + tr_pos.up * instantiateParrillaOffsetY, tr_pos.rotation) as GameObject;
			
			//Creación del piloto
			Racer rc = new Racer(i, naveInstante.name, naveInstante, true, tr_pos);
			//Activa el movimiento de la nave
			naveInstante.GetComponent<CarSimpleController>().ia = true;
			//Desactiva la cámara que sigue al jugador
			naveInstante.GetComponent<CameraController>().enabled = false;

			//Añade el racer a la lista
			naveInstante.GetComponent<CollisionTriggerControl>().SetRacer(i, rc);

			naveInstante.GetComponent<SkinSelector>().changeSkin(ia_skins[j], false);

			// Starting at 0 means the loop runs only when the player's colour is 0; it keeps
			// drawing values 0 to 2 until one differs from the player's colour.
			int rand = 0;
			while(rand == UserInfoManager.Instance.rgbPlayer)
			{
				rand = UnityEngine.Random.Range(0, 3);
			}

			naveInstante.GetComponent<SkinSelector>().setRGB(naveInstante.GetComponent<RGBProfiles>().getRGB(ia_skins[j], rand));
			
			//Habilita la IA
			naveInstante.AddComponent<IAController>();
			IADifficulty iaD = naveInstante.AddComponent<IADifficulty>();
			iaD.setDifficulty(ia_difficulty[j]);

			Instance.addRacer(rc);
			
			//Actualiza la distancia que falta hasta el siguiente checkpoint.
			//Los pilotos se encontrarán ordenados al comienzo de la carrera.
			naveInstante.GetComponent<CollisionTriggerControl>().UpdateDistanceToCheckpoint();
		}
	}
}
