/*
 * On Awake, shows the player's name from UserInfoManager on this object's TextMesh.
 */
using UnityEngine;

public class LoadDefaultCreatorName : MonoBehaviour {
    
    void Awake()
    {
        string name = UserInfoManager.Instance.GetPlayerInfo().name;
        GetComponent<TextMesh>().text = name;
    }
    
}
