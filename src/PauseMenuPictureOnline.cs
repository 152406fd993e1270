/*
 * Shows the online circuit creator's profile picture and name in the pause menu. Awake caches the
 * FacebookPic on this object, and Start activates it and fills it from the creator's id at 130 by
 * 130.
 */
using UnityEngine;

public class PauseMenuPictureOnline : MonoBehaviour {
	FacebookPic photo;
	
	void Awake (){
		photo = transform.GetComponent<FacebookPic>();
	}
	
	// Use this for initialization
	void Start () {
		photo.gameObject.SetActive (true);
		string idCreator = OnlineSlotManager.Instance.onlineCircuit.idCreatorUser;
		// Expects children named PhotoMarkQuad/UserName (a TextMesh) and FacebookIcon under the
		// picture object.
		photo.SetFacebookPicFromDB(idCreator,photo.transform.FindChild("PhotoMarkQuad").FindChild("UserName").GetComponent<TextMesh>(), true,photo.transform.FindChild("FacebookIcon").gameObject,130,130);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
