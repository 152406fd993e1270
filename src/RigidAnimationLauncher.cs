/*
 * Replays a recorded ship run as a ghost. Start takes keyframe XML from a bundled resource, a
 * decrypted file on disk, the online slot or a built two-frame placeholder. ParseTrackXML4 fills
 * parallel time, position and rotation lists, and SelectGhost spawns a stripped-down copy of the
 * ship model under this object. Once the race has started and bStartAnimation is set, FixedUpdate
 * walks an index n through the keyframes and slerps GhostMesh between neighbouring frames,
 * switching renderers and optional colliders on and off. resetGhost and resetWithoutSaving rewind
 * playback, and Start2 reloads keyframes without spawning a model.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using	System.IO;



public class RigidAnimationLauncher : MonoBehaviour {
	/// <summary>
	/// Compared against "Dalremex" (bundled XML, PlayerPrefs key GhostRecordDalremex) and "User"
	/// (PlayerPrefs key GhostRecordUser). It is also part of every file name built below.
	/// </summary>
	public string ghostType;
	public string ghostLevelName;
	public bool colGhost =false;
    public Transform	GhostMesh= null;
    /// <summary>
    /// Appended to the PlayerPrefs record key when the "tot" entry is parsed, e.g.
    /// "GhostRecordUser" + "2".
    /// </summary>
    public string ghostNum = string.Empty;
    public string GhostName;
    public bool goldName;
    /// <summary>
    /// Index of the keyframe that playback waits to reach. It starts at 1 because the first segment
    /// begins at keyframe 0.
    /// </summary>
    private int n = 1;
	public string GhostMeshModel;
    public string GhostSkinModel;
    public string GhostRGBModel;
    /// <summary>
    /// Raw XML that Start parses. Only SetGhostData fills it from outside, and Start keeps that
    /// value only under the "Ghost Tournament" rules.
    /// </summary>
    private string ghostData = string.Empty;
		/// <summary>
		/// Playback clock in seconds, compared against the entries of time.
		/// </summary>
		private float t=0.0f;
		/// <summary>
		/// time, position and rotation are parallel lists: index i of each comes from the i-th t, p
		/// and r entries of the ghost XML.
		/// </summary>
		private List<float> time=null;
		private List<Vector3> position=null;
		private List<Quaternion> rotation=null;
		/// <summary>
		/// Filled from "c" entries. Start does not create this list, but Start2 and
		/// resetWithoutSaving replace it.
		/// </summary>
		public	List<float> timerCheckPoint=null;
		private float totalTime=0.0f;
		/// <summary>
		/// Gates all keyframe playback in FixedUpdate. Nothing in this class sets it to true.
		/// </summary>
		public bool bStartAnimation=false;
		public bool bRenderGhost;
    private bool onlineUnlockedGhost = false;
	/// <summary>
	/// Records whether the capsule colliders are currently enabled, so FixedUpdate touches them
	/// only when the wanted state changes.
	/// </summary>
	public bool colChanged =false;
	public int indexMultiGhost= 0;
    /// <summary>
    /// Endpoints of the segment being interpolated. They stay at their defaults (zero) until t
    /// first reaches time[1].
    /// </summary>
    private Vector3 newPos;
    private Quaternion newRot;
    private float newTime;
    private float previousTime;
    private float timeActual;
    /// <summary>
    /// Seconds elapsed inside the current segment. Divided by the segment length, it gives the
    /// slerp fraction.
    /// </summary>
    private float timePassed;
    private Vector3 previousPos = Vector3.zero;
    private Quaternion previousRot = Quaternion.identity;

	void Start () {

        // The unlock check is asked of OnlineSlotManager only when its b flag is set and the view
        // is matchCircuit. Every other case counts as unlocked.
        if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) { onlineUnlockedGhost = OnlineSlotManager.Instance.isUnlockedGhost(); }
        else { onlineUnlockedGhost = true; }

		// The lists are created fresh here because ParseTrackXML4 only appends to them.
		bRenderGhost =true;
		time = new List<float>();
		position = new List<Vector3>();
		rotation = new List<Quaternion>();

		FileInfo fileInfogh;
		string formatFile =".bin";

		// Bundled "Dalremex" ghosts are plain XML. Every other type is stored as an encrypted .bin
		// file.
		if(ghostType=="Dalremex"){
			formatFile =".xml";
		}
        

        // Under the tournament rules ghostData is parsed as it stands, so SetGhostData has to fill
        // it before Start runs.
        if (GameRulesManager.Instance.rules.GRData.className == "Ghost Tournament")
        {
            //Do nothing
        }
        else
        if(!OnlineSlotManager.Instance.b || OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode==OnlineModeSlotView.uploadingMyCircuit)	{


		    // On the OS X editor, iOS and Android, user ghosts are read from PERSISTENT_DATA_PATH.
		    // On every other platform they come from Application.dataPath + "/XML/".
		    if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){

			    if(ghostType=="Dalremex"){
                    // A daily challenge keeps its ghost beside its rules file, named gameRulesFile
                    // + "_G". Other levels use GHOSTS/ghost + level + type, e.g.
                    // "GHOSTS/ghostLevel3Dalremex". Resources.Load takes these paths without an
                    // extension.
                    Level myLvl = LevelsManager.Instance.getLevelSelected();
                    if (myLvl is LevelDailyChallenge)
                    {

                        string sFileBaseRoute = myLvl.GetFileLocationXMLS() + myLvl.gameRulesFile + "_G";
                        TextAsset fileGhost = (TextAsset)Resources.Load(sFileBaseRoute);

                        ghostData = fileGhost.text;
                    }
                    else
                    {
                        string ghostFile="GHOSTS/ghost"+ghostLevelName+ghostType;
                        TextAsset fileGhost = (TextAsset)Resources.Load(ghostFile);
                        ghostData = fileGhost.text;
                    }
                   
				}else{
                    if (Application.platform == RuntimePlatform.OSXEditor)
                    {
                        
								// The three platform branches build the same path:
								// PERSISTENT_DATA_PATH/ + ghostFileName + level + type + ".bin".
								fileInfogh = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);
                    }else if (Application.platform == RuntimePlatform.IPhonePlayer) {

                        fileInfogh = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);

                    } else{
                           
								fileInfogh = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);

                    }

						if(fileInfogh.Exists){
                            string myPath;
                            if(ghostType=="Dalremex"){
							    myPath= Application.dataPath+"/XML/ghost"+ghostLevelName+ghostType+formatFile;
						    } else if(Application.platform == RuntimePlatform.OSXEditor) {
                                myPath = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;
                            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                                myPath = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;
                            }else {
                                myPath = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;
                            }
                            StreamReader reader = File.OpenText(myPath);
						    // The whole file is read as text and decrypted in one piece, so the
						    // decrypted text has to be the complete ghost XML before parsing.
						    ghostData = reader.ReadToEnd();
                            if(ghostType!="Dalremex"){ 
                                string dataa = Utilities.Decrypt(ghostData);
                                ghostData =dataa;   
                            }

						    reader.Close();
						}else{
							
                            GhostMeshModel = GetComponent<RigidAnimationCapture>().nave.transform.name;
                            SkinSelector skinSelector = GetComponent<RigidAnimationCapture>().nave.root.GetComponent<SkinSelector>();

							// With no recorded file, a placeholder ghost is built from the
							// player's current ship name, skin and RGB. It holds two keyframes at
							// the origin and totT 1000. With only two entries it fails
							// FixedUpdate's three-position and more-than-two-times checks, so it
							// is never drawn. For type "User" it still stores 1000 as the record.
							ghostData ="<gh n=\"GenericGhost\" mod=\""+GetComponent<RigidAnimationCapture>().nave.name+"\" sk=\""+skinSelector.skinSelected+"\" rgb=\""+ NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString() +"\">"+"\r\n";
							
                    ghostData +=		"\n";
							ghostData +=					"	"+"<t t =\"0\"></t>"+"\r\n";
							ghostData +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
							ghostData +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
							ghostData +=					"	"+"<t t =\"0.2\"></t>"+"\r\n";
							ghostData +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
							ghostData +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
							ghostData +="	"+"<tot totT =\"1000\"></tot>"+"\r\n";
							ghostData +=		"\n";
							ghostData +=		"\n";

							ghostData +="</gh>"+"\r\n";




						}
                    }
			}else{//web player and editor
				if(ghostType=="Dalremex"){
                    Level myLvl = LevelsManager.Instance.getLevelSelected();
                    if (myLvl is LevelDailyChallenge)
                    {

                        string sFileBaseRoute = myLvl.GetFileLocationXMLS() + myLvl.gameRulesFile + "_G";
                        TextAsset fileGhost = (TextAsset)Resources.Load(sFileBaseRoute);

                        ghostData = fileGhost.text;
                    }
                    else
                    {
                        string ghostFile="GHOSTS/ghost"+ghostLevelName+ghostType;
                        TextAsset fileGhost = (TextAsset)Resources.Load(ghostFile);
                        ghostData = fileGhost.text;
                    }
					
				}else{

						fileInfogh = new FileInfo(Application.dataPath+"/XML/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);
				
						if(fileInfogh.Exists){
                        string myPath;
                        if(ghostType=="Dalremex"){
							myPath= Application.dataPath+"/XML/ghost"+ghostLevelName+ghostType+formatFile;
						} else {
                            myPath = Application.dataPath+"/XML/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;
                        }
						StreamReader reader = File.OpenText(myPath);
						ghostData = reader.ReadToEnd();
                        if(ghostType!="Dalremex"){ 
                                string dataa = Utilities.Decrypt(ghostData);
                                ghostData =dataa;   
                         }
						reader.Close();
					}else{
                        GhostMeshModel = GetComponent<RigidAnimationCapture>().nave.transform.name;
                        SkinSelector skinSelector = GetComponent<RigidAnimationCapture>().nave.root.GetComponent<SkinSelector>();

				ghostData ="<gh n=\"GenericGhost\" mod=\""+GetComponent<RigidAnimationCapture>().nave.name+"\" sk=\""+skinSelector.skinSelected+"\" rgb=\"" + NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString() +"\">"+"\r\n";
				
			    ghostData +=		"\n";
				ghostData +=					"	"+"<t t =\"0\"></t>"+"\r\n";
				ghostData +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
				ghostData +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
				ghostData +=					"	"+"<t t =\"0.2\"></t>"+"\r\n";
				ghostData +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
				ghostData +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
				ghostData +="	"+"<tot totT =\"1000\"></tot>"+"\r\n";
				ghostData +=		"\n";
				ghostData +=		"\n";

				ghostData +="</gh>"+"\r\n";
					
					
					}
				}
		}
		}else{

			//copy the ghost assigned to the online level

			ghostData = OnlineSlotManager.Instance.getGhost();


		}

		// Parsing has to come first, because SelectGhost builds the model from the GhostMeshModel,
		// GhostSkinModel and GhostRGBModel values that parsing sets.
		ParseTrackXML4(ghostData);
        SelectGhost();
		

        // Registers this ghost with the main camera's behind-warning targets, and creates a new
        // WarningBehindGUI instance for it.
        Camera.main.GetComponent<CameraPlayer>().targetsWarningBehind.Add(gameObject);
        GameObject go = (GameObject)Instantiate(Resources.Load("GUI/WarningBehindGUI") as GameObject);
        Camera.main.GetComponent<CameraPlayer>().warningsBehind.Add(go);
	}

	/// <summary>
	/// Reloads keyframes from the same local sources as Start, into a local string rather than
	/// ghostData. It skips the tournament and online branches, SelectGhost and the camera
	/// registration, and leaves t and n unchanged.
	/// </summary>
	public void Start2 () {
		
		bRenderGhost =true;
		time = new List<float>();
		position = new List<Vector3>();
		rotation = new List<Quaternion>();
		// All four lists are replaced, timerCheckPoint included, so a reload does not add to
		// earlier keyframes.
		timerCheckPoint = new List<float>();
		
		FileInfo fileInfogh;
		string data = string.Empty;
		string formatFile =".bin";
		
		if(ghostType=="Dalremex"){
			formatFile =".xml";
		}
		
		
		// Same platform split as in Start: persistent data path on the OS X editor, iOS and
		// Android, and Application.dataPath/XML elsewhere.
		if(Application.platform == RuntimePlatform.OSXEditor  ||  Application.platform == RuntimePlatform.IPhonePlayer  ||  Application.platform == RuntimePlatform.Android){
			
			if(ghostType=="Dalremex"){
                Level myLvl = LevelsManager.Instance.getLevelSelected();
                if (myLvl is LevelDailyChallenge)
                {

                    string sFileBaseRoute = myLvl.GetFileLocationXMLS() + myLvl.gameRulesFile + "_G";
                    TextAsset fileGhost = (TextAsset)Resources.Load(sFileBaseRoute);

                    data = fileGhost.text;
                }
                else
                {
                    string ghostFile="GHOSTS/ghost"+ghostLevelName+ghostType;
                    TextAsset fileGhost = (TextAsset)Resources.Load(ghostFile);
                    data = fileGhost.text;
                }

			}else{
                if (Application.platform == RuntimePlatform.OSXEditor) {
                    
                        fileInfogh = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);
                } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        fileInfogh = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);
                }else{
                        fileInfogh = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);

                }
				
				if(fileInfogh.Exists){
                    string myPath;
                    if(ghostType=="Dalremex"){
						myPath= Application.dataPath+"/XML/ghost"+ghostLevelName+ghostType+formatFile;
					} else if(Application.platform == RuntimePlatform.OSXEditor) {
                        myPath = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;

                    }else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        myPath = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;
                    }else{
                        myPath = SceneManager.Instance.PERSISTENT_DATA_PATH+"/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;

                    }
                    StreamReader reader = File.OpenText(myPath);
					data = reader.ReadToEnd();
                    if(ghostType!="Dalremex"){ 
                        string dataa = Utilities.Decrypt(data);
                        data =dataa;   
                     }
					reader.Close();
				}else{

                    GhostMeshModel = GetComponent<RigidAnimationCapture>().nave.transform.name;
                    SkinSelector skinSelector = GetComponent<RigidAnimationCapture>().nave.root.GetComponent<SkinSelector>();

                    // Same two-frame placeholder as in Start, built when no recorded file exists.
                    data ="<gh n=\"GenericGhost\" mod=\""+GetComponent<RigidAnimationCapture>().nave.name+"\" sk=\""+skinSelector.skinSelected+"\" rgb=\"" + NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString() +"\">"+"\r\n";
					
					data +=		"\n";
					data +=					"	"+"<t t =\"0\"></t>"+"\r\n";
					data +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
					data +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
					data +=					"	"+"<t t =\"0.2\"></t>"+"\r\n";
					data +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
					data +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
					data +="	"+"<tot totT =\"1000\"></tot>"+"\r\n";
					data +=		"\n";
					data +=		"\n";
					
					data +="</gh>"+"\r\n";
					
					
					

				}
			}
		}else{//web player and editor
			if(ghostType=="Dalremex"){
            
                Level myLvl = LevelsManager.Instance.getLevelSelected();
                    if (myLvl is LevelDailyChallenge)
                    {

                        string sFileBaseRoute = myLvl.GetFileLocationXMLS() + myLvl.gameRulesFile + "_G";
                        TextAsset fileGhost = (TextAsset)Resources.Load(sFileBaseRoute);

                        data = fileGhost.text;
                    }
                    else
                    {
                        string ghostFile="GHOSTS/ghost"+ghostLevelName+ghostType;
                        TextAsset fileGhost = (TextAsset)Resources.Load(ghostFile);
                        data = fileGhost.text;
                    }
				
			}else{
				
				fileInfogh = new FileInfo(Application.dataPath+"/XML/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile);
				
				if(fileInfogh.Exists){
                    string myPath;
                    if(ghostType=="Dalremex"){
						myPath= Application.dataPath+"/XML/ghost"+ghostLevelName+ghostType+formatFile;
					} else {
                        myPath = Application.dataPath+"/XML/"+Utilities.ghostFileName+ghostLevelName+ghostType+formatFile;

                    }
					StreamReader reader = File.OpenText(myPath);
					data = reader.ReadToEnd();
                    if(ghostType!="Dalremex"){ 
                        string dataa = Utilities.Decrypt(data);
                        data =dataa;   
                     }
					reader.Close();
				}else{


                    GhostMeshModel = GetComponent<RigidAnimationCapture>().nave.transform.name;
                    SkinSelector skinSelector = GetComponent<RigidAnimationCapture>().nave.root.GetComponent<SkinSelector>();

                    data ="<gh n=\"GenericGhost\" mod=\""+GetComponent<RigidAnimationCapture>().nave.name+"\" sk=\""+skinSelector.skinSelected+"\" rgb=\"" + NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString() +"\">"+"\r\n";
					
					data +=		"\n";
					data +=					"	"+"<t t =\"0\"></t>"+"\r\n";
					data +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
					data +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
					data +=					"	"+"<t t =\"0.2\"></t>"+"\r\n";
					data +="	"+"<p x =\"0\" y =\"0\" z =\"0\"></p>"+"\r\n";
					data +="	"+"<r x =\"0\" y =\"0\" z =\"0\" w =\"1\"></r>"+"\r\n";
					data +="	"+"<tot totT =\"1000\"></tot>"+"\r\n";
					data +=		"\n";
					data +=		"\n";
					
					data +="</gh>"+"\r\n";
					
					
					
				}
			}
		}
		
		// Only the keyframe lists, totalTime, the model fields and PlayerPrefs are updated. The
		// ship already spawned by SelectGhost is not rebuilt.
		ParseTrackXML4(data);
		
				
	}

	public float GetTotalTime(){
		return totalTime;
	}
	/// <summary>
	/// Places GhostMesh on keyframe 0. Reading an empty list throws, and FixedUpdate calls this
	/// only when there are at least three positions.
	/// </summary>
	public void MoveToStartPos(){
			GhostMesh.position = position[0];
			GhostMesh.rotation = rotation[0];
	}



	/// <summary>
	/// Appends keyframes, checkpoint times and the total time from every gh element to the existing
	/// lists, and sets the model, skin and RGB fields.
	/// </summary>
	private void ParseTrackXML4(string xmlData)
	{
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the document loads no external DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(new StringReader(xmlData));
		// "//gh" matches gh elements at any depth, so a document holding several of them appends
		// all of their frames in order.
		string path = "//gh";
		var nodes = xmlDoc.SelectNodes(path);
		
		foreach (XmlNode node in nodes)
			
		{   
			
			XmlNodeList childNodeList = node.ChildNodes;
			
			if (node.Name == "gh")
			{
				// mod and sk must be present: GetNamedItem returns null for a missing attribute,
				// and reading Value then throws.
				GhostMeshModel = node.Attributes.GetNamedItem("mod").Value;

			}
			if (node.Name == "gh")
			{
                GhostSkinModel = node.Attributes.GetNamedItem("sk").Value;
			}
            // rgb is optional. A ghost saved without it gets colour index "0".
            if (node.Name == "gh" && node.Attributes.GetNamedItem("rgb")!=null)
			{
                GhostRGBModel = node.Attributes.GetNamedItem("rgb").Value;
                
			}
            else
            {
                GhostRGBModel = "0";
            }
            
			// Each child type goes to its own list, so a position pairs with a time only by its
			// place in the sequence.
			foreach (XmlNode target in childNodeList)
			{		
				
				if (target.Name =="t"){
					
					float trackTime = System.Convert.ToSingle(target.Attributes.GetNamedItem("t").Value);
					time.Add(trackTime);
					
				}
				if (target.Name =="p"){
					
					float posX = System.Convert.ToSingle(target.Attributes.GetNamedItem("x").Value);
					float posY = System.Convert.ToSingle(target.Attributes.GetNamedItem("y").Value);
					float posZ = System.Convert.ToSingle(target.Attributes.GetNamedItem("z").Value);
					position.Add(new Vector3(posX, posY, posZ));
					
				}
				
				if (target.Name =="r"){
					
					float rotX = System.Convert.ToSingle(target.Attributes.GetNamedItem("x").Value);
					float rotY = System.Convert.ToSingle(target.Attributes.GetNamedItem("y").Value);
					float rotZ = System.Convert.ToSingle(target.Attributes.GetNamedItem("z").Value);
					float rotW = System.Convert.ToSingle(target.Attributes.GetNamedItem("w").Value);
					rotation.Add(new Quaternion(rotX, rotY, rotZ, rotW));
					
				}

                // Each "c" entry records the time the ghost reached a checkpoint. Those times are
                // read back through getTimerCheckPoint.
                if (target.Name == "c")
                {

                    float trackTime = System.Convert.ToSingle(target.Attributes.GetNamedItem("t").Value);
                    timerCheckPoint.Add(trackTime);

                }
				
				// The total time is also stored as the record for Dalremex and User ghosts. For
				// example, ghostNum "2", type User and totT 65.4 store GhostRecordUser2 = 65.4.
				// Other types are not stored.
				if (target.Name =="tot"){
						
						float trackTotalTime = System.Convert.ToSingle(target.Attributes.GetNamedItem("totT").Value);
						totalTime = trackTotalTime;
                    if(ghostType=="Dalremex")
                    {
                        PlayerPrefs.SetFloat("GhostRecordDalremex"+ghostNum, totalTime );
                    }
                    else if (ghostType == "User")
                    {
                        PlayerPrefs.SetFloat("GhostRecordUser" + ghostNum, totalTime);
                    }
					
				}
				
				
			}
		}
		
		
	}


	/// <summary>
	/// Runs playback on the physics step, using Time.deltaTime, which returns the fixed step inside
	/// FixedUpdate.
	/// </summary>
	void FixedUpdate () {
		if(!GameRulesManager.Instance.rules.isGameStart()){
			// Before the race, ghosts with fewer than three positions (such as the placeholder)
			// are hidden. "Ghost Vs" parks the ghost on its first frame, and every other mode
			// hides it.
			if(position.Count<3){
				MeshRenderer[] meshes =  GhostMesh.GetComponentsInChildren<MeshRenderer>() as MeshRenderer[];
				foreach(MeshRenderer mesh in meshes){
					mesh.enabled = false;
				}
            }else
            if (GameRulesManager.Instance.rules.GRData.className == "Ghost Vs") {
                MoveToStartPos();
                


            }else
            {
                MeshRenderer[] meshes =  GhostMesh.GetComponentsInChildren<MeshRenderer>() as MeshRenderer[];
                foreach(MeshRenderer mesh in meshes){
					mesh.enabled = false;
                }

            }
		}else{
            // Once the race is running, the spawned ship is pinned to its parent's origin every
            // step, so only GhostMesh is moved.
            if (shp.transform.localPosition != Vector3.zero)
            {
                shp.transform.localPosition = Vector3.zero;
            }

			if(bStartAnimation){	
				bRenderGhost = true;
				t += Time.deltaTime;

                timeActual += Time.deltaTime;

				timePassed += Time.deltaTime;
				// At least three timestamps are needed. With fewer, the ghost stays hidden.
				if(time.Count>2){


					// Advances at most one keyframe per step. timePassed restarts at the overshoot
					// past time[n]: for frames 0, 0.2 and 0.4, reaching t = 0.22 sets timePassed
					// to 0.02 for the 0.2 to 0.4 segment.
					if(t>=time[n]){
						timePassed = t-time[n];

						// At the last keyframe the ghost is hidden on frame 0 with a zero-length
						// segment. n stays there and t keeps growing, so every later step lands
						// here again until n is reset.
						if(time.Count-1==n){//reached the end, back to the beginning

							previousPos = position[0];
							previousRot = rotation[0];
							newPos = position[0];
							newRot = rotation[0];
							previousTime =time[0];
							newTime = time[0];
							bRenderGhost=false;

						}else{

							// The segment runs from keyframe n to n+1, and n then points at the
							// next keyframe to wait for.
							previousPos = position[n];
							previousRot = rotation[n];
							newPos = position[n+1];
							newRot = rotation[n+1];
							previousTime =time[n];
							newTime = time[n+1];
							n++;

                            if(n>=position.Count)
                            {
                                previousPos = position[n];
                                previousRot = rotation[n];
                                newPos = position[n];
                                newRot = rotation[n];
                                previousTime = time[n];
                                newTime = time[n];

                                n = position.Count;

                            }

						}

					}



					// A zero-length segment is skipped to avoid dividing by zero. That happens
					// before t first reaches time[1] and after the end. For 0.2 to 0.4 with
					// timePassed 0.05, the fraction is 0.25. Both Slerp calls clamp the fraction
					// to 0..1.
					float allTime = newTime-previousTime;
					if(allTime!=0){
						GhostMesh.position = Vector3.Slerp(previousPos,newPos,(timePassed/allTime));
						GhostMesh.rotation =	Quaternion.Slerp(previousRot,newRot,(timePassed/allTime));
						
					}
					
				}else{
					bRenderGhost=false;
				}

				// The renderers follow bRenderGhost on every step, which overrides any earlier
				// disbleRenderers call while bStartAnimation is set.
				MeshRenderer[] meshes =  GhostMesh.GetComponentsInChildren<MeshRenderer>() as MeshRenderer[];
				foreach(MeshRenderer mesh in meshes){
					mesh.enabled = bRenderGhost;
				}

            // This grandchild is shown only while the ghost renders and the online ghost is
            // unlocked.
            GhostMesh.GetChild(0).GetChild(0).gameObject.SetActive(bRenderGhost && onlineUnlockedGhost);

			}


			// This runs even while bStartAnimation is false, using the last value of bRenderGhost.
			if(bRenderGhost){
				if(colGhost && !colChanged){
					
					// The colliders are read from the first child, which is where SelectGhost
					// parents the spawned ship.
					CapsuleCollider[] ccs = transform.GetChild(0).GetComponents<CapsuleCollider>() as CapsuleCollider[];
					foreach(CapsuleCollider cc in ccs){
						cc.enabled=true;
					}
					colChanged= true;
					
				}
			}else{
				if(colGhost && colChanged){
					
					CapsuleCollider[] ccs = transform.GetChild(0).GetComponents<CapsuleCollider>() as CapsuleCollider[];
					foreach(CapsuleCollider cc in ccs){
						cc.enabled=false;
					}
					colChanged= false;
					
				}
				
			}
		}

	}
	/// <summary>
	/// Restarts playback from keyframe 1 and resets the ship's local pose. timePassed and the
	/// segment endpoints keep their values.
	/// </summary>
	public void resetGhost(){
		t=0.0f;
		n=1;
        shp.transform.localPosition = Vector3.zero;
        shp.transform.localRotation = Quaternion.identity;
        shp.transform.localScale = new Vector3(1f, 1f, 1f); 
	}
	/// <summary>
	/// Swaps in the caller's list objects themselves, so later changes the caller makes to them
	/// show up in playback. It writes no PlayerPrefs record. shp is checked because it exists only
	/// after SelectGhost has run.
	/// </summary>
	public void resetWithoutSaving(List<float> timeList,List<Vector3> positionList, List<Quaternion> rotationList, List<float> checkPointTimeList, float tt){
		time = timeList ;
		position = positionList;
		rotation = rotationList;
		timerCheckPoint = checkPointTimeList;
		totalTime = tt;
        t = 0.0f;
        n = 1;
		if(shp!=null){
            shp.transform.localPosition = Vector3.zero;
            shp.transform.localRotation = Quaternion.identity;
            shp.transform.localScale = new Vector3(1f, 1f, 1f);
        } 
	}

	/// <summary>
	/// An index outside 0..Count-1 throws, so callers can check totalTimeCheckPoint or
	/// emptyTimeCheckPoint first.
	/// </summary>
	public float getTimerCheckPoint(int index){
		return timerCheckPoint[index];
	}
	public bool emptyTimeCheckPoint(){

		return timerCheckPoint.Count==0;
	}
	public int totalTimeCheckPoint(){
		return timerCheckPoint.Count;
	}


	/// <summary>
	/// Has an effect only if called before Start, and only under the "Ghost Tournament" rules.
	/// Start2 ignores it.
	/// </summary>
	public  void SetGhostData(string _data){

		ghostData =_data;

	}
	private GameObject shp=null;
    private Color colorC;
	/// <summary>
	/// With actualShip set, the current first child is dropped and the model, skin and RGB come
	/// from the arguments. Otherwise the values parsed from XML are used.
	/// </summary>
	public void SelectGhost(bool actualShip=false, string nm="none", string ns="0", string nrgb="0"){
		if(actualShip){

			if(transform.childCount>0){
				// Destroy takes effect at the end of the frame, so the old ship still counts as a
				// child until then.
				Destroy(transform.GetChild(0).gameObject);
			}
			GhostMeshModel= nm;
			GhostSkinModel = ns;
			GhostRGBModel = nrgb;
		}		
		
		// The model name is a prefab path under Resources/Naves.
		string fileModel="Naves/"+GhostMeshModel;
        shp = Instantiate(Resources.Load(fileModel), transform.position, transform.rotation) as GameObject;
        // Input, stats, physics, camera, control, collision-trigger and start-boost components are
        // removed, so the copy only shows the ship.
        Destroy(shp.GetComponent<UpdateControlInput>());
        Destroy(shp.GetComponent<NaveStats>());
        Destroy(shp.GetComponent<Rigidbody>());
        Destroy(shp.GetComponent<CameraController>());
        Destroy(shp.GetComponent<CarSimpleController>());
        Destroy(shp.GetComponent<CollisionTriggerControl>());
        Destroy(shp.GetComponentInChildren<ShakeSuperSalida>());
        Destroy(shp.GetComponent<Supersalida>());
         // The five suspension children and the engine sound child are removed. A missing child
         // makes FindChild return null and this line throw.
         Destroy(shp.transform.FindChild("Susp0").gameObject);
         Destroy(shp.transform.FindChild("Susp1").gameObject);
         Destroy(shp.transform.FindChild("Susp2").gameObject);
         Destroy(shp.transform.FindChild("Susp3").gameObject);
         Destroy(shp.transform.FindChild("Susp4").gameObject);
         Destroy(shp.transform.FindChild("EngineSound006").gameObject);
		
		// Without colGhost the capsule colliders are removed entirely. With it they are kept, and
		// FixedUpdate turns them on and off.
		if(!colGhost){
			
			CapsuleCollider[] ccs = shp.GetComponents<CapsuleCollider>() as CapsuleCollider[];
			foreach(CapsuleCollider cc in ccs){
				Destroy(cc);
			}
			
		}

        // Skin and RGB are parsed as integers, and a non-numeric attribute makes Convert.ToInt32
        // throw. The colour is looked up in RGBProfiles by skin and RGB index.
        int skin = System.Convert.ToInt32(GhostSkinModel);
        int rgb = System.Convert.ToInt32(GhostRGBModel);
        SkinSelector skinSelector = shp.GetComponent<SkinSelector>();
        skinSelector.changeSkin(skin, true);
        colorC = shp.GetComponent<RGBProfiles>().getRGB(skin, rgb);
        skinSelector.setRGB(colorC);
        skinSelector.fadeWithCameraDistance = true;
		
		string fileProp="Propulsor"+GhostMeshModel;
        // The propulsor particles are switched from their normal mode to the ghost mode.
        GameObject mpv = shp.transform.GetChild(0).GetChild(0).gameObject;
        mpv.GetComponent<Particles_Propulsor>().bParticlesNormal = false;
		mpv.GetComponent<Particles_Propulsor>().bParticlesGhost =true;
		
		// The ship is spawned at this object's world pose, then parented and zeroed, so it follows
		// this object from then on.
		shp.transform.parent = this.transform;
		shp.transform.localPosition = Vector3.zero;
		shp.transform.localRotation = Quaternion.identity;
		
		
	}

	/// <summary>
	/// Turns off the colliders (if on), all mesh renderers and the GhostMesh grandchild. While
	/// bStartAnimation is set, the next FixedUpdate restores the renderers from bRenderGhost.
	/// </summary>
	public void disbleRenderers(){

		if(colGhost && colChanged){
			
			CapsuleCollider[] ccs = transform.GetChild(0).GetComponents<CapsuleCollider>()as CapsuleCollider[];
			foreach(CapsuleCollider cc in ccs){
				cc.enabled=false;
			}
			colChanged= false;
			
		}
		MeshRenderer[] meshes =  GhostMesh.GetComponentsInChildren<MeshRenderer>() as MeshRenderer[];
		foreach(MeshRenderer mesh in meshes){
			mesh.enabled = false;
		}
        GhostMesh.GetChild(0).GetChild(0).gameObject.SetActive(false);
	}

    public bool getOnlineUnlockedGhost()
    {
        return onlineUnlockedGhost;
    }
}
