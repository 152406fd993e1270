using UnityEngine;

public class ButtonScriptBuyPopUp : MonoBehaviour
{


	public GameObject popUp;
	private ButtonScriptQuad bsq;

    // Use this for initialization
    void Start()
    {
        // Cached once; Update never uses it.
        bsq = this.gameObject.GetComponent<ButtonScriptQuad>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
