/*
 * Scrolls the sibling ButtonScriptQuad's normal UV range horizontally at vel per second, wrapping
 * both ends within 0..1.
 */
using UnityEngine;

public class ButtonScriptUAnimation : MonoBehaviour
{
		private ButtonScriptQuad bsq;
		public float vel = 0.01f;

		void Start ()
		{
				bsq = this.GetComponent<ButtonScriptQuad> ();
		}

		void Update ()
		{ 	
				bsq.normalUVini.x += Time.deltaTime * vel;
				bsq.normalUVfin.x += Time.deltaTime * vel;

				// Wrapping jumps to the opposite end instead of subtracting 1, so x 1.005 becomes
				// 0, not 0.005.
				if (bsq.normalUVini.x > 1)
						bsq.normalUVini.x = 0;
				if (bsq.normalUVini.x < 0)
						bsq.normalUVini.x = 1;
				if (bsq.normalUVfin.x > 1)
						bsq.normalUVfin.x = 0;
				if (bsq.normalUVfin.x < 0)
						bsq.normalUVfin.x = 1;
		}
}
