/*
 * Opens chests through shop taps and direct Cofres calls, then reads each prize from the "Prize:"
 * line that CameraRenderCofre puts in the screen dump. Prizes collects what is shown, one per OK,
 * and Buy opens a shop box, confirms it and collects its prizes. Tests set currencies with
 * UpdatePlayerKohins and UpdatePlayerTokens, and one restarts on the same folder to show that
 * purchases are saved. The roll test locks ships, slots and environments before every chest, so
 * each roll draws from the whole list again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J11: the chests of Cofres, the prizes CameraRenderCofre lists, what is kept.</summary>
public class ChestTests
{
	static string Tap(string path) { return Boot.Command("tap " + path); }

	/// <summary>
	/// Read anew on each use, so assertions see the player loaded after a restart and not a stale
	/// object.
	/// </summary>
	static PlayerInfoClass Player { get { return UserInfoManager.Instance.GetPlayerInfo(); } }

	/// <summary>The prizes on show, one per OK, until the display is empty.</summary>
	static List<string> Prizes()
	{
		List<string> prizes = new List<string>();
		string prize;
		// One frame is run so the first prize is on the display before the screen is read.
		EngineLoop.Frame();
		// The first screen line with the prize prefix is taken, and the prefix and the space after
		// it are cut off, so "Cofres/CameraRenderCofre/Prize: TOKENS 10" gives "TOKENS 10". Empty
		// text ends the loop, and a missing line makes First throw.
		while ((prize = Boot.Command("screen").Split('\n').First(l => l.StartsWith("Cofres/CameraRenderCofre/Prize:")).Substring(32).Trim()) != "")
		{
			prizes.Add(prize);
			Tap("Cofres/Panel/OK/Quad");
			// A display that never empties fails at ten prizes instead of looping forever.
			Assert.True(prizes.Count < 10);
		}
		return prizes;
	}

	static List<string> Buy(string box)
	{
		Tap(box + "/Open/Quad");
		Tap(box + "/Window/Panel/Confirm/BuyButton/Quad");
		return Prizes();
	}

	[Fact]
	public void J11_ShopChestsCostTheirPriceListTheirPrizesAndAreKept()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		// Exactly the prices that are checked below: the Constructor chest takes all 3000 kohins
		// and the Cosmic chest all 500 tokens.
		UserInfoManager.Instance.UpdatePlayerKohins(Player.name, 3000, false);
		UserInfoManager.Instance.UpdatePlayerTokens(Player.name, 500, false);

		List<string> constructor = Buy("Constructor");
		Assert.Equal(5, constructor.Count);
		Assert.All(constructor, p => Assert.Matches(" Track", p));
		Assert.Equal(0, Player.kohins);

		List<string> cosmic = Buy("Cosmic");
		Assert.Equal(0, Player.tokens);
		// One Cosmic prize is 6000, 8000 or 10000 kohins, so the balance is at least 6000 after
		// it.
		Assert.Contains(cosmic, p => p == "6000 KOHINS" || p == "8000 KOHINS" || p == "10000 KOHINS");
		Assert.True(Player.kohins >= 6000);
		int kohins = Player.kohins;

		Boot.StartToMenu(data);
		Assert.Equal(kohins, Player.kohins);
		// After the restart, the number of ships 1 to 9 that are available must equal the number
		// of Cosmic prizes that name a ship.
		Assert.Equal(cosmic.Count(p => p.Contains(" Nave ")), Enumerable.Range(1, 9).Count(n => UserInfoManager.Instance.GetNaveInfo(n.ToString()).avaliable));
	}

	[Fact]
	public void J11_ShortOfKohinsTheShopSaysSoAndGivesNothing()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		// One kohin short of the Constructor's 3000: the shop shows its message, gives no prize
		// and leaves the balance as it was.
		UserInfoManager.Instance.UpdatePlayerKohins(Player.name, 2999, false);
		Assert.Empty(Buy("Constructor"));
		Assert.Contains("Shop/Message/Text: en 349", Boot.Command("screen"));
		Assert.Equal(2999, Player.kohins);
	}

	[Fact]
	public void J11_VideoChestsGiveTheirPrizeOnceAndTheSecondGiftWaitsItsTime()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		string gift = Buy("Gift").Single();
		// The gift's amount equals the new balance, so the player held none of that currency
		// before.
		Assert.True(gift == "KOHINS " + Player.kohins || gift == "TOKENS " + Player.tokens, gift);

		int tokens = Player.tokens;
		Tap("BoxButton/Quad");
		// The first box gives 10 tokens; the second tap, within the wait, gives nothing and shows
		// a one-hour timer.
		Assert.Equal("TOKENS 10", Prizes().Single());
		Tap("BoxButton/Quad");
		Assert.Empty(Prizes());
		Assert.Equal(tokens + 10, Player.tokens);
		Assert.Contains("Shop/BoxButton/Timer/Hours: 01h", Boot.Command("screen"));

		// The hangar's box, on the skins tab, gives kohins, tokens or an RGB, and never energy.
		HangarTests.ToHangar(0, 0);
		Tap("SkinsTab/Quad");
		Tap("ShopWindow/BoxButton/Quad");
		string hangar = Prizes().Single();
		Assert.Matches("^(KOHINS [0-9]+|TOKENS [0-9]+|[0-9]{4} RGB BASIC)$", hangar);
		Assert.Equal(0, Player.energy);
	}

	[Fact]
	public void J11_TheQuestChestGivesItsShipOnceThenKohins()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		Cofres cofres = UserInfoManager.Instance.GetComponent<Cofres>();
		// The first quest chest gives ship 03; the same quest again gives 400 kohins instead.
		cofres.unlockCofreQuest("Draco: 400");
		Assert.Equal("030 Nave BASIC", Prizes().Single());
		Assert.True(UserInfoManager.Instance.GetNaveInfo("03").avaliable);
		cofres.unlockCofreQuest("Draco: 400");
		Assert.Equal("KOHINS 400", Prizes().Single());
		Assert.Equal(400, Player.kohins);
	}

	/// <summary>
	/// Resets between rolls: ships 1 to 9 unavailable, slots 1 to 19 locked, and environments 1 to
	/// 4 locked with only asset "0" of their ten available.
	/// </summary>
	static void LockShipsSlotsAndEnvironments()
	{
		for (int n = 1; n < 10; n++)
			UserInfoManager.Instance.GetNaveInfo(n.ToString()).avaliable = false;
		for (int n = 1; n < 20; n++)
			UserInfoManager.Instance.UpdateSlot(n.ToString(), false);
		string[] ids = Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray();
		bool[] avaliable = ids.Select(i => i == "0").ToArray();
		for (int n = 1; n < 5; n++)
			UserInfoManager.Instance.UpdateEnvironment(n.ToString(), false, ids, avaliable);
	}

	[Fact]
	public void J11_ChestRollsReachTheLastItemOfAListAndTheCosmicSlotRollIsItsOwn()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		Cofres cofres = UserInfoManager.Instance.GetComponent<Cofres>();
		CameraRenderCofre shown = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();
		HashSet<string> firstShips = new HashSet<string>();
		bool mysticShipAndSlot = false;
		// Sixty rounds, each with a competitor chest and a cosmic chest.
		for (int i = 0; i < 60; i++)
		{
			LockShipsSlotsAndEnvironments();
			cofres.unlockCofreCompetidor();
			// Keeps the first unlockable that each competitor chest lists.
			firstShips.Add(shown.desbloqueables.Keys.First());

			LockShipsSlotsAndEnvironments();
			cofres.unlockCofreCosmico();
			// Set once any cosmic chest holds a MYSTIC ship and a slot together.
			mysticShipAndSlot |= shown.desbloqueables.Any(p => p.Value == "Nave" && shown.desbloqueablesTier[p.Key] == "MYSTIC") && shown.desbloqueables.ContainsValue("Slot");
		}
		// The rare ships sold for kohins are "01" and "05": the second one is drawn too.
		Assert.Contains("050", firstShips);
		Assert.True(mysticShipAndSlot);
	}
}
