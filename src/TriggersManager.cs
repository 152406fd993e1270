using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One track trigger entry, where typeScale 0 marks triggers that scaleTriggers fits to the ground
/// and 1 marks triggers left at prefab height.
/// </summary>
public struct Trigger
{
    public int typeScale;
    public GameObject trigger;
    /// <summary>
    /// Only the x2 branch of addTrigger sets this flag to true.
    /// </summary>
    public bool triggerRespawnSpline;

    public void setTriggerValues(int _type, GameObject _trigger, bool spline)
    {
        typeScale = _type;
        trigger = _trigger;
        triggerRespawnSpline = spline;
    }
}

//GESTIONA LOS TRIGGERS DE TRACK (CHECKPOINTS) Y DE TURBO
public class TriggersManager : MonoBehaviour {
	private int numTrack = 0;
    private int numTurbo = 0;
	/// <summary>
	/// Keys follow the pattern "TriggerTrack_" plus a 1-based counter, and getNextCheckpoint,
	/// getLastCheckpoint and getXCheckpoint rebuild keys from that number.
	/// </summary>
	private Dictionary<string, Trigger> triggers = new Dictionary<string, Trigger>();
	/// <summary>
	/// Keys carry a "(Clone)" suffix, so lookups and deleteTrigger must append it.
	/// </summary>
	public Dictionary<string, GameObject> triggersTurbo = new Dictionary<string, GameObject>();

    public int GetNumTriggers()
    {
        return triggers.Count;
    }

	
    #region Singleton
    private static TriggersManager _instance = null;
    /// <summary>
    /// If no instance exists, a new GameObject with this component is created on first access, so
    /// reading Instance never returns null.
    /// </summary>
    public static TriggersManager Instance
    { get {
            if (_instance == null)
            {
                GameObject singleton = new GameObject();
                _instance = singleton.AddComponent<TriggersManager>();
                singleton.name = "(singleton) " + typeof( TriggersManager).ToString ();
            }
            return _instance;
       }
     }
    #endregion
	
	/// <summary>
	/// An auto checkpoint mesh is placed on every track number that is a multiple of this value,
	/// for example tracks 7, 14 and 21.
	/// </summary>
	public int numAutoTriggers = 7;
	public List<AutoTrigger>autoTriggers = new List<AutoTrigger>();

    public int getAutoTriggersSize(){
        return autoTriggers.Count;
    }

    public GameObject getAutoTrigger(int pos){
        return autoTriggers[pos].trigger;
    }
	
