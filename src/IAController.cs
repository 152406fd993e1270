/*
 * Drives an AI car along points of a spline that TracksManager supplies, with the spline picked at
 * random. Each frame it turns raycast readings into a throttle value and a steering value. Update
 * casts a pitch-sweeping forward ray, a fixed forward ray and one side ray, and sets the fuel,
 * breaking, left, right and evitarRacer fields. FixedUpdate reads those fields, moves on to the
 * next spline point once it is within a speed-dependent reach, and writes h_value and v_value,
 * which getHval and getVval return. Flags read in FixedUpdate are those left by the most recent
 * Update. Difficulty scaling is passed through to CarSimpleController.
 */
using UnityEngine;

public class IAController : MonoBehaviour {

	/// <summary>
	/// Index of the current target point on the selected spline; Start and resetActualPoint begin
	/// at 1, and a switch to a new spline restarts at 0.
	/// </summary>
	public int actual_point=1;
	private Vector3 point_pos;
	private bool fuel;
	private bool breaking;
    private bool left;
    private bool right;
    private float h_value;
	private float v_value;
	/// <summary>
	/// min_vel/max_vel and min_distance/max_distance define a straight-line map from forward speed
	/// to reach distance, e.g. speed 125 gives (70-45)/(150-100)*(125-100)+45 = 57.5.
	/// </summary>
	public int min_vel = 100;
    public int min_distance = 45;
    public int max_vel = 150;
	public int max_distance = 70;
	public float centerOffset = 2f;
    public float lateralOffset = 1.5f;
    /// <summary>
    /// Degree limits of the forward ray's pitch sweep around the car's right axis; center_angle4 is
    /// the fixed pitch of the second forward ray.
    /// </summary>
    public float center_angle = 0.45f;
    public float center_angle3 = 2f;
    public float center_angle4 = 4f;
    public float lateral_angle = 30f;
    public float center_size = 350f;
    public float center_size4 = 200f;
    public float lateral_size = 4f;
    /// <summary>
    /// Thresholds on the lateral ratio relativePoint.x / distance: at or above angulo_frenado the
    /// car brakes, at or above angulo_release it coasts, and past angulo_giro it steers.
    /// </summary>
    public float angulo_frenado = 0.8f;
    public float angulo_release = 0.6f;
    public float angulo_giro = 0.1f;
    /// <summary>
    /// Current pitch of the sweeping ray, in degrees; it advances in Update only on frames where
    /// that ray made no decision.
    /// </summary>
    private float actual_angle = 0.7f;
	public float multiply=3f;
    /// <summary>
    /// Forward-speed limits above which the car coasts or brakes ahead of brake, curve and jump
    /// pieces.
    /// </summary>
    public float centerVelBrakeCurve = 123f;
    public float centerVelBrakeCurveLong = 160f;
    /// <summary>
    /// Distances from the ray origin to a barrier hit: below valla_min the car brakes, and below
    /// valla_max it coasts.
    /// </summary>
    public float valla_min = 32f;
    public float valla_max = 62f;

    private Transform initrans;
    /// <summary>
    /// Sideways shift of the forward rays' origin; at 0 they start on the car's centre line.
    /// </summary>
    private float actual_angle2 = 0;

    /// <summary>
    /// Distance to another racer's hit point below which the car starts dodging.
    /// </summary>
    public float d_evitar_racer = 15f;
    public float d_rebufo_racer = 50f;
    private bool touch_racer = false;
    /// <summary>
    /// evitandoTiempo is the countdown in seconds before a dodge ends; evitarRacer is the dodge
    /// side, -1, 0 (none) or +1.
    /// </summary>
    private float evitandoTiempo = 2f;
    private float evitarRacer = 0;

    /// <summary>
    /// World position of the steering target after any dodge offset, drawn as the red gizmo.
    /// </summary>
    private Vector3 temp = new Vector3();
    /// <summary>
    /// When set, FixedUpdate drops all steering and applies reverse input until forward speed falls
    /// to 30.
    /// </summary>
    public bool death = false;
    /// <summary>
    /// When false, steering output is forced to 0.
    /// </summary>
    public bool direction = false;


