/*
 * Serializable record of promotion state: last promo keys, the last notification string and the
 * isRateApp flag.
 */
using UnityEngine;
using System;

[Serializable]
public class PromoInfo
{
    //Facebook
    public string  lastFbPromoKey;
    public string lastFbNotification;
	public string  lastCrossPromoKey;
	public bool isRateApp;
}
