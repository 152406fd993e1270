/*
 * After a very short delay, selects and executes this button if its numeric name matches the
 * selected ship.
 */
using UnityEngine;
using System;

public class ButtonScriptNavesSelectedStart : MonoBehaviour
{
		private ButtonScriptQuad bsq;
		private float timer = 0.0f;

		// Update is called once per frame
		void Update ()
		{
				// The match is checked exactly once, on the call where timer first reaches 0.01;
				// after that Update stops calling executeB.
				if (timer < 0.01f)
						executeB ();
		}

		void executeB ()
		{
				timer += Time.deltaTime;
		
				if (timer < 0.01) {
						return;
				}                                       
		
				bsq = this.GetComponent<ButtonScriptQuad> ();
		
				if (NaveSelectionManager.Instance.GetNaveSelectedInt () == Convert.ToInt32 (this.name)) {	
						bsq.isSelected = true;
						bsq.executeButton (true);
				}
		}
}
