/*
 * Reveals originalText in the TextMesh one more character every speed seconds. If loop is set it
 * starts again from empty, and setting end shows the whole text.
 */
using UnityEngine;

public class points : MonoBehaviour {
	
	public float speed = 1f;
	public string originalText;
	public bool loop;

	public bool end;

	float time;
	string text;
	int num;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!end){	
			if(time >= speed){
				time = 0;
				num++;
				// num runs from 0 to Length. With "abc" and loop set, the text goes "a", "ab",
				// "abc", "" and repeats.
				if(num > originalText.Length){
					num = loop ? num = 0 : originalText.Length;
				}
				text = originalText.Substring(0,num);
			}

			time +=Time.deltaTime;
		} else text = originalText;

		transform.GetComponent<TextMesh>().text = text;
	}
}
