/*
 * Drives one level node of the cosmorama menu. Awake finds the world from the grandparent
 * transform and fetches its Level. Start then builds the button and flare from Resources, collects
 * the medal and light-ray buttons and creates a path to the next level. It also sets the medals
 * from the saved user result. When this level was just completed in the last scene, coroutines
 * block menu input and swipes, reveal medals one by one, then animate the path, which unlocks and
 * selects the next level. Every frame Update hides, shows and scales the button according to menu
 * state, camera distance and the selected level. The active flag is the unlock state, also set
 * from outside through setActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGUI : MonoBehaviour {
	public GameObject path;
	/// <summary>
	/// Acts as a 1-based position in the world's level list: GetNextLevel returns levels[id] and
	/// GetPrevLevel returns levels[id-2], so id n sits at index n-1.
	/// </summary>
	public int id;
	private Transform world;
	public int worldID;
	public Level level;
	private Camera cam;
	private ButtonScriptQuad button;
	public List<ButtonScriptQuad> raceMedals;
	public ButtonScriptQuad challengeMedal;
	public List<ButtonScriptQuad> lightRays;
	public GameObject levelFlare;
	public GameObject playButton;
	bool hide;
	float actualScale;
	
	public float scaleMin = 0.5f;
	public float scaleMax = 1.0f;
	public float distMin = 3.0f;
	public float distMax = 4.0f;
	
	/// <summary>
	/// Unlock state. It gates the whole visibility and scaling block in Update and is set by
	/// createGUILevel or by a previous level's CosmicPath.
	/// </summary>
	bool active;

	public LevelGUI(){
	}
	
	public void setActive(bool b){
		active = b;
	}
	
	void Awake(){
		cam = Camera.main;
		// The grandparent's name must parse as an integer, which is also the index into
		// MenuCosmorama.worlds used by the neighbour lookups.
		world = transform.parent.parent;
		worldID = world.GetComponent<WorldCosmorama> ().GetID ();
		// Example: worldID 1, id 3 gives "1_3", the same form as Level.uniqueId.
		string levelString = worldID + "_" + id;
		level = LevelsManager.Instance.GetLevel (levelString);
	}
	
	void Start(){
		// Must run first: it instantiates the button whose named children are searched below.
		createGUILevel ();
		Transform raceMedalTransf = button.transform.FindChild("RaceMedals");
		raceMedals.Add(raceMedalTransf.FindChild("RaceGoldS").GetComponent<ButtonScriptQuad>());
		raceMedals.Add(raceMedalTransf.FindChild("RaceSilverS").GetComponent<ButtonScriptQuad>());
		raceMedals.Add(raceMedalTransf.FindChild("RaceBronzeS").GetComponent<ButtonScriptQuad>());
		Transform challengeMedalTransf = button.transform.FindChild("ChallengeMedals");
		challengeMedal = challengeMedalTransf.FindChild("ChallengeMedalS").GetComponent<ButtonScriptQuad>();
		MenuCosmorama.Instance.AssignUVs (level.getGameRulesData(), button);
		CreatePath ();
		UpdateInfo ();
	}
	
	/// <summary>
	/// pos is the earned rank, 0 gold, 1 silver, 2 bronze; counting k down from 2 lights every
	/// medal at index ≥ pos. Example pos 1: bronze and silver lit, gold off. The wait before a
	/// medal happens only if the previous rank was -1 or worse than k, so medals held before appear
	/// without delay.
	/// </summary>
	IEnumerator ShowMedals(int pos, float time){
		int k = 2;
		int prevRank = SceneManager.Instance.getPrevRank();
		// When the path-animation branch below is taken, this method does not release these blocks
		// itself.
		MenuCosmorama.Instance.setBlocked (true);
		cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(true);
		while (k >= 0) {
			if(k >= pos){ 
				if(prevRank == -1 || prevRank > k)
					yield return new WaitForSeconds (time);//Comentar si no queremos que este retardo
				raceMedals[k].isSelected = true;
                AudioManager.Instance.playFX(AudioManager.EventsType.medal);
            }
			else{
				raceMedals[k].isSelected = false;
			}

			k--;
			yield return null;
		}
		//Mostrar el path que lleva al siguiente nivel
		yield return new WaitForSeconds (time);//Comentar si no queremos que este retardo
		LevelGUI nextLevel = GetNextLevel ();

		if (path) {
			// If the next level is still locked, its path grows over 1.5 s alongside the camera
			// move, and CosmicPath unlocks it at the end. Otherwise input is released and this
			// level is selected.
			if(!nextLevel.active)
			{
				StartCoroutine (path.GetComponent<CosmicPath> ().ShowAnimated (1.5f,nextLevel));
				StartCoroutine(MenuCosmorama.Instance.LevelsCameraTransition(1.5f));
			}
			else
			{
				cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(false);
				MenuCosmorama.Instance.setBlocked (false);
				MenuCosmorama.Instance.SetState(2);
				MenuCosmorama.Instance.SelectLevel(id, worldID);
			}
		} else {
			MenuCosmorama.Instance.setBlocked (false);
			cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(false);
		}

		// When this node is the last world and level recorded by UserInfoManager, compared by
		// object names, input is released and state 2 is set whatever happened above.
		if(transform.parent.parent.name== UserInfoManager.Instance.getLastWorld().ToString()){
			if(transform.name== UserInfoManager.Instance.getLastLevel().ToString()){
				cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(false);
				MenuCosmorama.Instance.setBlocked (false);
				MenuCosmorama.Instance.SetState(2);
			}
		}
	}
	
	/// <summary>
	/// Instant version with the same end state: indices below pos off, the rest on, and the path
	/// shown at full length.
	/// </summary>
	void ShowMedals(int pos){
		for (int k = 0; k < 3; k++) {
			if(k < pos){ 
				raceMedals[k].isSelected = false;
			}
			else{
				raceMedals[k].isSelected = true;
			}
		}
		if (path) {
			path.GetComponent<CosmicPath> ().Show ();
		}
	}
	
	/// <summary>
	/// Challenge version of the sequence: one medal after a delay, then the same next-level path
	/// logic.
	/// </summary>
	IEnumerator ShowChallengeMedal(float time){

		cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(true);
		MenuCosmorama.Instance.setBlocked (true);
		yield return new WaitForSeconds (time);
		challengeMedal.isSelected = true;
        AudioManager.Instance.playFX(AudioManager.EventsType.medal);
        yield return new WaitForSeconds (time);
		///Comprobamos si hay siguiente nivel y hacemos el Path correspondiente.
		LevelGUI nextLevel = GetNextLevel ();
		Level l = nextLevel != null ? nextLevel.level : null;
		
		
		if (path) {
			if(!nextLevel.active)
			{
				StartCoroutine (path.GetComponent<CosmicPath> ().ShowAnimated (1.5f,nextLevel));
				StartCoroutine(MenuCosmorama.Instance.LevelsCameraTransition(1.5f));
			}
			else
			{
				cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(false);
				MenuCosmorama.Instance.setBlocked (false);
				MenuCosmorama.Instance.SetState(2);
				MenuCosmorama.Instance.SelectLevel(id, worldID);
			}
		} else {
			cam.GetComponent<SwipeDetectionCosmorama> ().BlockSwipeTouch(false);
			MenuCosmorama.Instance.setBlocked (false);
		}
	}

	void ShowChallengeMedal(){
		challengeMedal.isSelected = true;
		if (path) {
			path.GetComponent<CosmicPath> ().Show ();
		}
	}
	
	/// <summary>
	/// pos -1 means no saved result. "Single Race" and "Survival Race" show the three race medals;
	/// any other rules class shows the single challenge medal. The animated reveal runs only when
	/// the scene just completed was this level.
	/// </summary>
	void UpdateInfo(){
		LevelsInfoClass info = UserInfoManager.Instance.GetLevelUser (level.getUniqueName ());
		string class_name = level.getGameRulesData ().className;
		if(class_name == "Single Race" || class_name == "Survival Race" )
		{
			raceMedals[0].transform.parent.gameObject.SetActive(true);
			challengeMedal.transform.parent.gameObject.SetActive(false);
			int pos = info.pos;
			if(pos == -1){
				raceMedals[0].isSelected = raceMedals[1].isSelected = raceMedals[2].isSelected = false;
			}
			else if(SceneManager.Instance.uniqueLevelID == level.getUniqueName() && SceneManager.Instance.isCompletedLevel()){
				// Unless this is the last recorded level, the path is drawn at full length at once
				// when the next level already qualifies as unlocked.
				if(
					transform.parent.parent.name != UserInfoManager.Instance.getLastWorld().ToString() ||
					transform.name != UserInfoManager.Instance.getLastLevel().ToString()){

					if (GetNextLevel ().isActive ()) {
						path.GetComponent<CosmicPath> ().Show ();
					}

				}

				StartCoroutine (ShowMedals (pos, 1));	
			}
			else{
				ShowMedals(pos);
			}
		}
		else
		{
			raceMedals[0].transform.parent.gameObject.SetActive(false);
			challengeMedal.transform.parent.gameObject.SetActive(true);
			int pos = info.pos;
			if(pos == -1){
				challengeMedal.isSelected = false;
			}
			else if(SceneManager.Instance.uniqueLevelID == level.getUniqueName() && SceneManager.Instance.isCompletedLevel()){

				if(
					transform.parent.parent.name != UserInfoManager.Instance.getLastWorld().ToString() ||
					transform.name != UserInfoManager.Instance.getLastLevel().ToString()){
					
					if (GetNextLevel ().isActive ()) {
						path.GetComponent<CosmicPath> ().Show ();
					}
					
				}

				StartCoroutine (ShowChallengeMedal (1.5f));
			}
			else{
				ShowChallengeMedal();
			}
		}

	}
	
	/// <summary>
	/// Example with 5 levels: id 3 returns levels[3], the node with id 4; id 5 returns the first
	/// level of the next world; the last level of the last world returns null.
	/// </summary>
	public LevelGUI GetNextLevel(){
		WorldCosmorama world = this.world.GetComponent<WorldCosmorama>();
		int num_levels = world.levels.Count;
		int worldNumber = System.Convert.ToInt32 (this.world.name);

		if (id < num_levels) {
			return world.levels[id];
		}
		else if(worldNumber < MenuCosmorama.Instance.worlds.Count - 1){
			world = MenuCosmorama.Instance.worlds[worldNumber + 1];
			return world.levels[0];
		}
		
		return null;
	}
	
	/// <summary>
	/// id 1 returns the last level of the previous world; id 1 in world 0 returns null.
	/// </summary>
	public LevelGUI GetPrevLevel(){
		WorldCosmorama world = this.world.GetComponent<WorldCosmorama>();
		int num_levels = world.levels.Count;
		int worldNumber = System.Convert.ToInt32 (this.world.name);
		
		if (id > 1) {
			return world.levels[id-2];
		}
		else if(worldNumber > 0){
			world = MenuCosmorama.Instance.worlds[worldNumber - 1];
			return world.levels[world.levels.Count - 1];
		}
		
		return null;
	}
	
	/// <summary>
	/// A path is built only when this level has a saved result and a next level exists, in this
	/// world or the next.
	/// </summary>
	void CreatePath(){
		WorldCosmorama world = this.world.GetComponent<WorldCosmorama>();
		int worldNumber = System.Convert.ToInt32 (this.world.name);
		LevelsInfoClass info = UserInfoManager.Instance.GetLevelUser (level.getUniqueName ());
		int num_levels = world.levels.Count;
		if (info.pos == -1) {
			return;
		}
		if (id < num_levels || worldNumber < MenuCosmorama.Instance.worlds.Count - 1) {
			path = Instantiate(transform.root.GetComponent<MenuCosmorama>().path) as GameObject;
			Vector3 nextPos;
			if(id < num_levels)
		      	nextPos = world.levels[id].transform.position;
			else{
				world = MenuCosmorama.Instance.worlds[worldNumber+1];
				nextPos = world.levels[0].transform.position;
			}
			
			float pathDist = Vector3.Distance(transform.position,  nextPos);

			Vector3 scale = path.transform.localScale;
			scale.z = Mathf.Abs(pathDist);
			// z becomes the distance to the next node, so the stretched path spans exactly to it,
			// while x and y are fixed thin.
			scale.x = scale.y = 0.06f;
			path.transform.localScale = scale;
			path.transform.parent = transform;
			path.transform.localPosition = Vector3.zero;
			// Added after scaling: CosmicPath's Awake, which runs when the component is added to
			// an active object, records this length as its full length and collapses the path to
			// zero.
			path.AddComponent<CosmicPath>();

			// Points the path's local z axis at the next node.
			Quaternion r = Quaternion.LookRotation(nextPos - transform.position, Vector3.up);
			path.transform.rotation = r;
		}
	}

	void Update(){

		if (active) {		
			//Getting state of the menu
			int state = MenuCosmorama.Instance.GetState ();
			
			//Getting world number
			int worldId =  System.Convert.ToInt32(this.world.name);
			int actualWorldID = MenuCosmorama.Instance.actualWorld;

			//Deactivating the level if needed
			//Each level is activate only in the state SECTORS_CIRCLE and in actual and nearby worlds
			if(state <= 0 ||
			   Mathf.Abs(worldId - actualWorldID) > 1){

				if(path){
					//Hidding the paths too
					path.SetActive(false);
				}
				button.transform.gameObject.SetActive (false);

				levelFlare.SetActive(false);

				raceMedals[0].transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor = 0.0f;
				challengeMedal.transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor = 0.0f;						
				return;
			}
			//Activating the level if needed
			button.transform.gameObject.SetActive (true);
			levelFlare.SetActive(true);

			if(path){
				//Showing the paths too
				path.SetActive(true);
			}

			//Scaling the GUI
			//Only on the cicle state, with a interpolation with the distance to the camera
			float s = 0;
			if(state == 1){
				float dist  = Vector3.Distance(transform.position, cam.transform.position);
				ButtonScriptQuad raceButton = button.transform.FindChild("RaceMedals").GetComponent<ButtonScriptQuad>();


				dist = Mathf.Clamp(dist, distMin, distMax);
				// Linear map of the clamped distance: 3 gives scaleMax 1.0 and 4 gives scaleMin
				// 0.5; distance 3.5 gives -0.5 * 0.5 + 1 = 0.75.
				s = ((scaleMin-scaleMax)/(distMax - distMin)) * (dist - distMin) + scaleMax; 
			}
			else if(state == 2 || state == 3){
				s = scaleMin;
			}

			//We need hide the button if it is behind us. This situation happen with init levels
			Vector3 levelGUIPosition = transform.position;
			Vector3 viewPosition = cam.WorldToViewportPoint (levelGUIPosition);
			// A negative viewport z means the node is behind the camera; the button is hidden, but
			// its position is still updated.
			if(viewPosition.z < 0.0f)
			{
				button.transform.gameObject.SetActive(false);
			}
			button.position = (Vector2)cam.WorldToViewportPoint (levelGUIPosition);
			
			if(MenuCosmorama.Instance.GetState() == 2 ||
				MenuCosmorama.Instance.GetState() == 3){
				if(MenuCosmorama.Instance.GetActualSector() == world &&
					MenuCosmorama.Instance.GetActualLevel().transform == transform){
					
					raceMedals[0].transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor = 1.0f;
					challengeMedal.transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor = 1.0f;
					
					// Cosine mapped to [0,1] makes the selected level pulse between 1.0 and 1.25
					// with a period of about 1.57 s.
					float sinus = Mathf.Cos (Time.time * 4.0f) ;
					sinus = 0.5f * (sinus + 1.0f);
					s = scaleMax + (0.25f * sinus);
				}
			}

			//Interpolating the scale for a BubbleEffect
			actualScale = Mathf.Lerp (actualScale, s ,Time.deltaTime * 5.0f);
			button.scaleFactor = actualScale;
			raceMedals[0].transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor = actualScale;
			challengeMedal.transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor = actualScale;
		}

		// Runs even for locked levels: light rays and flare appear only on the selected level in
		// states 2 or 3, and its play window only in state 2.
		if((MenuCosmorama.Instance.GetState() == 2 ||
			MenuCosmorama.Instance.GetState() == 3) &&
			MenuCosmorama.Instance.GetActualSector() == world &&
			MenuCosmorama.Instance.GetActualLevel().transform == transform){
			for(int i = 0; i < lightRays.Count; i++){
				ButtonScriptQuad gui = lightRays[i];
				if(gui){
					gui.gameObject.SetActive(true);
				}
			}
			levelFlare.SetActive(true);
			if(MenuCosmorama.Instance.GetState() == 3){
				playButton.SetActive(false);
			}
			else{
				playButton.SetActive(true);
			}
		}
		else{
			for(int i = 0; i < lightRays.Count; i++){
				ButtonScriptQuad gui = lightRays[i];
				if(gui){
					gui.gameObject.SetActive(false);
				}
			}
			levelFlare.SetActive(false);
			playButton.SetActive(false);
		}
	}
	
	void createGUILevel(){
		//Loading all the IS of the gameObject
		button = ((GameObject) Instantiate(Resources.Load("Cosmorama/LevelButton"))).transform.GetComponent<ButtonScriptQuad>();
		//Flare of the level
		levelFlare = ((GameObject) Instantiate(Resources.Load("Flares/LevelFlare")));
		//Adding all GUI into this gameObject
		button.transform.parent = transform;  
		//Positioning the flare on the center of the level
		levelFlare.transform.parent = transform;
		levelFlare.transform.localPosition = Vector3.zero;
		
        // Starts from the saved progress; isActive returns true at once if active was already set
        // through setActive.
        if (isActive())
        {
            active = true;
        }
        else
        {
            active = false;
        }
		button.gameObject.SetActive(active);
		lightRays.Add(button.transform.FindChild("Light1").GetComponent<ButtonScriptQuad>());
		lightRays.Add(button.transform.FindChild("Light2").GetComponent<ButtonScriptQuad>());
		playButton = button.transform.FindChild("PlayWindow").gameObject;
		
	}

	public bool isActiveVal(){
		return active;
	}

	/// <summary>
	/// Unlock rules: the first level of the first world always; otherwise a level with its own
	/// result, or one whose previous level has a result. The exception is when that previous level
	/// was just completed for the first time (previous rank -1); then this level stays locked so
	/// the previous level's ShowMedals takes its animated-path branch.
	/// </summary>
	bool isActive(){
		LevelGUI prevLevel = GetPrevLevel();

		if(active)
			return true;
		
		if(prevLevel != null)
		{
		    string prevUniqueLevelID = prevLevel.level.getUniqueName();
            string currentUniqueLevelID = SceneManager.Instance.uniqueLevelID;
            if (UserInfoManager.Instance.GetLevelUser(level.getUniqueName()).pos > -1)
            {
                return true;
            }
		    else if (UserInfoManager.Instance.GetLevelUser(prevUniqueLevelID).pos > -1)
            {
                if (SceneManager.Instance.isCompletedLevel() && prevUniqueLevelID == currentUniqueLevelID && SceneManager.Instance.getPrevRank() == -1)
                {
                     return false;
                }
                return true;
            }
		    return false;
		}
		else
			return true;
	}
}
