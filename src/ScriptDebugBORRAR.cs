using UnityEngine;

public class ScriptDebugBORRAR : MonoBehaviour 
{
  
    public TextMesh iaDifficulty;
    public TextMesh iaValue;

    // Use this for initialization
    void Start()
    {
        // Read once at Start. Later changes in LevelsManager are not shown.
        iaDifficulty.text = LevelsManager.Instance.getIADiffFactor().ToString();
        iaValue.text = LevelsManager.Instance.getIAaddValue().ToString();
    }
	
	// Update is called once per frame
	void Update () 
    {
        
	}
}
