/*
 * Plays the circuit editor from the start: slot creation and naming, environment and scenery
 * choice, placing pieces, buying pieces, saving and the slot view. Results are checked in
 * TracksManager's circuit, the piece stock in UserInfoManager, CircuitSlotManager and the
 * decrypted slot file. The constructor and Dispose switch EngineLoop.ThrowExceptions on and off
 * around each test, so an exception in the loop fails that test. The internal helpers (Play,
 * ToEditor, Add, Pick, BuildLoop) build on one another, and ToEditor returns the data folder so a
 * test can restart on it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J20-J25: the circuit editor played from the start: slots, environment, building, buying, saving, slot view.</summary>
public class EditorTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards, so the flag is on only
	/// while this class's tests run.
	/// </summary>
	public EditorTests() { EngineLoop.ThrowExceptions = true; }
	public void Dispose() { EngineLoop.ThrowExceptions = false; }

	/// <summary>
	/// Returns the reply of the last command so a caller can end with "screen" and inspect it; a
	/// reply starting with "nothing" or "no text" fails, and the assertion shows the command and
	/// the reply.
	/// </summary>
	internal static string Play(params string[] lines)
	{
		string said = "";
		foreach (string line in lines)
		{
			said = Boot.Command(line);
			Assert.False(said.StartsWith("nothing") || said.StartsWith("no text"), line + ": " + said);
		}
		return said;
	}

	/// <summary>
	/// The text typed is whatever the caller appends after NameField, as in NameField + " MyLoop";
	/// NameField alone types an empty name.
	/// </summary>
	internal const string NameField = "type Slots/SlotNameCreator/CircuitName/CircuitNameQuad/CircuitName", NameOk = "tap Slots/SlotNameCreator/Ok/Quad";
	internal static string NewIn(int slot) { return "tap Slots/" + slot + "/SlotButton/SlotEmpty/NewCircuit/Quad"; }
	internal static string Tool(string name) { return "tap EditorManager/Tools/" + name + "/Quad"; }
	internal static readonly string[] SaveAndExit = { Tool("SaveExit"), "tap EditorManager/SaveMenu/Yes/Quad" };

	/// <summary>From the start to the editor of slot 1, a new circuit "MyLoop", its start piece placed.</summary>
	internal static string ToEditor(string data = null)
	{
		// A new folder is used unless one is passed in, which lets a test prepare the folder
		// first.
		data = data ?? StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Play("tap EditorButton/Quad", NewIn(1),
			NameField + " MyLoop", NameOk,
			"tap EnvironmentsSlots/1/EnvironmentButton/EnvironmentButtonQuad", "tap GUI/Asset/SelectButton/SelectButton/Quad", "tapat Board 1010 1010");
		return data;
	}

	/// <summary>Taps the pieces in their gallery (opened first if it is closed).</summary>
	internal static void Add(string gallery, params string[] pieces)
	{
		// GameObject.Find returns only active objects, so a closed gallery gives null and its
		// banner is tapped to open it.
		if (GameObject.Find("EditorManager/Galleries/" + gallery) == null)
			Play("tap EditorManager/Banner/" + gallery + "/Quad");
		foreach (string piece in pieces)
			Play("tap EditorManager/Galleries/" + gallery + "/" + piece);
	}

	/// <summary>Taps a button of an editor panel (materials, fences, traps, heights), opened first if it is closed.</summary>
	internal static void Pick(string panel, string button)
	{
		if (GameObject.Find("EditorManager/Galleries/" + panel) == null)
			Play("tap EditorManager/Banner/" + panel + "/Quad");
		Play("tap EditorManager/Galleries/" + panel + "/" + button + "/Quad");
	}

	/// <summary>
	/// With the start piece, two right curves, straights of two and one, and two more right curves
	/// close a loop.
	/// </summary>
	internal static void BuildLoop()
	{
		Add("Curves", "t_c_r90_m_a", "t_c_r90_m_a");
		Add("Straights", "t_r_l2_a", "t_r_l1_a");
		Add("Curves", "t_c_r90_m_a", "t_c_r90_m_a");
	}

	static string[] Circuit() { return TracksManager.Instance.circuit_tracks.Select(t => t.getName()).ToArray(); }
	static int Stock(string piece) { return UserInfoManager.Instance.GetTrack(piece).num; }

	[Fact]
	public void J22_AClosedCircuitBuiltPieceByPiece()
	{
		ToEditor();
		Assert.Equal(new[] { "t_r_l6_salida" }, Circuit());
		BuildLoop();

		Assert.Equal(new[] { "t_r_l6_salida", "t_c_r90_m_a", "t_c_r90_m_a", "t_r_l2_a", "t_r_l1_a", "t_c_r90_m_a", "t_c_r90_m_a" }, Circuit());
		Assert.True(TracksManager.Instance.isClosed());
		// Four curves are used, so stock falls to 4, and the gallery label shows the same number.
		Assert.Equal(4, Stock("t_c_r90_m_a"));
		Assert.Contains("EditorManager/Galleries/Curves/t_c_r90_m_a: 4", Play("screen"));
	}

	[Fact]
	public void J22_FencesMaterialsTrapsAndHeightsGoOnTheSelectedPieceAndDeleteRefunds()
	{
		ToEditor();
		// Heights button 1 raises the selected start piece to tile height 1.
		Pick("Heights", "1");
		Assert.Equal(1, TracksManager.Instance.getBoard().getTilexyz(GameObject.Find("t_r_l6_salida").transform.position).y);
		Add("Straights", "t_r_l1_a", "t_r_l2_a");
		// Prev selects the first straight (circuit index 1); each panel's button then applies to
		// it.
		Play(Tool("Prev"));
		Pick("Materials", "3");
		Pick("Fences", "2");
		Pick("Traps", "1");
		Track straight = TracksManager.Instance.circuit_tracks[1];
		Assert.Equal(new[] { 2, 2, 1 }, new[] { straight.getMaterialID(), straight.getFenceID(), straight.getTrapID() });
		// Tapping trap 1 again on a piece that has it clears the trap to -1.
		Play("tap EditorManager/Galleries/Traps/1/Quad");
		Assert.Equal(-1, straight.getTrapID());

		// Delete removes the last piece, t_r_l2_a, and its stock returns to 10.
		Play(Tool("Delete"));
		Assert.Equal(new[] { "t_r_l6_salida", "t_r_l1_a" }, Circuit());
		Assert.Equal(10, Stock("t_r_l2_a"));
		Assert.Equal(9, Stock("t_r_l1_a"));
		Assert.Equal(1, EditorManager.Instance.tempTracksUsed);
	}

	[Fact]
	public void J22_TheBoardStockAndTrackLimitRefusePiecesAndAFinishEndsTheCircuit()
	{
		ToEditor();
		Add("Curves", "t_c_r90_m_a", "t_c_r90_m_a", "t_c_r90_m_a", "t_c_r90_m_a");
		// The fourth right curve would run over the start's tiles.
		Assert.Equal(4, TracksManager.Instance.getCircuitSize());
		Assert.Equal(5, Stock("t_c_r90_m_a"));

		// With no stock the straight is refused and the buy pop-up opens; the stock is then
		// restored.
		UserInfoManager.Instance.GetTrack("t_r_l1_a").num = 0;
		Add("Straights", "t_r_l1_a");
		Assert.Equal(4, TracksManager.Instance.getCircuitSize());
		Assert.NotNull(GameObject.Find("EditorManager/BuyTrackspopup"));
		UserInfoManager.Instance.GetTrack("t_r_l1_a").num = 5;

		Play(Tool("Delete"));
		// With the limit at 3 the straight is refused but the finish piece is placed, leaving the
		// circuit open.
		EditorManager.Instance.maxTracks = 3;
		Add("Straights", "t_r_l2_a", "t_r_l4_meta");
		Assert.Equal(new[] { "t_c_r90_m_a", "t_r_l4_meta" }, Circuit().Skip(2).ToArray());
		Assert.True(TracksManager.Instance.isOpen());
		EditorManager.Instance.maxTracks = 100;
		// Once a finish is placed, a further straight is refused even after the limit is raised.
		Add("Straights", "t_r_l1_a");
		Assert.Equal(4, TracksManager.Instance.getCircuitSize());
		Assert.Equal(1, Stock("t_r_l4_meta"));
	}

	[Fact]
	public void J22_ATunnelJoinsItsInAndOutPiecesAsItGrowsAndShrinks()
	{
		ToEditor();
		UserInfoManager.Instance.UpdateTrackAvaliable("t_e_Tunnel", true);
		UserInfoManager.Instance.GetTrack("t_e_Tunnel").num = 4;
		// A single tunnel shows as its In piece; a second tunnel becomes the Out piece that the
		// straight follows.
		Add("Specials", "t_e_Tunnel");
		Assert.Equal("t_e_Tunnel_In", Circuit().Last());
		Add("Specials", "t_e_Tunnel");
		Add("Straights", "t_r_l1_a");
		Assert.Equal(new[] { "t_e_Tunnel_In", "t_e_Tunnel_Out", "t_r_l1_a" }, Circuit().Skip(1).ToArray());
		// Deleting the last piece turns the Out back into a plain tunnel; two of the four tunnels
		// stay used.
		Play(Tool("Delete"));
		Assert.Equal(new[] { "t_e_Tunnel_In", "t_e_Tunnel" }, Circuit().Skip(1).ToArray());
		Assert.Equal(2, Stock("t_e_Tunnel"));
	}

	[Fact]
	public void J46_ANewPlayersFirstEditorVisitShowsTheTutorialOnce()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		// prev is the pop-up shown before the editor; text is the tutorial text box, whose message
		// number varies.
		const string prev = "TutorialWarningEditorPrev/TutorialPopUp/", text = "EditorHeights(Clone)/Background/Tutorial/TextBox/TextBoxQuad/Text: en ";
		Assert.Contains(prev + "Message: en 130", Play("tap EditorButton/Quad", NewIn(1), NameField + " MyLoop", NameOk, "screen"));
		Assert.Contains(prev + "Message: en 131", Play("tap " + prev + "Next/Quad", "screen"));
		Assert.Contains(text + "385", Play("tap " + prev + "Next/Quad", "screen"));
		Assert.Contains(text + "386", Play("tapat Board 1010 1010", "screen"));
		Assert.DoesNotContain(text, Play("tap TutorialWarningEditor/Finish/Quad", "screen"));
		Add("Straights", "t_r_l1_a");
		// Help shows the tutorial text again, and a second Help hides it.
		Assert.Contains(text + "386", Play(Tool("Help"), "screen"));
		Assert.DoesNotContain(text, Play(Tool("Help"), "screen"));

		Play(SaveAndExit);
		// After a save and a restart, neither the pop-up nor the tutorial appears, whether a slot
		// is opened or a circuit re-edited.
		Boot.StartToMenu(data);
		Assert.DoesNotContain(prev, Play("tap EditorButton/Quad", "screen"));
		Assert.DoesNotContain(text, Play("tap Slots/1/SlotButton/SlotButtonQuad", "tap EditButton/Quad", "wait 3", "screen"));
		Assert.Equal("Editor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J20_SlotsAreNamedAndUnlockedAsTheRulesSay()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		string slots = Play("tap EditorButton/Quad", "screen");
		Assert.Contains("Slots/4/SlotLocked/SlotLockedQuad/PTokens: 80", slots);
		Play(NewIn(1), NameField,
			NameOk);
		// An empty name is rejected with the invalid-name message.
		Assert.Contains("InvalidName: Invalid name", Play("screen"));
		Play("tap Slots/SlotNameCreator/Close/Quad", NewIn(1),
			NameField + " MyLoop", NameOk);
		Assert.Equal("MyLoop", CircuitSlotManager.Instance.getCircuitSlot(1).getCircuitName());
		Assert.Equal("EnvironmentSelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		Play("tap Back/Quad");
		// Slot 2 opens with Facebook (nobody signed in), slot 3 with a video, slot 4 with 80 tokens.
		Play("tap Slots/2/SlotFacebook/Quad", "tap Slots/3/SlotVideo/Quad", "tap Slots/4/SlotLocked/SlotLockedQuad");
		Assert.False(UserInfoManager.Instance.GetSlotAvaliable("1"));
		Assert.True(UserInfoManager.Instance.GetSlotAvaliable("2"));
		Assert.NotNull(GameObject.Find("Slots/BuyTokenspopup"));
		// With 100 tokens the second tap buys slot 4 for 80, leaving 20, and the flag "3" becomes
		// true.
		UserInfoManager.Instance.UpdatePlayerTokens(UserInfoManager.Instance.GetPlayerName(), 100, true);
		Play("tap Slots/4/SlotLocked/SlotLockedQuad");
		Assert.True(UserInfoManager.Instance.GetSlotAvaliable("3"));
		Assert.Equal(20, UserInfoManager.Instance.GetPlayerInfo().tokens);
	}

	/// <summary>
	/// Per piece: name, material, fence, trap and board tile, so a reopened circuit can be compared
	/// with the one that was built.
	/// </summary>
	static string[] Pieces()
	{
		return TracksManager.Instance.circuit_tracks.Select(t => t.getName() + " " + t.getMaterialID() + " " + t.getFenceID() + " " + t.getTrapID()
			+ " " + TracksManager.Instance.getBoard().getTilexyz(t.getObj().transform.position)).ToArray();
	}

	[Fact]
	public void J24_ASavedCircuitIsInItsSlotFileAndOpensAgainAsItWasBuilt()
	{
		string data = ToEditor();
		BuildLoop();
		Play(Tool("Prev"));
		Pick("Materials", "2");
		Pick("Fences", "3");
		Pick("Traps", "2");
		string[] built = Pieces();
		Play(SaveAndExit);
		Assert.Equal("SlotView", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// The slot file is decrypted with Utilities.Decrypt; material button 2 is stored as
		// material 1, while fence and trap keep 3 and 2.
		string saved = Utilities.Decrypt(File.ReadAllText(Path.Combine(data, "XML", "slot1.bin")));
		Assert.Contains("cname =\"MyLoop\"", saved);
		Assert.Contains("<track name =\"t_c_r90_m_a\" material =\"1\" trap =\"2\" fence =\"3\">", saved);

		Boot.StartToMenu(data);
		// The slot list shows the name in capitals.
		Assert.Contains("Slots/1/SlotButton/SlotButtonQuad/Name: MYLOOP", Play("tap EditorButton/Quad", "screen"));
		// Slot 3 is opened by video and given a name already in use, which is refused.
		Play("tap Slots/3/SlotVideo/Quad", NewIn(3),
			NameField + " MyLoop", NameOk);
		Assert.Contains("ExistName: A circuit with that name exists", Play("screen"));

		// Re-editing slot 1 loads the saved circuit, which must match piece for piece and still be
		// closed.
		Play("tap Slots/SlotNameCreator/Close/Quad", "tap Slots/1/SlotButton/SlotButtonQuad", "tap EditButton/Quad", "tap ReeditPopUp/Yes/Quad");
		Assert.Equal(built, Pieces());
		Assert.True(TracksManager.Instance.isClosed());
	}

	[Fact]
	public void J24_ACircuitNamedWithAnAmpersandIsInItsSlotAfterARestart()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Play("tap EditorButton/Quad", NewIn(1), NameField + " Rock&Roll", NameOk,
			"tap EnvironmentsSlots/1/EnvironmentButton/EnvironmentButtonQuad", "tap GUI/Asset/SelectButton/SelectButton/Quad", "tapat Board 1010 1010");
		Play(SaveAndExit);
		Boot.StartToMenu(data);
		// A name with an ampersand survives saving and a restart.
		Assert.Contains("Slots/1/SlotButton/SlotButtonQuad/Name: ROCK&ROLL", Play("tap EditorButton/Quad", "screen"));
	}

	[Fact]
	public void J24_LeavingWithoutSavingGivesThePiecesBackAndDropsANewCircuit()
	{
		ToEditor();
		Add("Straights", "t_r_l1_a", "t_r_l2_a");
		// Leaving without saving returns both straights to stock and removes the new circuit from
		// slot 1.
		Play(Tool("Exit"), "tap EditorManager/ExitConfirmationPopUp/Yes/Quad");
		Assert.Equal("Slots", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(10, Stock("t_r_l1_a"));
		Assert.Equal(10, Stock("t_r_l2_a"));
		Assert.Null(CircuitSlotManager.Instance.getCircuitSlot(1));
	}

	[Fact]
	public void J21_EnvironmentsAndSceneryAreBoughtAndChosenForTheCircuit()
	{
		GameServer.Server server = new GameServer.Server();
		// The promo code set on the server is redeemed through the links screen before the editor
		// is entered.
		server.Set("promo RICH 5000 20");
		Boot.StartToMenu(StartTests.NewDataFolder(), server);
		Play("tap Links/PromoCodes/Quad", "type PromoCodePopUp(Clone)/PromoCode/PromoCodeQuad/Code RICH", "tap PromoCodePopUp(Clone)/Send/Quad",
			"tap EditorButton/Quad", NewIn(1), NameField + " MyLoop", NameOk);
		// Unlocking environment 3 uses up the kohins, so environment 2 then opens the buy-kohins
		// pop-up.
		Assert.Contains("EnvironmentsSlots/3/EnvironmentButton/EnvironmentButtonQuad/Name: en 237", Play("tap EnvironmentsSlots/3/EnvironmentLocked/Quad", "screen"));
		Assert.Equal(0, UserInfoManager.Instance.GetPlayerInfo().kohins);
		Play("tap EnvironmentsSlots/2/EnvironmentLocked/Quad");
		Assert.NotNull(GameObject.Find("EnvironmentsSlots/BuyKohinspopup"));

		Play("tap EnvironmentsSlots/3/EnvironmentButton/EnvironmentButtonQuad", "key Escape");
		// Back leaves the scenery unchosen, for the environments.
		Assert.Equal("EnvironmentSelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Play("tap EnvironmentsSlots/3/EnvironmentButton/EnvironmentButtonQuad");
		// The extra scenery goes round its list over the spots.
		Assert.Equal(new[] { "Env_2_Extra_1(Clone)", "Env_2_Extra_2(Clone)", "Env_2_Extra_1(Clone)" },
			GameObject.Find("Targets/Extras").transform.Cast<Transform>().Select(spot => spot.GetChild(0).name).ToArray());
		// The next scenery costs 20; once bought and chosen the editor opens, and the slot's
		// environment asset is 0.
		Assert.Contains("GUI/Asset/Buy/BuyButtonQuad/Amount: 20", Play("tap GUI/Next/Quad", "screen"));
		Play("tap GUI/Asset/Buy/BuyButtonQuad", "tap GUI/Asset/SelectButton/SelectButton/Quad");
		Assert.Equal("Editor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(0, CircuitSlotManager.Instance.getCircuitSlot(1).getEnvironmentAssetID());
		// The chosen scenery stands on the board: no piece goes over its tiles.
		Assert.True(TracksManager.Instance.getBoard().getUsed(new Vector3(22, 0, 18)));
		Assert.False(UserInfoManager.Instance.GetEnvironmentAssetAvaliable("0", 9));
	}

	[Fact]
	public void J23_PiecesAreBoughtWithKohinsAndVideos()
	{
		ToEditor();
		string name = UserInfoManager.Instance.GetPlayerName();
		Add("Specials", "t_e_Tunnel");
		// The tunnel is not owned: its pop-up shows 200, and with no kohins the buy button opens
		// the buy-kohins pop-up.
		Assert.Contains("EditorManager/Pop-UpPiezaEditor/KohinsPrice/C/Text: 200", Play("screen"));
		Play("tap EditorManager/Pop-UpPiezaEditor/BuyButton/Quad");
		Assert.NotNull(GameObject.Find("EditorManager/BuyKohinspopup"));
		// After 350 kohins are added, the purchase gives 4 tunnels and leaves 150.
		UserInfoManager.Instance.UpdatePlayerKohins(name, 350, true);
		Play("tap EditorManager/Pop-UpPiezaEditor/BuyButton/Quad", "wait 2");
		Assert.True(UserInfoManager.Instance.GetTrack("t_e_Tunnel").avaliable);
		Assert.Equal(4, Stock("t_e_Tunnel"));
		Assert.Equal(150, UserInfoManager.Instance.GetPlayerInfo().kohins);

		UserInfoManager.Instance.GetTrack("t_r_l1_a").num = 0;
		Add("Straights", "t_r_l1_a");
		Assert.Contains("EditorManager/BuyTrackspopup/KohinsPrice/C/Text: 100", Play("screen"));
		// Plus raises the amount before buying; the remaining 150 kohins are spent and stock
		// becomes 3.
		Play("tap EditorManager/BuyTrackspopup/Plus/Quad", "tap EditorManager/BuyTrackspopup/BuyButtonCenter/Quad", "wait 2");
		Assert.Equal(3, Stock("t_r_l1_a"));
		Assert.Equal(0, UserInfoManager.Instance.GetPlayerInfo().kohins);

		UserInfoManager.Instance.GetTrack("t_r_l1_a").num = 0;
		Add("Straights", "t_r_l1_a");
		// With stock at 0, the video gives 2 pieces.
		Play("tap EditorManager/BuyTrackspopup/Video/Quad");
		Assert.Equal(2, Stock("t_r_l1_a"));
	}

	[Fact]
	public void J25_TheSlotViewShowsTheCircuitEditsItAgainAndDeletesItsFiles()
	{
		string data = ToEditor();
		Add("Straights", "t_r_l2_a");
		// Saved, then left: the slot view shows the circuit's name, creator and best-time text,
		// and the circuit is loaded for view.
		Play(Tool("Save"), "tap EditorManager/SaveMenu/Yes/Quad", Tool("Exit"),
			"tap EditorManager/ExitConfirmationPopUp/Yes/Quad");
		string screen = Play("screen");
		Assert.Contains("SlotView/CircuitWindow/CircuitName: MyLoop", screen);
		Assert.Contains("SlotView/CircuitWindow/CreatorName: Username", screen);
		Assert.Contains("SlotView/CircuitWindow/BestTime: 16:40:00", screen);
		Assert.Equal(new[] { "t_r_l6_salida", "t_r_l2_a" }, Circuit());

		// A circuit under construction opens in the editor at once.
		Play("tap EditButton/Quad");
		Assert.Equal(new[] { "t_r_l6_salida", "t_r_l2_a" }, Circuit());
		Play(Tool("Exit"), "tap EditorManager/ExitConfirmationPopUp/Yes/Quad");
		string slot = Path.Combine(data, "XML", Utilities.slotFileName + "1.bin"), ghost = Path.Combine(data, "XML", Utilities.ghostFileName + "1User.bin");
		// An empty ghost file is written so that deleting the slot can be shown to remove both
		// files.
		File.WriteAllText(ghost, "");
		Play("tap DeleteButton/Quad", "tap DeletePopUp/Yes/Quad");
		Assert.Equal("Slots", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.False(File.Exists(slot) || File.Exists(ghost));
		Assert.Null(CircuitSlotManager.Instance.getCircuitSlot(1));
		Assert.Equal(10, Stock("t_r_l2_a"));
	}
}
