/*
 * At start, reports the last unlocked level to the analytics component on the user-info singleton,
 * then grants achievement progress according to the last world reached, then reads a stored share
 * preference.
 */
using UnityEngine;
using Soomla.Store;
using StsAssets.SocialNetworks;

public class ShareAnalyticsInMenu : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // This runs before the achievement check, and both read state from the same
        // UserInfoManager singleton.
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().lastLevelUnlocked();
        CheckSectorsAchievements();

        shareModel();
	}

    private void CheckSectorsAchievements()
    {
        int w = UserInfoManager.Instance.getLastWorld();
        int l = UserInfoManager.Instance.getLastLevel();

        // Worlds are tiers. For example, world 4 grants _COSMO_2 and _COSMO_1, world 2 or 3 grants
        // only _COSMO_1, and world 1 or lower grants nothing.
        if (w >= 5)
        {
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._COSMO_2,100);
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._COSMO_1, 100);
            // _COSMO_3 also needs level 5_8 to have a position other than -1.
            if (UserInfoManager.Instance.GetLevelUser("5_8").pos != -1)
            {
                SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._COSMO_3, 100);
            }
        }
        else if (w > 3)
        {
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._COSMO_2, 100);
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._COSMO_1, 100);
        }
        else if (w > 1)
        {
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._COSMO_1, 100);
        }
    }

    private void shareModel()
    {
        if (PlayerPrefs.GetString("ShareModel", "No") == "No")
        {
        }
    }
}