	//genera un trigger dependiendo del tipo que indiquemos (track o turbo).
	public void addTrigger(string type, string name, Vector3 position, Quaternion rotation, bool scale = false)
	{
		// "track"
		if (type == "track")
		{
			// The counter is raised before the name is built, so the first track trigger is
			// "TriggerTrack_1".
			numTrack++;
			string nameTrigger = "TriggerTrack_"+numTrack;
            int typeScale;
            string prefab;
            bool bSpline = false;
            // Any hose piece gets the hose prefab, except the six underground In and InOut
            // variants, which fall through to the later checks.
            if (name.Contains("t_e_hose") && name != "t_e_hose_In_ug" && name != "t_e_hose_InOut_ug" && name != "t_e_hose_l_In_ug" && name != "t_e_hose_l_InOut_ug" && name != "t_e_hose_r_In_ug" && name != "t_e_hose_r_InOut_ug")
            {
                typeScale = 1;
                prefab = "genericTrigger_hose";
            }
            else if (TracksManager.Instance.x2NameSpecialTrigger(name))
            {
                typeScale = 0;
                prefab = "genericTrigger_x2";
                bSpline = true;
            }
            else if (TracksManager.Instance.tunnelNameSpecialTrigger(name))
            {
                typeScale = 1;
                prefab = "genericTrigger_O";
            }
            else if ((name.Contains("t_e_O") && name != "t_e_O_IN") || (name == "t_e_mystic_track_2") || (name == "t_e_corkscrew"))
            {
                typeScale = 1;
                prefab = "genericTrigger_O";
            }
            else if (name.Contains("t_e_nebula_3_1_ug"))
            {
                prefab = "genericTrigger_nebula_3_1";
                typeScale = 1;
            }
            else if (name.Contains("t_e_mystic_track_3"))
            {
                prefab = "genericTrigger_MT_3";
                typeScale = 1;
            }
            else if (name.Contains("t_e_corkscrew"))
            {
                prefab = "genericTrigger_corkscrew";
                typeScale = 1;
            }
            else
            {
                typeScale = 0;
                prefab = "genericTrigger";
            }

			GameObject trigger = Resources.Load(prefab) as GameObject;			
			trigger = Instantiate(trigger,position,rotation)as GameObject;
			trigger.name = nameTrigger;
            // When requested, the collider height is cut to 30 percent, for example a height of 10
            // becomes 3.
            if (scale)
            {
                Vector3 volumen = trigger.GetComponent<BoxCollider>().size;
                volumen.y = volumen.y * 0.3f;
                trigger.GetComponent<BoxCollider>().size = volumen;
            }
            Trigger t;
            t = new Trigger();
            t.setTriggerValues(typeScale, trigger, bSpline);
            // Dictionary.Add throws on a duplicate key, so deleting a track without lowering the
            // counter in step would cause the next add to fail.
            triggers.Add(nameTrigger,t);
		}
        // "turbo"
		else if (type == "turbo")
		{
		    numTurbo++;
            string nameTrigger = "TriggerTurbo_" + numTurbo;
            GameObject trigger = Resources.Load("turboTrigger") as GameObject;
            // The name is set on the loaded prefab asset before instantiation, so the clone
            // receives that name plus "(Clone)".
            trigger.name = nameTrigger;
            trigger = Instantiate(trigger, position, rotation) as GameObject;
            triggersTurbo.Add(nameTrigger+"(Clone)", trigger);
		}
		//Si no es ninguno de los anteriores, debuggeamos que el tipo que nos han indicado no esta creado
		else
		{
			Debug.Log("El tipo trigger que quieres crear no existe");
		}
	}
	
	//Devuelve un gameObject trigger de un tipo concreto, util para otros scripts que necesiten saber algun dato del triger en sí
	public GameObject getTriggerGameObject(string type, string name)
	{
		if (type == "track")
		{
			if (triggers.ContainsKey(name))
			{
                return  triggers[name].trigger;
			}
			return null;
		}
		else if (type == "turbo")
		{	
			if (triggersTurbo.ContainsKey(name))
			{
				return triggersTurbo[name];
			}
			return null;
		}
		else
		{
			Debug.Log("El tipo de trigger que quieres no existe");
			return null;
		}
	}
	//Devuelve un trigger de tipo track que su nombre sean el mismo que el pasado por parametro
	public Trigger getTriggerCheckpoint(string type, string name)
	{
		Trigger t;
        t = new Trigger();
		// For an unknown name or type, a default Trigger is returned with a null trigger and
		// typeScale 0, so callers must check the trigger field.
		if (type == "track")
		{
			if (triggers.ContainsKey(name))
			{
                t = triggers[name];
			}
			else
			{
				Debug.LogError("NO EXISTE EL TRIGGER");
			}
		}
		else
		{
			Debug.LogError("ESTA PIDIENDO TRIGGER QUE NO ES DE CHECKPOINT");
		}
		return t;
	}
	//Devuelve el nombre del checkpoint siguiente al indicado
	public string getNextCheckpoint(string name)
	{
		// The name must be of the form "TriggerTrack_N", or Convert.ToInt32 throws. After the last
		// track the numbering wraps to 1, so with 5 tracks, 5 is followed by 1.
		int num = System.Convert.ToInt32(name.Replace("TriggerTrack_", string.Empty)) + 1;
		num = (num <= numTrack ) ? num : 1;
		return "TriggerTrack_" + num;
	}

