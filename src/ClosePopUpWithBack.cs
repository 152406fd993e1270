/*
 * Lets the back action close a popup: while enabled, the component sits in
 * SceneManager.Instance.popUpsToClose, and ClosePopUp either presses the assigned button or hides
 * the popup, whose disable then removes it from that list.
 */
using UnityEngine;

[System.Serializable]
public class ClosePopUpWithBack : MonoBehaviour 
{
    public ButtonScriptQuad actionButton;
    bool poped;

    public ClosePopUpWithBack()
    {

    }

	// Use this for initialization
	void Start () 
    {

	}

    void OnEnable()
    {
        poped = false;
        SceneManager.Instance.popUpsToClose.Add(this);
    }

    void OnDisable()
    {
        SceneManager.Instance.popUpsToClose.Remove(this);
    }
	

    public void ClosePopUp()
    {
        if (actionButton)
        {
            actionButton.buttonTouched();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


	// Update is called once per frame
	void Update () 
    {
	}
}
