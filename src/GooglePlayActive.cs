/*
 * Mirrors the social play connection into a button's selected state each frame; on iPhone the
 * button is deselected once and this component is disabled, so Update never runs there.
 */
using UnityEngine;

public class GooglePlayActive : MonoBehaviour 
{
	private ButtonScriptQuad bsq;

	// Use this for initialization
	void Awake () 
	{
	    bsq = transform.GetComponent<ButtonScriptQuad>();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bsq.isSelected = false;
            this.enabled = false;
        }
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (SceneManager.Instance.socialPlay.IsConnected())
	    {
	        bsq.isSelected = true;
	    }
	    else
	    {
            bsq.isSelected = false;
	    }
	}
}