    public string getSecondCheckpoint()
    {
        return "none";
    }

    //Devuelve el primer trigger del circuito.
    public string getFirstCheckpoint()
    {
        // Dictionary enumeration order is not guaranteed, so this returns some key rather than
        // necessarily "TriggerTrack_1". It returns "none" when there are no triggers.
        foreach (KeyValuePair<string, Trigger> entry in triggers)
        {
            return entry.Key;
        }
        return "none";
    }

    public GameObject getLastCheckpoint() 
    {
        // This assumes the numbers from 1 to Count are contiguous, and it throws
        // KeyNotFoundException if a middle trigger was removed.
        string index = "TriggerTrack_" + triggers.Count;
        return triggers[index].trigger;
    }

    public GameObject getXCheckpoint(int x) 
    {
        // x is zero-based here, so x = 0 returns "TriggerTrack_1".
        x++;
        string index = "TriggerTrack_" + x;
        return triggers[index].trigger;
    }

    public GameObject getXAutotrigger(int x)
    {
        Debug.Log(autoTriggers[x].trigger.name);
        return autoTriggers[x].trigger;
    }

	
	//Elimina un trigger
	public void deleteTrigger(string type, int number)
	{
		if (type == "TriggerTrack")
		{
			// The counter is lowered for any number, so this keeps the names consistent only when
			// the highest-numbered track is the one removed.
			numTrack--;
			string nametriger = type+"_"+number;
            GameObject go = triggers[nametriger].trigger;
            // The auto trigger must be detached before the GameObject is destroyed, so that the
            // comparison inside still matches it.
            deleteAutoTrigger(go);
			Destroy(triggers[nametriger].trigger);
			triggers.Remove(nametriger);
		}
        else if (type == "turbo")
        {
            numTurbo--;
            // The key is rebuilt as "TriggerTurbo_N(Clone)", matching how addTrigger stores turbo keys.
            string nameTrigger = "TriggerTurbo_" + number + "(Clone)";
            Destroy(triggersTurbo[nameTrigger]);
            triggersTurbo.Remove(nameTrigger);
        }
	}

    //Elimina el ultimo autotrigger si esta asociado al trigger indicado
    private void deleteAutoTrigger(GameObject trigger) 
    {
        // Only the last auto trigger is checked, and this throws ArgumentOutOfRangeException when
        // the list is empty.
        if (autoTriggers[autoTriggers.Count - 1].trigger == trigger) 
        {
            GameObject mesh = autoTriggers[autoTriggers.Count - 1].mesh;
            if(mesh){
                Destroy(mesh);
            }
            autoTriggers.RemoveAt(autoTriggers.Count - 1);
        }
    }

    //Devuelve la cantidad de tracks total
    public int getNumTracks()
    {
        return numTrack;
    }

    //Devuelve el numero de un trax concreto dado su nombre
    public int getNumOfTrack(string name)
    {
        return System.Convert.ToInt32(name.Replace("TriggerTrack_", string.Empty));
    }

    //Devuelve el número de un autotrigger segun el numero que le entre en la lista de autotriggers
    public int getNumOfAutoTrigger(int position)
    {
        // This also returns 0 for an empty list, the same value as a valid first track, so callers
        // cannot tell the two cases apart.
        if (autoTriggers.Count > 0)
        {
            GameObject auto = autoTriggers[position].trigger;
            int id = getNumOfTrack(auto.name);
            return id - 1;
        }
        else
        {
            return 0;
        }
    }

    //Devuelve el numero dle ultimo autotrigger de la lista (en numero)
    public int getNumLastAutoTrigger()
    {
        if (autoTriggers.Count > 0)
        {
            GameObject auto = autoTriggers[autoTriggers.Count - 1].trigger;
            int id = getNumOfTrack(auto.name);
            return id - 1;
        }
        else
        {
            return 0;
        }
    }

