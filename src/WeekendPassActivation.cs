/*
 * Hides its game object unless a current tournament exists and the player's remaining tries are
 * below LoginUserManager's tournamentPassActivation value.
 */
using UnityEngine;

public class WeekendPassActivation : MonoBehaviour {
	
	WeekendTournamentManager WTM;

	void Start () {
        setActivation();
	}

    public void setActivation()
    {
        WTM = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();

        if (WTM.GetCurrentTournament() != null)
        {
            // Example: with tournamentPassActivation 3, tries of 3 or more hide it (3 > 2), while
            // 2 or fewer keep it shown.
            if (WTM.GetCurrentTournament().player.GetRemainingTries() > UserInfoManager.Instance.GetComponent<LoginUserManager>().tournamentPassActivation - 1)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
