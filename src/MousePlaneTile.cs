/*
 * While the circuit is empty, moves objeto under the mouse, snapped to a 50-unit grid on this
 * collider. On mouse release it places objeto as the circuit's start piece and leaves start
 * placement mode.
 */
using UnityEngine;

public class MousePlaneTile : MonoBehaviour {

	public GameObject objeto;
	private Vector3 mousePos;
	private int level;
	public float limit_x_min, limit_x_max;
	private int objAngles = 1; //90 grados;
	public Camera guicam;
	// Use this for initialization
	void Start () {
		// Puts the main camera high above the grid and pitches it 90 degrees about x so it looks
		// straight down.
		Transform t = Camera.main.transform;
		t.position = new Vector3 (1000, 2000, 1000);
		t.rotation = Quaternion.identity;
		t.Rotate (new Vector3 (1, 0, 0), 90);
		guicam = GameObject.Find ("GUI Camera").GetComponent<Camera>();
	}

	// Update is called once per frame
	void Update () 
	{
		if (TracksManager.Instance.getCircuitSize () == 0) {
			Vector3 pos = Input.mousePosition;
			Ray guiray = guicam.ScreenPointToRay (pos);
			// A hit on a 2D collider seen by the GUI camera means the pointer is over the
			// interface, so the frame is skipped and nothing moves or gets placed.
			RaycastHit2D guiray2D = Physics2D.GetRayIntersection (guiray, Mathf.Infinity);

			if (guiray2D.collider != null) {
				return;
			}

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (GetComponent<Collider> ().Raycast (ray, out hit, Mathf.Infinity)) {
				Vector3 punt = hit.point;

			// Example: a hit at x 130 gives floor(2.6) = 2, so x becomes 100 and then 125 after
			// the +25 below; z snaps the same way but gets no offset.
			int x = Mathf.FloorToInt (punt.x / 50);
			int y = Mathf.FloorToInt (punt.y);
			int z = Mathf.FloorToInt (punt.z / 50);
			mousePos.x = x * 50;
			mousePos.y = y;
			mousePos.z = z * 50;

			mousePos.x+=25;
			mousePos.y+=2;
			if(Input.GetMouseButtonUp(0)){
				TracksManager.Instance.addSalidaToCircuit(objeto);
				// mousePos is read back from objeto after it is added to the circuit, so the write
				// below keeps whatever position that call left.
				mousePos = objeto.transform.position;
				EditorManager.Instance.modePlaceSalida(false);
				objeto.transform.position = mousePos;
				TracksManager.Instance.updateTapa();
			}
			}
			objeto.transform.position = mousePos;
		}


	}
}
