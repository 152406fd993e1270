/*
 * Tests the daily bonus, energy, rewarded videos and reminders from the menu on fresh folders.
 * SavedAndStarted edits the live profile, saves it and restarts, so moving a stored date into the
 * past makes time appear to pass.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J12 daily bonus, J13 energy, J70 rewarded videos, J72 notifications, from the menu.</summary>
public class RewardsTests
{
	static string Tap(string path) { return Boot.Command("tap " + path); }

	static PlayerInfoClass Player { get { return UserInfoManager.Instance.GetPlayerInfo(); } }

	/// <summary>
	/// A path counts as active only if the object exists and is active in the hierarchy.
	/// </summary>
	static bool Active(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy; }

	/// <summary>The profile saved as it would be after the given change, then a new start in its folder.</summary>
	static void SavedAndStarted(string data, Action<PlayerInfoClass> change)
	{
		// The change is made first and then saved, because the restart reloads the profile from
		// the saved file.
		change(Player);
		UserInfoManager.Instance.CreateXML();
		Boot.StartToMenu(data);
	}

	[Fact]
	public void J12_TheDailyBonusIsClaimedOnceADayAndRaisesTheRaceBonus()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Assert.Contains("DailyBonus/Day1/Day1Quad/TodayTitle: en 332", Boot.Command("screen"));
		Tap("Day1/ClaimButton/Quad");
		Assert.False(Active("DailyBonus"));
		Assert.Equal(1, Player.numDailyAwards);
		// The first day's claim sets the race bonus to 20.
		Assert.Equal(20, UserInfoManager.Instance.getBonusDiario());

		Boot.StartToMenu(data);
		Assert.False(Active("DailyBonus"));
		Assert.Equal(1, Player.numDailyAwards);
	}

	[Fact]
	public void J12_TheFifthDayGivesTheSuperBonusAndItsVideoTwoDaysAwayStartAgain()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		// Four awards with the last one a day and a half ago make today the fifth day, which
		// brings the super bonus and its video.
		SavedAndStarted(data, p => { p.numDailyAwards = 4; p.dateLastDailyAward = DateTime.Now.AddDays(-1.5).ToString(); });
		Assert.True(Player.superDailyAward);
		Assert.True(Active("Day5/VideoButton"));
		Tap("Day5/VideoButton/Quad");
		Assert.Equal(6, Player.tokens);
		Assert.Contains("DailyBonus/Day5/TokenIcon/TokenIconQuad/Amount: +6", Boot.Command("screen"));
		Tap("Day5/ClaimButton/Quad");
		Assert.Equal(50, UserInfoManager.Instance.getBonusDiario());

		// A gap of two and a half days breaks the streak, so it starts again at day 1.
		SavedAndStarted(data, p => p.dateLastDailyAward = DateTime.Now.AddDays(-2.5).ToString());
		Assert.Equal(0, Player.numDailyAwards);
		Assert.False(Player.superDailyAward);
		Assert.True(Active("Day1/ClaimButton"));
	}

	[Fact]
	public void J13_J70_TheEnergyVideoGivesItsEnergyOnceAndTheClockCountsToTheNextPoint()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		Assert.Equal(0, Player.energy);
		// A fresh profile has 0 energy and just under thirty minutes until its next point.
		Assert.Matches("Energy/Time: 29:5[0-9]", Boot.Command("screen"));
		Tap("More/Quad");
		Tap("NotEnergy/Video/Quad");
		Assert.Equal(2, Player.energy);
		Assert.False(Active("Energy/NotEnergy"));
	}

	[Fact]
	public void J13_EnergyRefillsEveryHalfHourUpToTheFivePointsItKeeps()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		// 65 minutes make two half-hour points, with about 25 minutes left until the next.
		SavedAndStarted(data, p => p.dateLastEnergy = DateTime.Now.AddMinutes(-65).ToString());
		Assert.Equal(2, Player.energy);
		Assert.Matches("Energy/Time: 2[45]:[0-9][0-9]", Boot.Command("screen"));

		// Five hours would add ten points, but the count is capped at 5 and the clock is left
		// empty.
		SavedAndStarted(data, p => p.dateLastEnergy = DateTime.Now.AddHours(-5).ToString());
		Assert.Equal(5, Player.energy);
		Assert.Contains("Energy/Time: \n", Boot.Command("screen"));

		// A saved value above the cap is brought down to 5 on start.
		SavedAndStarted(data, p => p.energy = 7);
		Assert.Equal(5, Player.energy);
	}

	[Fact]
	public void J72_TheMenuSchedulesTheReminder()
	{
		// The scheduled list is cleared first, so only this start's notifications are checked.
		LocalNotification.Scheduled.Clear();
		Boot.StartToMenu(StartTests.NewDataFolder());
		Assert.Contains(LocalNotification.Scheduled, n => n.id == 1);
		LocalNotification.Notification reminder = LocalNotification.Scheduled.Single(n => n.id == 3);
		// The reminder is scheduled 28800 seconds, or eight hours, ahead.
		Assert.Equal(28800, reminder.delay);
		Assert.Equal("en 506", reminder.message);
	}
}
