/*
 * Loads the prefab named by what from Resources and places it as a child at this object's position
 * and rotation.
 */
using UnityEngine;

public class ResourcesInstantiate : MonoBehaviour
{
	private GameObject obj;

	public string what = "v_2";

	void Start()
	{
		instantiate();
	}

	public void instantiate()
	{
		// The null check means repeated calls create only one instance.
		if (obj == null)
		{
			obj = Instantiate(Resources.Load(what) as GameObject);
			obj.transform.parent = transform;
			obj.transform.position = obj.transform.parent.position;
			obj.transform.rotation = obj.transform.parent.rotation;

			// For this one root name and prefab pair, the instance's first two children are
			// hidden.
			if(transform.root.name == "t_r_l6_salida" && what == "v_3")
			{
                obj.transform.GetChild(0).gameObject.SetActive(false);
                obj.transform.GetChild(1).gameObject.SetActive(false);
			}
		}
	}
}
