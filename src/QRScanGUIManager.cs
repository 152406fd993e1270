/*
 * Drives the scan result screen. Once the CosmicChallengeBarController on the same object has a
 * non-empty final string, it fills the creator, circuit and three time labels from the shared
 * QRUtilitiesManager. It reveals the times halfway through timeToLeave, then stops the decoder
 * camera and requests the "SlotView" scene.
 */
using UnityEngine;

public class QRScanGUIManager : MonoBehaviour
{
    public GameObject searching;
    public GameObject loading;
    public GameObject loadingPoints;
    public GameObject creator;
    public GameObject circuit;
    public GameObject[] times;
    public QRCameraRotation cameraRotation;
    public GameObject background;
    CosmicChallengeBarController info;

    public float timeToLeave;
    float time;
    QRUtilitiesManager qrUtil;

    bool changing;

    // Use this for initialization
    void Start ()
    {
        info = this.transform.GetComponent<CosmicChallengeBarController>();
        qrUtil = QRUtilitiesManager.Instance;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (info.final != string.Empty)
        {
            // time is exactly zero only on the first frame with a result, since each such frame
            // then adds Time.deltaTime, so this setup runs once.
            if (time == 0)
            {
                string circName = qrUtil.cname;
                string creatorName = qrUtil.rname;

                // This local shadows the times field, which holds the label objects and needs at
                // least three entries.
                string[] times = new string[3];

                for (int i = 0; i < 3; i++)
                {
                    if (qrUtil.times.Count > i)
                        times[i] = Utilities.transformTime(qrUtil.times[i], true);
                    else
                        times[i] = "--/--/--";
                }

                cameraRotation.enabled = false;
                background.SetActive(true);
                searching.GetComponent<points>().end = true;
                loading.SetActive(true);
                loadingPoints.SetActive(true);
                loadingPoints.GetComponent<points>().loop = false;
                creator.SetActive(true);
                circuit.SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    this.times[i].SetActive(true);
                }
                creator.GetComponent<stringAnimation>().find = true;
                circuit.GetComponent<stringAnimation>().find = true;
                creator.GetComponent<stringAnimation>().setTargetText(creatorName);
                circuit.GetComponent<stringAnimation>().setTargetText(circName);

                for (int i = 0; i < 3; i++)
                {
                    this.times[i].GetComponent<stringAnimation>().setTargetText(times[i]);
                }
            }

            if (time >= timeToLeave * 0.5f)
            {
                for (int i = 0; i < 3; i++)
                {
                    this.times[i].GetComponent<stringAnimation>().find = true;
                }
            }

            time += Time.deltaTime;
        }

        // This check sits outside the result block, so a timeToLeave of zero or less fires it with
        // no result. changing keeps the scene change from being requested again on later frames.
        if (time >= timeToLeave && !changing)
        {   
            GameObject.Find("Decoder").GetComponent<CosmicChallengeBarController>().cameraTexture.Stop();
            SceneManager.Instance.changeScene("SlotView");
            changing = true;
        }
	}
}
