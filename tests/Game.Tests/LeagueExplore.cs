using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LeagueExplore
{
	readonly ITestOutputHelper output;
	public LeagueExplore(ITestOutputHelper o) { output = o; }
	void P(string l) { output.WriteLine("> " + l); output.WriteLine(Boot.Command(l)); }

	[Fact]
	public void Explore()
	{
		string data = EditorTests.ToEditor();
		EditorTests.BuildLoop();
		EditorTests.Play("tap EditorManager/Tools/SaveExit/Quad", "tap EditorManager/SaveMenu/Yes/Quad");
		P("player " + data);
		UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline = true;
		P("tap LeagueButton/Quad");
		P("type NickName/Field Ana");
		P("tap NickName/Send/Quad");
		P("tap Rivals/ProfileWindow/UploadCircuitButton/Quad");
		P("tap Slots/1/SlotButton/SlotButtonQuad");
		P("tap RecGhostButton/Quad");
		P("screen");
		P("tap Go/Quad");
		P("wait 5");
		for (int lap = 0; lap < 5; lap++) { for (int t = 2; t <= 7; t++) { Boot.Command("wait 1"); Boot.Command("enter TriggerTrack_" + t); } Boot.Command("enter TriggerTrack_1"); output.WriteLine("lap " + RacerManager.Instance.getRacer(0).getLap() + " best " + RacerManager.Instance.getRacer(0).getBestTime()); }
		P("screen");
		P("wait 10");
		P("player " + data);
		UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline = true;
		P("tap LeagueButton/Quad");
		P("tap Rivals/ProfileWindow/UploadCircuitButton/Quad");
		P("tap Slots/1/SlotButton/SlotButtonQuad");
		P("screen");
		P("tap UploadButton/Quad");
		P("screen");
		P("player " + StartTests.NewDataFolder());
		UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline = true;
		UserInfoManager.Instance.UpdatePlayerTokens("x", 20, true);
		P("tap LeagueButton/Quad");
		P("type NickName/Field Bob");
		P("tap NickName/Send/Quad");
		P("screen");
		P("tap Rival1/Rival1Quad");
		P("screen");
		P("tap LikeButton/Quad");
		P("tap ActivateGhostButton/Quad");
		P("tap SeeGhostPopUp/Tokens/Quad");
		P("tap DownloadButton/Quad");
		P("tap DownloadCircuitPopUp/Tokens/Quad");
		P("screen");
		P("tap Slots/1/SlotButton/SlotEmpty/Downloaded/Quad");
		P("tap TimeAttackButton/Quad");
		P("tap Go/Quad");
		P("wait 5");
		for (int lap = 0; lap < 5; lap++) { for (int t = 2; t <= 7; t++) { Boot.Command("wait 0.5"); Boot.Command("enter TriggerTrack_" + t); } Boot.Command("enter TriggerTrack_1"); output.WriteLine("lap " + RacerManager.Instance.getRacer(0).getLap() + " best " + RacerManager.Instance.getRacer(0).getBestTime()); }
		P("screen");
		P("wait 10");
		P("screen");
		output.WriteLine(string.Join("\n", System.IO.Directory.GetFiles(data + "/XML")));
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>()) { string p = c.name; for (Transform t = c.transform.parent; t != null; t = t.parent) p = t.name + "/" + p; output.WriteLine(p); }
		output.WriteLine(string.Join(",", Boot.Server.requests));
	}
}
