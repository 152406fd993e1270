/*
 * One row of the match history: UpdateInfo stores the match, shows the winner or the loser layout,
 * and has that layout's FacebookPic load the rival's picture, nickname and friend icon.
 */
using UnityEngine;

public class HistoryMatchButton : MonoBehaviour
{
    public MatchLeague mymatch;
    public GameObject facebookicon;
    public GameObject playButton;
    public GameObject infoButton;
    public GameObject winner;
    public GameObject winnerGhost;
    public TextMesh winnerPoints;
    public GameObject winnerPhoto;
    public GameObject loser;
    public GameObject loserGhost;
    public GameObject loserPhoto;
    public TextMesh rivalName;
    public TextMesh date;
    public void UpdateInfo(MatchLeague match)
    {
        this.mymatch = match;
        FacebookPic photo;
        // A win shows the score and the info button; a loss shows the play button; both keep the
        // row clickable.
        if (match.win)
        {
            winner.SetActive(true);
            loser.SetActive(false);
            winnerPoints.text = match.score.ToString();
            transform.GetComponent<ButtonScriptQuad>().isButton = true;
            date.text = match.date;
            infoButton.SetActive(true);
            playButton.SetActive(false);
            photo = winnerPhoto.GetComponent<FacebookPic>();
        }
        else
        {
            winner.SetActive(false);
            loser.SetActive(true);
            transform.GetComponent<ButtonScriptQuad>().isButton = true;
            date.text = match.date;
            infoButton.SetActive(false);
            playButton.SetActive(true);
            photo = loserPhoto.GetComponent<FacebookPic>();
        }

        // mymatch is assigned before this call, which matters because FacebookPic can read it back
        // through the label's grandparent; nicktoo true puts the rival's nickname on the label.
        photo.SetFacebookPicFromDB(match.idRival, rivalName, true, facebookicon.transform.gameObject);
    }
}
