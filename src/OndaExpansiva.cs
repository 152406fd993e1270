/*
 * Plays a short expanding shock-wave on two child meshes. StartOnda resets their UVs, orients and
 * places the object and activates it. Update then grows it linearly, steps the UVs a quarter along
 * the texture at fixed intervals, and finally shifts them back, shrinks the object to zero and
 * deactivates it once animationTime has passed.
 */
using UnityEngine;

public class OndaExpansiva : MonoBehaviour {
	private GameObject _onda;
	private GameObject _sparks;
	private Vector2[] uvIniciales_onda;
	private Vector2[] uvIniciales_sparks;
	private float timeOnda, timeOndaTotal;
	public int ondaState;

	public int expansionTimeMult = 3;
	public float animationTime = 0.3f;

	private void Awake()
	{
		// Child order matters: child 0 is the sparks mesh and child 1 the wave mesh.
		_sparks = transform.GetChild (0).gameObject;
		_onda = transform.GetChild (1).gameObject;
		uvIniciales_onda = _onda.GetComponent<MeshFilter> ().mesh.uv;
		uvIniciales_sparks = _sparks.GetComponent<MeshFilter> ().mesh.uv;
	}

	void Update() {
		if (gameObject.activeSelf) {
			timeOndaTotal += Time.deltaTime;
			timeOnda += Time.deltaTime;
			Vector2 ofs = Vector2.zero;

			// The -0.75 shift undoes the three +0.25 steps, so the UVs start at their first frame
			// again.
			if (timeOndaTotal > animationTime) {
				gameObject.transform.localScale = new Vector3 (0,0,0);
				timeOndaTotal = timeOnda = ondaState = 0;
				ofs.x = -0.75f;
				for (int i = 0; i < transform.childCount; i++) {
					Vector2 [] uvs = transform.GetChild(i).GetComponent<MeshFilter> ().mesh.uv;
					for (int j = 0; j < uvs.Length; j++)
						uvs [j] += ofs;
					transform.GetChild(i).GetComponent<MeshFilter> ().mesh.uv = uvs;
				}
				timeOnda = 0f;
				gameObject.SetActive (false);
				return;
			} else {
				// With animationTime 0.3, a step happens every 0.075 s. ondaState caps the shifts
				// at three, so any later step adds a zero offset.
				if (timeOnda >= animationTime/4f) {
					if (ondaState < 3) {
						ofs.x = 0.25f;
						ondaState++;
					}
					for (int i = 0; i < transform.childCount; i++) {
						Vector2 [] uvs = transform.GetChild(i).GetComponent<MeshFilter> ().mesh.uv;
						for (int j = 0; j < uvs.Length; j++)
							uvs [j] += ofs;
						transform.GetChild(i).GetComponent<MeshFilter> ().mesh.uv = uvs;
					}
					timeOnda = 0f;
				}
			// Scale grows linearly from 0 to expansionTimeMult, which is 3 by default, over
			// animationTime.
			float scal = timeOndaTotal / animationTime;
			transform.localScale = Vector3.one*scal*expansionTimeMult;
			}
		}
	}

	public void StartOnda(Vector3 normal, Vector3 pos, Transform t) {
		gameObject.transform.localScale = new Vector3 (0,0,0);
		// StartOnda can run before Awake on an object that has never been active, so it reads the
		// initial UVs itself in that case.
		if (uvIniciales_onda == null || uvIniciales_sparks == null)
			Awake ();
		timeOnda = 0f;
		timeOndaTotal = 0f;
		ondaState = 0;
		_onda.GetComponent<MeshFilter> ().mesh.uv = uvIniciales_onda;
		_sparks.GetComponent<MeshFilter> ().mesh.uv = uvIniciales_sparks;

		// The wave faces along the cross product of the surface normal and t's right axis.
		Vector3 normalF = Vector3.Cross(normal,t.right);
		transform.rotation = Quaternion.LookRotation (normalF,Vector3.up);

		// The start point is lifted along the new up direction by animationTime units.
		Vector3 posF =  pos + transform.up*animationTime;
		transform.position = posF;
		transform.gameObject.SetActive (true);
	}
}
