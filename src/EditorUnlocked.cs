/*
 * Sets up the editor button once at start. If the player has unlocked the editor, it makes the
 * button clickable and fully opaque. The child "New" marker is shown only while the unlock manager
 * flags the editor as new.
 */
using UnityEngine;

public class EditorUnlocked : MonoBehaviour 
{
    private GameObject newUnlock;
    public ButtonScriptQuad bsq;
    private bool unlocked;

	void Start()
    {
        newUnlock = transform.FindChild("New").gameObject;
        if(UserInfoManager.Instance.GetPlayerInfo().bUnlockEditor)
        {
            unlocked = true;
            bsq.isButton = true;
            bsq.alpha = 1f;
        }
        if(NewUnlockManager.Instance.getEditor()){
            newUnlock.SetActive(true);
        }else{
            newUnlock.SetActive(false);
        }
	}

    void Update()
    {
        if(!unlocked)
        {
            
        }
    }
}
