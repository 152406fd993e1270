/*
 * Shows the current tournament's remaining tries as "x" plus the count and animates changes. Start
 * sets the character size to 8 and records the count. Each Update compares the count with the last
 * one; on a change it restarts the animation from size 0 and tints green for a gain or red for a
 * loss. The size then eases toward 7 and the color back toward normal over about one second of
 * unscaled time.
 */
using UnityEngine;

public class WeekendTournamentAttemptsHUD : MonoBehaviour {

    WeekendTournamentManager WTM;
    TextMesh text;

    public float animScale;
    public float timeAnimScale = 1;

    private int prevTries;

    private Color red = new Color(0.6274f, 0.1765f, 0.1647f);
    private Color green = new Color(0.447f, 0.847f, 0.0588f);
    private Color normal = new Color(0.878f, 0.949f, 1f);

    void Awake()
    {
        WTM = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
        text = transform.GetComponent<TextMesh>();
    }

	void Start () {
	    if(WTM.GetCurrentTournament()!=null)
        {
            animScale = 8;
            timeAnimScale = 1;
            gameObject.GetComponent<TextMesh>().characterSize = animScale;
            int remainingTries = WTM.GetCurrentTournament().player.GetRemainingTries();
            text.text = "x" + remainingTries;
            prevTries = remainingTries;
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(WTM.GetCurrentTournament()!=null)
        {
            int remainingTries = WTM.GetCurrentTournament().player.GetRemainingTries(); 

            // Any change restarts the animation; only the tint depends on whether tries went up or
            // down.
            if(prevTries>remainingTries||prevTries<remainingTries)
            {
                animScale = 0;
                timeAnimScale = 0;

                if (prevTries < remainingTries)
                {
                    gameObject.GetComponent<TextMesh>().color = green;
                }
                else if (prevTries > remainingTries)
                {
                    gameObject.GetComponent<TextMesh>().color = red;
                }
            }

            prevTries = remainingTries;

            text.text = "x" +remainingTries;

            // Unscaled time keeps the animation running while the game's time scale is changed or
            // paused.
            timeAnimScale += Time.unscaledDeltaTime;
            timeAnimScale = Mathf.Clamp(timeAnimScale,0,1);

            // Lerping from the current size with a growing factor eases out, and once
            // timeAnimScale reaches 1 the size lands exactly on 7.
            animScale = Mathf.Lerp(animScale, 7, timeAnimScale );
            // The color factor is at most 0.25 per frame, so the tint fades toward normal instead
            // of snapping back.
            gameObject.GetComponent<TextMesh>().color = Color.Lerp(gameObject.GetComponent<TextMesh>().color, normal,timeAnimScale*0.25f);
            gameObject.GetComponent<TextMesh>().characterSize = animScale;

            if(timeAnimScale>=4)
            {
                gameObject.GetComponent<TextMesh>().color = normal;
            }
        }
	}
}
