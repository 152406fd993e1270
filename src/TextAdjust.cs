using UnityEngine;

public class TextAdjust : MonoBehaviour {

	public string originalText;
	public int lineLenght = 10;
	private string wrappedText;
	void OnEnable()
	{
		// Captured again only when the text changed since it was wrapped, so re-enabling does not
		// wrap text that was already wrapped.
		if (GetComponent<TextMesh> ().text != wrappedText)
			originalText = GetComponent<TextMesh> ().text;
		wrappedText = formatText();
		GetComponent<TextMesh> ().text = wrappedText;
	}
	
	string formatText ()
	{
		string stringOriginal = originalText;
		Debug.Log ("VOY A AJUSTAR: " + stringOriginal);
		string[] words = stringOriginal.Split (' ');
		string output = string.Empty;
		string para = string.Empty;
		
		foreach (string i in words) {
			string t = para + " " + i;
			
			// A word longer than lineLenght is never split and gets its own line. The counted
			// length includes the joining space.
			if (t.Length > lineLenght) {
				output = output + para + "\n";
				para = i;
			} else
				para = t;
		}
		output += para;
		// Drops the first character. That is always a leading space, or a newline when the first
		// word alone overflows. Empty text yields an empty string.
		return output.Substring (1, output.Length - 1);
	}
	void Update () {
	}
}
