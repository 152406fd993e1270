/*
 * Floating name label for a ghost ship that faces the camera and changes height and size with
 * distance. Awake hides it in an online match when the ghost is not unlocked. Start hides it on a
 * ship driven by CarSimpleController and picks the name from the online circuit, the tournament
 * launcher or localized text. Update repositions and scales it each frame.
 */
using UnityEngine;

public class PlayerName : MonoBehaviour {

	public string name = "<GHOST>";
	public float distStartScale = 25.0f;
	public float minScale = 0.1f;
	Camera cam;
	GameObject ship;
	string nameText;
	TextMesh text;

	public GameObject backGround;
	public float distMin;
	public float distMax;
	public float distYMin;
	public float distYMax;
	public Transform parent;

	// Use this for initialization
	void Awake ()
	{
		// In an online match view the label shows only for an unlocked ghost; in every other case
		// it is turned on.
		if(OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
		{
			gameObject.SetActive(OnlineSlotManager.Instance.isUnlockedGhost());
		}
		else
		{
			gameObject.SetActive(true);
		}
	}

	void Start ()
	{
		parent = transform.parent;
		cam = Camera.main;
		ship = transform.root.gameObject;
		text = GetComponent<TextMesh>();
		backGround = transform.GetChild(0).gameObject;
			
		// A ship with CarSimpleController is player-driven, so it gets no label.
		if(ship.GetComponent<CarSimpleController>() != null)
		{
			gameObject.SetActive(false);
			return;
		}
		OnlineSlotManager OSM = OnlineSlotManager.Instance;
		LevelsManager LM = LevelsManager.Instance;
		// Name order: online match nickname, then tournament ghost name from the grandparent's
		// RigidAnimationLauncher, then localized text 378.
		if(OSM.b && OSM.viewMode == OnlineModeSlotView.matchCircuit)
		{
			name = OSM.onlineCircuit.nickname;
		}
		else if(LM.b && LM.getLevelSelected() is TournamentMatchLevel)
		{
			RigidAnimationLauncher RAL = transform.parent.parent.GetComponent<RigidAnimationLauncher>();
			name = RAL.GhostName;
		}
		else
		{
			name = LanguageManager.Instance.getText(378);
		}
		
		nameText = name;

		// goldName labels are tinted gold; others keep the TextMesh colour.
		if(transform.parent.parent.GetComponent<RigidAnimationLauncher>().goldName)
		{
			text.text = nameText;
			text.color = new Color(1.0f,0.8f,0.05f);
		}
		else
		{
			text.text = nameText;
		}
	}

	void Update ()
	{
		transform.rotation = cam.transform.rotation;
		float dist = Mathf.Abs(Vector3.Distance(parent.position,cam.transform.position));
		if(dist > distMax)
		{
			dist = distMax;
		}
		// Height shrinks linearly with distance; with distYMax 2, distYMin 0.5 and distMax 50, a
		// distance of 25 gives 2·0.5+0.5 = 1.5, and 50 or more gives 0.5.
		float distY = distYMax * (1.0f - (dist/distMax)) + distYMin;
		Vector3 pos = transform.localPosition;
		pos.y = distY;
		transform.localPosition = pos;
		float distScale = Mathf.Abs(Vector3.Distance(parent.position,cam.transform.position));
		if(distScale > distStartScale)
		{
			distScale = distStartScale;
		}
		
		// With distStartScale 25, a distance of 10 gives scale 0.4 and anything beyond 25 gives 1;
		// minScale is the lower bound.
		float newscale = distScale / distStartScale;
		
		if(newscale < minScale )
		{
			newscale = minScale;
		}
		
		transform.localScale = new Vector3(1.0f,1.0f,1.0f) * newscale;
	}
}
