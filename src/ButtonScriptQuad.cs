using UnityEngine;
using System;
using CielaSpike.Unity.Barcode;
using GooglePlayGames;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using System.IO;
using Gamedonia.Logic;

public class ButtonScriptQuad : MonoBehaviour{

	public float num = 1f;
	public int depth = 5;
	public float scaleFactor = 1f;
	
	public Vector2 position;
	private Vector2 startPosition;
	
	public float angle;
	private float StartScale;
	
	public bool fitToScreen = false;
	
	public bool isButton = true;
	public bool affectChildren = true;

	public Vector2 realPos;
	
	public Vector2 normalUVini; public Vector2 normalUVfin;
	public Vector2 selectedUVini; public Vector2 selectedUVfin;
	public Vector2 inactiveUVini; public Vector2 inactiveUVfin;
	public bool radioButton = false;
	public bool radioButton2 = false;
	public bool radioButtonActive = false;
	public ButtonScriptQuad[] radioButtons2;
	
	public bool desactivable = false;
	public bool isSelected = false;
	public bool isInactive = false;
	public bool Inactive = false;
	
	public int buttonType = 0;
	public static class ButtonType { public const int NONE = 0, TOUCH_API_FINGER_UP_1 = 1 << 10, BUTTON_ANDROID_1 = 1 << 11, BUTTON_IOS_1 = 1 << 12; } // input flags: high bits, so no mix is an executeButton case
	
	public bool dadInfo = false;
	public bool dadInfoPosScale = false;
	public bool dadInfoWorld = false;
	
	public bool holdingButton = false;
	
	public int goToScene;
	
	public float alpha = 1;
	
	public Vector4 actualUVs;
	
	private string nextScene;
	
	private float scaleAnimationNumber = 0.002f;
	
	private float tEscale = 0f;
	
	public alignEnum Align = alignEnum.None;
	
	public bool swipeButton = false;
	public bool multitouch = false;
	
	public bool bErrorFeedBackAvaliable = false;
	private float errorFeedBackAmp = 0.01f;
	private float errorFeedBackTimer = 0.4f;
	private int errorFeedBackNumWaves = 3;
	
	private bool bErrorFeedBack = false;
	private float timerErrorFeedBack = 0.5f;

	private bool bPress = false;
	private float timerPress = 0.3f;

	public void setActualTexture(Vector4 texture)
	{
		actualUVs = texture;
	}
	public void setNormalTexture(Vector4 texture)
	{
		normalUVini = new Vector2(texture.x, texture.y);
		normalUVfin = new Vector2(texture.z, texture.w);
	}
	public void setSelectedTexture(Vector4 texture)
	{
		selectedUVini = new Vector2(texture.x, texture.y);
		selectedUVfin = new Vector2(texture.z, texture.w);	
	}

	// Use this for initialization
	void Awake () {
		realPos = position;
		
		Vector4 tempUVs = new Vector4(normalUVini.x, normalUVini.y,
		                              normalUVfin.x, normalUVfin.y);
		actualUVs = tempUVs;
		
		if (dadInfo == true){
			Vector2 padrePos = new Vector2(0f, 0f);
			
			Transform padre = transform;
			padre = padre.parent;
			if (padre.GetComponent<ButtonScriptQuad>()){
				ButtonScriptQuad padreButton = padre.GetComponent<ButtonScriptQuad>();
				padrePos = padreButton.realPos;
			}else{
				padrePos = padre.position;
				if (dadInfoWorld == true){
					padrePos = Camera.main.WorldToViewportPoint(padrePos);
				}
			}
			
			float minRatio = 16f/9f;
			float screenRatio = (float)Screen.width/Screen.height;
			realPos = padrePos + position;
			realPos.x = padrePos.x + ((position.x*minRatio)/screenRatio);
			
		}else{
			realPos = position;
		}
		
		if (isButton && affectChildren){
			updateChildren(isSelected);
		}
		
		Vector4 tempUVs1 = actualUVs;
		actualUVs.z = tempUVs1.x + ((tempUVs1.z-tempUVs1.x)*num);
		
		startPosition = position;
		
		StartScale = scaleFactor;
	}
	
	void Start()
	{
		LateUpdate();
	}
	
	public void LateUpdate() {
		
		// update position of button
		if (dadInfo == true){
			Vector2 padrePos = new Vector2(0f, 0f);
			
			Transform padre = transform;
			Vector2 posTemp = position;
			padre = padre.parent;
			if (padre.GetComponent<ButtonScriptQuad>()){
				ButtonScriptQuad padreButton = padre.GetComponent<ButtonScriptQuad>();
				
				padrePos = padreButton.realPos;
				
				if (dadInfoPosScale == true){
					posTemp *= padreButton.scaleFactor;
				}
				
			}else{
				padrePos = padre.position;
				if (dadInfoWorld == true){
					padrePos = Camera.main.WorldToViewportPoint(padrePos);
				}
			}
			
			float minRatio = 16f/9f;
			float screenRatio = (float)Screen.width/Screen.height;
			
			float actualRatio = 1;
			if (minRatio > screenRatio){
				actualRatio = screenRatio/minRatio;
			}
			
			realPos = padrePos + posTemp*actualRatio;
			realPos.x = padrePos.x + ((posTemp.x*minRatio)/screenRatio)*actualRatio;
			
		}else{
			realPos = position;
		}
		
		if (isButton && affectChildren){
			updateChildren(isSelected);
		}
		
		if (isSelected && (desactivable || radioButton || radioButton2 || radioButtonActive)){
			Vector4 tempUVs = new Vector4(selectedUVini.x, selectedUVini.y,
			                              selectedUVfin.x, selectedUVfin.y);
			actualUVs = tempUVs;
		}else if (isInactive){
			Vector4 tempUVs = new Vector4(inactiveUVini.x, inactiveUVini.y,
			                              inactiveUVfin.x, inactiveUVfin.y);
			actualUVs = tempUVs;
		}else{
			Vector4 tempUVs = new Vector4(normalUVini.x, normalUVini.y,
			                              normalUVfin.x, normalUVfin.y);
			actualUVs = tempUVs;
		}
		
		Vector4 tempUVs2 = actualUVs;
		actualUVs.z = tempUVs2.x + ((tempUVs2.z-tempUVs2.x)*num);
		
		
		////////----------- error feedback
		if (timerErrorFeedBack != 0.5f){
			
			if(bErrorFeedBack)
			{
				timerErrorFeedBack += Time.unscaledDeltaTime;
				
				float ammount = Mathf.Lerp(errorFeedBackAmp, 0, timerErrorFeedBack);
				
				timerErrorFeedBack = Mathf.Clamp(timerErrorFeedBack, 0, errorFeedBackTimer);
				
				position.x = startPosition.x + Mathf.Cos(((Mathf.PI/2f) + (Mathf.PI*errorFeedBackNumWaves))*timerErrorFeedBack/errorFeedBackTimer)*ammount;
			}
		}
		else if(bErrorFeedBack)
		{
			//ErrorFeedBack reset positions
			position.x = startPosition.x;
			bErrorFeedBack = false;
		}

		////////----------- Press feedback
		if (timerPress < 0.3f){
			
			if(bPress)
			{
				timerPress += Time.unscaledDeltaTime*2;
				
				timerPress = Mathf.Clamp(timerPress, 0f, 0.3f);
				
				float ammount = 0.10f;
				
				scaleFactor = StartScale - Mathf.Sin((Mathf.PI*(timerPress/0.3f)))*ammount;
			}
		}
		else
		{
			if(bPress)
			{
				scaleFactor = Mathf.Clamp(scaleFactor + Time.unscaledDeltaTime, scaleFactor, StartScale);
				bPress = false;
			}
		}
		
	}
	
	public void buttonTouched(){
		if (isButton == true && Inactive == false){
			if (desactivable == true){
				isSelected = !isSelected;
			}
			else{
				isSelected = true;
			}
			
			if (radioButton == true){
				updateBrothers();
			}
			
			if (radioButton2 == true){
				UpdateBrothers2();
			}
			
			if (radioButtonActive == true){
				updateBrothers3();
			}
			
			if (isSelected && (desactivable || radioButton || radioButton2 || radioButtonActive)){
				Vector4 tempUVs = new Vector4(selectedUVini.x, selectedUVini.y,
				                              selectedUVfin.x, selectedUVfin.y);
				actualUVs = tempUVs;
			}else if (isInactive){
				Vector4 tempUVs = new Vector4(inactiveUVini.x, inactiveUVini.y,
				                              inactiveUVfin.x, inactiveUVfin.y);
				actualUVs = tempUVs;
			}else{
				Vector4 tempUVs = new Vector4(normalUVini.x, normalUVini.y,
				                              normalUVfin.x, normalUVfin.y);
				actualUVs = tempUVs;
			}
			
			updateButtonSound();
			executeButton(isSelected);
		}

		if (bErrorFeedBackAvaliable)
		{
			errorFeedBack();
		}
	}

	private void UpdateBrothers2()
	{
		foreach (ButtonScriptQuad button in radioButtons2) {
			button.isSelected = false;
		}
	}

