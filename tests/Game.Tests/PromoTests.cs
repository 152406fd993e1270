/*
 * Checks promotional codes and link buttons on the menu against a server configured through Set
 * lines. Enter opens the code pop-up, types, sends and returns the screen text for error checks.
 * Link taps report the page they open in the command's result.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J73: promotional codes against the server stand-in, share and links, the promotion pop-ups.</summary>
public class PromoTests
{
	/// <summary>
	/// Ends in a space so that the typed code follows the field's path in a "type" command.
	/// </summary>
	const string Code = "PromoCodePopUp(Clone)/PromoCode/PromoCodeQuad/Code ";

	static string Enter(string code)
	{
		Boot.Command("tap Links/PromoCodes/Quad");
		Boot.Command("type " + Code + code);
		Boot.Command("tap PromoCodePopUp(Clone)/Send/Quad");
		return Boot.Command("screen");
	}

	[Fact]
	public void J73_APromotionalCodeTheServerKnowsGivesItsRewardOnceUnknownAndUsedCodesAreRefused()
	{
		GameServer.Server server = new GameServer.Server();
		// The two numbers become the rewards, read back below as kohins and tokens.
		server.Set("promo SPRING 500 20");
		Boot.StartToMenu(StartTests.NewDataFolder(), server);
		PlayerInfoClass player = UserInfoManager.Instance.GetPlayerInfo();

		Assert.Contains("Error: Invalid code", Enter("NOPE"));
		Assert.DoesNotContain("Error: Invalid code", Enter("SPRING"));
		Assert.Equal(new[] { 500, 20 }, new[] { player.kohins, player.tokens });
		// A reused code is refused, leaves both balances as they were, and is recorded against the
		// single user id that used it.
		Assert.Contains("Error: Invalid code", Enter("SPRING"));
		Assert.Equal(new[] { 500, 20 }, new[] { player.kohins, player.tokens });
		Assert.Equal(PlayerPrefs.GetString("UserID"), server.promoCodes["SPRING"].usedBy.Single());
	}

	[Fact]
	public void J73_ShareAndLinksOpenTheirPageAndAPromotionIsShownOnceAndTheRatedAppNotAskedAgain()
	{
		GameServer.Server server = new GameServer.Server();
		// Setting this info value makes the game show a promotion pop-up, whose Ok opens the
		// address set next.
		server.Set("info facebookPromo fb1");
		server.Set("info urlFacebook http://facebook.example/game");
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data, server);

		Assert.Contains("opened: http://studio.example/direct_cosmic.php", Boot.Command("tap Links/Share/Quad"));
		Assert.Contains("opened: http://studio.example/patch_notes.php", Boot.Command("tap Links/PatchNotes/Quad"));
		Assert.Contains("opened: http://facebook.example/game", Boot.Command("tap FacebookPromoPopUp(Clone)/Ok/Quad"));

		PromotionalCodes promos = UserInfoManager.Instance.GetComponent<PromotionalCodes>();
		promos.DisplayRateAppPopUp();
		// Lets the requested pop-up appear before its button is tapped.
		Boot.Settle();
		Assert.Contains("opened: http://studio.example/direct_cosmic.php", Boot.Command("tap RateAppPopUp(Clone)/Yes/Quad"));

		// After the restart neither the promotion nor the rate pop-up shows again, even when the
		// rate pop-up is asked for.
		Boot.StartToMenu(data, server);
		UserInfoManager.Instance.GetComponent<PromotionalCodes>().DisplayRateAppPopUp();
		Assert.Null(GameObject.Find("FacebookPromoPopUp(Clone)"));
		Assert.Null(GameObject.Find("RateAppPopUp(Clone)"));
	}
}
