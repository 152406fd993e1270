/*
 * Shows a sentence looked up by sentenceNum through LanguageManager on a TextMesh, with optional
 * prefix, suffix and upper-casing; Start and OnEnable both refresh it, taking the object's own
 * TextMesh if none is assigned.
 */
using UnityEngine;

public class TextSelector : MonoBehaviour {

	public int sentenceNum;
	public TextMesh tm;
	public string afterText;
	public string beforeText;

	public bool UpperCase;

	// Use this for initialization
	void Start () {

		if (tm == null) {

			tm = GetComponent<TextMesh>();
			
		}

		updateText();
	}

		void OnEnable(){
			if (tm == null) {
				
				tm = GetComponent<TextMesh>();
			}
		updateText();
		}



	// Update is called once per frame
	void Update () {
	
	}

	public void updateText(){

		string t =   (beforeText + LanguageManager.Instance.getText(sentenceNum) + afterText);

		if (UpperCase) {
			
			t = t.ToUpper ();
		}

		tm.text = t;
	}


}
