/*
 * Builds the slot-selection gallery. Start creates numSlots buttons from a template in a
 * horizontal row and gives their GUIQuads the GUI camera. It also replaces the popup field with a
 * hidden clone and sets the swipe limits. slotTouched reads a button's 1-based name as the slot
 * number. It then either selects that slot and opens a scene or popup, or opens a confirmation,
 * depending on the online manager's state. validateNames and closePopUp show and hide the error
 * markers of the name-creation popup. closePopUp also clears the selected button's highlight.
 */
using UnityEngine; 
using System.Collections.Generic;
using System;

public class Slots : MonoBehaviour
{
	public string myNextScene = "Menu";

	public GameObject baseButton;
	public GameObject newCircuitPopUp;
	public GameObject replaceCircuitConfirmation;
	public GameObject exitDownloadConfirmation;

	public Camera GUICam;

	public System.Collections.Generic.List<Vector4> environmentTexturesUVs;

	public int gallerySize = 5;

	public Vector2 initialPos;
	public Vector2 slotTextPos;
	public int displacement;
	public float distBetween;

	public List<GameObject> TrackButtons;

	Vector3 startPosition;
	public int numSlots;

	void Start()
	{
		startPosition = transform.position;

		numSlots 	= CircuitSlotManager.Instance.numSlots;
		
		// A non-empty NextScene preference overrides the default "Menu".
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("NextScene")))
		{
			myNextScene = PlayerPrefs.GetString("NextScene");
		}
		
		for (int i=0; i<numSlots; i++)
		{
			GameObject button = Instantiate(baseButton, new Vector3(-100,-1000,0), Quaternion.identity) as GameObject;
			button.transform.parent = transform;
			// Example: with distBetween 0.3, button i=2 is placed 0.6 to the right of initialPos.
			button.transform.position = initialPos + new Vector2 (distBetween * i, 0);
			// The 1-based name is what slotTouched converts to a slot number and what closePopUp
			// subtracts 1 from.
			button.name = (i+1).ToString();
			
			foreach(Transform t in button.transform)
			{
				// Only direct children with exactly one child are checked, and only that child's
				// GUIQuad gets the camera.
				if(t!=null && t.gameObject !=null && t.childCount == 1)
				{
					GUIQuad GQ = t.GetChild(0).GetComponent<GUIQuad>();
					if(GQ)
					{
						GQ.guicam = GUICam;
					}
				}
			}
			
			// Buttons are appended to whatever the list already holds.
			TrackButtons.Add(button);
		}
		
		// Clamps the visible count. Example: 3 buttons with gallerySize 5 gives 3.
		gallerySize = TrackButtons.Count < gallerySize ? TrackButtons.Count : gallerySize;
		
		string popUpName = newCircuitPopUp.name;
		newCircuitPopUp = Instantiate<GameObject>(newCircuitPopUp);
		// Keeps the original name, since Unity's Instantiate adds a "(Clone)" suffix.
		newCircuitPopUp.name = popUpName;
		
		newCircuitPopUp.transform.parent = transform;
		newCircuitPopUp.SetActive(false);
		
		SwipeDetection SD = GetComponent<SwipeDetection>();
		SD.limit1H = startPosition.x;
		// The right swipe limit assumes five visible slots. Example: 8 slots with distBetween 0.5
		// gives startPosition.x - 1.5 - 0.07.
		SD.limit2H = startPosition.x - (numSlots-5) * distBetween - 0.07f;

	}
	
	public void slotTouched(string slotname)
	{
		if(OnlineSlotManager.Instance.b)
		{
			if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit || OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.joinCircuit)
			{
				
				// The online path passes true as the second argument, while the offline path
				// passes false.
				CircuitSlotManager.Instance.setSlotSelected(Convert.ToInt32(slotname),true);
				replaceCircuitConfirmation.SetActive(true);
				
			}else if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit)
			{
				
				OnlineSlotManager.Instance.setSlotSelected(Convert.ToInt32(slotname));
				CircuitSlot CS = OnlineSlotManager.Instance.getCircuitSlot();
				
				EnvironmentsManager.Instance.selectEnvironment(CS.getEnviromentID());	
				EnvironmentsManager.Instance.selectEnvironmentAsset(CS.getEnvironmentAssetID());

				SceneManager.Instance.changeScene("OnlineLeagueSlotView");
				
			}
			
		}else{
			
			CircuitSlotManager.Instance.setSlotSelected(Convert.ToInt32(slotname),false);
			
			CircuitSlot circuit = CircuitSlotManager.Instance.getCircuitSlot();
			// A null circuit means the slot is empty, so the creation popup opens instead of a
			// scene.
			if(circuit==null)
			{
				newCircuitPopUp.SetActive(true);
			}
			else
			{
				EnvironmentsManager.Instance.selectEnvironment(circuit.getEnviromentID());
				EnvironmentsManager.Instance.selectEnvironmentAsset(circuit.getEnvironmentAssetID());
				SceneManager.Instance.changeScene("SlotView");
			}
			
		}
		

	}
	
	void checkArrows()
	{
		GameObject buttonNext = transform.FindChild("Next").gameObject;
		GameObject buttonPrev = transform.FindChild("Prev").gameObject;
		
		if(displacement>0)
		{
			enableButton(buttonPrev, true);
		}else{
			enableButton(buttonPrev, false);
		}

		// Example: 8 buttons, gallerySize 5 and displacement 3 gives 8, which is not less than 8,
		// so Next is hidden.
		if(displacement + gallerySize<TrackButtons.Count)
		{
			enableButton(buttonNext, true);
		}else{
			enableButton(buttonNext, false);
		}

	}
	
	void enableButton(GameObject go, bool b)
	{
		go.gameObject.SetActive(b);
	}
	
	public bool validateNames(string circuit)
	{
		bool error = false;
		
		bool invalid = false;
		// The placeholder text "Circuit Name" counts as invalid.
		if(string.IsNullOrEmpty(circuit) || circuit == "Circuit Name"){
			invalid = true;
		}
		
		// The duplicate check runs first, so the ExistName marker takes precedence over
		// InvalidName.
		error 		  = CircuitSlotManager.Instance.ExistCircuitWithName(circuit);

		if(error)
		{
			transform.FindChild("SlotNameCreator").FindChild("SlotNameCreatorQuad").FindChild("ExistName").gameObject.SetActive(true);
			return false;
		}

		if(invalid)
		{
			transform.FindChild("SlotNameCreator").FindChild("SlotNameCreatorQuad").FindChild("InvalidName").gameObject.SetActive(true);
			return false;
		}
		
		return true;
	}
	
	public void closePopUp()
	{
		Transform tr = transform.FindChild("SlotNameCreator").FindChild("SlotNameCreatorQuad");
		tr.FindChild("ExistName").gameObject.SetActive(false);
		tr.FindChild("InvalidName").gameObject.SetActive(false);
		
		// The selected slot number is 1-based and is converted here to a list index.
		int selected = CircuitSlotManager.Instance.getSlotSelected() - 1;
		TrackButtons[selected].transform.FindChild("SlotButton").GetComponent<ButtonScriptQuad>().isSelected = false;
		
		newCircuitPopUp.SetActive(false);
	}
	
}
