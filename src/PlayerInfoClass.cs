/*
 * Plain container of one player's profile values: name and mail, kohins, tokens, exp and level,
 * daily award and challenge progress, energy with its last date kept as a string, unlock and
 * tutorial flags, selected level and environment, audio settings and rule counters.
 */
using UnityEngine;

public class PlayerInfoClass
{
    public string name;
    public string mail;
    public int kohins;
    public int tokens;
    public int exp;
    public int level;

    public string dateLastDailyAward;
    public int numDailyAwards;
    public bool superDailyAward;
    public bool lastDailyChallengeCompleted;
    public string dateLastDailyChallengeUpdate;

    public string dateLastEnergy;
    public int energy;

    public bool bUnlockEditor;
    public bool bUnlockOnline;

    public bool bUnlockDaily;
    public bool bUnlockWeekly;

    public bool bTutorial1;
    public bool bTutorial2;
    public bool bTutorialEditor;

    public int levelSelected;
    public int environmentSelected;

    public int musicVolume;
    public int sfxVolume;

    public bool mute;
    public bool muteSFX;

    //REGLAS INFO
    public int numCosmoramaWins;
    public int numDailyMedals;

}