    //Añade un autotrigger cada numAutoTriggers tracks, o el indicado si se fuerza
	public void addAutoTrigger(string name, int num, bool force = false)
	{
        if (force) {
            // num is one-based and getXCheckpoint is zero-based, so num - 1 selects
            // "TriggerTrack_num". The forced entry has no mesh.
            GameObject trigger = getXCheckpoint(num-1);
            AutoTrigger t;t = new AutoTrigger();
            t.trigger = trigger;
            t.mesh = null;
            autoTriggers.Add(t);
        }else if (num % numAutoTriggers == 0 ) {
            // The checkpoint is placed on the track with number num.
            GameObject trigger = getXCheckpoint(num-1);
            string prefab;
            if(name.Contains("t_e_hose") && name != "t_e_hose_In_ug" && name != "t_e_hose_InOut_ug" && name != "t_e_hose_l_In_ug" && name != "t_e_hose_l_InOut_ug" && name != "t_e_hose_r_In_ug" && name != "t_e_hose_r_InOut_ug") {
               prefab = "Checkpoints/Checkpoint_hose";
            }else if (TracksManager.Instance.x2NameSpecialTrigger(name)) {
               prefab = "Checkpoints/Checkpoint_x2";
            }else if (TracksManager.Instance.tunnelNameSpecialTrigger(name)) {
               prefab = "Checkpoints/Checkpoint_O";
            }else if (((name.Contains("t_e_O_")) && (name != "t_e_O_IN"))) {
               prefab = "Checkpoints/Checkpoint_O";
            }
            else {
               prefab = "Checkpoints/Checkpoint";
            }
                

			GameObject t = Instantiate(Resources.Load(prefab), trigger.transform.position, trigger.transform.rotation)as GameObject;
			t.name = "Checkpoint_"+trigger.name;
			AutoTrigger a;
			a = new AutoTrigger();
			a.trigger = trigger;
			a.mesh = t;
			autoTriggers.Add(a);
            // The mesh is parented under this manager so that combineCheckpoints can static-batch
            // all the checkpoint meshes together.
            t.transform.parent = this.transform;
		}
	}

    //Combina las mallas de los checkpoints para mejorar el rendimiento
    public void combineCheckpoints()
    {
        // This should run after every checkpoint mesh exists. Static batching marks them static,
        // so they should not be moved afterwards.
        StaticBatchingUtility.Combine(transform.gameObject);
    }

    //Elimina el ultimo autotrigger si ya no corresponde segun el tamaño del circuito
    public void deleteLastAutoCheckpoint() {
        int s = TracksManager.Instance.getCircuitSize() % numAutoTriggers;
        // The last entry is kept when the circuit size is a multiple of numAutoTriggers, or when
        // the track count is past 2 beyond a multiple. The first entry is never removed.
        if ((s == 0) || (numTrack % numAutoTriggers > 2)) {
            return;
        } else{
            int index = autoTriggers.Count;
            if (index > 1) {
                GameObject autot = autoTriggers[index - 1].mesh;
                if (autot) {
                    Destroy(autot);
                }
                autoTriggers.RemoveAt(index - 1);
            }
        }

    }

    //Metodo que chequea si corresponde un check pointer en esa posicion tras borrar un trigger, se mete en el borrado
    public void restoreAutoTriggerDeletedByMeta(int numTracks) {
        int nAutoTriggers = autoTriggers.Count;
        // For example, 15 tracks with a step of 7 give an expected 3 entries. If fewer exist, one
        // is added at track count × 7.
        int n = (numTracks/numAutoTriggers) + 1;
        if (n > nAutoTriggers) {
            // An empty name selects the default checkpoint prefab.
            addAutoTrigger("", nAutoTriggers*numAutoTriggers ,false);
        }
    }

    public int amountAutoTriggers()
    {
        return autoTriggers.Count;
    }

