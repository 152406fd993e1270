/*
 * Sets the starting selected state of an options-menu button once, in Start, by comparing the
 * setting this button stands for with the current stored or live value. OptionsSelected picks the
 * case, and the result goes into the isSelected flag of the ButtonScriptQuad on the same object.
 * Control mode is read from a PlayerPrefs string. Audio comes from the OptionsVolume on the
 * AudioManager, graphics and shadows from the GraphicProfilesManager on the SceneManager, and
 * language mostly from LanguageManager. The flag is not updated again after Start.
 */
using UnityEngine;

public class ButtonScriptSelectedByOptions : MonoBehaviour {

	/// <summary>
	/// Set in the Inspector; picks which case of the switch in Start runs.
	/// </summary>
	public OptionsSelectButton OptionsSelected;
	public ButtonScriptQuad bsq;

	void Start(){
		// Replaces any Inspector value with the sibling component, so the object must carry a
		// ButtonScriptQuad or the writes below fail.
		bsq = GetComponent<ButtonScriptQuad> ();
		switch (OptionsSelected) {
		// The control cases only ever set the flag to true, so if the stored string matches
		// neither value, both buttons keep whatever isSelected they already had.
		case OptionsSelectButton.ControlClassic:
			string controlSelected = PlayerPrefs.GetString("ControlSelected");
			if(controlSelected == "Classic"){
				bsq.isSelected = true;			
			}
			break;
		case OptionsSelectButton.ControlAccelerometer:
			controlSelected = PlayerPrefs.GetString("ControlSelected");
			if(controlSelected == "Accelerometer"){
				bsq.isSelected = true;			
			}
			break;
		case OptionsSelectButton.MusicON:
			// Each music and SFX pair sets the flag both ways. A volume of exactly -80 selects the
			// OFF button and deselects the ON button, and any other value does the reverse, so
			// exactly one button of each pair ends up selected.
			if(AudioManager.Instance.GetComponent<OptionsVolume>().getMusicVolume() != -80){
				bsq.isSelected = true;
			}
			else{
				bsq.isSelected = false;
			}
			break;
		case OptionsSelectButton.MusicOFF:
			if(AudioManager.Instance.GetComponent<OptionsVolume>().getMusicVolume() == -80){
				bsq.isSelected = true;
			}
			else{
				bsq.isSelected = false;
			}
			break;
		case OptionsSelectButton.SFXON:
			if(AudioManager.Instance.GetComponent<OptionsVolume>().getSFXVolume() != -80){
				bsq.isSelected = true;
			}
			else{
				bsq.isSelected = false;
			}
			break;
		case OptionsSelectButton.SFXOFF:
			if(AudioManager.Instance.GetComponent<OptionsVolume>().getSFXVolume() == -80){
				bsq.isSelected = true;
			}
			else{
				bsq.isSelected = false;
			}
			break;
		case OptionsSelectButton.GraphicLow:
			// Each graphic case compares the active profile ID with a one-letter code; for
			// example, an ID of "M" selects only the GraphicMedium button.
			string idLoaded = SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetSelectedProfileID();
			if(idLoaded == "L"){
				bsq.isSelected = true;
			}
			// On iPhone and tvOS players the graphic buttons are still marked by profile, but
			// their isButton flag is cleared.
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS){
				bsq.isButton = false;
			}
			break;
		case OptionsSelectButton.GraphicMedium:
			idLoaded = SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetSelectedProfileID();
			if(idLoaded == "M"){
				bsq.isSelected = true;
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS){
				bsq.isButton = false;
			}
			break;
		case OptionsSelectButton.GraphicHight:
			idLoaded = SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetSelectedProfileID();
			if(idLoaded == "H"){
				bsq.isSelected = true;
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS){
				bsq.isButton = false;
			}
			break;
		case OptionsSelectButton.GraphicUltra:
			idLoaded = SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetSelectedProfileID();
			if(idLoaded == "U"){
				bsq.isSelected = true;
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS){
				bsq.isButton = false;
			}
			break;
		case OptionsSelectButton.Language0:
			// Each language case compares the integer index held by LanguageManager with the cast
			// value of that button's Language enum entry.
			int currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.English){
				bsq.isSelected = true;			
			}
			break;
		case OptionsSelectButton.Language1:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.Spanish){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language2:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.German){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language3:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.French){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language4:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.Italian){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language5:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.Portuguese){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language6:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.Russian){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language7:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.Chinese){
				bsq.isSelected = true;			
			}
			break;
			case OptionsSelectButton.Language8:
			currentLanguage = LanguageManager.Instance.selectedLanguage;
			if(currentLanguage == (int)Language.Japanese){
				bsq.isSelected = true;
			}
			break;
		case OptionsSelectButton.Language9:
			// Unlike the other language cases, this one reads the integer saved under the
			// PlayerPrefs key idioma; GetInt returns 0 when that key is absent.
			currentLanguage = PlayerPrefs.GetInt("idioma");
			if(currentLanguage == (int)Language.Korean){
				bsq.isSelected = true;
			}
			break;
		case OptionsSelectButton.ShadowsOn:
			// A default of -1 means no shadow choice has been saved, and then the selection
			// follows the shadow setting of the current graphic profile. Otherwise any positive
			// saved value means on, and zero or a negative value means off.
			int shadows = PlayerPrefs.GetInt("shadows", -1);
			if(shadows == -1){
				bsq.isSelected = SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetShadowProfile();
			}
			else{
				bsq.isSelected = (shadows>0) ? true : false;
			}
			break;
		case OptionsSelectButton.ShadowsOff:
			shadows = PlayerPrefs.GetInt("shadows", -1);
			if(shadows == -1){
				// Mirrors ShadowsOn with each result negated, so exactly one of the two shadow
				// buttons is selected.
				bsq.isSelected = !SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetShadowProfile();
			}
			else{
				bsq.isSelected = (shadows>0) ? false : true;
			}
			break;
		}
	}
}
