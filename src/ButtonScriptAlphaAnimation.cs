/*
 * Pulses the sibling ButtonScriptQuad's alpha from a cosine of elapsed time.
 */
using UnityEngine;

public class ButtonScriptAlphaAnimation : MonoBehaviour
{
		private ButtonScriptQuad bsq;
		private float timer = 0;
		public float velocity = 2.0f;

		void Start ()
		{
				bsq = this.GetComponent<ButtonScriptQuad> ();

		}
		// Update is called once per frame
		void Update ()
		{
				timer += Time.deltaTime * velocity;
				// Maps the cosine into 0..1: timer 0 gives 1 and timer π gives 0, so velocity 2
				// pulses every π seconds.
				bsq.alpha = (Mathf.Cos (timer) + 1.0f) * 0.5f;


		}
}
