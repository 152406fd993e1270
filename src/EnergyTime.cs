/*
 * Shows a countdown to the next energy point while energy is below the maximum, and blank text
 * once energy is full.
 */
using System;
using UnityEngine;

public class EnergyTime : MonoBehaviour
{
    private TextMesh text;

    void Start()
    {
        text = GetComponent<TextMesh>();
    }

    void Update()
    {
        if (UserInfoManager.Instance.GetPlayerInfo().energy < UserInfoManager.MAX_ENERGY)
        {
            // Convert.ToInt32 rounds the elapsed seconds to the nearest whole number rather than
            // truncating them.
            int s = System.Convert.ToInt32(UserInfoManager.Instance.elapsedEnergyTime.TotalSeconds);

            // seconds left of the 30 minute refill interval
            s = UserInfoManager.ENERGY_POINT_SECONDS - s;

            text.text = Utilities.transformTime(s, false);
        }
        else
        {
            text.text = string.Empty;
        }
    }
}
