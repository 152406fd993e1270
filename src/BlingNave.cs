/*
 * Shows the "Bling" object under the first child only while SkinSelector reports skin 3, and calls
 * SetActive only when the state has to change.
 */
using UnityEngine;

public class BlingNave : MonoBehaviour {

	SkinSelector	sS;
	GameObject		bling;

	void Start () {

		sS = GetComponent<SkinSelector>();
		bling = transform.GetChild(0).FindChild("Bling").gameObject;
	}

	void Update () {

		if(sS.skinSelected == 3)
		{
			if(bling.activeSelf == false)
			{
				bling.SetActive(true);
			}
		}
		else
		{
			if(bling.activeSelf == true)
			{
				bling.SetActive(false);
			}
		}
	}
}
