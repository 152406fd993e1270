/*
 * Caches its sibling ButtonScriptQuad on Start; Update does nothing with it.
 */
using UnityEngine;

public class ButtonScriptAnimation : MonoBehaviour
{
		private ButtonScriptQuad bsq;
		public float vel = 0.01f;

		void Start ()
		{
				bsq = this.GetComponent<ButtonScriptQuad> ();
		}

		void Update ()
		{ 	

		}
}
