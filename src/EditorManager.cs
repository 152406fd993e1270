using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton of the "Editor" scene. Its children are the editor's pop-ups, found by name:
/// "SaveMenu", "SaveExitMenu", "ExitConfirmationPopUp", "WarningPopUp", "SaveAnimation" (with a
/// TimerAlive), "Pop-UpPiezaEditor", "BuyTrackspopup", "BuyKohinspopup", "BuyTokenspopup", and
/// "Galleries", whose children are the panels opened by the banner buttons of the same name (the
/// piece galleries among them carry a Galeria). It keeps the editing session's counters: pieces
/// placed since the last save and pieces given back from the saved circuit.
/// </summary>
public class EditorManager : MonoBehaviour
{
	private static EditorManager _instance;

	public int maxTracks;
	// Pieces placed since the circuit was last saved.
	public int tempTracksUsed = 0;
	// Pieces of the saved circuit deleted (and given back to the stock) since the last save.
	public List<string> tempTracksRecovered = new List<string>();
	public bool bSalidaPuesta;
	// Set when the player saves in order to leave the editor.
	public bool wantExit = false;
	// Pieces-in-circuit bar, shown while a piece gallery is open.
	public GameObject numTracksBar;

	private string trackToBuy = string.Empty;
	private int amountToBuy;

	public static EditorManager Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = GetComponent<EditorManager>();
		maxTracks = TracksManager.Instance.maxNumTracks;
	}

	void Start()
	{
		// SelectTrack has built the slot's circuit in Awake; an empty one starts by placing the
		// start piece.
		modePlaceSalida(TracksManager.Instance.getCircuitSize() == 0);
	}

	public void setTrackToBuy(string s)
	{
		trackToBuy = s;
	}

	public string getTrackToBuy()
	{
		return trackToBuy;
	}

	public void setAmountToBuy(int a)
	{
		amountToBuy = a;
	}

	public int getAmountToBuy()
	{
		return amountToBuy;
	}

	public void activateSaveMenu(bool b)
	{
		transform.FindChild("SaveMenu").gameObject.SetActive(b);
	}

	public void activateSaveExitMenu(bool b)
	{
		transform.FindChild("SaveExitMenu").gameObject.SetActive(b);
	}

	public void activateExitConfirmationPopUp(bool b)
	{
		transform.FindChild("ExitConfirmationPopUp").gameObject.SetActive(b);
	}

	public void activateWarningPopUp(bool b)
	{
		transform.FindChild("WarningPopUp").gameObject.SetActive(b);
	}

	public void executeSaveAnimation()
	{
		GameObject anim = transform.FindChild("SaveAnimation").gameObject;
		anim.SetActive(true);
		anim.GetComponent<TimerAlive>().setTimer();
	}

	/// <summary>
	/// b true while the start piece is still to be placed (MousePlaneTile places it).
	/// </summary>
	public void modePlaceSalida(bool b)
	{
		bSalidaPuesta = !b;
	}

	/// <summary>
	/// Moves the start piece, the only piece of the circuit, to board height level h.
	/// </summary>
	public void HeightSalida(int h)
	{
		Board board = TracksManager.Instance.getBoard();
		Transform salida = TracksManager.Instance.getCircuitTrack(0).getObj().transform;
		Vector3 pos = salida.position;
		pos.y += (h - board.getTilexyz(pos).y) * board.getTileUpSize();
		TracksManager.Instance.modifySalidaTrack(pos, salida.rotation);
		TracksManager.Instance.setActualHeight(h);
	}

	/// <summary>
	/// Leaving without saving: the pieces given back from the saved circuit are taken from the
	/// stock again, since the saved circuit keeps them.
	/// </summary>
	public void resetTracksRecover()
	{
		foreach (string track in tempTracksRecovered)
		{
			UserInfoManager.Instance.GetTrack(track).num--;
		}
		eraseTracksRecover();
		tempTracksUsed = 0;
	}

	/// <summary>
	/// After a save the pieces given back stay in the stock.
	/// </summary>
	public void eraseTracksRecover()
	{
		tempTracksRecovered.Clear();
	}

	/// <summary>
	/// With a name, opens the panel of that name under "Galleries" if b (closing the others) or
	/// closes it; without, only refreshes. Piece buttons that cannot be attached to the end of the
	/// circuit are faded (alpha 0.3), and the pieces bar shows while a piece gallery is open.
	/// </summary>
	public void updatesGalleries(string s = null, bool b = false)
	{
		Transform galleries = transform.FindChild("Galleries");
		if (s != null)
		{
			foreach (Transform g in galleries)
			{
				g.gameObject.SetActive(b && g.name == s);
			}
		}

		Transform lastFin = TracksManager.Instance.getLastTrack().getObj().transform.FindChild("fin");
		bool pieceGalleryOpen = false;
		foreach (Galeria g in galleries.GetComponentsInChildren<Galeria>(true))
		{
			pieceGalleryOpen |= g.gameObject.activeSelf;
			foreach (GameObject button in g.TrackButtons)
			{
				bool valid = TracksManager.Instance.isValidTrackonBoard(TracksManager.Instance.getTrack(button.name), lastFin);
				button.GetComponent<ButtonScript>().alpha = valid ? 1f : 0.3f;
			}
		}
		numTracksBar.SetActive(pieceGalleryOpen);
	}

	public void offGalleries()
	{
		foreach (Transform g in transform.FindChild("Galleries"))
		{
			g.gameObject.SetActive(false);
		}
		numTracksBar.SetActive(false);
	}

	public void updateTrapsButtons()
	{
		selectButtons(4, 3, TracksManager.Instance.getActualTrack().getTrapID().ToString());
	}

	public void updateFenceButtons()
	{
		selectButtons(2, 31, TracksManager.Instance.getActualTrack().getFenceID().ToString());
	}

	/// <summary>
	/// Material buttons are numbered from 1, so material 0 is button "1".
	/// </summary>
	public void UpdateMaterialButtons()
	{
		selectButtons(3, 2, (TracksManager.Instance.getActualTrack().getMaterialID() + 1).ToString());
	}

	/// <summary>
	/// Selects, among the editor's buttons of the given type (ButtonScriptQuad and ButtonScript
	/// number them differently), the one named selectedName and deselects the others.
	/// </summary>
	private void selectButtons(int quadType, int scriptType, string selectedName)
	{
		foreach (ButtonScriptQuad button in GetComponentsInChildren<ButtonScriptQuad>(true))
		{
			if (button.buttonType == quadType)
				button.isSelected = button.name == selectedName;
		}
		foreach (ButtonScript button in GetComponentsInChildren<ButtonScript>(true))
		{
			if (button.buttonType == scriptType)
				button.isSelected = button.name == selectedName;
		}
	}
}
