using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>J61: the online league against the server stand-in.</summary>
public class LeagueTests
{
	readonly ITestOutputHelper output;
	public LeagueTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Explore()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline = true;
		output.WriteLine(Boot.Command("wait 1"));
		output.WriteLine(Boot.Command("screen"));
		output.WriteLine(Boot.Command("tap LeagueButton/Quad"));
		output.WriteLine(Boot.Command("screen"));
		output.WriteLine(Boot.Command("type NickName/Field Ana"));
		output.WriteLine(Boot.Command("tap NickName/Send/Quad"));
		output.WriteLine(Boot.Command("tap PilotsButton/Quad"));
		output.WriteLine(Boot.Command("screen"));
		output.WriteLine(string.Join(",", Boot.Server.requests));
	}
}
