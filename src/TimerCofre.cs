using UnityEngine;
using System;

/// <summary>
/// contador para desbloquear los cofres del ranking weekend
/// </summary>
public class TimerCofre : MonoBehaviour {

	//estado desactivado o no
	public bool bEnabled = true;

	//posicion y del mesh de title
	public Vector2 posYTitle = new Vector2(0.089f,0.03f);
	//posicion y del mesh de time
	public Vector2 posYTime = new Vector2(-0.089f,-0.03f);

	//inicio del tiempo del actual cofre
	public DateTime timeToEnd;
	
	//actiualizar el reloj
	public TextMesh days;
	public TextMesh hours;
	public TextMesh minutes;
	public TextMesh seconds;
	
	//titan de coger el cofre y imagen de tokens
	public GameObject GetIt;
	public GameObject newBox;
	public GameObject GetItText;
	//token
	public GameObject tokenIcon;
	
	//GUI
	private ButtonScriptQuad Timer;
	private ButtonScriptQuad Title;
	//relojito
	private GameObject clock;
	public TextMesh next;

	/// <summary>
	/// The children are found by the fixed names "Timer", "Title", "Clock" and "TokenIcon".
	/// Renaming them in the hierarchy breaks these lookups.
	/// </summary>
	void Start () {
		//GUI
		Timer = transform.FindChild("Timer").GetComponent<ButtonScriptQuad>();
		Title = transform.FindChild("Title").GetComponent<ButtonScriptQuad>();
		//relojito
		clock = transform.FindChild("Timer").FindChild("Clock").gameObject;
		next = transform.FindChild("Title").GetChild(0).GetChild(0).gameObject.GetComponent<TextMesh>();
		//token de tokens
		tokenIcon = transform.FindChild("Title").FindChild("TokenIcon").gameObject;	
		//actualizar estado
		UpdateStat();
	}
	
	// Funcion Update
	void Update () {
		//TIMER DESAPARECIDO
		if(bEnabled){
			// When bEnabled is true the chest can be taken. The clock is cleared, the get-it items
			// are shown and both labels use the x layout values.
			Title.position.y = posYTitle.x;
			Timer.position.y = posYTime.x;
			//borrar reloj
			days.text = string.Empty;
			hours.text = string.Empty;
			minutes.text = string.Empty;
			seconds.text = string.Empty;
			//meccanos GUI
			if(!GetIt.activeSelf)
				GetIt.SetActive(true);
			if(!newBox.activeSelf)
				newBox.SetActive(true);
			if(!GetItText.activeSelf)
				GetItText.SetActive(true);
			//relojito
			if(clock.activeSelf)
				clock.SetActive(false);
			next.text = LanguageManager.Instance.getText(141).ToUpper();
			//token de tokens
			if(!tokenIcon.activeSelf)
				tokenIcon.SetActive(true);
		}
		else{
			// While the saved end time is still ahead, show the time left. Once it passes,
			// enable() switches to the ready state from the next frame on.
			if (timeToEnd.CompareTo(System.DateTime.Now) >= 0) {
				TimeSpan _timeRemaining =timeToEnd - System.DateTime.Now;
				Utilities.transformTimeHoursTimeSpanFormat2(_timeRemaining,hours,minutes,seconds);
				days.text = string.Empty;
				//ocultar los items del cofre
				if(GetIt.activeSelf)
					GetIt.SetActive(false);
				if(newBox.activeSelf)
					newBox.SetActive(false);
				if(GetItText.activeSelf)
					GetItText.SetActive(false);
				Title.position.y = posYTitle.y;
				Timer.position.y = posYTime.y;
			}
			else if(!bEnabled){
				enable();
			}
			//relojito
			if(!clock.activeSelf)
				clock.SetActive(true);
			next.text = LanguageManager.Instance.getText(513).ToUpper();
			//token de tokens
			if(tokenIcon.activeSelf)
				tokenIcon.SetActive(false);
		}
	}
	
	// Refrescar variables
	public void UpdateStat(){//cargar el contador, sino se carga sigue a cero
		// With no saved value the default is now, so the parsed time is already past and the chest
		// stays enabled. The value is written with ToString and read with ToDateTime, both in the
		// current culture.
		string saveCounter = PlayerPrefs.GetString("TimerCofreTokens",System.DateTime.Now.ToString());
		timeToEnd = System.Convert.ToDateTime(saveCounter);
		// Only a future end time locks the chest. This method never sets bEnabled back to true.
		if (timeToEnd.CompareTo(System.DateTime.Now) >= 0)
		{
			bEnabled = false;
		}
	}

	//el contador se desactiva
	public void disable(){
		//variable
		bEnabled = false;
		//empezar tiempo
		timeToEnd = DateTime.Now.AddMinutes(90);
		//guardar en PlayerPrefs
		PlayerPrefs.SetString("TimerCofreTokens",timeToEnd.ToString());
		//actualizar stats
		UpdateStat();
	}
	
	//el contador se activa
	public void enable(){
		//variable
		bEnabled = true;
		//comenzar tiempo
		timeToEnd = System.DateTime.Now;
		//guardar en PlayerPrefs
		PlayerPrefs.SetString("TimerCofreTokens",timeToEnd.ToString());
	}
}
