/*
 * Tests the QR round trip of a circuit through the game's command driver. ShareALoop builds, saves
 * and shares a loop in the editor. Picture writes a PNG that the "picture" command offers to the
 * camera or the gallery, and SameCircuit compares the circuit that was made with the one read
 * back. Each test starts from a fresh data folder from StartTests.NewDataFolder. The last test
 * calls the code translator directly, once under a German culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CielaSpike.Unity.Barcode;
using UnityEngine;
using Xunit;

/// <summary>J30-J32: a circuit's QR code made, shared as a picture and read back by the camera and the gallery.</summary>
public class QRTests : IDisposable
{
	/// <summary>
	/// xUnit builds one instance per test, so each test turns on EngineLoop.ThrowExceptions here,
	/// and Dispose turns it off again.
	/// </summary>
	public QRTests() { EngineLoop.ThrowExceptions = true; }
	/// <summary>
	/// The platform is put back because J30_OnAMobile sets Android, and later tests in the same
	/// process would otherwise run as a mobile.
	/// </summary>
	public void Dispose() { EngineLoop.ThrowExceptions = false; Application.platform = RuntimePlatform.LinuxPlayer; }

	/// <summary>
	/// Used to check where a scan or a gallery pick has left the player.
	/// </summary>
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

	/// <summary>A closed circuit with a material, fence and trap, saved in slot 1 and shared from its QR view.</summary>
	static CircuitSlot ShareALoop(string data)
	{
		// The given data folder becomes the editor's profile; the loop then gets the second entry
		// of both Materials and Traps.
		EditorTests.ToEditor(data);
		EditorTests.BuildLoop();
		EditorTests.Pick("Materials", "2");
		EditorTests.Pick("Traps", "2");
		// After save and exit, ShareButton opens the share view, whose screen dump must name the
		// circuit MyLoop.
		EditorTests.Play(EditorTests.SaveAndExit);
		EditorTests.Play("tap ShareButton/Quad");
		string view = EditorTests.Play("screen");
		Assert.Contains("InfoWindowQuad/CircuitName: MyLoop", view);
		Assert.Contains("InfoWindowQuad/EnvName: en 235", view);
		// The inner share button does the sharing, and the first test reads the shared file's
		// location from Application.lastURL.
		EditorTests.Play("tap Share/ShareButton/Quad");
		// Slot 1 is where the editor saved the loop, and callers compare it with what each scan
		// produces.
		return CircuitSlotManager.Instance.getCircuitSlot(1);
	}

	static string Picture(string text)
	{
		// With null text this is a blank 64x64 texture with no code in it; otherwise it is a
		// 256x256 QR of the text, made by the CielaSpike barcode encoder.
		Texture2D picture = text == null ? new Texture2D(64, 64) : Barcode.GetEncoder(BarcodeType.QRCode).Encode(text, 256, 256).GetTexture();
		// A fresh folder for each picture keeps the two pictures of the no-circuit test in
		// separate files.
		string file = Path.Combine(StartTests.NewDataFolder(), "picture.png");
		File.WriteAllBytes(file, picture.EncodeToPNG());
		return file;
	}

	static void SameCircuit(CircuitSlot made, CircuitSlot read)
	{
		Assert.True(CircuitSlotManager.Instance.isSameTracks(made, read));
		// Comparing name and creator as one array gives a single failure message that shows both
		// pairs.
		Assert.Equal(new[] { made.getCircuitName(), made.getCreatorName() }, new[] { read.getCircuitName(), read.getCreatorName() });
		Assert.Equal(made.getBestTimes(), read.getBestTimes());
	}

	[Fact]
	public void J30_J31_J32_ASharedQRPictureGivesTheSameCircuitToTheCameraAndTheGallery()
	{
		CircuitSlot made = ShareALoop(StartTests.NewDataFolder());
		string shared = Application.lastURL.Replace("file://", "");
		Assert.True(File.Exists(shared));

		// The new data folder has empty slots, so the scan has to recreate slot 1 rather than find
		// the saved one.
		Boot.StartToMenu(StartTests.NewDataFolder());
		// The picture is offered first, then the QR camera button on the empty slot 1 scans it;
		// three seconds let the scan finish and the scene change.
		EditorTests.Play("picture " + shared, "tap EditorButton/Quad", "tap Slots/1/SlotButton/SlotEmpty/QRCam/Quad", "wait 3");
		Assert.Equal("SlotView", Scene());
		SameCircuit(made, CircuitSlotManager.Instance.getCircuitSlot(1));
		// The slot state is stored as an sbyte, hence the cast on QR_SCANNED.
		Assert.Equal((sbyte)CircuitSlotState.QR_SCANNED, CircuitSlotManager.Instance.getCircuitSlot(1).getSlotState());

		Boot.StartToMenu(StartTests.NewDataFolder());
		// In the gallery flow the picture is offered after the gallery opens, and key J completes
		// the pick.
		EditorTests.Play("tap EditorButton/Quad", "tap Slots/QRGallery/Quad", "picture " + shared, "key J");
		Assert.Equal("SlotView", Scene());
		SameCircuit(made, CircuitSlotManager.Instance.getCircuitSlot(1));
	}

	[Fact]
	public void J31_J32_APictureWithNoCircuitCodeLeavesTheSlotsAsTheyWere()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		EditorTests.Play("tap EditorButton/Quad");
		// Both kinds of failure are tried: a picture with no QR code at all and a QR whose text is
		// not a circuit code.
		foreach (string picture in new[] { Picture(null), Picture("a QR that holds no circuit") })
		{
			EditorTests.Play("picture " + picture, "tap Slots/1/SlotButton/SlotEmpty/QRCam/Quad", "wait 3");
			// A failed camera scan stays in QRScene instead of moving on to SlotView.
			Assert.Equal("QRScene", Scene());
			EditorTests.Play("tap Back/Quad", "tap Slots/QRGallery/Quad", "picture " + picture, "key J");
			Assert.Equal("QRGallery", Scene());
			// Back returns to the slot list, so the next picture starts from the same place.
			EditorTests.Play("tap Back/Quad");
		}
		Assert.Null(CircuitSlotManager.Instance.getCircuitSlot(1));
		// No slot file in the XML folder shows that a failed read writes nothing to disk.
		Assert.Empty(Directory.GetFiles(Path.Combine(data, "XML"), "slot*"));
	}

	[Fact]
	public void J30_OnAMobileTheQRIsMadeFromTheSlotFileWhereItWasSaved()
	{
		string data = StartTests.NewDataFolder();
		EditorTests.ToEditor(data);
		EditorTests.Add("Straights", "t_r_l4_meta");
		// Android is set only after the circuit is built, so only the save and the share take the
		// mobile path.
		Application.platform = RuntimePlatform.Android;
		EditorTests.Play(EditorTests.SaveAndExit);
		EditorTests.Play("tap ShareButton/Quad");
		// On mobile the save lands in slot1.bin at the data folder's root, and QRCreator's text
		// holds the circuit's name.
		Assert.True(File.Exists(Path.Combine(data, "slot1.bin")));
		Assert.Contains("c$MyLoopr$Username", UnityEngine.Object.FindObjectOfType<QRCreator>().myXMLModified);

		// With the slot file gone the view still shows the circuit, with no code made.
		File.Delete(Path.Combine(data, "slot1.bin"));
		// Leaving and reopening the share view makes QRCreator build again, this time from the
		// missing file.
		EditorTests.Play("tap Back/Quad", "tap ShareButton/Quad");
		Assert.Contains("InfoWindowQuad/CircuitName: MyLoop", EditorTests.Play("screen"));
		Assert.Null(UnityEngine.Object.FindObjectOfType<QRCreator>().myXMLModified);
	}

	[Fact]
	public void J31_ACodeCarriesAsManyTimesAsItsSlotHeld()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		// The translator is called directly, without the camera, and fills slot 1 of the fresh
		// profile.
		QRUtilitiesManager.Instance.DalremexQRXMLTranslate("v$2n$1c$Oner$Bod$1/01/2020s$1e$0a$-1p$0t$83.5x$20y$0z$20g$0$$030$ma$ta$fb$$@");
		Assert.Equal(new[] { 83.5f }, CircuitSlotManager.Instance.getCircuitSlot(1).getBestTimes());
		QRUtilitiesManager.Instance.DalremexQRXMLTranslate("v$2n$2c$Sixr$Bod$1/01/2020s$1e$0a$-1p$0t$90t$80t$70t$60t$50t$40x$20y$0z$20g$0$$031$ma$ta$fb$$@");
		// The slot selected (the first code's) takes the second.
		Assert.Equal(new[] { 40f, 50f, 60f, 70f, 80f }, CircuitSlotManager.Instance.getCircuitSlot(1).getBestTimes());
		// The second code's tracks also replace the first's, leaving one track named t_r_l2_a.
		Assert.Equal("t_r_l2_a", CircuitSlotManager.Instance.getCircuitSlot(1).getTracksData().Single().trackName);

		// A device that writes a comma for decimals reads a code's dot as one.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes a comma for decimals, so parsing with the current culture would misread
		// 83.5; the finally puts the culture back for other tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { QRUtilitiesManager.Instance.DalremexQRXMLTranslate("v$2n$1c$Oner$Bod$1/01/2020s$1e$0a$-1p$0t$83.5x$20y$0z$20g$0$$030$ma$ta$fb$$@"); }
		finally { CultureInfo.CurrentCulture = culture; }
		// Getting the same 83.5 shows the time was read without depending on the culture.
		Assert.Equal(new[] { 83.5f }, CircuitSlotManager.Instance.getCircuitSlot(1).getBestTimes());
	}
}
