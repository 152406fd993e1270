/*
 * Shows or hides an environment button's New badge according to NewUnlockManager. This happens on
 * Start and whenever UpdateNewEnvironment is called again.
 */
using UnityEngine;
using System;

public class ButtonScriptNewEnvironment : MonoBehaviour
{
		public string whatEnvironment="0";

		public GameObject newEnv;

		// Use this for initialization
		void Start ()
		{

				// The parent name is one-based, e.g. parent "3" yields environment id "2"; it must
				// be numeric.
				whatEnvironment = (Convert.ToInt32 (transform.parent.name) - 1).ToString ();
				newEnv = transform.FindChild ("New").gameObject;

				UpdateNewEnvironment ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	  
		}

		public void UpdateNewEnvironment ()
		{
				if (NewUnlockManager.Instance.getEnvironment (whatEnvironment)) {
						if (!newEnv.activeSelf) {
								newEnv.SetActive (true);
						}
				} else {
						if (newEnv.activeSelf) {
								newEnv.SetActive (false);
						}
				}
		}
}
