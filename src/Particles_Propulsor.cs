/*
 * Drives a ship's engine exhaust effects from its controller input and speed. Start caches sibling
 * components from the rigidbody and the starting colour of each particle system. Each frame,
 * Update runs normal or ghost mode, and only while Supersalida is enabled when that component
 * exists. Normal mode ramps two smoothed inputs with throttle, uses them to adjust particle counts
 * and emission and to shade trail materials, and shades speed trails from velocity. Ghost mode
 * sets fixed values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Particles_Propulsor : MonoBehaviour {

	public bool bParticlesNormal = true;
	public bool bParticlesGhost;
	public float rateParticles;
	public float rateTrail;
	public GameObject camera;

	public List<TrailRenderer> tr;
	public List<TrailRenderer> trVelocidad;

	public Rigidbody rb;
	CarSimpleController csc;
	CollisionTriggerControl ctc;
	Supersalida supersalida;

	public List<ParticleSystem> ps;
	public List<GameObject> destellos;
	public bool _isdestellosHangar = false;
	public List<GameObject> destellosHangar;
	public Vector3 sizeDestelloSinglePlayer = new Vector3 (1.0f, 1.0f, 1.0f);
	public Vector3 maxSizeDestello;
	public Vector3 minSizeDestello;
	public float maxDistanceDestello;
	public float minDistanceDestello;
	public float multiplyDestello;
	float distance;

	public float minTrailInput;
	public float maxTrailInput;
	public float minTrailVelocity;
	public float maxTrailVelocity;

	public List<Color> ParticlesColor;
	public float ParticlesRelentiNum = 20.0f;
	public float TurboParticlesColorAlpha = 20.0f;

	/// <summary>
	/// Smoothed throttle values kept between -2 and 1. They rise while accelerating and fall while
	/// coasting or braking.
	/// </summary>
	float fakeInputParticles;
	float fakeInputTrail;

	// Use this for initialization
	void Start () {

		csc = rb.GetComponent<CarSimpleController>();
		ctc = rb.GetComponent<CollisionTriggerControl>();
		
		for(int ii = 0; ii < ps.Count ; ii++)
		{
			// updatePropulsorNormal reads ParticlesColor[ii] for ps[ii], so these colours line up
			// with ps only when the list starts empty.
			ParticlesColor.Add(ps[ii].startColor);
		}
		camera = Camera.main.gameObject;
		supersalida = rb.GetComponent<Supersalida>();

		for(int kk = 0; kk < destellosHangar.Count; kk++)
		{
			destellosHangar[kk].transform.FindChild("FlareHangar").gameObject.SetActive(_isdestellosHangar);
			// Moves each hangar flare under the parent's child named after the parent plus
			// "_Lods".
			destellosHangar[kk].transform.parent = this.transform.parent.FindChild(this.transform.parent.name + "_Lods");
		}
	}

	/// <summary>
	/// Re-fetches the controller, for when the CarSimpleController on the rigidbody has been
	/// replaced.
	/// </summary>
	public void updateCSC()
	{
		csc = rb.GetComponent<CarSimpleController>();
	}

	// Update is called once per frame
	void Update () {
		// When a Supersalida exists, effects update only while it is enabled; without one they
		// update every frame.
		if(supersalida != null)
		{
			if(supersalida.enabled)
			{
				if(bParticlesNormal)
				{
					updatePropulsorNormal();
				}
				else if(bParticlesGhost)
				{
					updatePropulsorGhost();
				}
			}
		}
		else
		{
			if(bParticlesNormal)
			{
				updatePropulsorNormal();
			}
			else if(bParticlesGhost)
			{
				updatePropulsorGhost();
			}
		}
	}

	void updatePropulsorNormal()
	{
		// Positive input is treated as accelerating, zero as coasting and negative as braking,
		// mapped to 1, -1 and -2, so later iV_A > 0 checks mean accelerating.
		float iV_A = csc.getV_A();
		//Aceleramos
		if(iV_A > 0)
		{
			iV_A = 1.0f;
			// With rateParticles 10 at 0.02 s per frame the value gains 0.2 per frame, going from
			// 0 to the cap of 1 in 5 frames. Braking lowers it twice as fast.
			fakeInputParticles += Time.deltaTime * rateParticles;
			fakeInputTrail += Time.deltaTime * rateTrail;

		}//Deceleramos
		else if(iV_A == 0)
		{
			iV_A = -1.0f;
			fakeInputParticles -= Time.deltaTime * rateParticles;
			fakeInputTrail -= Time.deltaTime * rateTrail;
		}//Freno de mano
		else if(iV_A < 0)
		{
			iV_A = -2.0f;
			fakeInputParticles -= Time.deltaTime * rateParticles * 2.0f;
			fakeInputTrail -= Time.deltaTime * rateTrail * 2.0f;
		}

		fakeInputParticles = Mathf.Clamp(fakeInputParticles, -2.0f,1.0f);
		fakeInputTrail = Mathf.Clamp(fakeInputTrail,-2.0f,1.0f);

		for(int ii = 0; ii < ps.Count ; ii++)
		{
			Color newcolor = ParticlesColor[ii];
			if(csc.bInTurbo || csc.iceTag || (ctc.racer.perfectGo && supersalida != null) || csc.b360)
			{
				if(iV_A > 0)
				{
					newcolor.a = ParticlesColor[ii].a + TurboParticlesColorAlpha;
				}
			}
			ps[ii].startColor = newcolor;
			// Target count is the current maximum plus the smoothed input, rounded to an integer
			// and capped at 100. For example, 50 + 0.6 gives 51.
			float value = System.Convert.ToInt32(ps[ii].maxParticles + fakeInputParticles);
			
			if(value >= 100)
			{
				value = 100;
			}
			
			// Mathf.Lerp clamps t to 1, so at 80 fps or slower (deltaTime 0.0125 s or more) the
			// target is applied at once.
			value = Mathf.Lerp(ps[ii].maxParticles, System.Convert.ToInt32(value), Time.deltaTime * 80);
			float value2 = System.Convert.ToInt32(ps[ii].emissionRate + fakeInputParticles);
			
			if(value2 >= 100)
			{
				value2 = 100;
			}
			
			value2 = Mathf.Lerp(ps[ii].emissionRate, System.Convert.ToInt32(value2), Time.deltaTime * 80);
			if(supersalida != null)
			{
				// While Supersalida is active, both targets are computed from maxParticles, and
				// the cap is applied after the lerp.
				if(supersalida.enabled)
				{
					value = System.Convert.ToInt32(ps[ii].maxParticles + fakeInputParticles);
					value = Mathf.Lerp(ps[ii].maxParticles,System.Convert.ToInt32(value), Time.deltaTime * 80);
					
					if(value >= 100)
					{
						value = 100;
					}

					value2 = System.Convert.ToInt32(ps[ii].maxParticles + fakeInputParticles);
					value2 = Mathf.Lerp(ps[ii].maxParticles,System.Convert.ToInt32(value2), Time.deltaTime * 80);
					
					if(value2 >= 100)
					{
						value2 = 100;
					}
				}
				else
				{
					value = Mathf.Lerp(ps[ii].maxParticles, 0.0f, Time.deltaTime);
					value2 = Mathf.Lerp(ps[ii].emissionRate, 0.0f, Time.deltaTime);
				}
			}

			ps[ii].maxParticles = System.Convert.ToInt32(value);
			ps[ii].emissionRate = System.Convert.ToInt32(value2);

			// ParticlesRelentiNum, 20 by default, is the floor for both count and rate, so the
			// exhaust never drops to nothing.
			if(ps[ii].maxParticles < System.Convert.ToInt32(ParticlesRelentiNum))
			{
				ps[ii].maxParticles = System.Convert.ToInt32(ParticlesRelentiNum);
			}
			
			if(ps[ii].emissionRate < ParticlesRelentiNum)
			{
				ps[ii].emissionRate = ParticlesRelentiNum;
			}
		}

		for(int jj = 0; jj < tr.Count ; jj++)
		{
			float newInput = Mathf.Clamp(fakeInputTrail,minTrailInput,maxTrailInput);
			
			// Maps the clamped input to 0..1; with min -2 and max 1, an input of 0.5 gives 2.5/3 ≈
			// 0.83. minTrailInput and maxTrailInput must differ.
			float valor = (newInput - minTrailInput) / (maxTrailInput - minTrailInput);
			// Trails stay fully dark while Supersalida runs before the controller is activated.
			if(supersalida != null && supersalida.enabled && !csc.bCarSimpleControllerActivated)
			{
				valor = 0.0f;
			}
			Color color = new Color(valor,valor,valor);
			tr[jj].material.SetColor("_DarksValue",color);
		}

		for(int kk = 0; kk < trVelocidad.Count; kk++)
		{
			// Speed is normalised the same way between minTrailVelocity and maxTrailVelocity,
			// which must differ.
			float newInput = Mathf.Clamp(rb.velocity.magnitude,minTrailVelocity,maxTrailVelocity);
			
			float valor = (newInput - minTrailVelocity) / (maxTrailVelocity - minTrailVelocity);
			
			Color color = new Color(valor,valor,valor);
			trVelocidad[kk].material.SetColor("_DarksValue",color);
		}
	}

	/// <summary>
	/// The ghost gets its stored colours, a fixed 50 particles and rate, and fully white trails,
	/// whatever its input.
	/// </summary>
	void updatePropulsorGhost()
	{
		for(int ii = 0; ii < ps.Count ; ii++)
		{
			Color newcolor = ParticlesColor[ii];
			ps[ii].startColor = newcolor;
			ps[ii].maxParticles = System.Convert.ToInt32(System.Convert.ToInt32( 50));
			
			ps[ii].emissionRate = System.Convert.ToInt32(System.Convert.ToInt32(50));
		}
		
		for(int jj = 0; jj < tr.Count ; jj++)
		{
			Color color = new Color(1.0f,1.0f,1.0f);
			tr[jj].material.SetColor("_DarksValue",color);
		}
		
		for(int kk = 0; kk < trVelocidad.Count; kk++)
		{
			Color color = new Color(1.0f,1.0f,1.0f);
			trVelocidad[kk].material.SetColor("_DarksValue",color);
		}
	}
}
