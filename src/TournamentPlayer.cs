/*
 * Serializable record of one player's tournament standing: placement, ship look, race time,
 * identity and prize state, plus an attempts counter that is reached only through the methods
 * below.
 */
using System;

[Serializable]
public class TournamentPlayer
{
    public int position;
    public string ship ;
    public int skin;
    public int rgb;
    public float time ;

    //Grupo 1
    private int remainingTries;

    //Grupo 2
    public string facebook_id;
    public string name;
    
    //Grupo 3
    public bool localPlayer;

    //Por si no participas
    public bool participate;
    //Gestionar Premios
    public int prize_collected;
    public LeaderGhostLock firstGhostLock;

/// <summary>
/// Defaults describe a player with no result yet: position and time -1, prize_collected -1, ghost
/// locked, and participate true until parsing says otherwise.
/// </summary>
public TournamentPlayer()
    {
        position = -1;
        time = -1.0f;
        skin = 0;
        rgb = 0;
        ship = string.Empty;

        remainingTries = 0;

        facebook_id = string.Empty;

        localPlayer = false;

        firstGhostLock = LeaderGhostLock.locked;

        participate = true;

        prize_collected = -1;
    }


    public int GetRemainingTries()
    {
        return remainingTries;
    }

    public void SetRemainingTries(int val)
    {
        remainingTries = val;
    }

    public void UseTry()
    {
        remainingTries--;
    }

    /// <summary>
    /// Adds val as given, so a negative val lowers the count.
    /// </summary>
    public void AddTries(int val)
    {
        remainingTries += val;
    }
}
