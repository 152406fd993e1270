/*
 * Each frame, shows the mesh only while the target rigidbody moves faster than velocityEffect, and
 * scrolls the "_EffectTex" offset by Scroll per second, even while hidden.
 */
using UnityEngine;

class AnimateTiledTexture : MonoBehaviour
{
	public Rigidbody target;
	
	public Vector2 	Scroll = new Vector2(0.05f, 0.05f);
	private Vector2 Offset = new Vector2(0.0f, 0.0f);
	
	public float velocityEffect;
	
	void Update ()
	{
		float velocity = target.velocity.magnitude;
		// A speed exactly equal to velocityEffect hides the mesh.
		if(velocity > velocityEffect)
		{
			GetComponent<MeshRenderer>().enabled = true;
		}
		else
		{
			GetComponent<MeshRenderer>().enabled = false;
		}

		
		Offset += Scroll * Time.deltaTime;
		GetComponent<Renderer>().material.SetTextureOffset ("_EffectTex", Offset);
	}
}
