/*
 * Covers the program's start, the saved profile and the online account through Boot and
 * EngineLoop. The assembly attribute turns off parallel tests, because every test shares
 * singletons, PlayerPrefs and Boot.Server. NewDataFolder gives each run its own folder, so a
 * restart on the same folder shows what was saved. The server is read directly to check
 * registration, login and uploads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>J01-J03: the program's start through the host's boot, the profile and the online account.</summary>
public class StartTests
{
	public static string NewDataFolder()
	{
		// The "N" format gives 32 hex digits without hyphens, so each call makes a folder that no
		// other run shares.
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	static LoginUserManager Login()
	{
		return UserInfoManager.Instance.GetComponent<LoginUserManager>();
	}

	[Fact]
	public void J01_StartReachesMenuWithTheLevelsAndTheLanguageLoaded()
	{
		Boot.Start(NewDataFolder());

		Assert.True(Boot.RunUntilMenu(3000));
		Assert.NotNull(LevelsManager.Instance.GetLevel("0_1"));
		Assert.True(LanguageManager.Instance.getLoaded());
		// The loaded texts read as the language code and the text id, which other tests search
		// for.
		Assert.Equal("en 67", LanguageManager.Instance.getText(67));
	}

	[Fact]
	public void J01_AnAppOlderThanTheVersionTheServerRequiresStopsAtNotUpdated()
	{
		GameServer.Server server = new GameServer.Server();
		server.versionObligatoria = 2.5f;
		Boot.Start(NewDataFolder(), server);

		EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "NOTUPDATED", 3000);
		Assert.Equal("NOTUPDATED", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// The required version is stored in PlayerPrefs, and the -1 default tells a missing key
		// apart from a stored value.
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("VERSIONOBLIGATORIA", -1));
	}

	[Fact]
	public void J02_ACurrencyChangeSavedThroughTheGameIsThereAfterASecondStart()
	{
		string data = NewDataFolder();
		Boot.Start(data);
		Boot.RunUntilMenu(3000);
		Assert.True(File.Exists(Boot.ProfileFile()));
		PlayerInfoClass player = UserInfoManager.Instance.GetPlayerInfo();
		int kohins = player.kohins;

		UserInfoManager.Instance.UpdatePlayerKohins(player.name, 250, true);
		// One frame lets the change be saved to the profile before the restart reads it.
		EngineLoop.Frame();

		Boot.Start(data);
		Boot.RunUntilMenu(3000);
		Assert.Equal(kohins + 250, UserInfoManager.Instance.GetPlayerInfo().kohins);
	}

	[Fact]
	public void J02_TheUploadSendsWhatWasLastSaved()
	{
		Boot.Start(NewDataFolder());
		Boot.RunUntilMenu(3000);
		EngineLoop.RunUntil(() => Login().isLoggedIn(), 600);
		PlayerInfoClass player = UserInfoManager.Instance.GetPlayerInfo();
		UserInfoManager.Instance.UpdatePlayerTokens(player.name, 77, true);
		EngineLoop.Frame();

		// Raising this flag asks for an upload, and a second of running lets it reach the server.
		UserInfoManager.Instance.bUdpateProgressToServer = true;
		EngineLoop.Run(1f);

		string saved = Utilities.Decrypt(File.ReadAllText(Boot.ProfileFile()));
		Assert.Equal(saved, Boot.Server.users.Values.Single().progress);
	}

	[Fact]
	public void J03_TheFirstStartRegistersAndUploadsTheSecondLogsInWithTheStoredId()
	{
		string data = NewDataFolder();
		GameServer.Server server = new GameServer.Server();
		Boot.Start(data, server);
		Boot.RunUntilMenu(3000);
		EngineLoop.Run(2f);

		GameServer.User user = server.users.Values.Single();
		Assert.Equal(user.id, PlayerPrefs.GetString("UserID"));
		Assert.Contains("kohins=", user.progress);

		// Clearing the log leaves only the second start's requests: a login with the stored id and
		// no new registration.
		server.requests.Clear();
		Boot.Start(data, server);
		Boot.RunUntilMenu(3000);
		EngineLoop.Run(2f);
		Assert.Single(server.users);
		Assert.Contains("login2", server.requests);
		Assert.DoesNotContain("register2", server.requests);
		Assert.True(Login().isLoggedIn());
	}

	[Fact]
	public void J03_TheOperatorsGlobalValuesSetTheEnergyOfAVideoAndTheHangarsPrice()
	{
		GameServer.Server server = new GameServer.Server();
		// With the code's 1500 kohins the 1200 ship is affordable, leaving the 300 checked below
		// on a fresh profile, which starts at 0 kohins as PromoTests shows. The video gives the
		// configured 3 energy.
		foreach (string line in new[] { "global energytoadd 3", "global tournamentpassactivation 9", "promo GIFT 1500 0",
			"global productsingamenaves <productsingame><product ID=\"Nave01\" Price=\"1200\" priceType=\"kohins\" profileType=\"default\" tier=\"rare\" type=\"nave\"/></productsingame>" })
			server.Set(line);
		Boot.StartToMenu(NewDataFolder(), server);
		Assert.Equal(9, Login().tournamentPassActivation);
		Boot.Command("tap More/Quad");
		Assert.EndsWith("energy 3", Boot.Command("tap NotEnergy/Video/Quad"));

		foreach (string line in new[] { "tap Links/PromoCodes/Quad", "type PromoCodePopUp(Clone)/PromoCode/PromoCodeQuad/Code GIFT", "tap PromoCodePopUp(Clone)/Send/Quad",
			"tap TapToStart/Quad", "tap Worlds/Quad", "tap LevelButton(Clone)/Quad", "tap PlayWindow/Play/Quad", "tap NavesWindow/1/Quad" })
			Boot.Command(line);
		Assert.Contains("Hangar/PriceWindow/PriceWindowQuad/Price: 1200", Boot.Command("screen"));
		Boot.Command("tap GetItButton/Quad");
		Assert.StartsWith("[Menu Naves] Username: kohins 300,", Boot.Command("tap PopUpBuyWarning/YesButton/Quad"));
		Assert.True(UserInfoManager.Instance.GetNaveInfo("01").avaliable);
	}
}
