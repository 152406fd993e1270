/*
 * Updates the weekend tournament menu button every frame from the manager's state. With a current
 * tournament it moves title and timer to their first positions, enables the button, counts down to
 * the end, shows a notification when the player has not taken part, hides the clock and shows text
 * 488. Otherwise it uses the second positions, counts down to the next tournament's start or
 * passes -1 when there is none, marks the button inactive, shows the clock and shows text 511. In
 * both cases the prize icon follows the previous tournament's prize_collected.
 */
using UnityEngine;

public class WeekendTournamentButton : MonoBehaviour {

    ButtonScriptQuad title;
    ButtonScriptQuad timer;
    ButtonScriptQuad weekendButton;
    WeekendTournamentManager WTM;

    public TextMesh seconds;
    public TextMesh minutes;
    public TextMesh hours;
    public TextMesh days;
    public GameObject notification;
    public GameObject prizeNotification;
    GameObject clock;

    public TextMesh next;

    /// <summary>
    /// Index 0 is used while a tournament is running and index 1 otherwise; the two components are
    /// two positions, not an x and a y.
    /// </summary>
    public Vector2 posYTitle = new Vector2(0.089f, 0.030f);
    public Vector2 posYTime  = new Vector2(-0.089f, -0.030f);

    void Awake()
    {
        weekendButton = GetComponent<ButtonScriptQuad>();
        WTM = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
        title = transform.FindChild("Title").GetComponent<ButtonScriptQuad>();
        timer = transform.FindChild("Timer").GetComponent<ButtonScriptQuad>();
        clock = transform.FindChild("Timer").FindChild("Clock").gameObject;
        // Replaces any inspector value with the first child of Title/TitleQuad, which must carry a
        // TextMesh.
        next = transform.FindChild("Title").FindChild("TitleQuad").GetChild(0).gameObject.GetComponent<TextMesh>(); 
    }

    void Update()
    {
        if (WTM.GetCurrentTournament() != null)
        {
            title.position.y = posYTitle[0];
            timer.position.y = posYTime[0];

            GetComponent<ButtonScriptQuad>().isButton = true;

            UpdateTimerCurrentTournament();

            if (!WTM.GetCurrentTournament().player.participate)
            {
                notification.SetActive(true);
            }
            else
            {
                notification.SetActive(false);
            }

            weekendButton.isInactive = false;

            // The activeSelf checks avoid calling SetActive every frame when the clock is already
            // in the right state.
            if (clock.activeSelf)
            {
                clock.SetActive(false);
            }

            next.text = LanguageManager.Instance.getText(488).ToUpper();
        }
        else
        {

            notification.SetActive(false);

            title.position.y = posYTitle[1];
            timer.position.y = posYTime[1];

            if (WTM.GetNextTournament() != null)
            {
                UpdateTimerNextTournament();
            }
            else
            {
                Utilities.transformTimeDateFormat2(-1, days, hours, minutes, seconds);
            }

            weekendButton.isInactive = true;

            if (!clock.activeSelf)
            {
                clock.SetActive(true);
            }

            next.text = LanguageManager.Instance.getText(511).ToUpper();
        }

        UpdateCupIcon();
    }

    void UpdateTimerCurrentTournament()
    {
        decimal secondsLeft = System.Convert.ToDecimal(WTM.GetCurrentTournament().GetSecondsToEnd());
        // Zero or a past time becomes -1, the same value passed when there is no next tournament.
        secondsLeft = (secondsLeft <= 0) ? -1 : secondsLeft;

        Utilities.transformTimeDateFormat2(secondsLeft, days, hours, minutes, seconds);
    }

    void UpdateTimerNextTournament()
    {
        decimal secondsLeft = System.Convert.ToDecimal(WTM.GetNextTournament().GetSecondsToStart());
        secondsLeft = (secondsLeft <= 0) ? -1 : secondsLeft;

        Utilities.transformTimeDateFormat2(secondsLeft, days, hours, minutes, seconds);
    }

    void UpdateCupIcon()
    {
        if (WTM.GetPrevTournament() != null)
        {
            int state = WTM.GetPrevTournament().player.prize_collected;

            // Only a prize_collected of 0 shows the icon; the default -1 and any other value hide
            // it.
            switch (state)
            {
                case (0):
                    prizeNotification.SetActive(true);
                    break;
                default:
                    prizeNotification.SetActive(false);
                    break;
            }
        }
        else
        {
            prizeNotification.SetActive(false);
        }
    }
}
