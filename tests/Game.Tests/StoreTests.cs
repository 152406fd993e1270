/*
 * Tests the store, social buttons, the ad library's install and the cloud save conflict on the
 * menu. StoreService keeps static state across tests, so tests reset it first. TestPay marks one
 * product as paid, so only the next buy of it succeeds. A restart after resetting shows that
 * purchases were kept in the profile. Reflection reaches state the tests cannot set otherwise.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>J15 store, J71 social, J08 cloud save, J74 Tapjoy: played on the Menu through the host.</summary>
public class StoreTests
{
	static PlayerInfoClass Player() { return UserInfoManager.Instance.GetPlayerInfo(); }

	[Fact]
	public void J15_TheUnpaidStoreGrantsNothingAPaidPurchaseGrantsOnceAndIsKeptAfterARestart()
	{
		StoreService.Reset();
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		int tokens = Player().tokens;
		Assert.Contains("GUI MENU/Shop/PackNaves/Price: 1,99 €", Boot.Command("screen"));

		Boot.Command("tap Shop/Tokens/Quad");
		Boot.Command("tap BuyTokens/BuyButton/Quad");
		Boot.Command("tap Shop/PackNaves/Quad");
		Boot.Command("tap BuyPopUp/BuyButton/Quad");
		// Without a paid product, buying tokens and the ship pack grants nothing.
		Assert.Equal(tokens, Player().tokens);
		Assert.False(UserInfoManager.Instance.navesFromPackUnlocked());

		StoreService.TestPay("packNaves");
		Boot.Command("tap BuyPopUp/BuyButton/Quad");
		StoreService.TestPay("tokensPack");
		Boot.Command("tap Shop/Tokens/Quad");
		Boot.Command("tap BuyTokens/BuyButton/Quad");
		// The paid token pack adds 100, and the pack shows as bought.
		Assert.Equal(tokens + 100, Player().tokens);
		Assert.Contains("GUI MENU/Shop/PackNaves/Bought: Bought", Boot.Command("screen"));

		StoreService.Reset();
		Boot.StartToMenu(data);
		Assert.Equal(tokens + 100, Player().tokens);
		Assert.True(UserInfoManager.Instance.navesFromPackUnlocked());
	}

	[Fact]
	public void J15_RestoreGivesBackOnlyWhatTheStoreSaysWasBoughtAndNoConsumables()
	{
		StoreService.Reset();
		Boot.StartToMenu(StartTests.NewDataFolder());
		int tokens = Player().tokens;
		StoreService.TestPay("infiniteEnergy");
		StoreService.TestPay("tokensPack");

		// The store lists a paid infinite energy and a paid token pack. Restoring brings back only
		// the first, and the consumable adds no tokens.
		Boot.Command("tap Shop/Restore/Quad");
		Boot.Command("tap RestorePopUp/Yes/Quad");
		StoreService.Reset();

		Assert.True(UserInfoManager.Instance.GetStatsInfo().infiniteEnergy);
		Assert.False(UserInfoManager.Instance.GetStatsInfo().infiniteEditor);
		Assert.Equal(tokens, Player().tokens);
	}

	[Fact]
	public void J71_J74_SocialButtonsWithNobodySignedInAskToSignInAndTheStartInstallsTapjoy()
	{
		// Installed is reset through reflection so the test can see the start install it again.
		typeof(TapjoyUnity.Internal.ApiBindingAndroid).GetProperty("Installed").SetValue(null, false);
		Boot.StartToMenu(StartTests.NewDataFolder());
		Assert.True(TapjoyUnity.Internal.ApiBindingAndroid.Installed);
		Boot.Command("tap Social/SignIn/Quad");
		Boot.Command("tap Social/Achievements/Quad");

		// With nobody signed in, both buttons ask to connect, and no account conflict screen is
		// opened.
		Assert.Contains("GUI MENU/GameCenterConnect/Text", Boot.Command("screen"));
		Assert.Null(GameObject.Find("Accounts(Clone)"));
	}

	[Fact]
	public void J08_TheConflictScreenShowsBothCopiesAndTheCopyChosenIsKept()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		int kohins = Player().kohins;
		SaveFileInfo cloudCopy = new SaveFileInfo();
		// The copy is read before the 250 kohins are added, so it serves as an older cloud copy
		// next to the newer local one.
		cloudCopy.LoadSaveFileInfo(Utilities.Decrypt(File.ReadAllText(Boot.ProfileFile())));
		UserInfoManager.Instance.UpdatePlayerKohins(Player().name, 250, true);
		EngineLoop.Frame();
		CloudPlatform cloud = SceneManager.Instance.gameProgressTool.cloudPlatform;
		cloud.GetLocalSaveFileInfo();
		// The private cloud field is set through reflection, so ShowConflict compares the local
		// copy with this one.
		typeof(CloudPlatform).GetField("savefileInfoCloud", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cloud, cloudCopy);

		cloud.ShowConflict();
		EngineLoop.Frame();
		string screen = Boot.Command("screen");
		Assert.Contains("Accounts(Clone)/LocalAccount/KohinsIcon/KohinsIconQuad/Text: " + (kohins + 250), screen);
		Assert.Contains("Accounts(Clone)/RemoteAccount/KohinsIcon/KohinsIconQuad/Text: " + kohins, screen);
		Boot.Command("tap Accounts(Clone)/RemoteAccount/SelectButton/Quad");
		Boot.Command("tap Accounts(Clone)/RemoteAccount/PopUpConfirm/RemoteAccount/Quad");

		Assert.Null(GameObject.Find("Accounts(Clone)"));
		Boot.StartToMenu(data);
		// Choosing the remote copy keeps its kohins after a restart, dropping the 250.
		Assert.Equal(kohins, Player().kohins);
	}
}