    private CarSimpleController csc;
    public int pathSelected;
    /// <summary>
    /// Random.Range with integers excludes the upper bound, so this yields an index from 0 to
    /// GetNumSplines()-1.
    /// </summary>
    private void SetPathSelected()
    {
        this.pathSelected = UnityEngine.Random.Range(0, TracksManager.Instance.GetNumSplines());
    }


    void Start () {
        SetPathSelected();
        this.point_pos = TracksManager.Instance.getSplinePoint(this.pathSelected,this.actual_point);
        string name = this.transform.name;
        name = name.Replace("(Clone)", string.Empty);

        this.csc = GetComponent<CarSimpleController>();
    }

    /// <summary>
    /// Parses the integer after the last ")_" in a track object's name, e.g. "Track(Clone)_12"
    /// gives 12; a name without that marker gives 0, and a non-numeric suffix makes Convert.ToInt32
    /// throw.
    /// </summary>
    private int GetTrackId(string name)
    {
        int pos = name.LastIndexOf(")_");
        if (pos == -1)
        {
            return 0;
        }
        pos += 2;
        string id2 = name.Substring(pos);
        return System.Convert.ToInt32(id2);
    }

	void Update () {

		//YO QUIERO ACELERAR
		this.fuel = true;

		//NO ESTOY FRENANDO
		this.breaking = false;

		// Rotates forward by actual_angle degrees about the car's right axis, so the ray's pitch
		// changes as the sweep advances from frame to frame.
		Vector3 left_direction = Quaternion.AngleAxis(actual_angle, this.transform.right)*this.transform.forward;
		Vector3 straight_direction = Quaternion.AngleAxis(this.center_angle4, this.transform.right)*this.transform.forward;

		Vector3 origin = this.transform.position + this.transform.forward * this.centerOffset + this.transform.right * actual_angle2;
		Ray r = new Ray (origin, left_direction);
        Ray straight_r = new Ray(origin, straight_direction);

        Debug.DrawLine (r.origin, r.origin + r.direction * this.center_size);
        Debug.DrawLine(straight_r.origin, straight_r.origin + straight_r.direction * this.center_size);

        // Side rays are yawed by plus and minus lateral_angle about the up axis and start
        // lateralOffset to either side of the nose.
        Vector3 right_direction = Quaternion.AngleAxis(this.lateral_angle, this.transform.up)*this.transform.forward;
		Vector3 origin_right = this.transform.position + this.transform.forward * this.centerOffset + this.transform.right * this.lateralOffset;
		Ray r_Right = new Ray(origin_right, right_direction);

        Vector3 left2_direction = Quaternion.AngleAxis(-this.lateral_angle, this.transform.up)*this.transform.forward;
        Vector3 origin_left = this.transform.position + this.transform.forward * this.centerOffset - this.transform.right * this.lateralOffset;
        Ray r_Left = new Ray(origin_left, left2_direction);

		// Converts the rigidbody velocity into local space, so z is the forward speed and is
		// negative when reversing.
		Vector3 velocity = this.transform.InverseTransformDirection (this.transform.GetComponent<Rigidbody> ().velocity);
		float speed = velocity.z;

		//LANZO EL RAYO
		RaycastHit[] rh = Physics.RaycastAll(r, this.center_size);
		// Records whether the sweeping ray produced a throttle decision; if it did not, the sweep
		// advances further down.
		bool efecto = false;
		this.touch_racer = false;
        // The slipstream flag is cleared every frame and set again only while a racer stays within
        // CarSimpleController's range and the speed is at least its slipstream speed.
        csc.bRebufo = false;
		if (rh.Length!=0)
		{
            int id_c = -1;
		
			float mind_c = Mathf.Infinity;
            float minDRacer = Mathf.Infinity;

            for (int i = 0; i < rh.Length; i++)
            {
                if (rh[i].transform.tag == "Tracks" || rh[i].transform.tag == "Vallas" || rh[i].transform.tag == "Obstacle")
                {
                    // Distance is measured from the car's position here, but from the ray origin
                    // in the racer branch below.
                    float d = Vector3.Distance(this.transform.position, rh[i].point);
                    if (d < mind_c)
                    {
                        mind_c = d;
                        id_c = i;
                    }
               }
                else if (rh[i].transform.tag == "Racer")
                {
                    
                    float dRacer = Vector3.Distance(rh[i].point, origin);
                    if (dRacer < csc.d_rebufo_racer && speed >= csc.speedRebufo)
                    {
                        csc.bRebufo = true;
                        // Dodging starts only when closer than d_evitar_racer and faster than the
                        // other car's forward speed in its own local space.
                        if (dRacer < d_evitar_racer && speed > rh[i].transform.InverseTransformDirection(rh[i].transform.GetComponent<Rigidbody>().velocity).z)
                        {
                            touch_racer = true;
                            evitandoTiempo = 2f;
                            // Random.Range(0,2) gives 0 or 1, and *2-1 maps that to -1 or +1; the
                            // side is chosen once and kept until the dodge ends.
                            if (evitarRacer == 0)
                                evitarRacer = UnityEngine.Random.Range(0, 2) * 2 - 1;
                        }

                    }
                }

            }

           
            // Nearest track piece, barrier or obstacle; an Obstacle hit matches no branch below,
            // so it only hides hits that lie farther away.
            if (id_c >= 0)
            {
            //Viene un circuito
                RaycastHit hit = rh[id_c];

                if (hit.transform.tag == "Vallas")
                {
                    float d = Vector3.Distance(origin, hit.point);
                    // Barriers matter only above 0.75 of centerVelBrakeCurve (92.25 at default
                    // values). Beyond valla_max no input changes, but efecto still freezes the
                    // sweep.
                    if (speed > centerVelBrakeCurve*0.75f)
                    {
                        if (d < valla_min)
                        {
                            Debug.DrawRay(r.origin, r.direction * center_size, Color.red);
                            this.breaking = true;
                            this.fuel = false;
                        }
                        else if (d < valla_max)
                        {
                            this.breaking = false;
                            this.fuel = false;
                            Debug.DrawRay(r.origin, r.direction * center_size, Color.blue);
                        }
                        efecto = true;
                    }
                    
                }
                
                else if (hit.transform.tag == "Tracks")
                {
                    string id = hit.transform.name;

                    int track_id = this.GetTrackId(id);
                    // The index comes from the hit object's name; unlike the second ray, this path
                    // does not check it against the list size.
                    TrackType type = TracksManager.Instance.circuit_tracks[track_id].getTrackType();
                    
                    
                    if (type == TrackType.brake && speed > centerVelBrakeCurve)
                    {
                        efecto = true;
                        this.breaking = false;
                        this.fuel = false;
                        Debug.DrawRay(r.origin, r.direction * center_size, Color.blue);
                    }
                    else if (type == TrackType.curve && speed > centerVelBrakeCurveLong)
                    {
                        efecto = true;
                        this.breaking = false;
                        this.fuel = false;
                        Debug.DrawRay(r.origin, r.direction * center_size, Color.blue);
                    }
                    else if (type == TrackType.jump && speed>centerVelBrakeCurve)
                    {
                        // The piece after the last one wraps to index 0.
                        int nextTrack = (track_id+1 >= TracksManager.Instance.circuit_tracks.Count)?0:track_id+1;
                        type = TracksManager.Instance.circuit_tracks[nextTrack].getTrackType();
                        if (type == TrackType.brake)
                        {
                            efecto = true;
                            this.breaking = false;
                            this.fuel = false;
                            Debug.DrawRay(r.origin, r.direction * center_size, Color.blue);
                        }
                    }
                    
                }

            }

            // The dodge countdown runs only on frames where the sweeping ray hit something and no
            // racer was close. Two seconds of this clears evitarRacer.
            if (!touch_racer && evitarRacer != 0)
            {
                evitandoTiempo -= Time.deltaTime;
                if (evitandoTiempo <= 0)
                {
                    evitandoTiempo = 2f;
                    evitarRacer = 0;
                }
            }
            
		}

		if (!efecto)
		{
			// Sweeps at multiply degrees per second and wraps back to center_angle; at default
			// values it runs from 0.45 to 2 in about 0.52 s.
			actual_angle+=Time.deltaTime*multiply;
			if(actual_angle>center_angle3)
				actual_angle=center_angle;
		}




        // The fixed-pitch ray runs after the sweeping ray, so its decisions overwrite fuel and
        // breaking set above.
        RaycastHit[] rl = Physics.RaycastAll(straight_r, this.center_size);
        if (rl.Length != 0)
        {
            int id_c = -1;
            float mind_c = Mathf.Infinity;

            for (int i = 0; i < rl.Length; i++)
            {
                if (rl[i].transform.tag == "Tracks" || rl[i].transform.tag == "Vallas")
                {
                    float d = Vector3.Distance(this.transform.position, rl[i].point);
                    if (d < mind_c)
                    {
                        mind_c = d;
                        id_c = i;
                    }
                }
            }

            if (id_c >= 0)
            {
                //Viene un circuito
                RaycastHit hit = rl[id_c];

                if (hit.transform.tag == "Vallas")
                {

                }
                else if (hit.transform.tag == "Tracks")
                {
                    string id = hit.transform.name;
                   
                    int track_id = this.GetTrackId(id);

                    // An out-of-range id leaves Update at this point, skipping the side-ray
                    // checks, so left and right keep the previous frame's values.
                    if (TracksManager.Instance.circuit_tracks.Count <= track_id)
                        return;

                    TrackType type = TracksManager.Instance.circuit_tracks[track_id].getTrackType();

                    // Fast into a brake piece: coast if a curve follows it, otherwise brake.
                    if (type == TrackType.brake)
                    {
                        if (speed > centerVelBrakeCurve)
                        {
                            int nextTrack = (track_id + 1 >= TracksManager.Instance.circuit_tracks.Count) ? 0 : track_id + 1;
                            type = TracksManager.Instance.circuit_tracks[nextTrack].getTrackType();
                            if (type == TrackType.curve)
                            {
                                this.breaking = false;
                                this.fuel = false;
                                Debug.DrawRay(straight_r.origin, straight_r.direction * center_size, Color.blue);
                            }
                            else
                            {
                                this.breaking = true;
                                this.fuel = false;
                                Debug.DrawRay(straight_r.origin, straight_r.direction * center_size, Color.red);
                            }

                        }

                    }
                    else if (type == TrackType.curve)
                    {
                        // Fast into a curve: if another curve follows, coast only above
                        // centerVelBrakeCurveLong; otherwise brake.
                        if (speed > centerVelBrakeCurve)
                        {
                            int nextTrack = (track_id + 1 >= TracksManager.Instance.circuit_tracks.Count) ? 0 : track_id + 1;
                            type = TracksManager.Instance.circuit_tracks[nextTrack].getTrackType();
                            if (type == TrackType.curve)
                            {
                                //Seguir hacia adelante
                                if (speed > centerVelBrakeCurveLong)
                                {
                                    this.fuel = false;
                                    this.breaking = false;
                                    Debug.DrawRay(straight_r.origin, straight_r.direction * center_size, Color.blue);
                                }
                            }
                            else
                            {
                                this.breaking = true;
                                this.fuel = false;
                                Debug.DrawRay(straight_r.origin, straight_r.direction * center_size, Color.red);
                            }

                        }
                    }
                    else if (type == TrackType.jump)
                    {
                        // A jump followed by a brake piece makes the car brake when above
                        // centerVelBrakeCurve.
                        int nextTrack = (track_id + 1 >= TracksManager.Instance.circuit_tracks.Count) ? 0 : track_id + 1;
                        type = TracksManager.Instance.circuit_tracks[nextTrack].getTrackType();
                        if (type == TrackType.brake && speed > centerVelBrakeCurve)
                        {
                            this.breaking = true;
                            this.fuel = false;
                            Debug.DrawRay(r.origin, r.direction * center_size, Color.blue);
                        }
                    }

                }

            }

        }

        // Only the side toward which the last FixedUpdate steered is probed for a barrier within
        // lateral_size.
        this.right = this.left = false;

        if (h_value < 0)
        {
            rl = Physics.RaycastAll(r_Left, this.lateral_size);
            if (rl.Length != 0)
            {
                int id_l = -1;
                float mind_l = Mathf.Infinity;
                for (int i = 0; i < rl.Length; i++)
                {
                    if (rl[i].transform.tag == "Vallas")
                    {
                        float d = Vector3.Distance(this.transform.position, rl[i].point);
                        if (d < mind_l)
                        {
                            mind_l = d;
                            id_l = i;
                        }
                    }
                }
                if (id_l >= 0)
                {
                    this.left = true;
                }
            }
        }
        else if (h_value > 0)
        {
            rl = Physics.RaycastAll(r_Right, this.lateral_size);
            if (rl.Length != 0)
            {
                int id_r = -1;
                float mind_r = Mathf.Infinity;
                for (int i = 0; i < rl.Length; i++)
                {
                    if (rl[i].transform.tag == "Vallas")
                    {
                        float d = Vector3.Distance(this.transform.position, rl[i].point);
                        if (d < mind_r)
                        {
                            mind_r = d;
                            id_r = i;
                        }
                    }
                }
                if (id_r >= 0)
                {
                    this.right = true;
                }
            }
        }


    }

