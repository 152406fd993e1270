/*
 * Serializable data holder: three public integer fields and two public string fields, no behavior.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LaunchRewardClass
{
    public int nave,prizeNum,numRGB;
	public string pos, t;
}
