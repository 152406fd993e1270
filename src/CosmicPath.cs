/*
 * Draws a connector between two level nodes by stretching the object along its local z axis. Awake
 * records the z scale already set on the object and collapses it to zero. ShowAnimated grows it
 * back over a given time with sound, then unlocks the given level and has the menu select it. Show
 * restores full length at once.
 */
using UnityEngine;

public class CosmicPath : MonoBehaviour {
	float zScale;
	float actualT;

	public CosmicPath(){

	}

	void Awake(){
		zScale = transform.localScale.z;
		SetScale(0.0f);
	}

	public System.Collections.IEnumerator ShowAnimated(float time, LevelGUI nextLevel){
		actualT = 0.0f;
        AudioManager.Instance.playFX(AudioManager.EventsType.newChallengePath);
        while (actualT < time)
        {
			actualT += Time.deltaTime;
			// On the final frame actualT can pass time, for example 1.52 / 1.5 ≈ 1.013, but
			// Mathf.Lerp clamps t to [0,1], so the scale stops at zScale.
			float lerpValue = actualT / time;
			SetScale (Mathf.Lerp(0.0f, zScale, lerpValue));
			yield return null;
		}
        AudioManager.Instance.stopLoopFX(AudioManager.EventsType.newChallengePath);
        AudioManager.Instance.playFX(AudioManager.EventsType.newChallenge);
        nextLevel.setActive(true); 
        MenuCosmorama.Instance.SetState(2);
		MenuCosmorama.Instance.SelectLevel(nextLevel.id, nextLevel.worldID);
	}

	public void Show(){
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3 (scale.x, scale.y, zScale);
	}

	void Update(){
		
	}

	void SetScale(float z){
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3 (scale.x, scale.y, z);
	}
}