	//Esta funcion calcula las alturas de los trigger para que queden en las muestras reales del suelo.
	public void scaleTriggers()
	{
        foreach (KeyValuePair<string, Trigger> entry in triggers)
        {
            Trigger t;
            t = entry.Value;
            if (t.typeScale == 0)
            {
                GameObject go = t.trigger;
                BoxCollider bc = go.GetComponent<BoxCollider>();
                float triggerScaleSize = bc.size.y;
                List<Ray> rays = new List<Ray>();
                // These four corner origins and the centre one are each raised 2 units along the
                // trigger's up axis, and every ray is cast upward.
                Vector3 centro = go.transform.position + go.transform.right * -1.0f * bc.size.x / 2.0f + go.transform.forward * bc.size.z / 2.0f + go.transform.up * 2.0f;
                Ray rC = new Ray(centro, go.transform.up);
                rays.Add(rC);
                Vector3 centro2 = go.transform.position + go.transform.right * bc.size.x / 2.0f + go.transform.forward * bc.size.z / 2.0f + go.transform.up * 2.0f;
                Ray rC2 = new Ray(centro2, go.transform.up);
                rays.Add(rC2);
                Vector3 centro3 = go.transform.position + go.transform.right * -1.0f * bc.size.x / 2.0f + go.transform.forward * -1.0f * bc.size.z / 2.0f + go.transform.up * 2.0f;
                Ray rC3 = new Ray(centro3, go.transform.up);
                rays.Add(rC3);
                Vector3 centro4 = go.transform.position + go.transform.right * bc.size.x / 2.0f + go.transform.forward * -1.0f * bc.size.z / 2.0f + go.transform.up * 2.0f;
                Ray rC4 = new Ray(centro4, go.transform.up);
                rays.Add(rC4);
                Vector3 centro5 = go.transform.position + go.transform.up * 2.0f;
                Ray rC5 = new Ray(centro5, go.transform.up);
                rays.Add(rC5);

                RaycastHit hitRaycast;
                int lenght = rays.Count;
                bool isLoop = false;
                for (int i = 0; i < lenght; i++)
                {
                    // The hit struct is not reset between iterations, so after a miss it may still
                    // hold an earlier hit.
                    Physics.Raycast(rays[i], out hitRaycast,100.0f);
                    if (hitRaycast.transform != null)
                    {
                        if (hitRaycast.transform.tag == "Tracks" || hitRaycast.transform.tag == "Vallas")
                        {
                            float dist = Vector3.Distance(hitRaycast.point, rays[i].origin);
                            // The height shrinks to the nearest tagged hit. A miss or a farther
                            // hit leaves it at the collider's current size.
                            if (dist < triggerScaleSize)
                            {
                                triggerScaleSize = dist;
                                if (hitRaycast.collider.name.Contains("loop"))
                                {
                                    isLoop = true;
                                }
                                else
                                {
                                    isLoop = false;
                                }
                            }
                        }
                    }
                }
                //Grupo de condiciones que he ido poniendo para evitar que en las uniones de tracks se detecte suelo que no queremos por los alrededores del triggetr
                if (isLoop)
                {
                    // Loop hits are halved, so a hit at 8 units gives a height of 4.
                    triggerScaleSize = triggerScaleSize * 0.5f;
                }
                Vector3 tamano2 = bc.size;
                tamano2.y = triggerScaleSize;
                bc.size = tamano2;
                Vector3 centro1 = bc.center;
                // The centre is placed at half the height, so the box spans from its base up to
                // the new height.
                centro1.y = tamano2.y / 2.0f;
                bc.center = centro1;
            }
        }
	}

    //Activa el efecto del mesh del autotrigger en caso de que tuviera uno
    public void ActivateAutoTriggerMeshFX(int index) {
        // index is a position in the list, and any out-of-range value throws. An entry with no
        // mesh is skipped.
        GameObject mesh = autoTriggers[index].mesh;
        if (mesh)
        {
            mesh.transform.GetComponent<CheckpointFX>().ActivateCheckpoint();
        }
    }

}
