/*
 * Switches the fence pieces of circuit track objects on and off as tracks are laid.
 * addFenceActualTrack reads the current, preceding and following tracks from TracksManager and
 * stores the fence IDs of the neighbouring tracks in previousFence and nextFence. By the chosen id
 * and the create flag, it then toggles the current track's v_1, v_2 and v_3 children, and the t_1
 * and t_2 objects under the "ini" and "fin" children of that track and its neighbours. Awake fills
 * fencesNames and genericFences, which the id lookup reads, so it must run before any call.
 * deactivateFin and deactivateIni act on the last track in the circuit, not the current one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FenceManager : MonoBehaviour
{	
	
	/// <summary>
	/// Keyed by the names in fencesNames. Awake maps all four keys to one prefab loaded from
	/// Resources, and addFenceActualTrack is its only reader, so a name missing here throws
	/// KeyNotFoundException there.
	/// </summary>
	private Dictionary<string,GameObject> genericFences = new Dictionary<string, GameObject>();
	private Dictionary<string,GameObject> fences = new Dictionary<string, GameObject>();

	/// <summary>
	/// Entry id-1 gives the genericFences key for fence id. It has four slots, filled in Awake.
	/// </summary>
	public string[] fencesNames;
	/// <summary>
	/// Recomputed by addFenceActualTrack from the track before the current one, and forced to 2
	/// when that track passes the hose or tunnel name test.
	/// </summary>
	public int previousFence = 1; // 1: Plane vallas abajo, 2: Plane vallas arriba, 3: Descendente hacia izq, 4: Descendente hacia dcha
	/// <summary>
	/// Recomputed on each non-hose, non-tunnel call; inside addFenceActualTrack, any value other
	/// than 999 means the track at current ID + 1 exists.
	/// </summary>
	public int nextFence = 999; // 1: Plane vallas abajo, 2: Plane vallas arriba, 3: Descendente hacia izq, 4: Descendente hacia dcha, 999: vacia

	private static FenceManager _instance = null;
		/// <summary>
		/// The first read while _instance is null creates a new GameObject carrying a FenceManager.
		/// AddComponent runs Awake at once, so the dictionaries are filled on return. Nothing else
		/// in this class assigns _instance, so a FenceManager placed in a scene is not the one
		/// returned here.
		/// </summary>
		public static FenceManager Instance{
			get{
				if(_instance == null)
				{
					GameObject a = new GameObject();
					_instance =  a.AddComponent<FenceManager>();
					a.name = "(singleton) " + typeof(FenceManager).ToString();
				}
				return _instance;
				
			}
		}
	/// <summary>
	/// Allocates the four-slot name array; Awake writes indices 0 to 3 into it without allocating.
	/// </summary>
	public FenceManager()
		{
			fencesNames = new string[4];
		}
	/// <summary>
	/// Loads one prefab and registers it under all four fence names, then fills fencesNames with
	/// the same keys, so fencesNames[id-1] is a key of genericFences for id 1 to 4.
	/// </summary>
	void Awake(){
		
		GameObject obj = Resources.Load("v_2") as GameObject;
		
		genericFences["v_1"] = obj;
		genericFences["v_2"] = obj;
		genericFences["v_3"] = obj;
		genericFences["v_4"] = obj;

		fencesNames[0] = "v_1";
		fencesNames[1] = "v_2";
		fencesNames[2] = "v_3";
		fencesNames[3] = "v_4";
	}

	/// <summary>
	/// IgnoreLayerCollision is global, so layers 9 and 10 stop colliding for every object, not just
	/// this one. The fence state then resets to previous fence 1 and no next track.
	/// </summary>
	void Start(){
		Physics.IgnoreLayerCollision(9,10); // 9 = CarsMain 10 = Vallas
		
		previousFence = 1;
		nextFence = 999;
	}

	/// <summary>
	/// Lays out the fence pieces for the track TracksManager reports as current. id picks the
	/// fence: 1 to 4 are looked up as fencesNames[id-1], and 0 skips all work on the current
	/// track's pieces. create says whether the current track's fence is being placed or only its
	/// neighbours refreshed. Hose and tunnel tracks take the first branch and end with fence ID 4.
	/// Every other track takes the second branch, which can touch the current track, the tracks at
	/// ID-1 and ID+1, and track 0.
	/// </summary>
	public void addFenceActualTrack(int id,bool create){
		// A hose or tunnel track gets no fence of its own, so every t_ piece and v_ child on it is
		// switched off.
		if(TracksManager.Instance.hoseName(TracksManager.Instance.getActualTrack().name) ||
		   TracksManager.Instance.tunnelName(TracksManager.Instance.getActualTrack().name)){
			Track actualTrack = TracksManager.Instance.getActualTrack();
			actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(false);
			actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(false);
			actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(false);
			actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(false); // DEACTIVATE Troncos
			
			Transform v_1 = actualTrack.getObj().transform.FindChild("v_1");
			v_1.gameObject.SetActive(false);
			Transform v_2 = actualTrack.getObj().transform.FindChild("v_2");
			v_2.gameObject.SetActive(false);
			// v_2 takes v_1's collider mesh; GetComponent still finds components on the inactive
			// objects.
			v_2.gameObject.GetComponent<MeshCollider>().sharedMesh = v_1.gameObject.GetComponent<MeshCollider>().sharedMesh;
			Transform v_3 = actualTrack.getObj().transform.FindChild("v_3");
			v_3.gameObject.SetActive(false);
			
			if(create){
				// Assumes getActualTrackID() is at least 1, because this read has no Count check.
				// A preceding hose or tunnel counts as fence 2 here, even though this method
				// stores 4 on such tracks.
				this.previousFence = TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getFenceID();
				if(
				TracksManager.Instance.hoseName(TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].name) ||
				TracksManager.Instance.tunnelName(TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].name)){
					this.previousFence = 2;
				}
				
				// Re-opens the preceding track's end pieces that match its fence: t_1 after fence
				// 1, or t_2 with both of its grandchildren after fence 3. Fences 2 and 4 leave it
				// as it is.
				if(previousFence == 1){
					if(TracksManager.Instance.circuit_tracks.Count>1){
						TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
					}
				} else if(previousFence == 3){
					if(TracksManager.Instance.circuit_tracks.Count>1){
						TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
						TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").
							   FindChild("t_2").GetChild(0).GetChild(0).gameObject.SetActive(true); // MativaTechos 0 2 parent 0
						TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").
							   FindChild("t_2").GetChild(0).GetChild(1).gameObject.SetActive(true); // MativaTechos 1 2 parent 1
						
					}
				}
			}
			// Set whether or not create is true. Any later call that reads this ID back as
			// previousFence replaces it with 2 through the hose and tunnel name test.
			actualTrack.setFenceID(4);
		} else {
			// Skipped for a one-track circuit and for the track named t_r_l6_salida. The
			// end-of-circuit check after this block still runs in both cases.
			if(TracksManager.Instance.circuit_tracks.Count>1 &&
			   TracksManager.Instance.getActualTrack().name != "t_r_l6_salida"){
				// As in the hose and tunnel branch, the preceding track's fence ID is read, and
				// hose or tunnel tracks count as 2.
				this.previousFence = TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getFenceID();
				if(
				   TracksManager.Instance.hoseName(TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].name) ||
				   TracksManager.Instance.tunnelName(TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].name)){
					this.previousFence = 2;
				}
				
				// Example: with 5 tracks and current ID 3, 5 > 4 holds, so nextFence is track 4's
				// fence ID. With ID 4, 5 > 5 fails, so nextFence becomes 999.
				if(TracksManager.Instance.circuit_tracks.Count > TracksManager.Instance.getActualTrackID()+1){
					this.nextFence = TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getFenceID();
				} else {
					this.nextFence = 999;
				}
				
				// With id 0 the current track's pieces stay as they are; only previousFence,
				// nextFence and the end check below take effect.
				if(id != 0){            
					Track actualTrack = TracksManager.Instance.getActualTrack();
					// Each of the four t_ objects is switched on only around its
					// ResourcesInstantiate call and switched off again afterwards. Every branch
					// below therefore starts from all four off and turns back on only what it
					// needs. Fence 4 has no branch, so it leaves all four off.
					actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
					actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
					actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
					actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true); // ACTIVATE Troncos
					
					actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").GetComponent<ResourcesInstantiate>().instantiate();
					actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").GetComponent<ResourcesInstantiate>().instantiate();					
					actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").GetComponent<ResourcesInstantiate>().instantiate();
					actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").GetComponent<ResourcesInstantiate>().instantiate();

					actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(false);
					actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(false);
					actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(false);
					actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(false); // DEACTIVATE Troncos
					
					// An id above 4 or below 0 throws here (index out of range) before any fence
					// ID is stored.
					string fencesName = fencesNames[id-1];
					if(create) {
						actualTrack.setFenceID (id);
					}
					
					
					// The meta track is always stored as fence 1, even when create is false or
					// another id was passed. It also takes the fence 1 branch below.
					if(actualTrack.name == "t_r_l4_meta") {
						actualTrack.setFenceID (1);
					}
					
					int i = 1;
					string pistaName = actualTrack.getObj().name;
					string fenceName = fencesName;
					GameObject original = genericFences[fenceName];
					string realFConstName = pistaName+"_";
					string fenceConstruc = realFConstName+"2";
					
					// Fence 1: v_1 shows only when create is true, and v_2 and v_3 are always
					// hidden.
					if(id == 1 || actualTrack.name == "t_r_l4_meta"){
						Transform v_1 = actualTrack.getObj().transform.FindChild("v_1");
						v_1.gameObject.SetActive(create);
						Transform v_2 = actualTrack.getObj().transform.FindChild("v_2");
						v_2.gameObject.SetActive(false);
						Transform v_3 = actualTrack.getObj().transform.FindChild("v_3");
						v_3.gameObject.SetActive(false);
						if(create){
							// Which t_1 pieces reappear depends on the preceding fence. After 1,
							// the preceding track's fin t_1 is hidden and this track's fin t_1 is
							// shown. After 2 or 4, both of this track's t_1 pieces show. After 3,
							// both t_1 pieces show and the preceding track's fin t_2 keeps only
							// its second grandchild.
							if(previousFence == 1){
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(false);
								}
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
							} else if(previousFence == 2){
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
							} else if(previousFence == 3){
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);							
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(0).gameObject.SetActive(false);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(1).gameObject.SetActive(true);
								}
							} else if(previousFence == 4){
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
							}	

							// On a closed circuit the last track's fin pieces are hidden. When the
							// current track is itself the last one, this undoes the fin t_1 shown
							// just above.
							if(TracksManager.Instance.isClosed()){ 
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(false);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(false);
							}
						} else { // No creas
							// Without create, only the preceding track's fin pieces are restored,
							// as in the hose and tunnel branch. Neighbours with fence 2 or 4 are
							// left as they are.
							if(previousFence == 1){
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
								}
							} else if(previousFence == 3){
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(0).gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(1).gameObject.SetActive(true);
								}
							} else if(previousFence == 4){
							}
						}
						// Only a following fence 1 needs work here: it hides that track's ini t_1
						// and this track's fin t_1.
						if(nextFence != 999){
							if(nextFence == 1){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(false);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(false);
							} else if(nextFence == 2){
								
							} else if(nextFence == 3){
								
							} else if(nextFence == 4){
							}
						}
						// While track 0's "tapa" child is inactive, both of its ini pieces are
						// hidden. The fence 2 and 3 branches instead show its ini t_1.
						if(!TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("tapa").gameObject.activeSelf){
							TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(false);
							TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(false);
						}

					} else if(id == 2){
						// Fence 2: v_2 shows only with create, and v_1 and v_3 are hidden. The
						// preceding-track fixes below run whether or not create is set.
						Transform v_1 = actualTrack.getObj().transform.FindChild("v_1");
						v_1.gameObject.SetActive(false);
						Transform v_2 = actualTrack.getObj().transform.FindChild("v_2");
						v_2.gameObject.SetActive(create);
						v_2.gameObject.GetComponent<MeshCollider>().sharedMesh = v_1.gameObject.GetComponent<MeshCollider>().sharedMesh;
						Transform v_3 = actualTrack.getObj().transform.FindChild("v_3");
						v_3.gameObject.SetActive(false);
						if(previousFence == 1){
							if(TracksManager.Instance.circuit_tracks.Count>1){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
							}
						} else if(previousFence == 3){
							if(TracksManager.Instance.circuit_tracks.Count>1){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
							}
						} else if(previousFence == 4){
						}
						if(!TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("tapa").gameObject.activeSelf){
							TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(false);
							TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
						}
						// A following fence 1 reopens that track's ini t_1. A following fence 3
						// reopens its ini t_2 with both grandchildren.
						if(nextFence != 999){
							if(nextFence == 1){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
							} else if(nextFence == 2){
								
							} else if(nextFence == 3){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
							} else if(nextFence == 4){
							}
						}					
					} else if(id == 3){
						// Fence 3: v_2 and v_3 show only with create, v_1 is hidden, and v_2 again
						// takes v_1's collider mesh.
						Transform v_1 = actualTrack.getObj().transform.FindChild("v_1");
						v_1.gameObject.SetActive(false);
						Transform v_2 = actualTrack.getObj().transform.FindChild("v_2");
						v_2.gameObject.SetActive(create);
						v_2.gameObject.GetComponent<MeshCollider>().sharedMesh = v_1.gameObject.GetComponent<MeshCollider>().sharedMesh;		
						Transform v_3 = actualTrack.getObj().transform.FindChild("v_3");
						v_3.gameObject.SetActive(create);
						if(create){ 
							// With create, the t_2 pieces follow the preceding fence. After 1,
							// this track's fin t_2 shows fully and its ini t_2 keeps only the
							// second grandchild. After 2, both t_2 pieces show fully. After 3, the
							// ini t_2 shows with no grandchildren and the preceding track's fin
							// t_2 is hidden. After 4, only the ini t_2 is touched.
							if(previousFence == 1){
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
								}
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);					  
								
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(false);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
								
							} else if(previousFence == 2){
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
								
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
							} else if(previousFence == 3){
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
								
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(false);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(false);
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(false);
								}
							} else if(previousFence == 4){
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
							}	
						} else { // No creas
							// Without create, a preceding fence 1 gets its fin t_1 back, plus a
							// bare fin t_2 with both grandchildren hidden. A preceding fence 3
							// gets its full fin t_2 back. After fence 4, this track's own fin t_2
							// is shown fully.
							if(previousFence == 1){
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(0).gameObject.SetActive(false);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(1).gameObject.SetActive(false);
								}
							} else if(previousFence == 3){
								if(TracksManager.Instance.circuit_tracks.Count>1){
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(0).gameObject.SetActive(true);
									TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()-1].getObj().transform.FindChild("fin").FindChild("t_2").
										GetChild(0).GetChild(1).gameObject.SetActive(true);
								}
							} else if(previousFence == 4){
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
							}							
						}
						
						// For a following fence 1 or 3, the next track's ini t_2 shows with both
						// grandchildren hidden; fence 1 also shows its ini t_1, and fence 3 does
						// the same to this track's fin t_2. A following fence 4 shows this track's
						// fin t_2 fully.
						if(nextFence != 999){
							if(nextFence == 1){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(false);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(false);
							} else if(nextFence == 2){
								
							} else if(nextFence == 3){
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(true);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(false);
								TracksManager.Instance.circuit_tracks[TracksManager.Instance.getActualTrackID()+1].getObj().transform.FindChild("ini").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(false);
								
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(false);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(false);
							} else if(nextFence == 4){
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(0).gameObject.SetActive(true);
								actualTrack.getObj().transform.FindChild("fin").FindChild("t_2").
									GetChild(0).GetChild(1).gameObject.SetActive(true);
							}
						}
						if(!TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("tapa").gameObject.activeSelf){
							TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(false);
							TracksManager.Instance.circuit_tracks[0].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(true);
						}
					}
				}
			}
			// Si esta entre tapa de bidones y el plano de las vallas de abajo
			if(TracksManager.Instance.bTapaEnabled() || 
			   (TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().name.Length >= 11 && TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().name.Substring(0,11) == "t_r_l4_meta")){
				// The last track's object name is tested by prefix. The length check keeps
				// Substring(0,11) from throwing on names shorter than t_r_l4_meta. This runs on
				// every non-hose, non-tunnel call, including id 0 and the cases skipped above.
				deactivateFin();
			}
		}
			
	}
	
	/// <summary>
	/// Hides both fin pieces of the last track in circuit_tracks, whichever track is current. It
	/// expects at least one track in the list.
	/// </summary>
	public void deactivateFin(){
		TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().transform.FindChild("fin").FindChild("t_1").gameObject.SetActive(false);
		TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().transform.FindChild("fin").FindChild("t_2").gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Does the same as deactivateFin for the last track's ini pieces.
	/// </summary>
	public void deactivateIni(){
		TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().transform.FindChild("ini").FindChild("t_1").gameObject.SetActive(false);
		TracksManager.Instance.circuit_tracks[TracksManager.Instance.circuit_tracks.Count-1].getObj().transform.FindChild("ini").FindChild("t_2").gameObject.SetActive(false);
	}

}
