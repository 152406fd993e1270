using UnityEngine;

/// <summary>
/// The shop's message pop-up and its text, for the chest buttons that cannot sell.
/// </summary>
public class PopUpShop : MonoBehaviour {

	public GameObject popUp;
	public TextMesh tm;
}
