/*
 * While the first tutorial is unfinished, a Racer-tagged collider entering this trigger makes the
 * TutorialManager's Tutorial show its jump hint, then deactivates this object so it stops firing.
 */
using UnityEngine;

public class TriggerTutorial : MonoBehaviour {

    public GameObject tutorial;
	// Use this for initialization
	void Start () {
        tutorial = GameObject.Find("TutorialManager");
	}

    void OnTriggerEnter(Collider col)
    {
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial1)
        {
            if (col.tag == "Racer")
            {
                tutorial.GetComponent<Tutorial>().saltoTutorial();
                gameObject.SetActive(false);
            }
        }
       
        
        
     
    }
}
