/*
 * Shows a race-start banner one second after the scene starts. The banner is either a standard
 * text message or a tournament panel filled with the player's and the rivals' standings. Awake
 * creates the tournament panel from Resources and hides both panels. Start picks the panel and
 * sets the standard message text for the current mode. Update reveals the chosen panel once and,
 * after 7 seconds, hides only the tournament panel, so the standard message stays on screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTypeRacingIndication : MonoBehaviour
{
	private TextMesh text;

	public GameObject StandarMessage;

	private GameObject TournamentMessage;

	private bool act;

	private int state;

	private float timer;

	private bool tournament;

	private void Awake()
	{
		// The panel is parented under this object so it moves with it, and it stays hidden until
		// Update reveals it.
		TournamentMessage = Object.Instantiate(Resources.Load("WeekendTournament/TournamentRaceStart")) as GameObject;
		TournamentMessage.transform.parent = base.transform;
		StandarMessage.SetActive(value: false);
		TournamentMessage.SetActive(value: false);
	}

	private void Start()
	{
		// The tournament panel needs both a tournament match and a TournamentMatchLevel. Otherwise
		// the text is set below, and if no branch matches, the text keeps the prefab's value.
		if (LevelsManager.Instance.isATournamentMatch() && LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel)
		{
			tournament = true;
			return;
		}
		// The label must be the first child of StandarMessage's first child; changing that
		// hierarchy breaks this lookup.
		text = StandarMessage.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>();
		if (CircuitSlotManager.Instance.bIsOngoingInProgress)
		{
			text.text = LanguageManager.Instance.getText(241);
		}
		else if (OnlineSlotManager.Instance.bIsASetForPlaying)
		{
			text.text = LanguageManager.Instance.getText(241);
		}
		else if (LevelsManager.Instance.isOnSession())
		{
			// Daily challenges and every level other than "0_1" show the translated name of the
			// level's game-rules class. Only a non-daily "0_1" level uses text 85.
			if (LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge || LevelsManager.Instance.getLevelSelected().getUniqueName() != "0_1")
			{
				text.text = LanguageManager.Instance.translateGameMode(LevelsManager.Instance.getLevelSelected().gamerulesData.className.ToUpper());
			}
			else
			{
				text.text = LanguageManager.Instance.getText(85);
			}
		}
	}

	private void Update()
	{
		// timer counts from scene start and is never reset, so the reveal below can happen only
		// once.
		timer += Time.deltaTime;
		// act limits activation and SetTournamentInfoGUI to the first frame past 1 second.
		if ((double)timer > 1.0 && !act)
		{
			if (tournament)
			{
				TournamentMessage.SetActive(value: true);
				SetTournamentInfoGUI();
			}
			else
			{
				StandarMessage.SetActive(value: true);
			}
			act = true;
		}
		// Past 7 seconds this runs every frame, so SetActive(false) is called again each frame.
		if (!((double)timer > 7.0) || !act)
		{
			return;
		}
		if (tournament)
		{
			TournamentMessage.SetActive(value: false);
		}
	}

	/// <summary>
	/// Orders rivals by ascending position, so position 1 is placed in slot Ghost0.
	/// </summary>
	private int CompareRivalsPosSort(TournamentRival r1, TournamentRival r2)
	{
		if (r1.position >= r2.position)
		{
			return 1;
		}
		return -1;
	}

	private void SetTournamentInfoGUI()
	{
		WeekendTournamentManager tournamentManager = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
		TournamentPlayer player = tournamentManager.GetCurrentTournament().player;
		Transform barPlayer = TournamentMessage.transform.FindChild("BarPlayer");
		TextMesh posText = barPlayer.FindChild("BarPlayerQuad").FindChild("Pos").GetComponent<TextMesh>();
		TextMesh nameText = barPlayer.FindChild("BarPlayerQuad").FindChild("Name").GetComponent<TextMesh>();
		int position = player.position;
		// A position of 0 or less shows blank text; position 3 shows "# 3".
		if (position > 0)
		{
			posText.text = "# " + position;
		}
		else
		{
			posText.text = string.Empty;
		}
		nameText.text = UserInfoManager.Instance.GetPlayerName();
		// First place gets the gold colour and the UV band 0.668–0.832. Every other position gets
		// the pale blue colour and the band 0.836–1.
		if (player.position == 1)
		{
			barPlayer.GetComponent<ButtonScriptQuad>().normalUVini = new Vector2(0f, 0.668f);
			barPlayer.GetComponent<ButtonScriptQuad>().normalUVfin = new Vector2(1f, 0.832f);
			nameText.color = (posText.color = new Color(1f, 0.8039f, 0.05f));
		}
		else
		{
			barPlayer.GetComponent<ButtonScriptQuad>().normalUVini = new Vector2(0f, 0.836f);
			barPlayer.GetComponent<ButtonScriptQuad>().normalUVfin = new Vector2(1f, 1f);
			nameText.color = (posText.color = new Color(0.878f, 0.949f, 1f));
		}
		NaveSelectionManager instance = NaveSelectionManager.Instance;
		List<KeyValuePair<int, int>> navesSeleccionadas = instance.navesSeleccionadas;
		// The player's ship icon comes from the key of the first entry in the selected-ships list.
		barPlayer.FindChild("Ships").GetComponent<ChildElementsGUIWeekendTournament>().ActivateElement(navesSeleccionadas[0].Key);
		// All three ghost slots start hidden, and the loop re-enables Ghost0 to Ghost(n-1), one
		// slot per rival.
		TournamentMessage.transform.FindChild("Ghost0").gameObject.SetActive(value: false);
		TournamentMessage.transform.FindChild("Ghost1").gameObject.SetActive(value: false);
		TournamentMessage.transform.FindChild("Ghost2").gameObject.SetActive(value: false);
		List<TournamentRival> list = new List<TournamentRival>(tournamentManager.GetMatch().rivals);
		list.Sort(CompareRivalsPosSort);
		for (int i = 0; i < list.Count; i++)
		{
			TournamentMessage.transform.FindChild("Ghost" + i).gameObject.SetActive(value: true);
			TournamentRival tournamentRival = list[i];
			Transform ghost = TournamentMessage.transform.FindChild("Ghost" + i);
			posText = ghost.FindChild("Ghost" + i + "Quad").FindChild("Pos").GetComponent<TextMesh>();
			nameText = ghost.FindChild("Ghost" + i + "Quad").FindChild("Name").GetComponent<TextMesh>();
			if (tournamentRival.position == 1)
			{
				ghost.GetComponent<ButtonScriptQuad>().normalUVini = new Vector2(0f, 0.668f);
				ghost.GetComponent<ButtonScriptQuad>().normalUVfin = new Vector2(1f, 0.832f);
				nameText.color = (posText.color = new Color(1f, 0.8039f, 0.05f));
			}
			else
			{
				ghost.GetComponent<ButtonScriptQuad>().normalUVini = new Vector2(0f, 0.836f);
				ghost.GetComponent<ButtonScriptQuad>().normalUVfin = new Vector2(1f, 1f);
				nameText.color = (posText.color = new Color(0.878f, 0.949f, 1f));
			}
			position = tournamentRival.position;
			if (position > 0)
			{
				posText.text = "# " + tournamentRival.position;
			}
			else
			{
				posText.text = string.Empty;
			}
			nameText.text = tournamentRival.name;
			// The rival's ship name is parsed into Naves without regard to case, and its numeric
			// value picks the ship element to activate.
			int childIndex = (int)System.Enum.Parse(typeof(Naves), tournamentRival.ship, ignoreCase: true);
			ghost.FindChild("Ships").GetComponent<ChildElementsGUIWeekendTournament>().ActivateElement(childIndex);
			// A profile picture is requested only when the rival has a non-empty id.
			if (!string.IsNullOrEmpty(tournamentRival.facebook_id))
			{
				ghost.FindChild("facebook_mark").GetComponent<FacebookPic>().SetPicFromFBID(tournamentRival.facebook_id);
			}
		}
	}
}
