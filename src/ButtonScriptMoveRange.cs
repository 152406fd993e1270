/*
 * Turns a ButtonScriptQuad into a horizontal slider knob for one of four settings chosen by mrt.
 * Start places the knob from a saved position or, if none exists, from the current setting mapped
 * onto the -0.2..0.2 travel. Update moves the knob to a touch that hits boxCol and converts its x
 * into a 0..1 percent. It then writes the setting and the knob position back on every frame,
 * touched or not.
 */
using UnityEngine;

public class ButtonScriptMoveRange : MonoBehaviour
{
		public enum MoveRangeType
		{
				SensibilityPad,
				SensibilityAccelerometer,
				MusicVolume,
				FXVolume,
		}

		public MoveRangeType mrt;
		private ButtonScriptQuad me;
		private Camera GUICam = null;

		public GameObject boxCol;

		public float upLimit;
		public float downLimit;
		public float leftRange = 0.2f;
		public float rightRange = 0.2f;
		private Vector2 actualPosition;
		private float posStart=0.2f;
		private float percent;

		void Start ()
		{
				me = this.GetComponent<ButtonScriptQuad> ();
				GUICam = GameObject.Find ("GUI Camera").GetComponent<Camera> ();
				float posSense = me.position.x; 
				// Maps sensitivity 0.25..0.5 linearly onto -0.2..0.2: the default 0.25 gives -0.2
				// and 0.375 gives 0.
				float pos1 = -0.2f + (PlayerPrefs.GetFloat ("SensAccel", 0.25f)-0.25f)/(0.5f-0.25f)*(0.2f-(-0.2f));
				float pos2 = -0.2f + (PlayerPrefs.GetFloat ("SensAccel2", 0.25f)-0.25f)/(0.5f-0.25f)*(0.2f-(-0.2f));
				// Volumes are treated as -40..0 and mapped the same way: -40 gives -0.2, -20 gives
				// 0 and 0 gives 0.2.
				float pos3 = -0.2f + (AudioManager.Instance.GetComponent<OptionsVolume>().getMusicVolume()+40f) / (40f) * (0.2f-(-0.2f));
				float pos4 = -0.2f + (AudioManager.Instance.GetComponent<OptionsVolume>().getSFXVolume()+40f) / (40f) * (0.2f-(-0.2f));
				// A saved knob position takes precedence; the computed value is used only when
				// that key is missing.
				switch (mrt) {
				case MoveRangeType.SensibilityPad:
						posSense = PlayerPrefs.GetFloat ("SensAccelPos", pos1);
						break;
				case MoveRangeType.SensibilityAccelerometer:
			posSense = PlayerPrefs.GetFloat ("SensAccel2Pos", pos2);
						break;
				case MoveRangeType.MusicVolume:
			posSense = PlayerPrefs.GetFloat ("MusicPos", pos3);
						break;
				case MoveRangeType.FXVolume:
			posSense = PlayerPrefs.GetFloat ("FXPos", pos4);
						break;					
				}

				Vector2 pos = me.position;
				pos.x = posSense;
				me.position = pos;             

				
		}
	
		void Update ()
		{



			if (Input.touchCount != 0) {
				// A zero direction makes the 2D raycast a point test at the first touch in the GUI
				// camera's world space.
				RaycastHit2D hit = Physics2D.Raycast (GUICam.ScreenToWorldPoint (Input.GetTouch (0).position), Vector2.zero);
				if (hit.collider == boxCol.GetComponent<Collider2D>()) { 
                                                                                                                                   
					// Viewport x runs 0..1 across the screen; the subtractions below shift it
					// toward the knob's range, with a larger offset for the accelerometer slider.
					actualPosition = GUICam.ScreenToViewportPoint (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 10));                   

					Vector2 pos = me.position;
					
					//Ajustar correctamente el alineamiento
					if (mrt == MoveRangeType.SensibilityAccelerometer) {
						pos.x = actualPosition.x-0.28f-0.428f;
					} else {
						pos.x = actualPosition.x-0.28f;
					}          

					me.position = pos;
					
					// Here percent comes from the knob, kept within its -0.2..0.2 travel, so it
					// stays within 0..1.
					pos.x = Mathf.Clamp (pos.x, -0.2f, 0.2f);
					me.position = pos;
					// x -0.2 gives percent 0, 0 gives 0.5 and 0.2 gives 1.
					percent = (me.position.x+0.2f) / (0.4f);
			
				}

			} else 
				percent = (me.position.x+0.2f) / (0.4f);
			
			switch (mrt) {
			case MoveRangeType.SensibilityPad:
				// This inverts the mapping in Start: percent 0.5 stores sensitivity 0.375.
				PlayerPrefs.SetFloat ("SensAccel", 0.25f + percent*(0.5f-0.25f));
				PlayerPrefs.SetFloat ("SensAccelPos", me.position.x);
				break;
			case MoveRangeType.SensibilityAccelerometer:
				PlayerPrefs.SetFloat ("SensAccel2", 0.25f + percent*(0.5f-0.25f));
				PlayerPrefs.SetFloat ("SensAccel2Pos", me.position.x);
				break;
			case MoveRangeType.MusicVolume:
				
				// While the options mute flag is set, the volume is left untouched, but the knob
				// position is still saved; percent 0.5 would give -20.
				if (PlayerPrefs.GetInt ("MusicMutedByOptions", 0) == 0)
					AudioManager.Instance.GetComponent<OptionsVolume>().setMusicVolume(-40.0f + percent * 40.0f);
				
				PlayerPrefs.SetFloat ("MusicPos", me.position.x);
				
				break;
			case MoveRangeType.FXVolume:
				
				if (PlayerPrefs.GetInt ("SFXMutedByOptions", 0) == 0)
					AudioManager.Instance.GetComponent<OptionsVolume>().setSFXVolume(-40.0f + percent * 40.0f);
				
				PlayerPrefs.SetFloat ("FXPos", me.position.x);
				
				break;
				

			}
             
		}

        
}
