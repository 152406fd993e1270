/*
 * Race position text. With bTotal set it shows the total number of racers. Otherwise it shows the
 * player's position, and on each change it shrinks to zero and grows back to 7. It turns green
 * when the number drops (better place) and red otherwise, then fades back to the normal colour.
 */
using UnityEngine;

public class Position : MonoBehaviour {

	int pos;
	public bool bTotal;
	public float animScale;
	public float	timeAnimScale = 1.0f;
	Color red = new Color(0.6274f, 0.1765f, 0.1647f);
	Color green = new Color(0.447f, 0.847f, 0.0588f);
	Color normal = new Color (0.878f, 0.949f, 1.0f);
	public int posState;
	public bool	cambio;

	// Use this for initialization
	void Start () {
		animScale = 7.0f;
		timeAnimScale = 1.0f;
		GetComponent<TextMesh>().characterSize = animScale;
	}
	
	// Update is called once per frame
	void Update () {
		if(!bTotal)
		{
			timeAnimScale += Time.deltaTime;
			// timeAnimScale serves as the lerp factor, so once it reaches 1, a second after a
			// change, the size is back at 7.
			animScale = Mathf.Lerp(animScale,7.0f,timeAnimScale);
			GetComponent<TextMesh>().color = Color.Lerp(GetComponent<TextMesh>().color,normal,timeAnimScale * 0.25f);
			GetComponent<TextMesh>().characterSize = animScale;
			// After four seconds the colour is set to normal, which finishes the fade.
			if(timeAnimScale >= 4.0f)
			{
				GetComponent<TextMesh>().color = normal;
			}
		}
	}

	public void UpdatePosition(int p, int numPos, bool force = false)
	{
		cambio = force;
		// Only a new position or force=true changes anything.
		if(force || p != pos)
		{
			// After the game has ended the stored position is frozen, though the text is still
			// rewritten from it.
			if(!GameRulesManager.Instance.rules.isGameEnded())
			{
				pos = p;
			}
			if(bTotal)
			{
				GetComponent<TextMesh>().text = numPos.ToString();
				posState = 0;
			}
			else
			{
				if(GetComponent<TextMesh>().text != pos.ToString())
				{
					animScale = 0.0f;
					timeAnimScale = 0.0f;

					int prevPos;
					// A smaller number means a better place. Text that is not a number, such as
					// "-" from ResetPosition, fails the parse and counts as red.
					if (int.TryParse(GetComponent<TextMesh>().text, out prevPos) && prevPos > pos)
					{
						posState = 1;
						GetComponent<TextMesh>().color = green;
					}
					else
					{
						posState = 2;
						GetComponent<TextMesh>().color = red;
					}
				}
				else
				{
					posState = 0;
					GetComponent<TextMesh>().color = normal;
				}

				GetComponent<TextMesh>().text = pos.ToString();
			}

		}
	}

	public void ResetPosition()
	{
		GetComponent<TextMesh>().text = "-";
	}
}
