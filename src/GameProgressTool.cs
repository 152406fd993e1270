/*
 * Adds the cloud sync component that matches the running platform (Android, iOS, or the base class
 * otherwise) when the object wakes, then calls its update every frame.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameProgressTool : MonoBehaviour {

	public CloudPlatform cloudPlatform;

	void Awake()
	{
		if(Application.platform == RuntimePlatform.Android)
			cloudPlatform = gameObject.AddComponent<CloudPlatformAndroid>();
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			cloudPlatform = gameObject.AddComponent<CloudPlatformIOS>();	
        else
            cloudPlatform = gameObject.AddComponent<CloudPlatform>();
	}
    private void Update()
    {
        cloudPlatform.UpdateCloudPlatform();
    }
}
