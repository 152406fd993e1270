using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Clase que representa a cada uno de los pilotos de la carrera
/// </summary>
[System.Serializable]
public class Racer
{
	private string name;							//Nombre del piloto (muestra en el UP-BAR)
	private int id;									//Id del piloto
	private bool finishedRace;						//Bandera que indica si el piloto ha finalizado la carrera
	public bool eliminated;						//Bandera que indica si el piloto ha sido eliminado
	public int rank;								//Puesto que tiene el piloto
	private int lap;								//Vuelta en la que se encuentra el piloto
	public int numTriggers;						//Nº de "checkpoints" que ha pasado el piloto en el circuito
	public int indexLastCheckpoint;				//Index del último checkpoint que ha pasado el piloto
	private bool ia;								//Bandera que indica si el piloto es ordenado por la IA
	private bool onTurbo;							//Bandera que indica si el piloto está usando el turbo
	private GameObject vehicle;					//Vehículo que conduce el piloto
	private float time;							//Tiempo acumulado de la carrera (Total)
	private float timeLap;							//Tiempo acumulado por vuelta

	/// <summary>
	/// Infinity means no lap has been timed yet, so the first completed lap always beats it;
	/// getBestTimeStage reports this state as -1.
	/// </summary>
	private float bestTimeStage = Mathf.Infinity;	//Mejor tiempo de la vuelta

	private float bestTime;						//Mejor tiempo de las vueltas

	public double distanceNextCheck;				//Distancia del siguiente checkpoint
	private bool active;							//Bandera que indica si la carrera está activa
	public List<float> checkPointT;		//Tiempo acumulado en cada checkpoint
	public Transform iniPos;						//Posición de salida del piloto

	public bool noHitValla;						//Bandera que indica si el piloto ha tocado una valla
	public bool noHitRacer;						//Bandera que indica si el piloto ha tocado otro piloto
	public bool perfectGo;							//Bandera que indica si el piloto ha realizado una salida perfecta
	public bool newRecord;							//Bandera que indica si el piloto ha conseguido un nuevo record (mejor vuelta)
	public bool airRotation360;					//Bandera que indica si el piloto ha realizado alguna rotación de 360º en el aire
	public int alwaysFirst;						//Indica el número de vueltas en las que el piloto ha estado primero

	public Racer(int _id, string rc_name, GameObject rc_vehicle, bool rc_ia, Transform _iniPos)
	{
		id = _id;
		name = rc_name;
		vehicle = rc_vehicle;
		ia = rc_ia;
		time = 0;
		// -1 marks that no best race lap exists yet; setBestTime treats it as always beatable.
		bestTime = -1;
		active = false;
		lap = 1;
		numTriggers = 0;
		distanceNextCheck = 0;
		iniPos = _iniPos;
		noHitRacer = noHitValla = true;
		alwaysFirst = 0;
		perfectGo = newRecord = airRotation360 = false;

		// One slot per auto trigger in the scene, so the TriggersManager must already hold its
		// triggers when a Racer is built, or the list stays empty.
		checkPointT = new List<float>();
		//El número de checkpoints es el mismo de triggers en la escena
		for(int i = 0; i < TriggersManager.Instance.getAutoTriggersSize(); i++)
		{
			checkPointT.Add(0);
		}
	}
	/** Devuelve el ID **/
	public int getID()
	{
		return id;
	}
	/** Devuelve la distancia que falta hasta el checkpoint **/
	public double getDistanceNextCheck()
	{
		return distanceNextCheck;
	}
	/** Establece la distancia que falta hasta el checkpoint **/
	public void setDistanceNextCheck(float dist)
	{
		distanceNextCheck = dist;
	}
	/** Devuelve el nº de checkpoints que ha pasado el piloto **/
	public int getNumTriggers()
	{
		return numTriggers;
	}
	/** Establece el nº de checkpoints que ha pasado el piloto **/
	public void setNumTriggers(int num)
	{
		numTriggers = num;
	}
	public string getName()
	{
		return name;
	}
	public bool isIA()
	{
		return ia;
	}
	public void setIA(bool b = true)
	{
		ia = b;
	}
	public GameObject getVehicle()
	{
		return vehicle;
	}
	public void setRank(int num)
	{
		rank = num;
	}
	public void setLap(int num)
	{
		lap = num;
	}
	public int getRank()
	{
		return rank;
	}
	public int getLap()
	{
		return lap;
	}
	public void addLap()
	{
		lap++;
	}
	public void setTime(float t = 0.0f)
	{
		time = t;
	}
	public void addTime(float t)
	{
		time += t;
	}
	public float getTime()
	{
		return time;
	}
	public void setTimeLap(float t = 0.0f)
	{
		timeLap = t;
	}
	public void addTimeLap(float t)
	{
		timeLap += t;
	}
	public float getTimeLap()
	{
		return timeLap;
	}
	/** Da por finalizada la carrera **/
	public void endRace()
	{
		finishedRace = true;
	}
	public bool isFinished()
	{
		return finishedRace;
	}
	public bool isActive()
	{
		return active;
	}
	public void setActive(bool b)
	{
		active = b;
	}
	/** Devuelve el mejor tiempo de la vuelta **/
	public float getBestTimeStage()
	{
		// Callers see -1 rather than Infinity when no lap has been recorded.
		if(bestTimeStage == Mathf.Infinity)
			return -1.0f;
		return bestTimeStage;
	}
	/** Establece el mejor tiempo **/
	public bool setBestTimeStage()
	{
		// Strictly greater, so a lap that ties the current best returns false and is not a new
		// best.
		if(bestTimeStage > timeLap)
		{
			bestTimeStage = timeLap;
			return true;
		}
		return false;
	}
	/** Establece el mejor tiempo **/
	public void setBestTimeStage(float time)
	{
		bestTimeStage = time;
	}
	/** Devuelve el mejor tiempo de la carrera **/
	public float getBestTime()
	{
		return bestTime;
	}
	/** Establece el mejor tiempo de la carrera **/
	public bool setBestTime()
	{
		// Updates the per-lap best first, so both bests take the same timeLap; the return value
		// only reflects bestTime.
		setBestTimeStage();
		// The -1 check lets the first lap through even though -1 is smaller than any real time.
		if(bestTime == -1.0f || timeLap < bestTime)
		{
			bestTime = timeLap;
			return true;
		}
		return false;
	}
	/** Establece el mejor tiempo **/
	public void setBestTime(float time)
	{
		bestTime = time;
	}
	/** Comprueba si el piloto ha sido eliminado de la carrera **/
	public bool isEliminated()
	{
		return eliminated;
	}
	/** Establece si el piloto ha sido eliminado o no de la carrera **/
	public void setEliminated(bool b = true)
	{
		eliminated = b;
	}
	/** Establece si el piloto está usando el turbo **/
	public void SetOnTurbo(bool b)
	{
		onTurbo = b;
	}
	/** Comprueba si el piloto está usando el turbo o no **/
	public bool OnTurbo()
	{
		return onTurbo;
	}
}
