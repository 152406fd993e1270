/*
 * Shows the login button and the not-connected objects while the social service reports no
 * connection, and the connected objects once it does. The state is refreshed when the object is
 * enabled and in any Update where the cached flag differs from the current state.
 */
using UnityEngine;

public class LoginSocialButton : MonoBehaviour {
    public GameObject loginButton;
    public GameObject[] InConnected;
    public GameObject[] InNotConnected;
    public bool connected = false;

    void UpdateState()
    {
       
        bool con = SceneManager.Instance.socialPlay.IsConnected();
        connected = con;
        loginButton.SetActive(!con);
        foreach (GameObject g in InNotConnected)
        {
            g.SetActive(!con);
        }
        foreach (GameObject g in InConnected)
        {
            g.SetActive(con);
        }
    }

    void OnEnable()
    {
        UpdateState();
    }

    void Update()
    {
        if (connected != SceneManager.Instance.socialPlay.IsConnected())
        {
            UpdateState();
        }
    }

}