    void FixedUpdate()
    {

        float max_angle = 0;

        Vector3 velocity = this.transform.InverseTransformDirection (this.transform.GetComponent<Rigidbody> ().velocity);
		float speed = velocity.z;

        // The death state returns before any path following happens.
        if (this.death)
        {
            this.v_value = this.h_value = 0;
            if (speed > 30f)
                this.v_value = -1f;
            return;
        }


        // Reach grows with speed and is clamped to [min_distance, max_distance]; at speed 50 the
        // line gives 20, which the clamp raises to 45.
        max_angle = (max_distance - min_distance)*1.0f/(max_vel - min_vel)*(speed-min_vel)+min_distance;
		max_angle = Mathf.Clamp (max_angle, (float) this.min_distance, (float) this.max_distance);

        Vector3 relativePoint = new Vector3 ();

		h_value = 0;
		v_value = 1;

		// Target in local space; its length is the distance used both for the reach test and for
		// the steering ratio.
		relativePoint = this.transform.InverseTransformPoint (point_pos.x, point_pos.y, point_pos.z);
		float distance = Vector3.Magnitude (relativePoint);

	
		
		if (distance <= max_angle) {
			// At the end of the spline a new random path is chosen and followed from point 0.
			if (this.actual_point + 1 >= TracksManager.Instance.getSplineSize(this.pathSelected))
            {
                this.SetPathSelected();
                this.actual_point = 0;
            }
            else
				this.actual_point++;

            this.point_pos = TracksManager.Instance.getSplinePoint(this.pathSelected,this.actual_point);
			relativePoint = this.transform.InverseTransformPoint (point_pos.x, point_pos.y, point_pos.z);
		
		}

        // Throttle starts from the flags that Update set: brake -1, fuel +1, otherwise 0.
        if (this.breaking)
            this.v_value = -1.0f;
        else if (this.fuel)
            this.v_value = 1.0f;
        else
            v_value = 0.0f;

        // If a barrier was detected on the side the car is dodging toward, the dodge switches to
        // the other side.
        if (right && evitarRacer==1f)
        {
            evitarRacer = -1f;
        }
        else if (left && evitarRacer==-1f)
        {
            evitarRacer = 1f;
        }

        if (evitarRacer != 0)
        {
            // Shifts the target 7 units sideways in car space toward the dodge side.
            relativePoint.x += evitarRacer*7f;
        }

        temp = this.transform.TransformPoint(relativePoint);


        float angle = 0;

        //Mirar si el punto esta en el objetivo
        angle = relativePoint.x / distance;


      

        // Only full throttle is reduced: with default values, |angle| 0.7 coasts and 0.85 brakes.
        if (this.v_value == 1f)
        {
            if (Mathf.Abs(angle) >= this.angulo_frenado)
            {
                this.v_value = -1f;
            }
            else if (Mathf.Abs(angle) >= this.angulo_release)
            {
                this.v_value = 0f;
            }
        }

        // Reduces steering to -1, 0 or +1, with a dead zone of plus or minus angulo_giro.
        if (angle > this.angulo_giro)
        {
            angle = 1;
        }
        else if (angle < -this.angulo_giro)
        {
            angle = -1;
        }
        else
        {
            angle = 0;
        }
        this.h_value = angle;

        // Cancels a turn toward a side where the side ray found a barrier.
        if(angle == 1)
        {
            if (right)
                h_value = 0;
        }
        else if (angle == -1)
        {
            if (left)
                h_value = 0;
        }
        else
        {
            this.h_value = angle;
        }

        // While another racer is close, steering goes fully to the dodge side, overriding the
        // barrier check.
        if (touch_racer)
        {
            this.h_value = evitarRacer;
        }

        if (!this.direction)
            this.h_value = 0;


    }

