/*
 * Scrambles a TextMesh toward texto. Every timeP seconds, each character that differs from the
 * target, or every character while find is false, steps to the next printable code, going from 126
 * back to 32.
 */
using UnityEngine;

public class stringAnimation : MonoBehaviour {
	
	public string texto;
	string text;

	public float timeP = 0.01f;
	float time;
	public bool find;

	// Use this for initialization
	void Start () {
		text = texto;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - time >= timeP){
			for(int i = 0;i<text.Length;i++){
				int a = text[i];
				if(texto[i] != text[i] || !find){
					a = a<126 ? a+1 : 32;
					char b = (char)a;
					text = text.Remove(i, 1).Insert(i,b+"");
					transform.GetComponent<TextMesh>().text = text;
				}
			}
			
			time = Time.time;
		}
	}

	/// <summary>
	/// Starts a new reveal from random characters with codes 32 to 125, as Random.Range excludes
	/// the int maximum. The text has the same length as target, so Update's indexing of texto stays
	/// in range.
	/// </summary>
	public void setTargetText(string target){
        texto = target;
        text = string.Empty;
        for (int i = 0; i < texto.Length; i++)
        {
            int a = Random.Range(32, 126);
            text += "" + (char)a;
        }
	}

}
