/*
 * Reaches the hangar from the map's first level with chosen currencies, then buys ships, skins and
 * colours and checks the screen dump, which buttons are active and the saved ship flags. ToHangar
 * is public and is reused by the chest tests. One test restarts on the same folder to show that
 * bought ships are kept.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J10: the hangar "Menu Naves", reached from the map's play button; ships, skins and colours bought.</summary>
public class HangarTests
{
	public static string Tap(string path) { return Boot.Command("tap " + path); }

	/// <summary>
	/// GameObject.Find returns only active objects, so a null result covers a hidden object as well
	/// as a missing one.
	/// </summary>
	static bool Active(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy; }

	/// <summary>A new player with these currencies (the test's own gift), in the hangar from the map's first level.</summary>
	public static string ToHangar(int kohins, int tokens)
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		PlayerInfoClass player = UserInfoManager.Instance.GetPlayerInfo();
		UserInfoManager.Instance.UpdatePlayerKohins(player.name, kohins, false);
		UserInfoManager.Instance.UpdatePlayerTokens(player.name, tokens, false);
		// A new player has one level button, so the short path finds it.
		foreach (string button in new[] { "TapToStart/Quad", "Worlds/Quad", "LevelButton(Clone)/Quad", "PlayWindow/Play/Quad" })
			Tap(button);
		Assert.Equal("Menu Naves", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		return data;
	}

	static string Screen() { return Boot.Command("screen"); }

	[Fact]
	public void J10_ShipsBoughtWithKohinsAndTokensAreKeptAndGoStartsTheRace()
	{
		string data = ToHangar(5000, 200);
		Assert.True(Active("Hangar/Go"));

		Tap("NavesWindow/1/Quad");
		// Go is hidden while a ship that is not owned is selected.
		Assert.False(Active("Hangar/Go"));
		Assert.Contains("Hangar/PriceWindow/PriceWindowQuad/Price: 3000", Screen());
		Tap("GetItButton/Quad");
		Assert.Contains("PopUpBuyWarningQuad/Text: en 221", Screen());
		Tap("PopUpBuyWarning/YesButton/Quad");

		Tap("NavesWindow/3/Quad");
		Assert.Contains("Price: 160", Screen());
		Tap("GetItButton/Quad");
		Tap("PopUpBuyWarning/YesButton/Quad");
		// 5000 kohins minus 3000 for ship 1 leaves 2000; 200 tokens minus 160 for ship 3 leaves
		// 40.
		Assert.EndsWith("kohins 2000, tokens 40, energy 0", Screen().Trim());
		Assert.True(Active("Hangar/Go"));

		Tap("Go/Quad");
		Assert.Equal("RacingGame", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// The race starts with ship 3 as the first selection.
		Assert.Equal(3, NaveSelectionManager.Instance.navesSeleccionadas[0].Key);

		Boot.StartToMenu(data);
		Assert.True(UserInfoManager.Instance.GetNaveInfo("01").avaliable && UserInfoManager.Instance.GetNaveInfo("3").avaliable);
		Assert.False(UserInfoManager.Instance.GetNaveInfo("02").avaliable);
	}

	[Fact]
	public void J10_ShortOfMoneyOrWithoutTheShipNothingIsBought()
	{
		// 100 kohins cannot buy ship 1: the buy-kohins pop-up opens and the purchase warning does
		// not.
		ToHangar(100, 1000);
		Tap("NavesWindow/1/Quad");
		Tap("GetItButton/Quad");
		Assert.True(Active("Hangar/BuyKohinspopup"));
		Assert.False(Active("Hangar/PopUpBuyWarning"));
		Tap("BuyKohinspopup/Close/Quad");

		Tap("SkinsTab/Quad");
		Tap("Skins/1/Quad");
		Tap("GetItButton/Quad");
		// A skin of a ship the player lacks is refused with a warning.
		Assert.Contains("PopUpWarningQuad/ShipsMessage: en 224", Screen());
		Assert.False(UserInfoManager.Instance.GetNaveInfo("01").skins[1].avaliable);

		Tap("ShipsTab/Quad");
		Tap("NavesWindow/0/Quad");
		Tap("SkinsTab/Quad");
		Tap("Skins/1/Quad");
		Tap("GetItButton/Quad");
		Tap("PopUpBuyWarning/YesButton/Quad");
		Assert.True(UserInfoManager.Instance.GetNaveInfo("00").skins[1].avaliable);
		Tap("RGBs/2/Quad");
		Tap("GetItButton/Quad");
		Assert.True(Active("Hangar/BuyKohinspopup"));
		// The skin on ship 0 leaves 250 of the 1000 tokens; the RGB then asks for kohins, and the
		// balance stays at 100.
		Assert.EndsWith("kohins 100, tokens 250, energy 0", Screen().Trim());
	}
}