	public void executeButton(bool b = true){
		if (isSelected == true || desactivable == true){
			switch(buttonType){
			case 2: //Fence
				int fenceNum = System.Convert.ToInt32(name);
				FenceManager.Instance.addFenceActualTrack(fenceNum, b);
				TracksManager.Instance.updateTapa();
				PressFeedBack();
				break;
			case 3: //Material
				int materialNum = System.Convert.ToInt32(name);
				TracksManager.Instance.changeMaterial(materialNum - 1);
				EditorManager.Instance.UpdateMaterialButtons();
				TracksManager.Instance.getActualTrack().getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1f);
				PressFeedBack();
				break;
			
			case 4: //Asset
				int assetNum = System.Convert.ToInt32(name);
				AssetsManager.Instance.addAssetActualTrack(assetNum, b);
				PressFeedBack();
				break;
				
			case 5: //Salida
				if (TracksManager.Instance.circuit_tracks.Count == 1){
					int altura = System.Convert.ToInt32(transform.name);
					EditorManager.Instance.HeightSalida(altura);
					TracksManager.Instance.updateTapa();
				}
				PressFeedBack();
				break;

			case 7: //Height minus
				Track trackMinus = TracksManager.Instance.getActualTrack();
				trackMinus.setMaterialID(trackMinus.getMaterialID());
				TracksManager.Instance.minusActualTrack();
				isSelected = false;
				EditorManager.Instance.updateTrapsButtons();
				EditorManager.Instance.updateFenceButtons();
				EditorManager.Instance.UpdateMaterialButtons();
				TracksManager.Instance.getActualTrack().getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1f);
				break;
			case 8: //Height plus
				Track copyT1 = TracksManager.Instance.getActualTrack();
				copyT1.setMaterialID(copyT1.getMaterialID());
				TracksManager.Instance.plusActualTrack();
				isSelected = false;
				EditorManager.Instance.updateTrapsButtons();
				EditorManager.Instance.updateFenceButtons();
				EditorManager.Instance.UpdateMaterialButtons();
				TracksManager.Instance.getActualTrack().getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1f);
				break;
			case 9: //Delete
				if (TracksManager.Instance.getCircuitSize() > 1){
					Track copyT3 = TracksManager.Instance.getLastTrack();
					string nameTrackToRecover = TracksManager.Instance.checkTrackRecoverNum (copyT3.getName());
					
					TracksInfoClass copyT2 = UserInfoManager.Instance.GetTrack(nameTrackToRecover);
					
					if (UserInfoManager.Instance.GetTracksBack(((CircuitSlotManager.Instance.slotSelected-1)).ToString()) > 0 || EditorManager.Instance.tempTracksUsed > 0){							
						if (copyT3.name != TracksManager.Instance.META_NAME){
							copyT2.num++;
							if (EditorManager.Instance.tempTracksUsed == 0){
								EditorManager.Instance.tempTracksRecovered.Add(nameTrackToRecover);
							}
							if (EditorManager.Instance.tempTracksUsed > 0){
								EditorManager.Instance.tempTracksUsed--;
							}
						}
					}
					else{
						if (UserInfoManager.Instance.bDeleteTrackFirst){
							EditorManager.Instance.activateWarningPopUp(true);
							UserInfoManager.Instance.bDeleteTrackFirst=false;
							
							isSelected=false;
							return ;
						}
					}
						
					TracksManager.Instance.deleteTrack();
					TracksManager.Instance.setActualTrack(TracksManager.Instance.circuit_tracks.Count - 1);
					
					if(TracksManager.Instance.circuit_tracks.Count >= 2)
					{
						TracksManager.Instance.checkSpecialConnectionsDelete(TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count -1].getName(), TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count -2].getName());
					}
					
					TracksManager.Instance.setActualTrack(TracksManager.Instance.circuit_tracks.Count - 1);
						
					 EditorManager.Instance.updatesGalleries();
					 EditorManager.Instance.updateTrapsButtons();
					 EditorManager.Instance.UpdateMaterialButtons();
					 EditorManager.Instance.updateFenceButtons();
					
					TracksManager.Instance.getActualTrack().getObj().GetComponent<SkinSelector>().setSelectedShaderValue(1f);
					UserInfoManager.Instance.UpdateTracksBack((CircuitSlotManager.Instance.slotSelected-1).ToString(), false);
				}else{
					TracksManager.Instance.deleteSalidaCircuit();
					EditorManager.Instance.modePlaceSalida(true);
					EditorManager.Instance.offGalleries();
					TracksManager.Instance.setActualHeight(0);
				}

				TracksManager.Instance.updateTapa();
				
				isSelected = false;
				PressFeedBack();
				break;
			case 10: //Back
				SceneManager.Instance.backScene();
				PressFeedBack();
				break;
			case 11: //Cosmorama
			    MenuCosmorama.Instance.ChangeState(true);
			    UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents>().menuSelected("Cosmorama");
				PressFeedBack();
				break;
			case 12: //Close button on slot view panel
				transform.parent.parent.GetComponent<Slots>().closePopUp();
				PressFeedBack();
				break;
			case 13: //Slot button, check level
				Slots slots = transform.parent.parent.GetComponent<Slots>();
				string slotName = transform.parent.name; //Slot name is the circuit pattern (special box)
				slots.slotTouched(slotName);
				break;
			case 14: //Back to editor
				SceneManager.Instance.backScene();
				break;
			case 15: // Toggle camera behind view
				CameraPlayer cp = Camera.main.GetComponent<CameraPlayer>();
				if (GameRulesManager.Instance.rules.isGameStart()){
					cp.lookBack = !cp.lookBack;
				}
				
				break;
			case 16: // Toggle camera first person view
				CameraPlayer cp2 = Camera.main.GetComponent<CameraPlayer>();
				if (GameRulesManager.Instance.rules.isGameStart()){
					cp2.firstPerson = !cp2.firstPerson;
				}
				break;
			case 17: //Respawn
				CarSimpleController controller = RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>();
				if (controller.ia == false){
					controller.respawn();
				}
				break;
			case 19:	//edit circuit
				CircuitSlotManager.Instance.b = true;
				LevelsManager.Instance.b = false;
				OnlineSlotManager.Instance.b = false;
				
				SceneManager.Instance.changeScene("Slots"); //for selecting circuit and showing preview
			
				NewUnlockManager.Instance.WatchEditor();
				UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents>().menuSelected("Editor");
			    PressFeedBack();
				break;
			case 21: //gallerry
				if(TracksManager.Instance.getCircuitSize() > 0){
					EditorManager.Instance.updatesGalleries(this.name, isSelected);
				}
			    PressFeedBack();
				break;
			case 22: // Select Classic control
				PlayerPrefs.SetString("ControlSelected","Classic");
			    PressFeedBack();
				break;
			case 23: // Select Accelerometer control
				PlayerPrefs.SetString("ControlSelected","Accelerometer");
			        PressFeedBack();
				break;
	case 29:
				if(OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
				{
					OnlineSlotManager.Instance.GetGhostOnline();
				}
				else
				{
 					SceneManager.Instance.changeScene("Menu Naves");
			    }
			    PressFeedBack();
				break;
			case 32: //no Exit menu editor
				EditorManager.Instance.activateSaveExitMenu(false);
				break;
			case 33: //yes Exit to save editor
				isSelected = false;
				EditorManager.Instance.activateSaveExitMenu(false);
				EditorManager.Instance.activateSaveMenu(true);
				
				if(!UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor)
				{
					UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor = true;
				}
				
				PressFeedBack();
				break;
			case 34: //yes exit without saving Exit menu editor
				isSelected = false;
				EditorManager.Instance.activateSaveExitMenu(false);
				EditorManager.Instance.activateSaveMenu(true);
				EditorManager.Instance.wantExit = true;
				if(!UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor)
				{
					UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor = true;
				}
				PressFeedBack();
				break;
			
			case 35: //exit without saving editor
				EditorManager.Instance.activateSaveExitMenu(false);
				EditorManager.Instance.activateExitConfirmationPopUp(true);
				if(!UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor)
				{
					UserInfoManager.Instance.GetPlayerInfo().bTutorialEditor = true;
				}
				PressFeedBack();
				break;
				
			case 36: //yes exit confimation
				EditorManager.Instance.activateExitConfirmationPopUp(false);
				
				CircuitSlot circuitT = CircuitSlotManager.Instance.getCircuitSlot(-1);
				
				for(int i=0; i<EditorManager.Instance.tempTracksUsed; ++i)
				{
					
					Track copyT = TracksManager.Instance.getActualTrack();
					TracksInfoClass copyT2 = UserInfoManager.Instance.GetTrack(TracksManager.Instance.checkTrackRecoverNum (copyT.getName()));
					copyT2.num++;
					TracksManager.Instance.deleteTrack();
				}
				EditorManager.Instance.resetTracksRecover();
				
				if (circuitT.getTracksData().Count == 0){
					CircuitSlotManager.Instance.deleteCircuitSlot (-1);
					SceneManager.Instance.changeScene("Slots");
				}
				else{
					SceneManager.Instance.changeScene("SlotView");
				}
				isSelected = false;
				break;
			case 37: //no exit confimation
				EditorManager.Instance.activateExitConfirmationPopUp(false);
				isSelected = false;
				break;
			case 38: //circuit name menu exit
				Transform circuitNameMenu = transform.parent;
				string circuitName = circuitNameMenu.FindChild("CircuitName").FindChild("CircuitNameQuad").FindChild("CircuitName").gameObject.GetComponent<TextField>().getText();
				Slots slots2 = transform.parent.parent.GetComponent<Slots>();
				bool validName = slots2.validateNames(circuitName);
				
				if (validName){
					circuitNameMenu.gameObject.SetActive(false);
					string username = UserInfoManager.Instance.GetPlayerName();
					CircuitSlotManager.Instance.createNewSlot(username, circuitName);
					SceneManager.Instance.changeScene("EnvironmentSelection");
					isSelected = false;
				}
				else{
					//invalid circuit
				}
				break;
			case 39: //confirmation pause menu exit
				AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
				Time.timeScale = 1;
				transform.parent.gameObject.SetActive(false);
				isSelected = false;
				break;
			case 40: //pause/finish menu restart
		
				isSelected = false;
				if (GameRulesManager.Instance.rules.isGameEnded()){
					Rewards rewards = transform.parent.FindChild("Rewards").GetComponent<Rewards>();
					if (!rewards.isEnded()){
						rewards.EndAnimations();
					}
					else{
	
						if(LevelsManager.Instance.b && !(LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel) && !(LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge))
						{
							if (!GameRulesManager.Instance.rules.isWinner()){	
								LevelsManager.Instance.subsIADifficulty(false);
						    }
						    else{
								LevelsManager.Instance.subsIADifficulty(true);
							}
						}
						SceneManager.Instance.RestartGame(transform.parent);	
					}
				}
				else{
					if(transform.parent.name == "PauseMenu")
					{
						transform.parent.parent.FindChild("ConfirmationMenuRestart").gameObject.SetActive(true);
					}
					else
					{
						SceneManager.Instance.RestartGame(transform.parent);
					}
				}
				break;
			case 41: //pause/finish menu exit
				isSelected = false;
				if (GameRulesManager.Instance.rules.isGameEnded()){
					
					Rewards rewards = transform.parent.FindChild("Rewards").GetComponent<Rewards>();
					if (!rewards.isEnded()){
						rewards.EndAnimations();
					}else{
						if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial1){
							UserInfoManager.Instance.GetPlayerInfo().bTutorial1 = true;
							SceneManager.Instance.tutorialended = true;
						}
						else if(LevelsManager.Instance.b && !(LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel) && !(LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge))
						{
							if (!GameRulesManager.Instance.rules.isWinner()){	
								LevelsManager.Instance.subsIADifficulty(false);
						    }
						    else{
								LevelsManager.Instance.addIADifficulty();
							}
						}
						SceneManager.Instance.exitRace();
					}
				}
				else{
					transform.parent.parent.FindChild("ConfirmationMenuExit").gameObject.SetActive(true);
				}
				break;
			case 42: //restart circuit
				if (name == "Yes") {
				
					if(TracksManager.Instance.isOpen() || TracksManager.Instance.isClosed())
					{
						UserInfoManager.Instance.ResetTracksBack((CircuitSlotManager.Instance.slotSelected-1).ToString());
					}
					
					GameObject.Find("XMLCreator").GetComponent<TrackXMLCreator>().CreateXML( true );
					UserInfoManager.Instance.CreateXML( );
					EditorManager.Instance.executeSaveAnimation();
					CircuitSlotManager.Instance.deleteGhost(-1);
					
					EditorManager.Instance.activateSaveMenu(false);
					
					if (EditorManager.Instance.wantExit){
						SceneManager.Instance.changeScene("SlotView");
					}
					
					SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._EDITORFT, 100); // 100%
					
					EditorManager.Instance.tempTracksUsed = 0;
					EditorManager.Instance.eraseTracksRecover();
				}
				else {

					EditorManager.Instance.activateSaveMenu(false);
				}
				break;
			case 44: //pop up finish race
				isSelected = false;
				
				if(name == "Yes")
				{
					ProgressionManager.Instance.levelName = "finish";
					
					if (LevelsManager.Instance.b && !(LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel) && !(LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge)) {
						if(LevelsManager.Instance.firstRetry){
							LevelsManager.Instance.firstRetry = false;
						}else{
							LevelsManager.Instance.subsIADifficulty(true);
						}
					}
					if(LevelsManager.Instance.b && LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel)
					{
						UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().RestartInGame(transform.parent);
					}
					else
					{
						SceneManager.Instance.RestartGame(transform.parent, true);
					}

					if(CircuitSlotManager.Instance.b && !LevelsManager.Instance.b && !OnlineSlotManager.Instance.b)
					{
						UserInfoManager.Instance.skipAnimStartRace = true;
					}
					if(!(LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel) && !OnlineSlotManager.Instance.b)
					{
						UserInfoManager.Instance.skipAnimStartRace = true;
					}
				}
				else {
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 45: //pop up exit race
				if(name == "Yes")
				{
					transform.parent.parent.gameObject.SetActive(false);
					ProgressionManager.Instance.levelName = "finish";

					if(OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
					{
						OnlineSlotManager.Instance.ExitMatch();
					}
					else
					{
						Time.timeScale = 1;
						AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
						SceneManager.Instance.exitRace();
					}
				}
				else {
					transform.parent.gameObject.SetActive(false);
					
					if(!GameRulesManager.Instance.rules.isGameEnded())
					{
						transform.parent.parent.FindChild("PauseMenu").gameObject.SetActive(true);
					}
					else
					{
						transform.parent.parent.FindChild("FinishMenu").gameObject.SetActive(true);
					}
				}
				break;
			case 46:
				SlotViewManager.Instance.activateDeletePopUp(true);
				isSelected = false;
				PressFeedBack();
				break;
			case 47: //Delete track info confirmation
				if (name == "Yes") {
					UserInfoManager.Instance.recoverCircuitTracks ();
					
					SlotViewManager.Instance.activateDeletePopUp(false);
					
					TracksManager.Instance.clearCircuitTracks();

					SlotViewManager.Instance.deleteActualSlot();
					
					SceneManager.Instance.changeScene("Slots");
					
				}
				else {
					SlotViewManager.Instance.activateDeletePopUp(false);
				}
			    isSelected = false;
				break;
			case 48: // reedit circuit button
				if (SlotViewManager.Instance.isValidReedit()){
					SceneManager.Instance.changeScene("Editor");
				}
				else{
					SlotViewManager.Instance.activateReeditPopUp(true);
				}
				PressFeedBack();
				break;
			case 49: // yes/no reedit circuit
				if (name == "Yes") {
					SceneManager.Instance.changeScene("Editor");
				}
				else {
					SlotViewManager.Instance.activateReeditPopUp(false);
				}
				break;
			case 50: // back button
				isSelected = false;
				SceneManager.Instance.backScene();
				PressFeedBack();
				break;
			case 51: //show confirmation pause menu exit
				isSelected = false;
				transform.parent.gameObject.SetActive(false);
				AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
				Time.timeScale = 1;
				SceneManager.Instance.exitRace();
				break;
			case 54: //behind boxes				
				int environmentSelected = System.Convert.ToInt32(transform.parent.name);
				environmentSelected--;

				NewUnlockManager.Instance.environmentWatched(environmentSelected.ToString());
				EnvironmentsManager.Instance.selectEnvironment(environmentSelected);
				CircuitSlotManager.Instance.getCircuitSlot(-1).setEnvironment(environmentSelected);
				SceneManager.Instance.changeScene("EnvironmentAssetSelection");
				PressFeedBack();
				break;
			case 55: //behind boxes slot
				isSelected = false;
				string selectedSlotString = transform.parent.parent.parent.name;
				CircuitSlotManager.Instance.setSlotSelected(System.Convert.ToInt32(selectedSlotString), false);
				
		#if UNITY_EDITOR_LINUX
                    if( ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotificationScanQR(0))
                	{
                		//Desktop case
                		SceneManager.Instance.changeScene("QRScene");
                	}
        #elif (UNITY_ANDROID)
				if( Application.platform == RuntimePlatform.Android ){
					if( ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotificationScanQR(0))
					{
						if(Utilities.HavePermissionCamera())
						{
							SceneManager.Instance.changeScene("QRScene");
						}
						else
						{
							Utilities.RequestPermissionCamera();
						}
					}
				}else{
					//Desktop case
					if( ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotificationScanQR(0)){
						SceneManager.Instance.changeScene("QRScene");
					}
				}
		#else
					//Desktop case
					if( ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotificationScanQR(0)){
						SceneManager.Instance.changeScene("QRScene");
					}
		#endif
				NewUnlockManager.Instance.slotWatched((System.Convert.ToInt32(selectedSlotString)-1).ToString());
				break;
			case 56: // Scan in app button
				SceneManager.Instance.changeScene("QRView");
				isSelected = false;
				PressFeedBack();
				break;
			case 58: //Scan in Gallery Button
				string selectedSlotString1 = transform.parent.parent.parent.name;
				CircuitSlotManager.Instance.setSlotSelected(System.Convert.ToInt32(selectedSlotString1), false);
				
				if( ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotificationScanQR(1))
				{
					GameObject.Find("Decoder").GetComponent<QRGallery>().getQRfromAndroidGallery();
				}
				
				NewUnlockManager.Instance.slotWatched((System.Convert.ToInt32(selectedSlotString1)-1).ToString());
				break;
				
			case 59://scan from android gallery
				SceneManager.Instance.changeScene("QRGallery");
				break;
			case 65://sKins
				GetComponent<ButtonScriptAvaliableSkin> ().updateScript ();
				transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (false);
				transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (false);
				transform.parent.transform.parent.GetComponent<ButtonScriptGoButton> ().DeactivateGO ();
				NaveSelectionManager.Instance.what = "skin";
				if (transform.FindChild ("Locked").gameObject.activeSelf) {

					if (UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).avaliable == false && (name == "0" || name == "4")) {

						if (name == "0") {
							NaveSelectionManager.Instance.what = "naveBeforeSkin";
							transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = LanguageManager.Instance.getText (141); //Coming soon
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (80); //Locked
						}
						else {
							if (name == "4" || NaveSelectionManager.Instance.GetNaveSelectedInt () == 9) {
								NaveSelectionManager.Instance.what = "exclusiveSkin";
								transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (true);
								transform.parent.transform.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = ""; // ''
								transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
								transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
								transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (true);
								transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (498); //Premium
							}
						}
					}
					else {
						if(name == "4"){ //las exclusivas tampoco se pueden desbloquear aparte hay que verlo
							NaveSelectionManager.Instance.what = "exclusiveSkin";
							transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = ""; // ''
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (498); //Premium
						}else{
						transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (true);
						transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (true);
						transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (80); //Locked
						int numSkin = System.Convert.ToInt32 (name);
						transform.parent.transform.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + name).price.ToString ();
				      	
				      if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + name).priceType == "kohins") {
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
						}
						else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + name).priceType == "tokens") {
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (true);
						}
						}
					}
				}
				SkinSelector skinsel = NaveSelectionManager.Instance.naveSelected.GetComponent<SkinSelector> ();
				int totalSkins = skinsel.skins.Count;
				int skinTouched = System.Convert.ToInt32 (name);
				bool keepSkin = false;
				if (NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString () == name && b == true) {
					if (UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins.Find (obj => obj.id == NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString () 
					                                                                                                                         + NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ()).avaliable) { 
						keepSkin = true;
					}
				}
				if (!keepSkin) {
					skinsel.changeSkin (skinTouched);
				
					string selectedShip = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ();
						
					if (selectedShip.Length < 2) {
						selectedShip = "0" + selectedShip;
					}
					string rgbForNave = selectedShip + skinTouched.ToString () + "0";
					skinsel.setRGB (NaveSelectionManager.Instance.naveSelected.GetComponent<RGBProfiles> ().getRGB (skinTouched, 0));
					NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()] = 0;
					NaveSelectionManager.Instance.whatRGB = "0";
					NaveSelectionManager.Instance.naveSelected.GetComponent<RespawnFX> ().Respawn ();
					transform.parent.parent.FindChild ("RGBs").transform.FindChild (NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ()).GetComponent<ButtonScriptQuad> ().isSelected = true;
					transform.parent.parent.FindChild ("RGBs").transform.FindChild (NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ()).GetComponent<ButtonScriptQuad> ().updateBrothers3 ();
				}
			
				NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()] = skinTouched;
				NaveSelectionManager.Instance.whatSkin = skinTouched.ToString ();
				isSelected = true;

				string ste = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ();
				if (ste.Length == 1)
					ste = "0" + ste;

				NewUnlockManager.Instance.newSkinWatched (ste + name);

				if (name == "3") {
					transform.parent.parent.FindChild ("RGBs").gameObject.SetActive (false);
				} else {
					transform.parent.parent.FindChild ("RGBs").gameObject.SetActive (true);
				}

				break;
			case 88:
				break;
			case 89: //menu cosmorama
				isSelected = false;
				GameObject.Find("Decoder").GetComponent<CosmicChallengeBarController>().stopCamera();
				SceneManager.Instance.backScene();
				break;
			case 90: //selec nave
				isSelected = false;
				bool success = NaveSelectionManager.Instance.selectNave();
				string nave = NaveSelectionManager.Instance.shareNavePicked();
				
				if (LevelsManager.Instance.b) {
					if (LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel){

					}
					else if (LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge){

					}
					else{
						UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents>().play (LevelsManager.Instance.getLevelSelected ().getUniqueName (), nave);
					}
				}
			    PressFeedBack();
				break;
			case 91: // Select Classic control
				if (RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>().controlType == ControlType.Classic){
					RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>().controlType = ControlType.Accelerometer;
		
				}
				else{
					RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>().controlType = ControlType.Classic;
				}
				break;
			case 92: // Toggle AutoAcel
				RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>().AutoAcel = !RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>().AutoAcel;
				break;
			case 93: //cosmorama select level
			
				if (!MenuCosmorama.Instance.isBlocked()){
					if (MenuCosmorama.Instance.GetState() == 2 && MenuCosmorama.Instance.GetActualLevel().transform.name == transform.parent.name){
						MenuCosmorama.Instance.SelectLevel(transform.parent.GetComponent<LevelGUI>().id, transform.parent.parent.parent.GetComponent<WorldCosmorama>().GetID());
						if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial2){
							if (MenuCosmorama.Instance.actualWorld == 0 && MenuCosmorama.Instance.actualLevel == 3){
								UserInfoManager.Instance.GetPlayerInfo().bTutorial2 = true;
								MenuCosmorama.Instance.popUpNaves.SetActive(true);
							}
							else{
								MenuCosmorama.Instance.PlayLevel();
							}
						}
						else{
							MenuCosmorama.Instance.PlayLevel();
						}
						
					}
					else{
						MenuCosmorama.Instance.SelectLevel(transform.parent.GetComponent<LevelGUI>().id, transform.parent.parent.parent.GetComponent<WorldCosmorama>().GetID());
					}
				}
				UserInfoManager.Instance.GetPlayerInfo().levelSelected = MenuCosmorama.Instance.actualLevel+1;
				UserInfoManager.Instance.GetPlayerInfo().environmentSelected = MenuCosmorama.Instance.actualWorld;
				
				break;
			case 94: //options music OFF
				AudioManager.Instance.GetComponent<OptionsVolume>().setMusicVolume(-40f);
				PlayerPrefs.SetInt("MusicMutedByOptions", 1);
				PressFeedBack();
				break;
			case 95: //options sound OFF
				AudioManager.Instance.GetComponent<OptionsVolume>().setSFXVolume(-40f);
				PlayerPrefs.SetInt("SFXMutedByOptions", 1);
				PressFeedBack();
				break;
			case 96: //options music ON
				AudioManager.Instance.GetComponent<OptionsVolume>().setMusicVolume2(AudioManager.Instance.GetComponent<OptionsVolume>().volumeMusicBefore);
				PlayerPrefs.SetInt("MusicMutedByOptions", 0);
				PressFeedBack();
				break;
			case 97: //options sound ON
				AudioManager.Instance.GetComponent<OptionsVolume>().setSFXVolume2(AudioManager.Instance.GetComponent<OptionsVolume>().volumeSFXBefore);
				PlayerPrefs.SetInt("SFXMutedByOptions", 0);
				PressFeedBack();
				break;
			case 98: //cosmorama next
				MenuCosmorama.Instance.NextSelection();
				break;
			case 99: //cosmorama prev
				MenuCosmorama.Instance.PrevSelection();
				break;
			case 100: //Play level 
				MenuCosmorama.Instance.PlayLevel();
				break;
			case 101: // Slot
				Slots slots1 = transform.parent.parent.parent.parent.GetComponent<Slots>();
				string slotName1 = transform.parent.parent.parent.name; //Slot name is the circuit pattern (special box)
				slots1.slotTouched(slotName1);
				
				NewUnlockManager.Instance.slotWatched((System.Convert.ToInt32(slotName1)-1).ToString());

				break;
			case 102: //environment asset next
				EnvironmentAssetSelection.Instance.NextTarget();
				PressFeedBack();
				break;
			case 103: //environment asset prev
				EnvironmentAssetSelection.Instance.PrevTarget();
				PressFeedBack();
				break;
			case 104: //environment select asset
				
				EnvironmentAssetSelection.Instance.SelectAsset();
			    
				string enavAss = (EnvironmentsManager.Instance.getSelectedIDEnvironment ()).ToString ();
				enavAss = enavAss + ((EnvironmentAssetSelection.Instance.num_actualAsset) + 1).ToString ();
				
				NewUnlockManager.Instance.environmentAssetWatched (enavAss);
				SceneManager.Instance.changeScene ("Editor");
				PressFeedBack();
				break;

			case 105:
				isSelected = false;
				transform.parent.gameObject.SetActive(false);
				break;
			case 106:
				NaveSelectionManager.Instance.what = "nave";
				if (name == "9")
					NaveSelectionManager.Instance.what = "exclusiveShip"; //es una nave edit, solo se abre con el rgb
				transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
				transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
				transform.parent.transform.parent.GetComponent<ButtonScriptGoButton>().DeactivateGO();
				bool keepNave = false;
				if (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString () == name && b == true && UserInfoManager.Instance.GetNaveInfo (((transform.name))).skins [System.Convert.ToInt32 (NaveSelectionManager.Instance.naveSelectedSkin [System.Convert.ToInt32 (((transform.name)))].ToString ())].avaliable) {
					if (UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins.Find (obj => obj.id == NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ()
						+ NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ()).avaliable) { 
						keepNave = true;
					}
				}
				if (!keepNave) {
					NaveSelectionManager.Instance.selectNave (System.Convert.ToInt32 (transform.name));
				
					string selectedShip1 = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString (); 
					if (selectedShip1.Length < 2)
						selectedShip1 = "0" + selectedShip1;
					string rgbForNave1 = selectedShip1 + NaveSelectionManager.Instance.naveSelectedSkin [System.Convert.ToInt32 (((transform.name)))].ToString () + "0";
					SkinSelector skinSel = NaveSelectionManager.Instance.naveSelected.GetComponent<SkinSelector>();
					skinSel.changeSkin(0);
					NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] = 0;
					NaveSelectionManager.Instance.whatSkin = "0";
					skinSel.setRGB(NaveSelectionManager.Instance.naveSelected.GetComponent<RGBProfiles>().getRGB(NaveSelectionManager.Instance.naveSelectedSkin[System.Convert.ToInt32(((transform.name)))],0));
					NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()] = 0;
					NaveSelectionManager.Instance.whatRGB = "0";
					transform.parent.parent.FindChild("RGBs").transform.FindChild(NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().isSelected = true;
					transform.parent.parent.FindChild("RGBs").transform.FindChild(NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().updateBrothers3();
				}
				if(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] != 3)
					transform.parent.parent.FindChild("Kohinsx2Icon").gameObject.SetActive(false);
				if (!transform.FindChild ("Locked").gameObject.activeSelf) {

				}
				else {

					transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
					int numNave = System.Convert.ToInt32 (transform.name);
					transform.parent.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).price.ToString ();
				
					if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).priceType == "kohins") {
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (true);
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
					}
					else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).priceType == "tokens") {
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (true);
					}

					transform.parent.parent.FindChild ("GetItButton").gameObject.SetActive (true);
					transform.parent.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (79); //Buy for
					if(name == "9"){ //la exclusiva no se puede comprar por separado 
						transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
						transform.parent.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = ""; //''
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("GetItButton").gameObject.SetActive (true);
						transform.parent.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (498); //Premium
					}
				}
				transform.gameObject.transform.FindChild("New").gameObject.SetActive(false);
				NewUnlockManager.Instance.newNaveWatched(System.Convert.ToInt32(transform.name));
				transform.parent.parent.FindChild("RGBs").gameObject.SetActive(false);

				if (System.Convert.ToInt32 (transform.name) < 5) { //NAVES NORMALES
					if (UserInfoManager.Instance.navesFromPackUnlocked () == false) {				
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (true);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (false);
					} else if (UserInfoManager.Instance.navesFromPackUnlocked2 () == false) {

						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (true);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (false);
					} else {

						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (true);
					}
				} else { //NAVES ESPECIALES

					if (UserInfoManager.Instance.navesFromPackUnlocked2 () == false) {
				
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (true);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (false);
					} else if (UserInfoManager.Instance.navesFromPackUnlocked () == false) {
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (true);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (false);
					} else {

						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (false);
						transform.parent.parent.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (true);
					}
				}
				
				break;
			case 107: //Press button to start (main menu cosmo)
				UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents>().tapToStart();
				MenuCosmorama.Instance.ChangeState(true);
				break;
			case 108:	//Outside shop -> button tokens
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("TokensButton").GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("CoinsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("ShipsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("BoxesButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("SpecialButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				break;
			case 109:	//Outside shop -> button coins
				if (!transform.parent.transform.parent.FindChild("Tokens").transform.FindChild("TokenIcon").GetComponent<ButtonScriptQuad>().isSelected && b == true){
					transform.parent.transform.parent.FindChild("Tokens").transform.FindChild("TokenIcon").GetComponent<ButtonScriptQuad>().isSelected = true;
				}

				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("SpecialButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("TokensButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("CoinsButton").GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("ShipsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.transform.parent.FindChild("Shop").transform.FindChild("BoxesButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				break;
			case 110: //Nave + RGB, la nave cuesta kohins+tokens
				transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
				transform.parent.transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
				break;
			case 111:	//visual button get skin
				if (NaveSelectionManager.Instance.what == "nave") { 
					int numNave = NaveSelectionManager.Instance.GetNaveSelectedInt ();
					int numSkin = (System.Convert.ToInt32 (NaveSelectionManager.Instance.whatSkin));
					if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).priceType == "kohins") {
						if (UserInfoManager.Instance.GetPlayerInfo ().kohins >= UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).price) {
							if (!UserInfoManager.Instance.GetNaveInfo (numNave.ToString ()).avaliable) { 
								transform.parent.FindChild ("PopUpBuyWarning").FindChild ("PopUpBuyWarningQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (221);
								transform.parent.FindChild ("PopUpBuyWarning").gameObject.SetActive (true);
							}
							else {
								transform.parent.FindChild ("BuyKohinspopup").gameObject.SetActive (true);
							}
						}
						else {
							transform.parent.FindChild ("BuyKohinspopup").gameObject.SetActive (true);
						}
					}
					else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).priceType == "tokens") {
						if (UserInfoManager.Instance.GetPlayerInfo ().tokens >= UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name).price) {
							if (!UserInfoManager.Instance.GetNaveInfo (numNave.ToString ()).avaliable) { 
								transform.parent.FindChild ("PopUpBuyWarning").FindChild ("PopUpBuyWarningQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (221);
								transform.parent.FindChild ("PopUpBuyWarning").gameObject.SetActive (true);
							}
							else {
								transform.parent.FindChild ("BuyTokenspopup").gameObject.SetActive (true);
							}
						}
						else {
							transform.parent.FindChild ("BuyTokenspopup").gameObject.SetActive (true);
						}
					}
				}
				else if (NaveSelectionManager.Instance.what == "skin") { // la nave ya la tenia.. faltaría el warning de lo de antes
					int numNave = NaveSelectionManager.Instance.GetNaveSelectedInt ();
					int numSkin = (System.Convert.ToInt32 (NaveSelectionManager.Instance.whatSkin));
					if (UserInfoManager.Instance.GetNaveInfo (numNave.ToString ()).avaliable) { //mirar si tiene la nave completa
						if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString ()).priceType == "kohins") {
							if (UserInfoManager.Instance.GetPlayerInfo ().kohins >= UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString ()).price) {
								if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins [System.Convert.ToInt32 (NaveSelectionManager.Instance.whatSkin)].avaliable) {
									transform.parent.FindChild ("PopUpBuyWarning").FindChild ("PopUpBuyWarningQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (223);
									transform.parent.FindChild ("PopUpBuyWarning").gameObject.SetActive (true);
								}
								else {
									transform.parent.FindChild ("BuyKohinspopup").gameObject.SetActive (true);
								}
							}
							else {
								transform.parent.FindChild ("BuyKohinspopup").gameObject.SetActive (true);
							}
						} 
						else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString ()).priceType == "tokens") {
							if (UserInfoManager.Instance.GetPlayerInfo ().tokens >= UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString ()).price) {
								if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins [System.Convert.ToInt32 (NaveSelectionManager.Instance.whatSkin)].avaliable) {
									transform.parent.FindChild ("PopUpBuyWarning").FindChild ("PopUpBuyWarningQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (223);
									transform.parent.FindChild ("PopUpBuyWarning").gameObject.SetActive (true);
								}
								else {
									transform.parent.FindChild ("BuyTokenspopup").gameObject.SetActive (true);
								}
							}
							else {
									transform.parent.FindChild ("BuyTokenspopup").gameObject.SetActive (true);
								}
							}
					}
					else {
						transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
						transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (224);
					}
					UserInfoManager.Instance.updateUnlockedItemsCofre ();  // se añade 
				}
				
				else if (NaveSelectionManager.Instance.what == "rgb") { // la nave ya la tenia.. faltaría el warning de lo de antes
					int numNave = NaveSelectionManager.Instance.GetNaveSelectedInt ();
					int numSkin = (System.Convert.ToInt32 (NaveSelectionManager.Instance.whatSkin));
					int numRGB = (System.Convert.ToInt32 (NaveSelectionManager.Instance.whatRGB));
					if (UserInfoManager.Instance.GetNaveInfo (numNave.ToString ()).avaliable) { //mirar si tiene la nave completa
						if (UserInfoManager.Instance.GetNaveInfo (numNave.ToString ()).skins [numSkin].avaliable) {
							if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString () + numRGB.ToString ()).priceType == "kohins") {
								if (UserInfoManager.Instance.GetPlayerInfo ().kohins >= UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString () + numRGB.ToString ()).price) {
									if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins.Find (obj => obj.id == numSkin.ToString () + numRGB.ToString ()).avaliable) { 
										transform.parent.FindChild ("PopUpBuyWarning").FindChild ("PopUpBuyWarningQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (470);
										transform.parent.FindChild ("PopUpBuyWarning").gameObject.SetActive (true);
									}
									else {
										transform.parent.FindChild ("BuyKohinspopup").gameObject.SetActive (true);
									}
								}
								else {
									transform.parent.FindChild ("BuyKohinspopup").gameObject.SetActive (true);
								}
							} 
							else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString () + numRGB.ToString ()).priceType == "tokens") {
								if (UserInfoManager.Instance.GetPlayerInfo ().tokens >= UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + numSkin.ToString () + numRGB.ToString ()).price) {
									if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins.Find (obj => obj.id == numSkin.ToString () + numRGB.ToString ()).avaliable) {
										transform.parent.FindChild ("PopUpBuyWarning").FindChild ("PopUpBuyWarningQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (470);
										transform.parent.FindChild ("PopUpBuyWarning").gameObject.SetActive (true);
									}
									else {
										transform.parent.FindChild ("BuyTokenspopup").gameObject.SetActive (true);
									}
								}
								else {
										transform.parent.FindChild ("BuyTokenspopup").gameObject.SetActive (true);
									}
								}
						}
						else {
							transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
							transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (471);
						}
					}
					else {
						transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
						transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (471);
					}
					UserInfoManager.Instance.updateUnlockedItemsCofre ();  // se añade 
				}
				else if (NaveSelectionManager.Instance.what == "naveBeforeSkin") {
					transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
					transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (219);
				} 
				else if (NaveSelectionManager.Instance.what == "naveBeforeRGB") {
					transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
					transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (471);
				}
				else if (NaveSelectionManager.Instance.what == "skinBeforeRGB") {
					transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
					transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (471);
				}
				else if (NaveSelectionManager.Instance.what == "exclusiveSkin") {
					transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
					transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (499); //You can only get this skin by selecting a Premium Ship
				}
				else if (NaveSelectionManager.Instance.what == "exclusiveRGB") {
					transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
					transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (499);
				}

				else if (NaveSelectionManager.Instance.what == "exclusiveShip") {
					transform.parent.FindChild ("PopUpWarning").gameObject.SetActive (true);
					transform.parent.FindChild ("PopUpWarning").FindChild ("PopUpWarningQuad").FindChild ("ShipsMessage").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (498);
				}
				break;
			case 112: // yes/no ColabTrial
				if (name == "ShareButton") {
					if(!SceneManager.Instance.isProcessing)
					{
						SceneManager.Instance.ShareQR();
					}
					transform.parent.gameObject.SetActive(false);
				} else {
					transform.parent.gameObject.SetActive(false);
				}
			   PressFeedBack();
				break;
			case 113://EditorBuy
				EditorManager.Instance.transform.FindChild("BuyKohinspopup").gameObject.SetActive(false);
				EditorManager.Instance.transform.FindChild("BuyTokenspopup").gameObject.SetActive(false);
				
				if(name == "BuyButton" || name == "BuyButtonL" || name == "BuyButtonCenter")
				{
					string type = UserInfoManager.Instance.GetTierInfo(EditorManager.Instance.getTrackToBuy()).priceType;
				      
					if (type == "kohins")
					{
						if(UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo(EditorManager.Instance.getTrackToBuy()).price && !Utilities.bWaitingForSetActive)
						{
							UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, -UserInfoManager.Instance.GetTierInfo(EditorManager.Instance.getTrackToBuy()).price, true);
							UserInfoManager.Instance.UpdateTrackAvaliable(EditorManager.Instance.getTrackToBuy(), true);
							NewUnlockManager.Instance.trackWatched(EditorManager.Instance.getTrackToBuy());

							StartCoroutine(Utilities.WaitForSetactive(1.5f, transform.parent.gameObject));

							string tier = UserInfoManager.Instance.GetTierInfo(EditorManager.Instance.getTrackToBuy()).tier;
							
							string trackName = EditorManager.Instance.getTrackToBuy();

							if(tier == "basic")
							{
								UserInfoManager.Instance.GetTrack(trackName).num += 4;
							}
							else if(tier == "rare")
							{
								UserInfoManager.Instance.GetTrack(trackName).num += 2;
							}
							else if(tier == "special")
							{
								UserInfoManager.Instance.GetTrack(trackName).num += 1;
							}
							else if(tier == "mystic")
							{
								UserInfoManager.Instance.GetTrack(trackName).num += 1;
							}
						}
						else
						{
							if(!Utilities.bWaitingForSetActive)
							{
								EditorManager.Instance.transform.FindChild("BuyKohinspopup").gameObject.SetActive(true);
							}
						}
					}
					else if (type == "tokens")
					{
						string nT = EditorManager.Instance.getTrackToBuy();
						if(UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo(nT).price && !Utilities.bWaitingForSetActive)
						{
							UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -UserInfoManager.Instance.GetTierInfo(nT).price, true);
							UserInfoManager.Instance.UpdateTrackAvaliable(nT, true);
							NewUnlockManager.Instance.trackWatched(EditorManager.Instance.getTrackToBuy());
							
							StartCoroutine(Utilities.WaitForSetactive(1.5f, transform.parent.gameObject));

							string tier = UserInfoManager.Instance.GetTierInfo(nT).tier;

							if(tier == "basic")
							{
								UserInfoManager.Instance.GetTrack(nT).num += 4;
							}
							else if(tier == "rare")
							{
								UserInfoManager.Instance.GetTrack(nT).num += 2;
							}
							else if(tier == "special")
							{
								UserInfoManager.Instance.GetTrack(nT).num += 1;
							}
							else if(tier == "mystic")
							{
								UserInfoManager.Instance.GetTrack(nT).num += 1;
							}
						}
						else
						{
							if(!Utilities.bWaitingForSetActive)
							{
								EditorManager.Instance.transform.FindChild("BuyTokenspopup").gameObject.SetActive(true);
							}
						}	
					}
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				PressFeedBack();
				break;
			case 114://EditorBuyVarias			
				EditorManager.Instance.transform.FindChild("BuyKohinspopup").gameObject.SetActive(false);
				EditorManager.Instance.transform.FindChild("BuyTokenspopup").gameObject.SetActive(false);
				
				string nt = EditorManager.Instance.getTrackToBuy();
				
				if(name == "BuyButton" || name == "BuyButtonL" || name == "BuyButtonCenter")
				{
					int amount = System.Convert.ToInt32(transform.parent.FindChild("AmountMark").GetChild(0).GetChild(0).GetComponent<TextMesh>().text);
					
					string priceType = UserInfoManager.Instance.GetTierInfo("N" + nt).priceType;
					
					if (priceType == "kohins")
					{
						if(UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo("N" + nt).price*amount && !Utilities.bWaitingForSetActive)
						{
							UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, -UserInfoManager.Instance.GetTierInfo("N" + nt).price*amount, true);
							TracksInfoClass copyT = UserInfoManager.Instance.GetTrack(nt);
							copyT.num += amount;
							

							StartCoroutine(Utilities.WaitForSetactive(1.5f, transform.parent.gameObject));
						}
						else
						{
							if(!Utilities.bWaitingForSetActive)
							{
								EditorManager.Instance.transform.FindChild("BuyKohinspopup").gameObject.SetActive(true);
							}
						}
					}
					else if (priceType == "tokens")
					{
						if(UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo("N" + nt).price*amount && !Utilities.bWaitingForSetActive)
						{
							UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -UserInfoManager.Instance.GetTierInfo("N" + nt).price*amount, true);
							TracksInfoClass copyT = UserInfoManager.Instance.GetTrack(nt);
							copyT.num += amount;
			
							StartCoroutine(Utilities.WaitForSetactive(1.5f, transform.parent.gameObject));
						}
						else
						{
							if(!Utilities.bWaitingForSetActive)
							{
								EditorManager.Instance.transform.FindChild("BuyTokenspopup").gameObject.SetActive(true);
							}
						}	
					}
				}
				else
				{
						transform.parent.gameObject.SetActive(false);
				}
				PressFeedBack();
				break;
			case 115: // buy/cancel for Store buy
				if(name == "BuyButton")
				{
					UserInfoManager.Instance.StartPurchaseStore ();
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 116:
				string nameButtonSlot = transform.name;
				string indexSelected = (System.Convert.ToInt32(transform.parent.name)-1).ToString();
				if(nameButtonSlot == "SlotLocked")
				{
					if(UserInfoManager.Instance.GetTierInfo("slot"+indexSelected).priceType == "kohins")
					{
						if(UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo("slot"+indexSelected).price)
						{
							UserInfoManager.Instance.UnlockSlot(indexSelected);
							UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo("slot"+indexSelected).price, true);
						}
						else
						{
							transform.parent.parent.FindChild("BuyKohinspopup").gameObject.SetActive(true);
						}
					}
					else if(UserInfoManager.Instance.GetTierInfo("slot"+indexSelected).priceType == "tokens")
					{
						if(UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo("slot"+indexSelected).price)
						{
							UserInfoManager.Instance.UnlockSlot(indexSelected);
							UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo("slot"+indexSelected).price, true);
						}
						else
						{
							transform.parent.parent.FindChild("BuyTokenspopup").gameObject.SetActive(true);
						}
					}
				}
				else if(nameButtonSlot == "SlotFacebook")
				{
					OnlineSlotManager.Instance.LoginFacebook();
				}
				else if(nameButtonSlot == "SlotVideo")
				{
					PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.UnlockVideoSlot, "slot");
				}
				break;
			case 117://envirinment unlock
				string environmentToUnlock = (System.Convert.ToInt32(transform.parent.name)-1).ToString();
				if(transform.parent.name == "4")
				{
					
				}
				else
				{
					if(UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo("environment").price)
					{
						UserInfoManager.Instance.UnlockEnvironment(environmentToUnlock);
						UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo("environment").price, true);
						transform.parent.parent.GetComponent<EnvironmentsSelection>().updateSlotsInfo();
					}
					else
					{
						transform.parent.parent.FindChild("BuyKohinspopup").gameObject.SetActive(true);
					}
				}
				break;
			case 118://asset unlock
				
				EnvironmentAssetSelection.Instance.SelectAsset();
				
				int selectedEnvironment = EnvironmentsManager.Instance.getSelectedIDEnvironment();
				string auxEnv = selectedEnvironment.ToString();
				int asset = EnvironmentAssetSelection.Instance.num_actualAsset;
			    
				if(UserInfoManager.Instance.GetTierInfo("environmentAsset"+auxEnv+asset.ToString()).priceType == "kohins")
				{
					if(UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo("environmentAsset"+auxEnv+asset.ToString()).price)
					{
						UserInfoManager.Instance.UnlockEnvironmentAsset(auxEnv,asset);
						UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo("environmentAsset"+auxEnv+asset.ToString()).price, true);
					}
					else
					{
						transform.parent.parent.FindChild("BuyKohinspopup").gameObject.SetActive(true);
					}
				}
				else if(UserInfoManager.Instance.GetTierInfo("environmentAsset"+auxEnv+asset.ToString()).priceType == "tokens")
				{
					if(UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo("environmentAsset"+auxEnv+asset.ToString()).price)
					{
						UserInfoManager.Instance.UnlockEnvironmentAsset(auxEnv,asset);
						UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo("environmentAsset"+auxEnv+asset.ToString()).price, true);
					}
					else
					{
						transform.parent.parent.FindChild("BuyTokenspopup").gameObject.SetActive(true);
					}
				}
				break;
			case 119: //Amount Buttons
				if(!Utilities.bWaitingForSetActive)
				{
					AmountText acst = GetComponent<AmountText>();
					int si = acst.sign;
					string st = acst.amountText.text;
					int numb = System.Convert.ToInt32(st);
					int amou = acst.amount;
					
					TierInfoConsultClass tierInfo = UserInfoManager.Instance.GetTierInfo("N" + EditorManager.Instance.getTrackToBuy());
					
					int lowerAm = 1;
					
					if(tierInfo.tier == "basic")
					{
						amou = acst.amount;
						lowerAm = 4;
					}
					else if(tierInfo.tier == "rare")
					{
						amou = acst.amount;
						lowerAm = 3;
					}
					else if(tierInfo.tier == "special")
					{
						amou = acst.amount;
						lowerAm = 2;
					}
					else if(tierInfo.tier == "mystic")
					{
						amou = acst.amount;
						lowerAm = 1;
					}
					
					if(numb + amou*si < 21 &&  numb + amou*si > 0)
					{
						numb += amou*si;
					}
					
						if(numb < lowerAm)
						{
							numb = lowerAm;
						}

					
					acst.amountText.text = numb.ToString();
				}
				PressFeedBack();
				break;
			case 120: //Show Offers Amount
				if(!Utilities.bWaitingForSetActive)
				{
					int amount = System.Convert.ToInt32(transform.parent.FindChild("AmountMark").GetChild(0).GetChild(0).GetComponent<TextMesh>().text);
					EditorManager.Instance.setAmountToBuy(amount);
					
					PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.AddTracksWithVideo, "addTracks");

					transform.parent.gameObject.SetActive(false);
				}
				PressFeedBack();
				break;

			case 121: //yesno popup naves
				if(name == "YesButton")
				{
					int selectedNave = NaveSelectionManager.Instance.GetNaveSelectedInt(); 
					int numSkin = (System.Convert.ToInt32(NaveSelectionManager.Instance.whatSkin));
					int numRGB = (System.Convert.ToInt32(NaveSelectionManager.Instance.whatRGB));
					if(NaveSelectionManager.Instance.what == "nave")
					{
						if(UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).priceType == "kohins")
						{
							if(UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).price 
							   && !UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).avaliable)
							{
								UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).price, true);
								UserInfoManager.Instance.UnlockNave(selectedNave.ToString());
								NewUnlockManager.Instance.newNaveWatched(selectedNave);
								if(UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).skins[numSkin].avaliable)
								{
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
								}
								else
								{
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
									NaveSelectionManager.Instance.what = "skin";
									transform.parent.transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(80); //Locked
									transform.parent.transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+NaveSelectionManager.Instance.whatSkin).price.ToString();
									if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + NaveSelectionManager.Instance.whatSkin).priceType == "kohins") {
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (true);
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
									}
									else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + NaveSelectionManager.Instance.whatSkin).priceType == "tokens") {
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (true);
									}
									
									transform.parent.gameObject.SetActive(false);
									
								}
								
							}
						}
						else if(UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).priceType == "tokens")
						{
							if(UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).price 
							   && !UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).avaliable)
							{
								UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).price, true);
								UserInfoManager.Instance.UnlockNave(selectedNave.ToString());
								NewUnlockManager.Instance.newNaveWatched(selectedNave);
								if(UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).skins[numSkin].avaliable)
								{
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
								}
								else
								{
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
									NaveSelectionManager.Instance.what = "skin";
									transform.parent.transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(80); //Locked
									transform.parent.transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+NaveSelectionManager.Instance.whatSkin).price.ToString();
									if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + NaveSelectionManager.Instance.whatSkin).priceType == "kohins") {
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (true);
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
									}
									else if (UserInfoManager.Instance.GetTierInfo (NaveSelectionManager.Instance.naveSelected.name + NaveSelectionManager.Instance.whatSkin).priceType == "tokens") {
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
										transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (true);
									}
									
									transform.parent.gameObject.SetActive(false);
									
								}
								
							}
						}
					}
					else if(NaveSelectionManager.Instance.what == "skin")
					{
						if(UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()).priceType == "kohins")
						{
							if(UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).avaliable 
							   && UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()).price)
							{
								if(!UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins[System.Convert.ToInt32(NaveSelectionManager.Instance.whatSkin)].avaliable)
								{
									UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()).price, true);
									UserInfoManager.Instance.UnlockSkin(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString(),numSkin);
									
									string auxNSkin = NaveSelectionManager.Instance.GetNaveSelectedInt().ToString() + numSkin.ToString();
									if(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString().Length < 2){
										auxNSkin = "0"+NaveSelectionManager.Instance.GetNaveSelectedInt().ToString() + numSkin.ToString();
									}
									NewUnlockManager.Instance.newSkinWatched(auxNSkin);
									
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
									
								}
								
							}
						}
						else if(UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()).priceType == "tokens")
						{
							if(UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).avaliable 
							   && UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()).price)
							{
								if(!UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins[System.Convert.ToInt32(NaveSelectionManager.Instance.whatSkin)].avaliable)
								{
									UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()).price, true);
									UserInfoManager.Instance.UnlockSkin(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString(),numSkin);
									
									string auxNSkin = NaveSelectionManager.Instance.GetNaveSelectedInt().ToString() + numSkin.ToString();
									if(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString().Length < 2){
										auxNSkin = "0"+NaveSelectionManager.Instance.GetNaveSelectedInt().ToString() + numSkin.ToString();
									}
									NewUnlockManager.Instance.newSkinWatched(auxNSkin);
									
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
									
								}
								
							}
						}
					}
					else if(NaveSelectionManager.Instance.what == "rgb")
					{
						if(UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()+numRGB.ToString()).priceType == "kohins")
						{
							if(UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).avaliable 
							   && UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).skins[numSkin].avaliable 
							   && UserInfoManager.Instance.GetPlayerInfo().kohins >= UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()+numRGB.ToString()).price)
							{
								if(!UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins.Find(obj => obj.id == numSkin.ToString()+numRGB.ToString()).avaliable)
								{
									UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()+numRGB.ToString()).price, true);
									UserInfoManager.Instance.UnlockRGB(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString(),numSkin,numRGB);
									
								    string auxNSkin = NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()+numSkin.ToString()+numRGB.ToString();
									if(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString().Length < 2){
										auxNSkin = "0"+ auxNSkin;
									}
									NewUnlockManager.Instance.newSkinWatched(auxNSkin);
									
									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
									
								}
								
							}
						}
						else if(UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()+numRGB.ToString()).priceType == "tokens")
						{
							if(UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).avaliable 
							   && UserInfoManager.Instance.GetNaveInfo(selectedNave.ToString()).skins[numSkin].avaliable
							   && UserInfoManager.Instance.GetPlayerInfo().tokens >= UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()+numRGB.ToString()).price)
							{
								if(!UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins.Find(obj => obj.id == numSkin.ToString()+numRGB.ToString()).avaliable)
								{
									UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name,-UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+numSkin.ToString()+numRGB.ToString()).price, true);
									UserInfoManager.Instance.UnlockRGB(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString(),numSkin,numRGB);		

									string auxNSkin = NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()+numSkin.ToString()+numRGB.ToString();
									if(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString().Length < 2){
										auxNSkin = "0"+ auxNSkin;
									}
									NewUnlockManager.Instance.newSkinWatched(auxNSkin);

									transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
									transform.parent.gameObject.SetActive(false);
									transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
									
								}
								
							}
						}
					}
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 122:
				transform.parent.gameObject.SetActive(false);
				break;
			case 123: //Aceptar cofre diario
				transform.parent.transform.parent.gameObject.SetActive(false);

				int numTim =  UserInfoManager.Instance.GetPlayerInfo().numDailyAwards;

				UserInfoManager.Instance.UpdateNumDailyAward(UserInfoManager.Instance.GetPlayerInfo().name, numTim+1);
				
				UserInfoManager.Instance.UpdateDateDailyAward(UserInfoManager.Instance.GetPlayerInfo().name);

				break;
			case 124: //multiply daily bonus
				
				transform.parent.FindChild("TokenIcon").FindChild("TokenIconQuad").FindChild("Amount").GetComponent<TextMesh>().text = "+"+6;
				PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.buttonDailyBonusVideo, "dailyBonus");
				this.gameObject.SetActive(false);
				break;
			case 125: //Cofre Regalo Ads
				if(name == "BuyButton")
				{
					PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreRegaloWithVideo, "cofreRegalo");
				    
					transform.parent.gameObject.SetActive(false);
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 126: //Cofre constructor
				if(name == "BuyButton")
				{
					PopUpShop p = transform.parent.parent.parent.parent.parent.parent.GetComponent<PopUpShop>();
					if(UserInfoManager.Instance.GetStatsInfo().infiniteEditor)
					{
						transform.parent.gameObject.SetActive(false);
						p.popUp.SetActive(true);
						p.tm.text=LanguageManager.Instance.getText (348);
						
					}
					else
					{
						if(UserInfoManager.Instance.GetPlayerInfo().kohins >= 3000)
						{
							UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, -3000, true);
							UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreConstructor();
							
							transform.parent.gameObject.SetActive(false);
						}
						else
						{
							transform.parent.gameObject.SetActive(false);
							p.popUp.SetActive(true);
							p.tm.text=LanguageManager.Instance.getText (349);
						}
					}
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 127: //Cofre competidor
				if(name == "BuyButton")
				{
					PopUpShop p = transform.parent.parent.parent.parent.parent.parent.GetComponent<PopUpShop>();
					if((UserInfoManager.Instance.areAllUnlockedCoinsShipsUnlocked() && UserInfoManager.Instance.areAllUnlockedCoinsSkinsUnlocked()) || (UserInfoManager.Instance.noUnlockedShipsKohins.Count+UserInfoManager.Instance.noUnlockedSkinsKohins.Count < 2))
					{
						transform.parent.gameObject.SetActive(false);
						p.popUp.SetActive(true);
						p.tm.text=LanguageManager.Instance.getText (348);
						
					}
					else
					{
						if(UserInfoManager.Instance.GetPlayerInfo().kohins >= 8000)
						{
							UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, -8000, true);
							UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreCompetidor();
							
							transform.parent.gameObject.SetActive(false);
						}
						else
						{
							transform.parent.gameObject.SetActive(false);
							p.popUp.SetActive(true);
							p.tm.text=LanguageManager.Instance.getText (349);
						}
					}
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 128: //Cofre cosmico
				if(name == "BuyButton")
				{
					PopUpShop p = transform.parent.parent.parent.parent.parent.parent.GetComponent<PopUpShop>();
					if(!UserInfoManager.Instance.isCosmicBoxWorth())
					{
						transform.parent.gameObject.SetActive(false);
						p.popUp.SetActive(true);
						p.tm.text=LanguageManager.Instance.getText (348);
						
					}
					else
					{
						if(UserInfoManager.Instance.GetPlayerInfo().tokens >= 500)
						{
							UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -500, true);
							UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreCosmico();
							
							transform.parent.gameObject.SetActive(false);
						}
						else
						{
							transform.parent.gameObject.SetActive(false);
							p.popUp.SetActive(true);
							p.tm.text=LanguageManager.Instance.getText (350);
						}
					}
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 129:	//Outside tokens -> button boxes
				if (!transform.parent.FindChild("Tokens").transform.FindChild("TokenIcon").GetComponent<ButtonScriptQuad>().isSelected  && b == true){
					transform.parent.FindChild("Tokens").transform.FindChild("TokenIcon").GetComponent<ButtonScriptQuad>().isSelected = true;
				}
				transform.parent.FindChild("Shop").transform.FindChild("SpecialButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.FindChild("Shop").transform.FindChild("TokensButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.FindChild("Shop").transform.FindChild("CoinsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.FindChild("Shop").transform.FindChild("ShipsButton").GetComponent<ButtonScriptQuad>().isSelected = false;
				transform.parent.FindChild("Shop").transform.FindChild("BoxesButton").GetComponent<ButtonScriptQuad>().isSelected = true;
				break;
			case 130:
				isSelected = false;
				GameObject.Find("TutorialManager").GetComponent<Tutorial>().finish();

				break;
			
			case 131:
				isSelected = false;
				transform.parent.transform.parent.GetComponent<WarningTutorial>().StepUp(true);
				break;
			case 132:
				isSelected = false;
				transform.parent.GetComponent<WarningTutorialEditor>().numStep++;
				break;
			case 133:
				isSelected = false;
				transform.parent.transform.parent.GetComponent<WarningTutorialEditorPrev>().StepUp(true);
				break;
			case 134: //behind boxes - from editor

				int environmentSelectedEd = System.Convert.ToInt32(transform.parent.parent.name);
				environmentSelectedEd--;
			
				NewUnlockManager.Instance.environmentWatched(environmentSelectedEd.ToString());
				EnvironmentsManager.Instance.selectEnvironment(environmentSelectedEd);
				CircuitSlotManager.Instance.getCircuitSlot(-1).setEnvironment(environmentSelectedEd);
				SceneManager.Instance.changeScene("EnvironmentAssetSelection");

				break;
			case 150:
				PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.AddEnergyVideo, "addEnergy");
				
				transform.parent.gameObject.SetActive(false);
				break;
			
			case 151:
				transform.parent.gameObject.SetActive(false);
				break;
			
			case 152:
				EditorManager.Instance.activateWarningPopUp(false);
				isSelected = false;
				break;
			
			case 153: //lock button
				if(UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline)
				{
					if( ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotification())
					{
						if(Application.platform == RuntimePlatform.Android)
						{
							GamedoniaFunctionsManager.StartGamedoniaSession();
							UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents>().menuSelected("Online");
						}
						else
						{
							GamedoniaFunctionsManager.StartGamedoniaSession();
							UserInfoManager.Instance.gameObject.GetComponent<UnityAnalyticsEvents>().menuSelected("Online");
						}
				
					}
				}
				else
				{
					transform.parent.parent.FindChild("OnlineLockedPopUp").gameObject.SetActive(true);
				}
				NewUnlockManager.Instance.WatchOnline();
				PressFeedBack();
				break;

			case 154: //From MainMenu lock LeagueButton
				
				OnlineSlotManager.Instance.viewMode = OnlineModeSlotView.uploadingMyCircuit;
				SceneManager.Instance.changeScene("Slots");
				
				PressFeedBack();
			  break;

			case 155: //Upload circuit and ghost (matchmaking) //OnlineGUIMatchmaking
			isButton = false;
				OnlineSlotManager.Instance.uploadCircuitAndGhost();
				PressFeedBack();
			  break;
			
			case 156: //Select circuit to play in OnlineGUIMatchmaking
			  
				isButton = false;
				int numberSelectedCircuit = System.Convert.ToInt32(this.name.Replace("Rival","")) - 1; 
				
				OnlineSlotManager.Instance.SelectCircuitToPlay(numberSelectedCircuit);
				
				OnlineSlotManager.Instance.viewMode = OnlineModeSlotView.matchCircuit;
				SceneManager.Instance.changeScene("OnlineLeagueSlotView");
				break;
	
			case 157: //GUI MENU League
				
				if(this.name == "CreatorsButton"){
				    OnlineSlotManager.Instance.GUI.ActivateGUICreator(this);	
				    OnlineSlotManager.Instance.GetBuildersLeaderboards();
				}else if(this.name == "MatchmakingButton"){	
					OnlineSlotManager.Instance.GUI.ActivateGUIMatchmaking(this);
					OnlineSlotManager.Instance.LoadRunnerPlayerInfo();
					OnlineSlotManager.Instance.LoadBuilderPlayerInfo();
				  	OnlineSlotManager.Instance.GetCircuitsToPlay();
				}
				else if(this.name == "PilotsButton"){
				    OnlineSlotManager.Instance.GUI.ActivateGUIPilot(this);
				    OnlineSlotManager.Instance.GetRunnersLeaderboard();
				}
			    PressFeedBack();
			  break;

				case 158: //Leaderboard Back GUI Builder
				  Transform parent = transform.parent;
				  parent.gameObject.SetActive (false);
				  parent = parent.parent;
				  
				  OnlineSlotManager.Instance.GetBuildersLeaderboards();
				  parent.FindChild("Leaderboard").gameObject.SetActive(true);
				
				 break;
				
				case 159://SlotView pilot Online
				OnlineSlotManager.Instance.viewMode = OnlineModeSlotView.myCircuit;
				SceneManager.Instance.changeScene("OnlineLeagueSlotView");
				break;
				
			case 160:
				OnlineSlotManager.Instance.GetCircuitsToPlay();
				PressFeedBack();
			break;
			case 161://leaderboards pilots: last match
				OnlineSlotManager.Instance.GUI.ShowLeaderboardRunner(true);
				PressFeedBack();
				break;
			case 162://leaderboards pilots: best results
				OnlineSlotManager.Instance.GUI.ShowLeaderboardRunner(false);
				PressFeedBack();
				break;
			case 163://leaderboards builders: last match
				OnlineSlotManager.Instance.GUI.ShowLeaderboardBuilder(true);
				PressFeedBack();
				break;
			case 164://leaderboards builders: best results
				OnlineSlotManager.Instance.GUI.ShowLeaderboardBuilder(false);
				PressFeedBack();
				break;
			case 165: //Slotview pilot Online ShowChangeCircuitPopUp
				SlotViewManager.Instance.transform.FindChild("ChangeCircuitPopUp").gameObject.SetActive(true);
				break;
			case 166: //Slotview pilot Online CancelChangeCircuitPopUp
				SlotViewManager.Instance.transform.FindChild("ChangeCircuitPopUp").gameObject.SetActive(false);
				break;
			
			case 167: //Like circuit
				OnlineSlotManager.Instance.LikeCircuit(this);	
				PressFeedBack();
			break;
			
			case 168: //ShowDownladPopUp
				SlotViewManager.Instance.transform.FindChild("DownloadCircuitPopUp").gameObject.SetActive(true);
				PressFeedBack();
			break;
			
			case 169: //CancelDownladPopUp
				SlotViewManager.Instance.transform.FindChild("DownloadCircuitPopUp").gameObject.SetActive(false);
				PressFeedBack();
			break;
			case 170: //DownloadCircuitOnline
				
				if(UserInfoManager.Instance.GetPlayerInfo().tokens >= 5)
				{
					UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -5, true);
					transform.parent.gameObject.SetActive(false);
					
					if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
					{
						OnlineSlotManager.Instance.DownloadCircuit();
					}
					else if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.myCircuit)
					{
						SceneManager.Instance.changeScene("Slots");
					}
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
					SlotViewManager.Instance.tokensPopUp.SetActive(true);
				}

			break;
			case 171://DownloadCircuitOnlineVideo
				transform.parent.gameObject.SetActive(false);
				PubliVideosManager.Instance.ShowVideo(OnlineSlotManager.Instance.DownloadCircuitWithVideo, "downloadLeagueCircuit");
			break;
			case 172:
				int slotSelected = System.Convert.ToInt32 (transform.parent.parent.parent.name);
				CircuitSlot circuitOnline = new CircuitSlot(OnlineSlotManager.Instance.getCircuitSlot(-1));
				circuitOnline.setSlotName(slotSelected);
				circuitOnline.setSlotState(3);
				CircuitSlotManager.Instance.setSlot(slotSelected, circuitOnline);
				CircuitSlotManager.Instance.CreateXMLCircuitSlot(circuitOnline);
				SceneManager.Instance.backScene();
			break;
				
			case 173://Pop Up reeplace circuit online for editor.
				string ans = transform.name;
				if (ans == "Yes")
				{
					CircuitSlotManager.Instance.ReplaceSlotByDownloaded(-1);
				}else if (ans == "No" || ans == "Close"){
					transform.parent.gameObject.SetActive(false);
				}
			break;
			
			case 174://Activate Last matches Pop Up
				OnlineSlotManager.Instance.GUI.ActivateLastMatches(this);
				PressFeedBack();
				break;
				
			case 175://English Language
				LanguageManager.Instance.switchLanguage(0);
				PressFeedBack();
				break;
			case 176://Espannol Language
				LanguageManager.Instance.switchLanguage(1);
				PressFeedBack();
				break;
			case 177://Portuguese Brazilian Language
				LanguageManager.Instance.switchLanguage(2);
				PressFeedBack();
				break;
			case 178://Portuguese Portuguese Language
				LanguageManager.Instance.switchLanguage(3);
				PressFeedBack();
				break;
			case 179://Italian Language
				LanguageManager.Instance.switchLanguage(4);
				PressFeedBack();
				break;
			case 180://French Language
				LanguageManager.Instance.switchLanguage(5);
				PressFeedBack();
				break;
			case 181://German Language
				LanguageManager.Instance.switchLanguage(6);
				PressFeedBack();
				break;
			case 182://Japanese Language
				LanguageManager.Instance.switchLanguage(7);
				PressFeedBack();
				break;
			case 183:
					if (OnlineSlotManager.Instance.b == true && (OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit || OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.myCircuit))
					{
						transform.parent.GetComponent<Slots>().exitDownloadConfirmation.SetActive(true);
					}
					else
					{
						isSelected = false;
						SceneManager.Instance.backScene();
					}
					PressFeedBack();
				
				break;
			
			case 184:
				if (name == "Yes") {
					isSelected = false;
					SceneManager.Instance.backScene();
				}
				else if (name == "No" || name == "Close") {
						transform.parent.gameObject.SetActive(false);
				}
				break;
			
			case 185:
				OnlineSlotManager.Instance.GetCircuitsToPlay();
				break;
			
			case 186:
				string text = transform.name.Replace("Page","");
				OnlineSlotManager.Instance.GetLastMatch(System.Convert.ToInt16(text));
				break;
			
			case 187:
				OnlineSlotManager.Instance.GetOnlineCircuit(this.GetComponent<HistoryMatchButton>().mymatch);
				break;
			
			case 188:
				SlotViewManager.Instance.transform.FindChild("SeeGhostPopUp").gameObject.SetActive(true);
				break;
			
			case 189://Unlock ghost one time view
				if(UserInfoManager.Instance.GetPlayerInfo().tokens >= 3)
				{
					UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, -3, true);
					transform.parent.gameObject.SetActive(false);
					
					//Función donde desbloqueo el fantasma una vez la puntuación:
					OnlineSlotManager.Instance.UnlockGhost();
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
					SlotViewManager.Instance.tokensPopUp.SetActive(true);
				}
			break;
			case 190://Unlock ghost one time view Video
				transform.parent.gameObject.SetActive(false);
    			//Función donde desbloqueo el fantasma una vez la puntuación:
				PubliVideosManager.Instance.ShowVideo(OnlineSlotManager.Instance.UnlockGhost, "unlockLeagueGhost");
			break;
			
			case 191://close Ghost View Pop Up
				SlotViewManager.Instance.transform.FindChild("SeeGhostPopUp").gameObject.SetActive(false);
			break;
			
			case 192: // Ads confirmation to reset button (only when lose against ghost in league [only one time])
				isSelected = false;
				if (OnlineSlotManager.Instance.isUnlockedGhost() == false){
					transform.parent.parent.FindChild("ConfirmationRestartGhost").gameObject.SetActive(true);
				}
				else{
					SceneManager.Instance.RestartGame(transform.parent, false);
				}
				break;
			
			case 193: //yes/no pop up
				if (name == "Yes") {
					//Video
					Utilities.PlayVideo();
					transform.parent.gameObject.SetActive(false);
					PubliVideosManager.Instance.ShowVideo(OnlineSlotManager.Instance.UnlockGhostInGameWithVideo, "unlockLeagueGhost");
				}
				else if(name == "No"){
					StartCoroutine(OnlineSlotManager.Instance.CreateMatch());
				}
				else if(name == "Close")
				{
					transform.parent.gameObject.SetActive(false);
				}
				
				break;
			
			case 194: //login facebook
				OnlineSlotManager.Instance.LoginFacebook();
			break;
			
			case 195: //logout facebook
				OnlineSlotManager.Instance.LogOutFacebook();
			break;
			
			case 196: //forgot error nickname name
				transform.parent.gameObject.SetActive(false);
			break;
			
			case 197://send nick name (pop up in menu)
				string nickname = transform.parent.GetComponent<NickNamePopUp>().nickname.getText();
				if(nickname.Replace(" ", string.Empty).Length == 0)
				{
					nickname = "Username";
				}
				UserInfoManager.Instance.changePlayerName(nickname);
				transform.parent.gameObject.SetActive(false);
				OnlineSlotManager.Instance.ChangeNicknameGamedonia();
			break;
			
			case 198://Ask for nickname
				transform.parent.parent.parent.parent.FindChild("NickName").gameObject.SetActive(true);
				break;
			
			case 199: //No Energy, view menu
				transform.parent.transform.parent.transform.parent.FindChild("NotEnergy").gameObject.SetActive(true);
				break;
				
			case 200: //Cofres, OK button
				GameObject rendercofre2 = transform.parent.parent.FindChild("CameraRenderCofre").gameObject; //get the render component
				CameraRenderCofre renderer2 = rendercofre2.GetComponent<CameraRenderCofre>();
				renderer2.bOK = true;
				string nameScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
				if(renderer2.bFinish == false && renderer2.desbloqueables.Count == 0)
				{
					renderer2.bFinish = true;
					
					if(nameScene.Equals("OnlineLeague", System.StringComparison.OrdinalIgnoreCase))
					{
						OnlineSlotManager.Instance.ShowPrizes();
					}
				}
				if(nameScene.Equals("MenuUnlock", System.StringComparison.OrdinalIgnoreCase))
				{
				    ProgressionManager.Instance.levelName = "finish";
				}
				
				isSelected=false;
				break;
			case 201: //Cofres, Share button  (desactivated)
				isSelected = false;
				transform.parent.gameObject.SetActive(false);
				break;
			
			case 202: //Low
				Transform textGraphicAut1 = transform.parent.FindChild("LoadingGraphic");
				SceneManager.Instance.GetComponent<GraphicProfilesManager>().SetGraphicProfileLow(textGraphicAut1);
			    
				PressFeedBack();
				break;
			
			case 203: //Medium
				Transform textGraphicAut2 = transform.parent.FindChild("LoadingGraphic");
				SceneManager.Instance.GetComponent<GraphicProfilesManager>().SetGraphicProfileMedium(textGraphicAut2);
			    
				PressFeedBack();
				break;
			
			case 204: //high
				Transform textGraphicAut3 = transform.parent.FindChild("LoadingGraphic");
				SceneManager.Instance.GetComponent<GraphicProfilesManager>().SetGraphicProfileHight(textGraphicAut3);
			    
				PressFeedBack();
				break;
			
			case 205: //Ultra
				Transform textGraphicAut4 = transform.parent.FindChild("LoadingGraphic");
				SceneManager.Instance.GetComponent<GraphicProfilesManager>().SetGraphicProfileUltra(textGraphicAut4);
			    
				PressFeedBack();
				break;
			
			case 206://send nick name (pop up in menu ok)
				string nickname1 = transform.parent.GetComponent<NickNamePopUp>().nickname.getText();
				if(nickname1.Replace(" ", string.Empty).Length == 0)
				{
					nickname1 = "Username";
				}
				UserInfoManager.Instance.changePlayerName(nickname1);
				OnlineSlotManager.Instance.ChangeNicknameGamedonia();
				break;
				
			case 207://Share button
				if(!SceneManager.Instance.isProcessing)
			    {
			      SceneManager.Instance.Share();
			      return ;
				}
				break;
			
			case 208: //Prizes, claim prize and close prizes menu
				StartCoroutine(transform.parent.GetComponent<GUIOnlineRewards>().prize.ClaimPrize(transform.parent.gameObject));
				break;
			
			case 209: //Prizes, back in prizes popup
				transform.parent.gameObject.SetActive(false);
				OnlineSlotManager.Instance.ShowPrizes();
				break;
			
			case 210: //Prizes, close pop-up
				transform.parent.gameObject.SetActive(false);
				break;
			
			case 211: //Achievements
				SceneManager.Instance.socialPlay.ShowAchievements();
				isSelected = false;
				PressFeedBack();
				break;
			
			case 212: //ad confirmation for cofre recompensa de cosmico
				if(name == "Yes")
				{
					PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreRecompensaVideo, "cofreRecompensa");
				}
				else
				{
					UserInfoManager.Instance.AddEnergy(UserInfoManager.Instance.energyToAdd);
					ProgressionManager.Instance.levelName = "finish";
				}
				break;
			
			case 213: //Tutorial controls
				ButtonScriptQuad but1 = transform.parent.FindChild("SelectButton").GetComponent<ButtonScriptQuad>();
				but1.isSelected = true;
				but1.executeButton();
				but1.UpdateBrothers2();
				break;
			
			case 214: //Tutorial controls
				ButtonScriptQuad but2 = transform.parent.FindChild("PadButton").GetComponent<ButtonScriptQuad>();
				but2.isSelected = true;
				but2.executeButton();
				but2.UpdateBrothers2();
				break;
			
			case 215: //Tutorial controls
				ButtonScriptQuad but3 = transform.parent.FindChild("AccelerometerButton").GetComponent<ButtonScriptQuad>();
				but3.isSelected = true;
				but3.executeButton();
				but3.UpdateBrothers2();
				break;
			
			case 216: //File progress save and local save
				
				string n = transform.name;
				
				if(n  == "LocalAccount")
				{
					SceneManager.Instance.gameProgressTool.cloudPlatform.SetLocalSaveFileProgress();
				}
				else if(n  == "RemoteAccount")
				{
					SceneManager.Instance.gameProgressTool.cloudPlatform.SetCloudSaveFileProgress();
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				
				break;
			
			case 217: //Give money to the user
				
				Debug.Break();
				
				ButtonScriptBuy bufKey = GetComponent<ButtonScriptBuy>();
				
				string keyType = bufKey.what;
				
				int howMuchKey = bufKey.howMuch;
				
				bool KeyBought = bufKey.b;
				
				if(keyType == "tokens")
				{
					UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerInfo().name, howMuchKey, true);
					UserInfoManager.Instance.CreateXML();
				}
				else if(keyType == "coins")
				{
					UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, howMuchKey, true);
					UserInfoManager.Instance.CreateXML();
				}
				else if(keyType == "infiniteEditor")
				{
					UserInfoManager.Instance.GetStatsInfo().infiniteEditor = true;
					UserInfoManager.Instance.UnlockAllTracks();
					UserInfoManager.Instance.UnlockSlotsPack1();
					UserInfoManager.Instance.CreateXML();
				}
				else if(keyType == "infiniteEnergy")
				{
					UserInfoManager.Instance.GetStatsInfo().infiniteEnergy = true;
					UserInfoManager.Instance.CreateXML();
				}
				else if(keyType == "packNaves")
				{
					UserInfoManager.Instance.unlockShipsPack1();
					UserInfoManager.Instance.CreateXML();
				}
				else if(keyType == "packNaves2")
				{
					UserInfoManager.Instance.unlockShipsPack2();
					UserInfoManager.Instance.CreateXML();
				}
				
				StartCoroutine(Utilities.WaitForSetactive(0.4f, transform.parent.gameObject));
								
				break;
			
			case 218://close tutorial editor
				GameObject warningObject = GameObject.Find("TutorialWarningEditor");
				warningObject.GetComponent<WarningTutorialEditor>().bTutorialEditorInstant = false;
				warningObject.GetComponent<WarningTutorialEditor>().numStep = 100;
				
				transform.parent.FindChild("Close").GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.FindChild("Close").GetComponent<ButtonScriptQuad>().executeButton();
				PressFeedBack();
				break;
			
			case 219: //Resolve cloud code conflict
				
				string cloudFile = transform.name;
				
				if(cloudFile  == "LocalAccount")
				{
					SceneManager.Instance.gameProgressTool.cloudPlatform.SetCloudSaveConflictFileProgress(CloudSaveConfictResolution.LocalFile);
				}
				else if(cloudFile  == "RemoteAccount")
				{
					SceneManager.Instance.gameProgressTool.cloudPlatform.SetCloudSaveConflictFileProgress(CloudSaveConfictResolution.RemoteFile);
				}

			break;
			
			case 220: //Promotional Codes
				
				string code = transform.parent.FindChild("PromoCode").FindChild("PromoCodeQuad").FindChild("Code").GetComponent<TextField>().getText();
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().GetPromotionalCode(code);
				
			break;
			
			case 221: //Promotional Codes close popup
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().ClosePromoCodePopUp();
				
				break;
			
			case 222: //Facebook popup close (only first time)
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().CloseFacebookPromoPopUp();
				
				break;
			
			case 223://Cross promo popup close
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().CloseCrossPromoPopUp();
				
				break;
			
			case 224://Cross promo popup Ok
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().OkCrossPromo();
				
				break;
			
			case 225://Facebook popup OK (only first time)
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().OkFacebookPromoPopUp();
				
				break;
			case 226://Disable Shadows button
				SceneManager.Instance.GetComponent<GraphicProfilesManager>().SetShadowsIOS(true);
				PressFeedBack();
				break;
			case 227://Enable Shadows button
				SceneManager.Instance.GetComponent<GraphicProfilesManager>().SetShadowsIOS(false);
				PressFeedBack();
				break;
			case 228:
				LanguageManager.Instance.switchLanguage(8);
				break;
			case 229://Standard Chinese Language
				LanguageManager.Instance.switchLanguage(9);
				break;
			case 230: //Load Promotional Codes Panel
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().ShowPromoCodePopUp();
				PressFeedBack();
				break;
			case 231: //Open Patch notes URL
				string url = gameObject.GetComponent<ButtonOpenUrl>().url;
				Application.OpenURL(url);
				PressFeedBack();
				break;
			case 232: //Rate App, yes
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().OkRateAppPopUp();
				
				if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MenuUnlock", System.StringComparison.OrdinalIgnoreCase))
				{
				 ProgressionManager.Instance.levelName = "finish";
				 SceneManager.Instance.changeScene("Menu");
				}
				
				break;
			case 233: //Rate App, cancel / close
				
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().CloseRateAppPopUp();
				
				if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MenuUnlock", System.StringComparison.OrdinalIgnoreCase))
				{
				 ProgressionManager.Instance.levelName = "finish";
				 SceneManager.Instance.changeScene("Menu");
				}
				
				break;
			case 234: //Button in to start the leader (NOT USED!)
				SceneManager.Instance.socialPlay.StartSocialPlay();
				break;
			case 235: //Ok button in no connection (NOT USED!)
				transform.parent.gameObject.SetActive(false);
				break;
			case 236: //Watch Ad in skip level
				MenuCosmorama.Instance.PlayLevel();
				transform.parent.gameObject.SetActive(false);
				break;
			
			case 237:
				UserInfoManager.Instance.RestoreAllPurchases();
				break;
			
			case 238:
				transform.FindChild("RestorePopUp").gameObject.SetActive(true);
				break;
			
			case 239:
				UserInfoManager.Instance.RestoreAllPurchases();
				transform.parent.gameObject.SetActive(false);
				break;
			
			case 240:
				SceneManager.Instance.socialPlay.ShowLeaderboards();
				isSelected = false;
				PressFeedBack();
				break;
			case 241:
				SocialPlay temporalCloud = SceneManager.Instance.socialPlay;
				if(temporalCloud.IsConnected())
				{
					temporalCloud.Disconect();
				}
				else
				{
					temporalCloud.StartSocialPlay();
				}
				isSelected = false;
				PressFeedBack();
				break;
			case 242: //Update Notification, yes
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().OkUpdateNotification();
				break;
			case 243: //Update Notification, cancel / close
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().CloseUpdateNotification();
				break;
			case 244:	//buy not enough money pop up
				if(name == "BuyButton")
				{
					if(Application.platform == RuntimePlatform.IPhonePlayer){
					//Stop time
					Time.timeScale = 0;
					}

					UserInfoManager.Instance.StartPurchaseStore ();
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				break;
			case 245:
				Application.Quit();
				break;
				
			case 246:
				UserInfoManager.Instance.setIdTierSelected("UEd");
				UserInfoManager.Instance.StartPurchaseStore ();
				transform.root.FindChild("Pop-UpPiezaEditor").gameObject.SetActive(false);
				PressFeedBack();
				break;
			case 247:
				PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.UnlockTracksWithVideo, "unlockTracks");
				transform.parent.gameObject.SetActive(false);
				PressFeedBack();
				break;
				
			case 248:
				if(!Utilities.HavePermissionWriteExternalStorage())
				{
					Utilities.RequestPermissionExternalStorage(true);
				}
				break;
			case 249:
					Application.Quit();
				break;
			case 250: //GO TO SETTINGS
				Destroy(transform.parent.gameObject);
				Utilities.GoToAppSettings();
				break;
			case 251: // Press No: close popups: 
				Destroy(transform.parent.gameObject);
				break;
			case 252: //Force Save
				Destroy(transform.parent.gameObject);
				Utilities.GoToAppSettings();
				break;
			case 253: //Force Load Internal or External 
				
				string local = name;
				
				if(local  == "LocalAccount")
				{
					GameObject.Find("ExternalInternal").GetComponent<ExternalToInternal>().ChoseInternalSaveFileProgress();
				}
				else if(local  == "RemoteAccount")
				{
					GameObject.Find("ExternalInternal").GetComponent<ExternalToInternal>().ChoseExternalSaveFileProgress();
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				
				break;
			case 254: //Daily Challenge play
				if(GetComponent<DailyChallengeGUIMenu>().bEnabled){
					SceneManager.Instance.changeScene("DailyChallengeScene");
				}
				else{
					transform.FindChild("Timer").GetComponent<ButtonScriptQuad>().errorFeedBack();
				}
				PressFeedBack();
				break;
			case 255:
					transform.parent.FindChild("PopUpConfirm").gameObject.SetActive(true);
			break;
			case 256:
				DailyChallengeScene daily = transform.root.GetComponent<DailyChallengeScene>();
				if (daily.GetState() == 2){
					daily.PlayDailyLevelSelected ();
					UserInfoManager.Instance.dailyChallengeInfo.dailyLevel.newChallenge = false;
				}
				else{
					daily.SetDailySelected(this.transform.parent.parent.gameObject);
					daily.SetState(2);
				}
				  break;
			case 257:
				break;
			case 258:
				break;
			case 259: // Daily challenge, pause menu exit
				ProgressionManager.Instance.levelName = "daily";
				SceneManager.Instance.exitRace();
				break;
			case 260: // daily challenge, pause menu restart
				SceneManager.Instance.RestartGame(transform.parent,false);
				break;
			case 261: //Cofre Regalo 2.0
				TimerCofre r = GetComponent<TimerCofre>();
				if(r.bEnabled){
					PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreRegaloWithVideo2, "cofreRegalo2");
				}
				else{
					transform.FindChild("Timer").GetComponent<ButtonScriptQuad>().errorFeedBack();
				}
				PressFeedBack();
				break;
			case 262: //Daily challenge multiply rewards
				transform.gameObject.SetActive(false);
				DailyChallengeScene dailyMultiply = transform.root.GetComponent<DailyChallengeScene>();
				PubliVideosManager.Instance.ShowVideo(dailyMultiply.MultiplyRewardsCoins, "dailyChallengeRewardx2");
				break;
			case 263: //Daily challenge claim rewards
				transform.gameObject.SetActive(false);
				DailyChallengeScene dailyClaim = transform.root.GetComponent<DailyChallengeScene>();
				dailyClaim.ClaimPrizes();
				break;
			case 264: //Google Play Game Quests
				SceneManager.Instance.socialPlay.ShowQuests();
				PressFeedBack();
				break;
			case 265: //On ships buttons
				transform.parent.FindChild("NavesWindow").gameObject.SetActive(true);
				transform.parent.FindChild("Skins").gameObject.SetActive(false);
				transform.parent.FindChild("RGBs").gameObject.SetActive(false);
				transform.parent.FindChild("Velocity").gameObject.SetActive(true);
				transform.parent.FindChild("Acceleration").gameObject.SetActive(true);
				transform.parent.FindChild("Handling").gameObject.SetActive(true);
				transform.parent.FindChild("NavesWindow").transform.FindChild(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.FindChild("NavesWindow").transform.FindChild(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).GetComponent<ButtonScriptQuad>().updateBrothers3();
				transform.parent.FindChild("Skins").transform.FindChild( NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.FindChild("Skins").transform.FindChild( NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().updateBrothers3();
				NaveSelectionManager.Instance.what = "nave";
				if (UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).avaliable == false )
				{
					transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
					transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = 
						UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).price.ToString();
					
					if (UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).priceType == "kohins") {
						transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(true);
						transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(false);
					}
					else if (UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name).priceType == "tokens") {
						transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(false);
						transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(true);
					}
					
					transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
					transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(79); //Buy for
					transform.parent.FindChild("NavesWindow").transform.FindChild(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).GetComponent<ButtonScriptQuad>().executeButton(false);

				}
				else
				{
					transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
					transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
					if (UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins[NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()]].avaliable == false )
					{
						transform.parent.FindChild("NavesWindow").transform.FindChild(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).GetComponent<ButtonScriptQuad>().executeButton(false);
					}
					else if (UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins.Find(obj => obj.id == NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString() 
					                                                                                                                        + NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).avaliable == false ) { 
						transform.parent.FindChild("NavesWindow").transform.FindChild(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).GetComponent<ButtonScriptQuad>().executeButton(false);
					}
					else
					{
						transform.parent.FindChild("NavesWindow").transform.FindChild(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).GetComponent<ButtonScriptQuad>().executeButton(true);
					}
					
				}
				if (UserInfoManager.Instance.navesFromPackUnlocked() == false)
				{				
					transform.parent.FindChild("ShopWindow").FindChild("ShipsPack1").gameObject.SetActive(true);
					transform.parent.FindChild("ShopWindow").FindChild("ShipsPack2").gameObject.SetActive(false);
					transform.parent.FindChild("ShopWindow").FindChild("BoxButton").gameObject.SetActive(false);
				}
				else if (UserInfoManager.Instance.navesFromPackUnlocked2() == false)
				{
				
					transform.parent.FindChild("ShopWindow").FindChild("ShipsPack1").gameObject.SetActive(false);
					transform.parent.FindChild("ShopWindow").FindChild("ShipsPack2").gameObject.SetActive(true);
					transform.parent.FindChild("ShopWindow").FindChild("BoxButton").gameObject.SetActive(false);
				}
				else{

				transform.parent.FindChild("ShopWindow").FindChild("ShipsPack1").gameObject.SetActive(false);
				transform.parent.FindChild("ShopWindow").FindChild("ShipsPack2").gameObject.SetActive(false);
				transform.parent.FindChild("ShopWindow").FindChild("BoxButton").gameObject.SetActive(true);
				}
				break;
			case 266: //On skins buttons
				transform.parent.FindChild("NavesWindow").gameObject.SetActive(false);
				transform.parent.FindChild("Skins").gameObject.SetActive(true);
				transform.parent.FindChild("RGBs").gameObject.SetActive(true);
				transform.parent.FindChild("Velocity").gameObject.SetActive(false);
				transform.parent.FindChild("Acceleration").gameObject.SetActive(false);
				transform.parent.FindChild("Handling").gameObject.SetActive(false);
				transform.parent.FindChild("Skins").transform.FindChild(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.FindChild("Skins").transform.FindChild(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().updateBrothers3();
				transform.parent.FindChild("RGBs").transform.FindChild( NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().isSelected = true;
				transform.parent.FindChild("RGBs").transform.FindChild( NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().updateBrothers3();
				if (UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).avaliable == false )
				{
					transform.parent.FindChild("Skins").transform.FindChild(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().executeButton(false);
				}
				else
				{
					transform.parent.FindChild("Skins").transform.FindChild(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString()).GetComponent<ButtonScriptQuad>().executeButton(true);
				}
				transform.parent.FindChild("ShopWindow").FindChild("ShipsPack1").gameObject.SetActive(false);
				transform.parent.FindChild("ShopWindow").FindChild("ShipsPack2").gameObject.SetActive(false);
				transform.parent.FindChild("ShopWindow").FindChild("BoxButton").gameObject.SetActive(true);
				break;
			
			case 267:
				int rgbTouched = System.Convert.ToInt32(transform.name);
				
				SkinSelector skinselrgb = NaveSelectionManager.Instance.naveSelected.GetComponent<SkinSelector>();					
				skinselrgb.setRGB(NaveSelectionManager.Instance.naveSelected.GetComponent<RGBProfiles>().getRGB(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()],rgbTouched));
				NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()] = rgbTouched;
				NaveSelectionManager.Instance.what = "rgb";
				transform.parent.transform.parent.GetComponent<ButtonScriptGoButton>().DeactivateGO();
				transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(false);
				transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(false);
				if (transform.FindChild ("Locked").gameObject.activeSelf) {
					if (UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).avaliable == false && (name == "0" || NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] == 4))
					{
						if (NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()] == 4) {
							NaveSelectionManager.Instance.what = "exclusiveRGB";
							transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = ""; // ''
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (498); //Premium
						} else if (name == "0") {
							NaveSelectionManager.Instance.what = "naveBeforeRGB";
							transform.parent.transform.parent.FindChild ("PriceWindow").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").GetComponent<PriceNavesInfo> ().price = LanguageManager.Instance.getText (141); //Coming soon
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("CoinsIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("TokensIcon").gameObject.SetActive (false);
							transform.parent.transform.parent.FindChild ("GetItButton").gameObject.SetActive (true);
							transform.parent.transform.parent.FindChild ("PriceWindow").FindChild ("PriceWindowQuad").FindChild ("PriceType").GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (472); //Locked
						}
					}
					else if (UserInfoManager.Instance.GetNaveInfo(NaveSelectionManager.Instance.GetNaveSelectedInt().ToString()).skins[NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()]].avaliable == false && (name == "0" || NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] == 4))
					{
						if(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] == 4){
							NaveSelectionManager.Instance.what = "exclusiveRGB";
							transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = ""; // ''
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(498); //Premium
						}
						else if (name == "0")
						{
							NaveSelectionManager.Instance.what = "skinBeforeRGB";
							transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = LanguageManager.Instance.getText(141); //Coming soon
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(472); //Locked
						}
					}
					else {
						if(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] == 4){
							NaveSelectionManager.Instance.what = "exclusiveRGB";
							transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = ""; // ''  "It cannot be bought"
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(498); //Premium
						}
						else{
						transform.parent.transform.parent.FindChild("PriceWindow").gameObject.SetActive(true);
						transform.parent.transform.parent.FindChild("GetItButton").gameObject.SetActive(true);
						transform.parent.transform.parent.FindChild("PriceWindow").FindChild("PriceWindowQuad").FindChild("PriceType").GetComponent<TextMesh>().text = LanguageManager.Instance.getText(472); //Locked
						int numSkin = System.Convert.ToInt32(name);
						int sk = NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()];
						transform.parent.transform.parent.FindChild("PriceWindow").GetComponent<PriceNavesInfo>().price = UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+sk.ToString()+name).price.ToString();
						if (UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+sk.ToString()+name).priceType == "kohins") {
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(true);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(false);
						}
						else if (UserInfoManager.Instance.GetTierInfo(NaveSelectionManager.Instance.naveSelected.name+sk.ToString()+name).priceType == "tokens") {
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("CoinsIcon").gameObject.SetActive(false);
							transform.parent.transform.parent.FindChild("PriceWindow").FindChild("TokensIcon").gameObject.SetActive(true);
						}
						}
					}
				}
				string steRGB = NaveSelectionManager.Instance.GetNaveSelectedInt().ToString();
				if (steRGB.Length == 1){
					steRGB = "0" + steRGB;
				}
				NewUnlockManager.Instance.newSkinWatched(steRGB + NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString() + name);


				NaveSelectionManager.Instance.naveSelected.GetComponent<RespawnFX>().Respawn();
				break;
			case 268: //Cofre Hangar
		  		PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreHangar, "cofreHangar");
				break;
			case 269: //Gamedonia Button
				WeekendTournamentManager wtm = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
		
				if(wtm.GetCurrentTournament() != null && ! UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayUpdateNotification())
				{
					if(wtm.GetPrevTournament() != null)
					{
						if(wtm.GetPrevTournament().player.prize_collected == 0)
						{
							PressFeedBack();
							
							wtm.SendPrizesInfoToScene();	///laucnh the prize screen	
						}
						else
						{
							PressFeedBack();
							
							SceneManager.Instance.changeScene("WeekendTournamentScene");		///launch the event menu
						}
					}
					else
					{
						PressFeedBack();
						
						SceneManager.Instance.changeScene("WeekendTournamentScene");			///launch the event menu
					}
				}
				else if(wtm.GetPrevTournament() != null)
				{					
					if(wtm.GetPrevTournament().player.prize_collected == 0)
					{
						PressFeedBack();
						
						wtm.SendPrizesInfoToScene();
					}
					else
					{
						PressFeedBack();
						
						SceneManager.Instance.changeScene("WeekendTournamentScene");
					}
				}	
				else
				{
					PressFeedBack();

					transform.FindChild("Timer").GetComponent<ButtonScriptQuad>().errorFeedBack();
				}			
				break;
			case 270: //Start race WEEKEND TOURNAMENT
				wtm = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
				wtm.SetMatch();
				
				if(wtm.GetCurrentTournament().player.GetRemainingTries() > 0)
				{
					SceneManager.Instance.changeScene("Menu Naves");
				}
				else
				{
					wtm.GetWTS().DisplayPopUpNoAttemps();
				}
				
				PressFeedBack();
				break;
			case 271: //Connect to achievements
				if(Application.platform == RuntimePlatform.Android){
					if(b)
					{
						if(GameObject.Find("GUI MENU"))
						{
							GameObject.Find("GUI MENU").transform.Find("GooglePlayConnect").gameObject.SetActive(true);
						}else if(GameObject.Find("GUI MENU(Clone)"))
						{
							GameObject.Find("GUI MENU(Clone)").transform.Find("GooglePlayConnect").gameObject.SetActive(true);

						}				
					}
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer){
						if(b)
						{
					      if(GameObject.Find("GUI MENU"))
						  {
							GameObject.Find("GUI MENU").transform.Find("GameCenterConnect").gameObject.SetActive(true);
						  }else if(GameObject.Find("GUI MENU(Clone)"))
						  {
							GameObject.Find("GUI MENU(Clone)").transform.Find("GameCenterConnect").gameObject.SetActive(true);
						  }		
						  isSelected=false;
						}
				}
				else //For Desktop
				{
				if(b)
						{
							if(GameObject.Find("GUI MENU"))
							{
								GameObject.Find("GUI MENU").transform.Find("GameCenterConnect").gameObject.SetActive(true);
							}else if(GameObject.Find("GUI MENU(Clone)"))
							{
								GameObject.Find("GUI MENU(Clone)").transform.Find("GameCenterConnect").gameObject.SetActive(true);
							}
							isSelected=false;
						}
				}
				break;
			case 272:
				transform.parent.gameObject.SetActive(false);
				break;
			case 273: //See prizes and share buttons
				transform.parent.parent.FindChild("PrizesPopUp").gameObject.SetActive(true);
				break;
			case 274: //Go back to menu
				SceneManager.Instance.changeScene("Menu");
				PressFeedBack();
				break;
			case 275:	//Restart race in weekend tournament
				WeekendTournamentManager gmm = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
				gmm.RestartEndOfGame(transform.parent);
				break;
			case 276: //Exit race in weekend tournament
				SceneManager.Instance.changeScene("WeekendTournamentScene");
				break;
			case 277: //Exit race in weekend tournament
				SceneManager.Instance.changeScene("WeekendTournamentScene");
				break;
			case 278: //Buy ghost in weekend tournament
				int ghostPrice = WeekendTournamentManager._PRICETOKENSBUYGHOST;
				if(UserInfoManager.Instance.GetPlayerInfo().tokens >= ghostPrice)
				{
					StartCoroutine(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().BuyFirstPlayerGhost());
				}
				else
				{
					transform.parent.parent.FindChild("BuyTokenspopup").gameObject.SetActive(true);
				}
				break;
			case 279: //Cancel popup of the weekend tournament
				UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetWTS().HidePopUpNoAttemps();
				break;
			case 280://watch video in case you don't have enough attemps WEEKEND TOURNAMENT
				PubliVideosManager.Instance.ShowVideo(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().AddAttemptsToUserWithVideo, "addAttemptsWeekendTournament");
				
				if(transform.parent.GetComponent<WeekendTournamentFinishRace>())
				{
					//Do nothing (don't look this parent's gameobject)
				}
				else
				{
					transform.parent.gameObject.SetActive(false);
				}
				
				PressFeedBack();
				break;
			case 281: //Buy attemps with tokens WEEKEND TOURNAMENT
				int buyPrice = WeekendTournamentManager._PRICETOKENSBUYATTEMPTS;
				
				if(UserInfoManager.Instance.GetPlayerInfo().tokens >= buyPrice)
				{
					if(transform.parent.GetComponent<WeekendTournamentFinishRace>())
					{
						//Do nothing (don't look this parent's gameobject)
					}
					else if(transform.parent.parent.GetComponent<WeekendTournamentRetryPopUp>())
					{
						transform.parent.parent.GetComponent<WeekendTournamentRetryPopUp>().HideBuyAttemptsPopUp();
					}
					else
					{
						transform.parent.gameObject.SetActive(false);
					}		
					
					UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().AddAttemptsToUserWithTokens(buyPrice);
				}
				else
				{
					if(transform.parent.GetComponent<WeekendTournamentFinishRace>())
					{
						transform.parent.FindChild("BuyTokenspopup").gameObject.SetActive(true);
					}
					else if(transform.parent.parent.GetComponent<WeekendTournamentRetryPopUp>())
					{
						transform.parent.parent.GetComponent<WeekendTournamentRetryPopUp>().ActivateBuyTokensPopUp();
					}
					else
					{
						transform.parent.parent.FindChild("BuyTokenspopup").gameObject.SetActive(true);
						transform.parent.gameObject.SetActive(false);
					}

				}
				
				PressFeedBack();
				break;
			case 282: //Exit reward screen in weekend tournament
				RewardScreenWeekly rs = GameObject.Find("RewardScreen").GetComponent<RewardScreenWeekly>();
				
				if(rs.bEnd) //If has already finished (claimed the reward)
				{
					SceneManager.Instance.backScene();
				}
				
				break;
			case 283: //Close pop-up in Weekend Tournament
				transform.parent.gameObject.SetActive(false);
				PressFeedBack();
				break;
			case 284: //Disable pop-up in Weekend Tournament
				transform.parent.gameObject.SetActive(false);
				break;
			case 285:
                Application.OpenURL("http://studio.example/direct_cosmic.php");
				break;
			case 286://Update Scan QR, yes
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().CloseUpdateNotificationScanQRPopUp();
				#if (UNITY_ANDROID && !UNITY_EDITOR_LINUX)
				if(Utilities.HavePermissionCamera())
				{
					SceneManager.Instance.changeScene("QRScene");
				}
				else
				{
					Utilities.RequestPermissionCamera();
				}
				#else
				SceneManager.Instance.changeScene("QRScene");
				#endif
				break;
			case 287://Update Scan QR, no
				UserInfoManager.Instance.GetComponent<PromotionalCodes>().CloseUpdateNotificationScanQRPopUp();
				
				GameObject.Find("Decoder").GetComponent<QRGallery>().getQRfromAndroidGallery();
			break;
			case 288:
				if(b)
				{
					PressFeedBack();
				}
				break;			
			case 289: //Yes restart in naveSelec x3 ====> TUTORIAL
				isSelected = false;
				if (name == "Yes") {
					ProgressionManager.Instance.levelName = "finish";
					if (LevelsManager.Instance.b && !(LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel) && !(LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge)) {
						if(LevelsManager.Instance.firstRetry){
							LevelsManager.Instance.firstRetry = false;
						}else{
							LevelsManager.Instance.subsIADifficulty(true);
						}
					}
					SceneManager.Instance.RestartGameNaveSelec();
				} 
				else {
					transform.parent.gameObject.SetActive(false);
				}
				break;
			
			case 290: //Popup confirm restart
				if(transform.parent.name == "PauseMenu")
				{
					transform.parent.parent.FindChild("ConfirmationMenuRestartNaveSelec").gameObject.SetActive(true);
				}
				break;
			case 291: //No subscription: start Google/Apple payment for purchasing UWP
				
				UserInfoManager.Instance.setIdTierSelected("TPN");
				UserInfoManager.Instance.StartPurchaseStore ();
				
				break;
			case 292:
				transform.parent.FindChild("WeekendPassPopUp").gameObject.SetActive(true);
				break;
			case 293://Notenough Kohins WeekendPassPU, 
				if(name == "BuyButton")
				{
					UserInfoManager.Instance.setIdTierSelected("TPN");
					UserInfoManager.Instance.StartPurchaseStore ();
				}
				transform.parent.gameObject.SetActive(false);
				break;
			case 294:
				UserInfoManager.Instance.setIdTierSelected("TPN");
				UserInfoManager.Instance.StartPurchaseStore ();
				transform.parent.gameObject.SetActive(false);
				break;
			case 295:
				UserInfoManager.Instance.setIdTierSelected("TPN");
				UserInfoManager.Instance.StartPurchaseStore ();
				WeekendTournamentFinishRace wfr =  GameObject.FindObjectOfType<WeekendTournamentFinishRace>();
				if(wfr)
				{
					wfr.SetNormalState(false);
				}
				
				break;
			case 997: //To store "play"
				UserInfoManager.Instance.PurchaseConfirmed ("TPN", false);
				break;
			case 998: // Circuit Editor button
				CircuitSlotManager.Instance.b = true;
	  			LevelsManager.Instance.b = false;
	  			OnlineSlotManager.Instance.b = false;
	  			SceneManager.Instance.SetDalremexEditor(true);
				SceneManager.Instance.changeScene("Slots"); //for selecting circuit and showing preview
				break;
			case 999: // Cosmic store button
				break;
		}
		}
	}	
	
	private void updateChildren(bool activate){
		foreach (Transform child in transform){
			if(child!=null && child.gameObject!=null)child.gameObject.SetActive(activate);
		}
	}
	
	public void updateBrothers(){
		string myName = transform.name;
		isInactive = false;
		if (transform.parent != null){
			foreach (Transform field in transform.parent){
				if (field.name != myName && field.GetComponent<ButtonScriptQuad>() != null){
					if (isSelected == true){
						field.GetComponent<ButtonScriptQuad>().isSelected = false;
						field.GetComponent<ButtonScriptQuad>().isInactive = true;
						field.GetComponent<ButtonScriptQuad>().executeButton(false);
					}
					else{
						field.GetComponent<ButtonScriptQuad>().isInactive = false;
					}
				}
			}
		}
	}

	public void updateBrothers3(){
		isInactive = false;
		if (transform.parent != null){
			foreach (ButtonScriptQuad button in radioButtons2){
				if (button != null && isSelected == true){
						
						button.isSelected = false;
						button.executeButton(false);
					}
					}
				}
				
		
	}
	
	private void CaptureScreen(){
	}
	
	private void updateButtonSound(){
		if (buttonType != 0 && buttonType != 1 && buttonType != 15 && buttonType != 16 && buttonType != 17){
			if (AudioManager.Instance) {
				AudioManager.Instance.playFX(AudioManager.EventsType.Button);
			}
		}
	}
	
	public void errorFeedBack(){
		timerErrorFeedBack = 0;
		bErrorFeedBack = true;
	}

	public void PressFeedBack(){
		timerPress = 0;
		bPress = true;
	}

}
