/*
 * Holds one environment's settings as Inspector-set fields: skybox, reflection texture, lighting,
 * flare, main and extra asset prefabs, track and fence materials, and a turbo ice colour. Plain
 * getters return them, and SetTurboIceColor copies the colour into the turbo ice material.
 */
using UnityEngine;
using System.Collections.Generic;

public class Environment : MonoBehaviour 
{
	public string name;
	public Material skybox;
	public Texture reflection;
	
	public Color ambientLightColor;
	public Color directionalLightColor;
	public float lightIntensity;
	public Vector3 lightDirection;
	
	public GameObject Flare;
	
	public List<GameObject> main_asset;
	public List<GameObject> extra_assets;

	public List<Material> tracks_materials;
	public List<Material> fence_materials;
	public Color turboIce_Color;

	public Material turboIceMaterial;

	public string getName()
	{
		return name;
	}

	public Material getSkybox()
	{
		return skybox;
	}

	public Texture getReflection()
	{
		return reflection;
	}

	/// <summary>
	/// Indexes main_asset directly, so any num outside 0..Count-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public GameObject getMainAsset(int num = 0)
	{
		return main_asset[num];
	}

	public List<GameObject> getExtAssets()
	{
		return extra_assets;
	}

	public Color GetTurboIceColor()
	{
		return turboIce_Color;
	}

	public void SetTurboIceColor()
	{
		// Writes into the referenced material itself, so every renderer sharing that material
		// shows the new colour under the shader property "_RGB".
		turboIceMaterial.SetColor("_RGB",turboIce_Color);
	}
}
