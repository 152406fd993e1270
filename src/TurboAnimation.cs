using UnityEngine;

public class TurboAnimation : MonoBehaviour
{
	public Material material;
	public int m;
	public Color c;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The alpha is forced to 0.7 on every frame, overriding any alpha set in the inspector.
		c.a = 0.7f;
		// The texture is scrolled vertically by time multiplied by m, so m sets the scroll speed
		// and a value of 0 stops it.
		material.SetTextureOffset("_MainTex", new Vector2(0,Time.time * m));
		material.SetColor("_Color",c);
	}
}
