/*
 * Sets or clears the isInactive flag on every ButtonScriptQuad listed in bsqsAffect.
 */
using UnityEngine;

public class WarningBehind : MonoBehaviour {

    public ButtonScriptQuad [] bsqsAffect;
    public void activationBSQs(bool bA)
    {
        for (int i = 0; i < bsqsAffect.Length; i++)
        {
            bsqsAffect[i].isInactive = bA;
        }
    }
}
