/*
 * Shows the online-mode button as unlocked (timer visible) or locked (lock and padlock visible),
 * depending on the player's bUnlockOnline flag. Start sets the first state and the "New" badge,
 * and Update polls the flag each frame until it becomes true.
 */
using UnityEngine;

public class OnlineUnlocked : MonoBehaviour {
	public ButtonScriptQuad bsq;
	private bool unlocked ;
	public GameObject timer;
	public GameObject locked;
	public GameObject padlock;
	private GameObject newUnlock;
	
	// Use this for initialization
	void Start ()
	{
		bool unlocked = UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline;
		this.unlocked = unlocked;
		bsq.isButton = true;
		bsq.alpha = 1.0f;
		timer.SetActive(unlocked);
		locked.SetActive(!unlocked);
		padlock.SetActive(!unlocked);
		// Expects a child object named "New"; without it, the .gameObject access throws.
		newUnlock = transform.FindChild ("New").gameObject;
		if (NewUnlockManager.Instance.getOnline()) {
			newUnlock.SetActive (true);
		} else {
			newUnlock.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once unlocked is true this block is skipped, so the button is never locked again during
		// this object's life.
		if (!unlocked) {
			bool unlocked = UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline;
			bsq.isButton = true;
			bsq.alpha = 1.0f;
			this.unlocked = unlocked;
			timer.SetActive(unlocked);
			locked.SetActive(!unlocked);
			padlock.SetActive(!unlocked);
		}
	}
}
