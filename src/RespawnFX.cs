/*
 * Drives a respawn shader value between -0.8 and 1. DesRespawn moves it upward from 0 and hides
 * the elements near the end, while Respawn moves it down from 1 and shows them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RespawnFX : MonoBehaviour {

	public SkinSelector sSelector;
	public float time;

	private float ini = -0.8f;
	private float end = 1f;

	public int resp; // 1 = enter , 0 = stay , -1 = exit

	public float vel = 1, duration = 0.5f;

	public List<GameObject> elements;

	public Material m;

	void Awake()
	{
		sSelector = this.GetComponent<SkinSelector>();
		time = 0;
	}

	void Update()
	{
		if(resp == -1 && time < 1){
			// Maps time 0..1 linearly onto -0.8..1, so at time 0.5 the value is 0.1.
			float val = (end - ini) * time + ini;
			// time advances at duration per second, so with the default of 0.5 a full run takes
			// about two seconds.
			time += Time.deltaTime * duration;

			SetValueRespawn(val);

			if(time > duration*0.9f)
				SetElements(false);
		}
		else if(resp == 1 && time > 0){
			float val = (end - ini) * time + ini;
			time -= Time.deltaTime * duration;
			SetValueRespawn(val);

			if(time <= duration*0.01f)
				SetElements(true);
		}
		else{
			// Once time leaves its running range, resp drops to 0 and the shader stops updating.
			resp = 0;
		}
	}

	public void SetElements(bool b)
	{
		for(int i = 0; i < elements.Count; i++)
		{
			if(elements[i] != null)
			{
				elements[i].SetActive(b);
			}
		}
	}

	public void Respawn()
	{
		time = 1;
		resp = 1;
		// This duration stays in effect for later DesRespawn runs as well.
		duration = 0.75f;
	}

	public void DesRespawn()
	{
		time = 0;	
		resp = -1;
	}

	private void SetValueRespawn(float p)
	{
		sSelector.setRespawnShaderValue(p);
	}
}