    /// <summary>
    /// Returns the value from the latest FixedUpdate.
    /// </summary>
    public float getHval()
    {
        return this.h_value;
    }

    public float getVval()
    {
        return this.v_value;
    }

    /// <summary>
    /// Expresses world up in car space; its x sign shows which way the car is rolled. Beyond plus
    /// or minus 0.15 the method returns the counter-rotation -1 or +1.
    /// </summary>
    public float getAirRotation2 ()
	{
		Vector3 chatarra_up = this.transform.InverseTransformDirection (Vector3.up);
		chatarra_up.z = 0;
		
		float angle = chatarra_up.x;
		if (angle > 0.15f)
		{
			return -1;
		}
		//Si esta con movimiento en negativo, girar hacia la derecha
		else if (angle < -0.15f)
		{
			return 1;
		}
		//Si esta mirando hacia el circuito
		else
		{
			return 0;
		}
		
	}


	
	/// <summary>
	/// Blue marks the spline target and red marks the dodge-adjusted steering target.
	/// </summary>
	public void OnDrawGizmos()
    {
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(this.point_pos,new Vector3(5,5,5));
        Gizmos.color = Color.red;
        Gizmos.DrawCube(this.temp, new Vector3(5, 5, 5));
    }


    /// <summary>
    /// Moves to point id on the current path without changing pathSelected.
    /// </summary>
    public void setSplinePointRespawn(int id)
    {
        this.actual_point = id;
        this.point_pos = TracksManager.Instance.getSplinePoint(this.pathSelected,this.actual_point);
    }

    /// <summary>
    /// Writes directly into CarSimpleController; IADifficulty calls this every frame.
    /// </summary>
    public void updateValuesFromDifficulty(float _mSpeed, float _mxRotation, float _mnRotation)
    {
        csc.maxSpeed = _mSpeed;
        csc.max_rotation_factor = _mxRotation;
        csc.min_rotation_factor = _mnRotation;
        
    }

    /// <summary>
    /// Restarts at point 1 of the current path.
    /// </summary>
    public void resetActualPoint()
    {
        this.actual_point = 1;
        this.point_pos = TracksManager.Instance.getSplinePoint(this.pathSelected, this.actual_point);
    }
}
