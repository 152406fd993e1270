/*
 * Shows the player's energy as five icons, each driven by an Animator "Hide" flag. Every frame it
 * reads the current energy, shows that many icons in order and hides the rest.
 */
using UnityEngine;

public class EnergyGUI : MonoBehaviour
{
    public Animator e1;
    public Animator e2;
    public Animator e3;
    public Animator e4;
    public Animator e5;

    /// <summary>
    /// All icons start hidden before the first Update reads the energy.
    /// </summary>
    void Awake()
    {
        e1.SetBool("Hide", true);
        e2.SetBool("Hide", true);
        e3.SetBool("Hide", true);
        e4.SetBool("Hide", true);
        e5.SetBool("Hide", true);
    }

    void Start()
    {
    }

    void Update()
    {
        int e = UserInfoManager.Instance.GetPlayerInfo().energy;

        // An energy value outside 0 to 5 matches no case, so the icons keep whatever state the
        // previous frame set.
        switch (e)
        {
            case 0:
                e1.SetBool("Hide", true);
                e2.SetBool("Hide", true);
                e3.SetBool("Hide", true);
                e4.SetBool("Hide", true);
                e5.SetBool("Hide", true);
                break;
            case 1:
                e1.SetBool("Hide", false);
                e2.SetBool("Hide", true);
                e3.SetBool("Hide", true);
                e4.SetBool("Hide", true);
                e5.SetBool("Hide", true);
                break;
            case 2:
                e1.SetBool("Hide", false);
                e2.SetBool("Hide", false);
                e3.SetBool("Hide", true);
                e4.SetBool("Hide", true);
                e5.SetBool("Hide", true);
                break;
            // For example, energy 3 shows e1, e2 and e3 and hides e4 and e5.
            case 3:
                e1.SetBool("Hide", false);
                e2.SetBool("Hide", false);
                e3.SetBool("Hide", false);
                e4.SetBool("Hide", true);
                e5.SetBool("Hide", true);
                break;
            case 4:
                e1.SetBool("Hide", false);
                e2.SetBool("Hide", false);
                e3.SetBool("Hide", false);
                e4.SetBool("Hide", false);
                e5.SetBool("Hide", true);
                break;
            case 5:
                e1.SetBool("Hide", false);
                e2.SetBool("Hide", false);
                e3.SetBool("Hide", false);
                e4.SetBool("Hide", false);
                e5.SetBool("Hide", false);
                break;
        }
    }
}
