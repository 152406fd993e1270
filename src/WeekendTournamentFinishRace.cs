/*
 * Switches the tournament finish menu between two layouts by turning child objects on and off by
 * name. The normal state shows the attempts and restart buttons with the time texts; the
 * buy-attempts state shows the video, tokens and pass purchase options with the question texts and
 * hides the rest. Awake finds the children and then starts in the normal state without a new
 * record.
 */
using UnityEngine;

public class WeekendTournamentFinishRace : MonoBehaviour {

    public Transform VideoButton;
    public Transform TokensButton;
    public Transform TournamentPass;
    public Transform AttemptsButton;
    public Transform RestartButton;
    public Transform Texts;
    bool newTime;

	/// <summary>
	/// Children are found by name before SetNormalState runs, and these lookups replace whatever
	/// the public fields held from the inspector.
	/// </summary>
	void Awake () {
        VideoButton = transform.FindChild("VideoButton");
        TokensButton = transform.FindChild("TokensButton");
        TournamentPass = transform.FindChild("WeekendPass");
        AttemptsButton = transform.FindChild("AttemptsWindow");
        RestartButton = transform.FindChild("RestartButton");
        Texts = transform.FindChild("WeekendTournamentFinishMenuQuad");

        SetNormalState();
	}

    public void SetBuyAttemptsState()
    {
        VideoButton.gameObject.SetActive(true);
        TokensButton.gameObject.SetActive(true);
        TournamentPass.gameObject.SetActive(true);
        AttemptsButton.gameObject.SetActive(false);
        RestartButton.gameObject.SetActive(false);

        // Children of Texts are looked up on every call rather than cached.
        Texts.FindChild("Time").gameObject.SetActive(false);
        Texts.FindChild("NTime").gameObject.SetActive(false);
        Texts.FindChild("NewRecord").gameObject.SetActive(false);

        Texts.FindChild("Question1").gameObject.SetActive(true);
        Texts.FindChild("Question2").gameObject.SetActive(true);
    }

    /// <summary>
    /// When b is true the NewRecord text takes the place of Time; NTime stays visible either way.
    /// </summary>
    public void SetNormalState(bool b = false)
    {
        newTime = b;

        VideoButton.gameObject.SetActive(false);
        TokensButton.gameObject.SetActive(false);
        TournamentPass.gameObject.SetActive(false);
        AttemptsButton.gameObject.SetActive(true);
        RestartButton.gameObject.SetActive(true);

        Texts.FindChild("Time").gameObject.SetActive(!newTime);
        Texts.FindChild("NTime").gameObject.SetActive(true);
        Texts.FindChild("NewRecord").gameObject.SetActive(newTime);

        Texts.FindChild("Question1").gameObject.SetActive(false);
        Texts.FindChild("Question2").gameObject.SetActive(false);
    }

    public void UpdateAttemptsValue(int val)
    {

    }

    void Start () 
    {
	
	}
}
