/*
 * Runs an elimination race: once the leading racer is past lap 1, a countdown runs each frame, and
 * when it drops below zero the last-placed racer is removed and the countdown restarts. Start
 * clones one countdown label per player from a template. LateUpdate drives the timer and the rank
 * labels. EliminatePlayer hides the vehicle, shows the win or lose messages and calls EndGame when
 * the race is decided.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SurvivalTeleportRace : SingleRace {

	public float eliminationTime = 15;
	public TextMesh eliminationTimeGUI;
	/// <summary>
	/// Seconds left in the current countdown, reset to eliminationTime after each elimination.
	/// </summary>
	public float actualEliminationTime;

    /// <summary>
    /// Counts eliminated human racers; the game ends when it reaches GRData.numPlayers.
    /// </summary>
    private int numNonIAEliminated;

    private List<TextMesh> eliminationTimeGUIList = new List<TextMesh>();

    public override void Awake()
    {
        base.Awake();

        this.actualEliminationTime = this.eliminationTime;
    }

    protected override void Start() {
		base.Start();
        

        for (int i = 0; i < GRData.numPlayers; i++)
        {
            // The template's text is set before each clone, so every copy starts showing the full
            // countdown.
            this.eliminationTimeGUI.text = this.actualEliminationTime.ToString();
            this.eliminationTimeGUIList.Add(Instantiate(this.eliminationTimeGUI.gameObject).GetComponent<TextMesh>());
            // Each clone sits 5000 units higher per index, so player 2 is at y + 10000.
            this.eliminationTimeGUIList[i].transform.position += new Vector3(0, (5000 * i), 0);
        }

    }

    public override void LateUpdate() {
		base.LateUpdate();

		if (this.gameStart && RacerManager.Instance.getFirstRacer().getLap() > 1 && !this.gameEnd) {
			actualEliminationTime -= Time.deltaTime;
			if (actualEliminationTime < 0) {

				// Decremented before the rank labels update, so survivors see the reduced field
				// size.
				this.totalNumPlayers--;

                for (int i = 0; i < GRData.numPlayers; i++)
                {
                    Racer racer = RacerManager.Instance.getRacer(i);
                    if (!racer.isEliminated())
                    {
                        this.rankGUI[i].UpdatePosition(racer.getRank() + 1, this.totalNumPlayers, true);
                    }
                    
                }

                this.actualEliminationTime = this.eliminationTime;
				EliminatePlayer();

			}

            for (int i = 0; i < GRData.numPlayers; i++)
            {
                Racer racer = RacerManager.Instance.getRacer(i);
                if (!racer.isEliminated())
                {
                    // The cast truncates, so 0.9 seconds displays as 0.
                    this.eliminationTimeGUIList[i].text = ((int)actualEliminationTime).ToString();
                }
                    
            }
        }
	}

	private void EliminatePlayer() {
		Racer racerEliminated = RacerManager.Instance.getLastRacer ();

		if (!racerEliminated.isIA()) {
            this.numNonIAEliminated++;
            int id = racerEliminated.getID();
            StartCoroutine(this.ShowMessage("Finish", 1f, 1f, racerEliminated, true));
            StartCoroutine(this.ShowMessage("You Lose", 2.2f, 1f, racerEliminated, true));
            this.rankGUI[id].ResetPosition();
        }
        else if (this.totalNumPlayers == 1) {
            int id = RacerManager.Instance.getFirstRacer().getID();
            StartCoroutine(this.ShowMessage("Finish", 1f, 1f, RacerManager.Instance.getRacer(id), true));
            StartCoroutine(this.ShowMessage("You Win", 2.2f, 1f, RacerManager.Instance.getRacer(id), true));
        }

		// EndGame only flags the end; the racer below is still deactivated and marked eliminated.
		if (GRData.numPlayers == this.numNonIAEliminated || this.totalNumPlayers == 1) {
			EndGame (8, true);
		}

		racerEliminated.getVehicle().SetActive(false);
        racerEliminated.setEliminated(true);
    }


    public override void EndGame(int timeMenu, bool finished=false)
    {
        this.gameEnd = true;

        RacerManager.Instance.enableRacers(false);

        StartCoroutine(this.ReturnMenu(timeMenu));
    }
}
