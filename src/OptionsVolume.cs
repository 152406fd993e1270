/*
 * Sets the mixer's "SFXVolume" and "MusicVolume" parameters in decibels, copies them and the mute
 * flags into the player info, and sets SceneManager's bSavingAvaliable after each change. Start
 * snaps each channel to 0 dB or -80 dB depending on whether it is above -40. muteVolume and
 * muteVolumeFX are 0/1 factors that other components read; for example, EngineSound pauses its
 * sources when muteVolumeFX is 0.
 */
using UnityEngine;
using UnityEngine.Audio;
using Stores;

public class OptionsVolume : MonoBehaviour {
	public AudioMixer Master;
	public float volumeSFXBefore;
	public float volumeMusicBefore;
	/// <summary>
	/// Both are 1 when on and 0 when muted.
	/// </summary>
	public float muteVolume, muteVolumeFX;

	// Use this for initialization
	void Start () {
		volumeMusicBefore = 0;
		volumeSFXBefore = 0;
		// Above -40 dB counts as on. This branch also sets muteVolume, but the music check below
		// overwrites it.
		if(getSFXVolume() > -40)
		{
			setSFXVolume(0);
			muteVolumeFX = 1;
			UserInfoManager.Instance.GetPlayerInfo().muteSFX = false;
			muteVolume = 1;
			UserInfoManager.Instance.GetPlayerInfo().mute = false;
		}else
		{
			setSFXVolume(-80);
			muteVolumeFX = 0;
			UserInfoManager.Instance.GetPlayerInfo().muteSFX = true;
		}
		if(getMusicVolume() > -40)
		{
			setMusicVolume(0);
			muteVolume = 1;
			UserInfoManager.Instance.GetPlayerInfo().mute = false;
		}
		else
		{
			setMusicVolume(-80);
			muteVolume = 0;

			UserInfoManager.Instance.GetPlayerInfo().mute = true;
		}
	}

	//Get and set parameters
	//Normal -> -80dB ~ 0dB
	
	public void setSFXVolume(float v){
		// At -39 dB or below the level snaps to -80 to silence the channel; -45 becomes -80 while
		// -20 stays.
		if(v<=-39)
			v=-80;
		v = Mathf.Clamp(v,-80f,0f);
		// The previous level is recorded only when the value actually changes.
		if(v!=getSFXVolume())
			Master.GetFloat("SFXVolume",out volumeSFXBefore);
		Master.SetFloat("SFXVolume", v);
		// Convert.ToInt32 rounds to the nearest integer, with halves going to the even one; -20.5
		// becomes -20.
		UserInfoManager.Instance.GetPlayerInfo().sfxVolume = System.Convert.ToInt32(v);
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public void setMusicVolume(float v){
		if(v<=-39)
			v=-80;
		v = Mathf.Clamp(v,-80f,0f);
		if(v!=getMusicVolume())
			Master.GetFloat("MusicVolume",out volumeMusicBefore);
		Master.SetFloat("MusicVolume", v);
		UserInfoManager.Instance.GetPlayerInfo().musicVolume = System.Convert.ToInt32(v);
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	/// <summary>
	/// Same as setSFXVolume but without the clamp or recording the previous level.
	/// </summary>
	public void setSFXVolume2(float v){
		if(v<=-39)
			v=-80;
		Master.SetFloat("SFXVolume", v);
		UserInfoManager.Instance.GetPlayerInfo().sfxVolume = System.Convert.ToInt32(v);
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public void setMusicVolume2(float v){
		if(v<=-39)
			v=-80;
		Master.SetFloat("MusicVolume", v);
		UserInfoManager.Instance.GetPlayerInfo().musicVolume = System.Convert.ToInt32(v);
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public float getSFXVolume(){
		float value = 0F;
		Master.GetFloat("SFXVolume",out value);
		return value;
	}
	
	public float getSFXVolume2(){
		float value = 0F;
		Master.GetFloat("SFXVolume",out value);
		// Maps -80..0 dB linearly to 0..1; -20 dB gives 0.75.
		return value/80+1;
	}
	
	public float getMusicVolume(){
		float value = 0F;
		Master.GetFloat("MusicVolume",out value);
		return value;
	}
	
	public float getMusicVolume2(){
		float value = 0F;
		Master.GetFloat("MusicVolume",out value);
		return value/80+1;
	}

	
	/// <summary>
	/// Changes only the flags; the mixer levels stay as they are.
	/// </summary>
	public void	mute()
	{
		muteVolume = 0;
		muteVolumeFX = 0;

		UserInfoManager.Instance.GetPlayerInfo().mute = true;
		UserInfoManager.Instance.GetPlayerInfo().muteSFX = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public void	unMute()
	{
		muteVolume = 1;
		muteVolumeFX = 1;
		
		UserInfoManager.Instance.GetPlayerInfo().mute = false;
		UserInfoManager.Instance.GetPlayerInfo().muteSFX = false;
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public void	muteFX()
	{
		muteVolumeFX = 0;

		UserInfoManager.Instance.GetPlayerInfo().muteSFX = true;
		SceneManager.Instance.bSavingAvaliable = true;
	}
	
	public void	unMuteFX()
	{
		muteVolumeFX = 1;
		
		UserInfoManager.Instance.GetPlayerInfo().muteSFX = false;
		SceneManager.Instance.bSavingAvaliable = true;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
