/*
 * Shows the player's kohins on a TextMesh, easing the displayed number toward the current count
 * each frame and playing the coin sound while the two differ; setInfo jumps straight to the count.
 */
using UnityEngine;

public class KohinsInfo : MonoBehaviour {

    private TextMesh tm;
    private float actualNumber;
    private bool changing;

    void Start()
    {
        tm = GetComponent<TextMesh>();
        actualNumber = UserInfoManager.Instance.GetPlayerInfo().kohins;
    }

    public void setInfo()
    {
        actualNumber = UserInfoManager.Instance.GetPlayerInfo().kohins;
        GetComponent<TextMesh>().text = actualNumber.ToString();
    }

    void Update()
    {
        string name = UserInfoManager.Instance.GetPlayerInfo().name;

        float lastValue = actualNumber;
        // Each frame closes 5×deltaTime of the gap, e.g. 100 toward 200 at deltaTime 0.02 gives
        // 110. Once a step no longer changes the integer part, e.g. 199.5 to 199.55, the number
        // snaps to the exact count.
        actualNumber = Mathf.Lerp(actualNumber, UserInfoManager.Instance.GetPlayerInfo().kohins, Time.deltaTime*5f);
        if((int)lastValue == (int)actualNumber)
        {
            actualNumber = UserInfoManager.Instance.GetPlayerInfo().kohins;
        }

        if (Mathf.Abs(actualNumber) != UserInfoManager.Instance.GetPlayerInfo().kohins)
        {
            AudioManager.Instance.playFX(AudioManager.EventsType.coins);
        }
        tm.text =  System.Convert.ToInt32(actualNumber).ToString();
    }
}
