/*
 * Pops the lap text. resetAnim drops the character size to 0 and paints the text green. Update
 * then grows the size back to 7 and fades the colour to normal, snapping to normal once the timer
 * reaches 4 seconds.
 */
using ShowroomUI;
using UnityEngine;

public class TextLapAnimation : MonoBehaviour {
		public float animScale;
		public float timeAnimScale = 1;
		Color green = new Color (114 / 255.0f, 216 / 255.0f, 15 / 255.0f);
		Color normal = new Color (224 / 255.0f, 242 / 255.0f, 1);
		
		void Start () {
				animScale = 7;
				timeAnimScale = 1;
				GetComponent<TextMesh> ().characterSize = animScale;
		}
		void Update () {
				timeAnimScale += Time.deltaTime;
				// Lerp clamps its factor to 1, so after one second since reset the size is exactly
				// 7.
				animScale = Mathf.Lerp (animScale, 7, timeAnimScale);
				// The colour factor is timer ÷ 4, reaching full normal colour at 4 seconds.
				GetComponent<TextMesh> ().color = Color.Lerp (GetComponent<TextMesh> ().color, normal, timeAnimScale*0.25f);
				GetComponent<TextMesh> ().characterSize = animScale;
				if (timeAnimScale >= 4) {
						GetComponent<TextMesh> ().color = normal;			
				}
		}
		public void resetAnim () {
				animScale = 0;
				timeAnimScale =0;
				GetComponent<TextMesh> ().color = green;
		}
}
