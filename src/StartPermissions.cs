/*
 * Waits for write-external-storage permission on Android before it enables the DownloadObbExample
 * component, and loads the ExternalToInternal scene on other platforms. LateUpdate polls the
 * permission each frame. Once the permission is held, LateUpdate removes any popup and hands
 * control to the downloader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPermissions : MonoBehaviour
{
    GameObject popupPermission;
    public Camera cam;

    /// <summary>
    /// Set to STORAGE while the refusal popup is shown, and empty otherwise.
    /// </summary>
    string waitingFor = string.Empty;

    public void ReciveWriteExternalStorage(string message)
    {
        if (message == "PERMISSION_GRANTED")
        {
            Destroy(popupPermission);
            waitingFor = string.Empty;
        }
        else
        {
            // The old popup is destroyed before a new one is loaded, so only one popup exists at a
            // time.
            Destroy(popupPermission);

            popupPermission = Instantiate(Resources.Load("Permissions/PermissionPopUpStorage") as GameObject) as GameObject;
            popupPermission.SetActive(true);

            //relaunch
            waitingFor = "STORAGE";
        }
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Utilities.HavePermissionWriteExternalStorage())
            {
                GetComponent<DownloadObbExample>().enabled = true;
            }
            else
            {
                // The result arrives later, through ReciveWriteExternalStorage or the polling in
                // LateUpdate.
                Utilities.RequestPermissionExternalStorage(false);
            }
        }
        else
        {
            SceneManager.LoadScene("ExternalToInternal");
        }
    }

    void LateUpdate()
    {
        // On Android, Escape is the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Utilities.HavePermissionWriteExternalStorage())
        {
            Destroy(popupPermission);

            GL.Clear(true, true, Color.black);
            // Disabling this component stops the per-frame polling after the handoff.
            this.enabled = false;
            GetComponent<DownloadObbExample>().enabled = true;
        }

        else if (waitingFor == "STORAGE" && Utilities.HavePermissionWriteExternalStorage())
        {
            waitingFor = string.Empty;

            ReciveWriteExternalStorage("PERMISSION_GRANTED");
        }
    }
}
