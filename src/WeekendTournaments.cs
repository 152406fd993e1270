/*
 * Models the previous, current and next weekend tournaments, each built from a server JSON node
 * read with SimpleJSON. The base class holds id, circuit name and participant count; each subclass
 * parses its own timing fields, and the previous and current ones also parse the player's result
 * into a TournamentPlayer. Update must be called regularly: current and next recompute their
 * countdowns from the wall-clock time since construction, while previous adds frame time.
 */
using UnityEngine;
using System;

[Serializable]
public class WeekendTournament
{
    protected string id;
    protected string circuitName;
    protected int participants;

    public WeekendTournament()
    {
        id = string.Empty;
        circuitName = string.Empty;
        participants = 0;
    }

    /// <summary>
    /// Does nothing here; subclasses advance their timers in their overrides.
    /// </summary>
    public virtual void Update()
    { }

    public string GetID()
    {
        return id;
    }

    public string GetCircuitName()
    {
        return circuitName;
    }

    public int GetParticipants()
    {
        return participants;
    }
}

[Serializable]
public class PrevWeekendTournament : WeekendTournament
{
    public float secondsSinceEnd;
    public TournamentPlayer player;
    bool prize_collected;

    public PrevWeekendTournament(SimpleJSON.JSONNode tournament)
    {
        id = tournament["id"].Value;
        // Numbers are parsed from the string Value with Convert, so non-numeric text throws a
        // FormatException.
        secondsSinceEnd = Convert.ToSingle(tournament["seconds_since_end"].Value);
        circuitName = tournament["circuit_name"].Value;
        participants = Convert.ToInt32(tournament["participants"].Value);

        SimpleJSON.JSONNode jplayer = tournament["player"];

        // A player is always created, so callers get the constructor defaults when the node has no
        // player data.
        player = new TournamentPlayer();

        if (jplayer != null)
        {
            SimpleJSON.JSONNode val;

            val = jplayer["remaining_tries"];
            // Each player field is copied only when present, otherwise the TournamentPlayer
            // default stays.
            if (val != null)
            {
                player.SetRemainingTries(Convert.ToInt32(val.Value));
            }

            val = jplayer["position"];
            if (val != null)
            {
                player.position = Convert.ToInt32(val.Value);
            }
            else
            {
                // No position means the player did not race in this tournament.
                player.position = -1;
                player.participate = false;
            }

            val = jplayer["ship"];
            if (val != null)
            {
                player.ship = val.Value;
            }

            val = jplayer["time"];
            if (val != null)
            {
                player.time = Convert.ToSingle(val.Value);
            }

            val = jplayer["skin"];
            if (val != null)
            {
                player.skin = Convert.ToInt32(val.Value);
            }

            val = jplayer["rgb"];
            if (val != null)
            {
                player.rgb = Convert.ToInt32(val.Value);
            }

            val = jplayer["prize_collected"];
            if (val != null)
            {
                player.prize_collected = Convert.ToInt32(val.Value);
            }
        }
    }

    public override void Update()
    {
        // Uses scaled frame time, so this count stops while the time scale is 0, unlike the
        // wall-clock timers below.
        secondsSinceEnd += Time.deltaTime;
    }
}

[Serializable]
public class CurrentWeekendTournament : WeekendTournament
{
    /// <summary>
    /// The base values come from the server at construction; the values the getters return stay 0
    /// until Update first runs.
    /// </summary>
    float secondsToEndBase;
    float secondsToEnd;

    float secondsSinceStartBase;
    float secondsSinceStart;

    DateTime timeLastSetted;
    float timePass;

    public TournamentPlayer player;

    public CurrentWeekendTournament(SimpleJSON.JSONNode tournament)
    {
        id = tournament["id"].Value;

        secondsSinceStartBase = Convert.ToSingle(tournament["seconds_since_start"].Value);
        secondsToEndBase = Convert.ToSingle(tournament["seconds_to_end"].Value);

        // Stamp that Update measures elapsed wall-clock time from.
        timeLastSetted = System.DateTime.Now;

        participants = Convert.ToInt32(tournament["participants"].Value);

        circuitName = tournament["circuit_name"].Value;

        SimpleJSON.JSONNode jplayer = tournament["player"];
        player = new TournamentPlayer();
        // remaining_tries is read without a presence check, unlike the fields after it, so a
        // player node with that field is expected.
        player.SetRemainingTries(Convert.ToInt32(jplayer["remaining_tries"].Value));

        SimpleJSON.JSONNode val = jplayer["position"];
        if (val != null)
        {
            player.position = Convert.ToInt32(val.Value);
        }
        else 
        {
            player.position = -1;
            player.participate = false;
        }

        val = jplayer["extra_status"];
        // The extra_status integer is cast directly to LeaderGhostLock.
        if (val != null) player.firstGhostLock = (LeaderGhostLock)Convert.ToInt32(val.Value);

        val = jplayer["ship"];
        if (val != null) player.ship = val.Value;

        val = jplayer["time"];
        if (val != null) player.time = Convert.ToSingle(val.Value);

        val = jplayer["skin"];
        if (val != null) player.skin = Convert.ToInt32(val.Value);

        val = jplayer["rgb"];
        if (val != null) player.rgb = Convert.ToInt32(val.Value);
    }

    public float GetSecondsSinceStart()
    {
        return secondsSinceStart;
    }

    public float GetSecondsToEnd()
    {
        return secondsToEnd;
    }

    public override void Update()
    {
        // Example: seconds_to_end 3600 read 10 s ago gives 3590 to end, and seconds since start
        // grows by the same 10.
        float timePass = (float)(System.DateTime.Now - timeLastSetted).TotalSeconds;
        secondsToEnd = secondsToEndBase - timePass;
        secondsSinceStart = secondsSinceStartBase + timePass;
    }
}

[Serializable]
public class NextWeekendTournament : WeekendTournament
{
    float secondsToStart;
    float secondsToStartBase;

    DateTime timeLastSetted;
    float timePass;

    public NextWeekendTournament(SimpleJSON.JSONNode tournament)
    {
        id = tournament["id"].Value;

        secondsToStartBase = Convert.ToSingle(tournament["seconds_to_start"].Value);
        circuitName = tournament["circuit_name"].Value;
        participants = 0;
        timeLastSetted = System.DateTime.Now;
    }

    public override void Update()
    {
        // Example: seconds_to_start 120 read 150 s ago gives -30, which the menu button then shows
        // as -1.
        float timePass = (float)(System.DateTime.Now - timeLastSetted).TotalSeconds;
        secondsToStart = secondsToStartBase - timePass;
    }

    public float GetSecondsToStart()
    {
        return secondsToStart;
    }
}
