/*
 * Applies a material chosen from a list to a set of renderers and drives shader properties on
 * them. Awake may first replace the list with the current environment's track or fence materials.
 * It then sets shadow and probe flags, applies the stored selection and pushes the environment's
 * reflection texture into every listed material. changeSkin forwards each selection to an optional
 * linked selector before clamping and applying its own. Update pulses _Selected in the two editor
 * scenes and, when enabled, fades the ghost tint with camera distance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class SkinSelector : MonoBehaviour {
	
	public enum Types {track, asset, ship, fence};
	/// <summary>
	/// Decides which environment list, if any, replaces skins in Awake, and which shadow settings
	/// apply.
	/// </summary>
	public Types tipo = Types.asset;
	public List<Material> skins;
	public List<GameObject> skinsToChange;	
	public int skinSelected;
	/// <summary>
	/// Set by setSelectedShaderValue and cleared by changeSkin. While it is true on a track in an
	/// editor scene, Update overrides _Selected every frame.
	/// </summary>
	private bool selectedTrack;
	public SkinSelector skinSelectorToAffect;
	public Color rgbColorSelected = Color.white;
	/// <summary>
	/// Scaled by the distance factor in SetAlphaAditiveDistanceCamera; multiplying a Color by a
	/// float scales its alpha too.
	/// </summary>
	private Color ghostAddColor = Color.gray; //Ghost/Alpha add Color
	
	public bool fadeWithCameraDistance = false;

	/// <summary>
	/// The order matters. The list must be replaced before changeSkin indexes into it, and
	/// UpdateReflection then writes into those same materials.
	/// </summary>
	void Awake (){
		if (tipo == Types.track) {
			UpdateSkinsListEnvironment();
		}
		else if (tipo == Types.fence) {
			UpdateSkinsListEnvironmentFence();
		}
		SetShadowsConfiguration();
		changeSkin (skinSelected);
		UpdateReflection ();
	}

		/// <summary>
		/// Every type receives shadows and ignores reflection and light probes; only ship casts
		/// shadows. Each object in skinsToChange needs a MeshRenderer.
		/// </summary>
		void SetShadowsConfiguration ()
		{
			if (tipo == Types.track) {
				foreach (GameObject skin in skinsToChange) {
					MeshRenderer Rend = skin.GetComponent<MeshRenderer> ();
					Rend.receiveShadows = true;
					Rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					Rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
					Rend.useLightProbes = false;
				}
			} else if (tipo == Types.ship) {
				foreach (GameObject skin in skinsToChange) {
					MeshRenderer Rend = skin.GetComponent<MeshRenderer> ();
					Rend.receiveShadows = true;
					Rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
					Rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
					Rend.useLightProbes = false;
				}
			} else if (tipo == Types.asset) {
				foreach (GameObject skin in skinsToChange) {
					MeshRenderer Rend = skin.GetComponent<MeshRenderer> ();
					Rend.receiveShadows = true;
					Rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					Rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
					Rend.useLightProbes = false;
				}
			} else if (tipo == Types.fence) {
				foreach (GameObject skin in skinsToChange) {
					MeshRenderer Rend = skin.GetComponent<MeshRenderer> ();
					Rend.receiveShadows = true;
					Rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					Rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
					Rend.useLightProbes = false;
				}
			}
		}

	/// <summary>
	/// SetTexture acts on the listed Material objects themselves, so every renderer using one of
	/// them sees the new _Cube texture.
	/// </summary>
	void UpdateReflection() {
		Environment env = EnvironmentsManager.Instance.getEnvironment();
		Texture tex = env.getReflection();
		for (var i = 0; i < skins.Count; i++)
		{
			skins[i].SetTexture ("_Cube", tex);
		}
	}
		
	public void UpdateSkinsListEnvironment(){
		Environment env = EnvironmentsManager.Instance.getEnvironment();
		skins = env.tracks_materials;
	}
	public void UpdateSkinsListEnvironmentFence(){
		Environment env = EnvironmentsManager.Instance.getEnvironment();
		skins = env.fence_materials;
	}

	/// <summary>
	/// The linked selector receives the unclamped num and the ghost flag first, so a chain of
	/// selectors switches together. With 5 skins, num 7 becomes 4; an empty list makes num -1 and
	/// the index throws.
	/// </summary>
	public void changeSkin(int num, bool ghost = false){
		if (skinSelectorToAffect != null) {
			skinSelectorToAffect.changeSkin (num, ghost);
		}

		if (num >= skins.Count)
			num = skins.Count - 1;
		foreach (GameObject skinNave in skinsToChange) {
			skinNave.GetComponent<Renderer>().material = skins[num];
			if (ghost) {
				// Reading .material here gives this renderer its own instance, so the ghost shader
				// and gray tint stay on this renderer.
				Material currentMat = skinNave.GetComponent<Renderer>().material;
				currentMat.shader = Shader.Find ("Custom Shaders/GhostShaderRGB");
				currentMat.SetColor("_DarksValue",ghostAddColor);
			}

			//Set skin track
			Scene currentScene = SceneManager.GetActiveScene();
			string sceneName = currentScene.name;
			// Tints only in the RacingGame scene, on an object carrying TrackInfo, during a daily
			// challenge. Difficulty E, M or H writes _RGB on the shared material, with alpha 1 out
			// of 255; any other letter leaves it unchanged.
			if (sceneName.Equals ("RacingGame", System.StringComparison.OrdinalIgnoreCase) && GetComponent<TrackInfo>() != null) {
				if (LevelsManager.Instance.inDailyChallenge && LevelsManager.Instance.levelSelected is LevelDailyChallenge){
					if ((LevelsManager.Instance.levelSelected as LevelDailyChallenge).GetDifficulty() == 'E') {
						skinNave.GetComponent<Renderer>().sharedMaterial.SetColor("_RGB", new Color32(0, 255, 50, 1));
					} else if ((LevelsManager.Instance.levelSelected as LevelDailyChallenge).GetDifficulty() == 'M') {
						skinNave.GetComponent<Renderer>().sharedMaterial.SetColor("_RGB", new Color32(255, 110, 0, 1));
					} else if ((LevelsManager.Instance.levelSelected as LevelDailyChallenge).GetDifficulty() == 'H') {
						skinNave.GetComponent<Renderer>().sharedMaterial.SetColor("_RGB", new Color32(50, 0, 255, 1));
					}
				}
			}
			
		}
		// Stores the clamped index. Clearing selectedTrack stops the editor pulse.
		skinSelected = num;
		selectedTrack = false;
	}

	/// <summary>
	/// Also sets the flag, so in editor scenes a track's value is replaced by the pulse on the next
	/// frame. setRespawnShaderValue writes the same property without setting the flag.
	/// </summary>
	public void setSelectedShaderValue (float val) {		
		foreach (GameObject skin in skinsToChange) {
			skin.GetComponent<Renderer> ().material.SetFloat("_Selected", val);
		}
		selectedTrack = true;
	}

	public void setRespawnShaderValue (float val) {		
		foreach (GameObject skin in skinsToChange) {
			skin.GetComponent<Renderer> ().material.SetFloat("_Selected", val);
		}
	}

	public void setCheckpointShaderValue (float val) {		
		foreach (GameObject skin in skinsToChange) {
			skin.GetComponent<Renderer> ().material.SetFloat("_Active", val);
		}
	}

	/// <summary>
	/// rgbColorSelected is assigned inside the loop, so if skinsToChange is empty it keeps its old
	/// value.
	/// </summary>
	public void setRGB(Color rgb) {
		foreach (GameObject skin in skinsToChange) {
			skin.GetComponent<Renderer> ().material.SetColor("_RGB", rgb);
			rgbColorSelected = rgb;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		float max = 2.5f;
		float min = 1.5f;

		Scene currentScene = SceneManager.GetActiveScene();
		string sceneName = currentScene.name;
		if (sceneName.Equals ("Editor", System.StringComparison.OrdinalIgnoreCase) || sceneName.Equals ("EditorDalremex", System.StringComparison.OrdinalIgnoreCase)) {
			if (tipo == Types.track && selectedTrack) {			
				// Cos ranges over -1..1. Scaling by (2.5-1.5)/2 after adding 1, then adding 1.5,
				// maps it to 1.5..2.5: cos 1 gives 2.5 and cos -1 gives 1.5. One cycle lasts 2π/4
				// ≈ 1.57 seconds.
				float value = Mathf.Cos (Time.time * 4f);
				value = (max - min) / 2f * (value + 1) + min;
					
				foreach (GameObject skin in skinsToChange) {
					skin.GetComponent<Renderer> ().material.SetFloat ("_Selected", value);
				}
			}
		}

		if (fadeWithCameraDistance) {
			SetAlphaAditiveDistanceCamera();
		}
	}

	public void SetAlphaAditiveDistanceCamera(){

		Camera mainCam = Camera.main;
		float distance = Vector3.Distance(transform.position, mainCam.transform.position); //from 10 to 25.. then, max
		// Distance 10 maps to 0 and 25 to 1, and the result is then held within 0.4..1. For
		// example, 20 gives 0.667; 12 gives 0.133, which rises to 0.4; 40 gives 2, which drops to
		// 1.
		float newColor = (distance-10f)/15f; //0 to 1 .. then, max
		newColor = newColor < 0.4f ? 0.4f : (newColor > 1f ? 1f : newColor);
		foreach (GameObject skinNave in skinsToChange) {
			// Runs every frame while enabled, so each renderer keeps its own material instance and
			// the shader is looked up by name each time.
			Material currentMat = skinNave.GetComponent<Renderer>().material;
			currentMat.shader = Shader.Find ("Custom Shaders/GhostShaderRGB");
			currentMat.SetColor("_DarksValue",ghostAddColor*newColor);
		}
	}
}
