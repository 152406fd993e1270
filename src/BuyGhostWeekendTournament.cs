/*
 * Shows the leader-ghost purchase button for the weekend tournament. Each frame it reads the
 * player's position and the ghost lock state from the WeekendTournamentManager found in the scene,
 * then shows or hides the button, price, new-leader badge, connection and ship objects to match.
 * When the ghost is unlocked, it also shows the first player's ship through
 * ChildElementsGUIWeekendTournament.
 */
using UnityEngine;

/// <summary>
/// se encarga del botono de compra del fantasma
/// </summary>
public class BuyGhostWeekendTournament : MonoBehaviour {
	//textos GUI y cosas asi 
	public TextMesh GhostText;
	public TextMesh UnlockText;
	public GameObject ButtonQuad;
	public GameObject NewLeader;
	public GameObject Price;
	public GameObject Ships;
	public GameObject Connection;
	//manager y boton
	private WeekendTournamentManager WTM;
	private ButtonScriptQuad button;

	/// <summary>
	/// Both lookups run in Awake so they exist before Update first reads WTM. Update assumes a
	/// WeekendTournamentManager is in the scene.
	/// </summary>
	void Awake(){
		button = GetComponent<ButtonScriptQuad>();
		WTM = FindObjectOfType<WeekendTournamentManager>();
	}
	
	// Use this for initialization
	void Start () {
		// Runs once, so the label keeps the language that was active when the object started.
		GhostText.text = "#1  " + LanguageManager.Instance.getText (326).ToUpper ();
	}
	
	// Update is called once per frame
	void Update () {
	//activacion o desactivacion de los objetos GUI
		if(WTM.GetCurrentTournament() != null){
			int position = WTM.GetCurrentTournament().player.position;
			// && binds tighter than ||, so the purchase UI is hidden when the player is in
			// positions 1–3 or when there are no participants. For example, position 2 hides it,
			// and position 5 with 10 participants reaches the switch. Position 0 also reaches the
			// switch unless there are no participants.
			if(position > 0 && position <= 3 || WTM.GetCurrentTournament().GetParticipants() == 0){
				ButtonQuad.SetActive(false);
				NewLeader.SetActive(false);
				Connection.SetActive(false);
				Price.SetActive(false);
				Ships.SetActive(false);
				Connection.SetActive(false);
			}else{
				// Any lock value other than these three cases leaves the objects as the previous
				// frame set them.
				switch(WTM.GetCurrentTournament().player.firstGhostLock){
					case LeaderGhostLock.unlocked:
						button.isButton = false;
						UnlockText.text = LanguageManager.Instance.getText (503).ToUpper();
						NewLeader.SetActive(false);
						Connection.SetActive(true);
						Price.SetActive(false);
						ButtonQuad.SetActive(true);
						Ships.SetActive(true);
						if(!string.IsNullOrEmpty(WTM.firstPlayer.ship)){
							// The ship name is parsed case-insensitively into a Naves index. A
							// name that is not a Naves member makes Enum.Parse throw.
							int num = (int)System.Enum.Parse(typeof(Naves), WTM.firstPlayer.ship, true);
							Ships.GetComponent<ChildElementsGUIWeekendTournament>().ActivateElement(num);
						}
						button.isSelected = true;
						button.desactivable = true;
						break;
					// Locked and outdated differ only in NewLeader. Both make the quad a
					// clickable, deselected button with the price shown.
					case LeaderGhostLock.locked:
						ButtonQuad.SetActive(true);
						button.isButton = true;
						UnlockText.text = LanguageManager.Instance.getText (479).ToUpper();
						NewLeader.SetActive(false);
						Price.SetActive(true);
						Connection.SetActive(false);
						Ships.SetActive(false);
						button.isSelected = false;
						button.desactivable = false;
						break;
					case LeaderGhostLock.outdated:
						ButtonQuad.SetActive(true);
						button.isButton = true;
						UnlockText.text =  LanguageManager.Instance.getText (478).ToUpper();
						NewLeader.SetActive(true);
						Price.SetActive(true);
						Connection.SetActive(false);
						Ships.SetActive(false);
						button.isSelected = false;
						button.desactivable = false;
						break;
				}
			}
		}
	}
}
