/*
 * Fills the QR screen once at start. QRCreator.execute gets the material of the QRQuad object. The
 * info window gets the circuit name, creator name, five best times and translated environment
 * name, from the CircuitSlot returned by getCircuitSlot(-1) and the current environment.
 */
using UnityEngine;
using System;

public class QRView : MonoBehaviour {
    public GameObject guiQr;
	// Use this for initialization
	void Start ()
    {
        GetComponent<QRCreator>().execute(guiQr.transform.FindChild("QR").FindChild("QRQuad").GetComponent<MeshRenderer>().material);
        // FindChild needs these names, "Rigth" included, to match the hierarchy exactly, or the
        // next call runs on null.
        Transform others = guiQr.transform.FindChild("Rigth").FindChild("InfoWindow").FindChild("InfoWindowQuad");
        CircuitSlot slot = CircuitSlotManager.Instance.getCircuitSlot(-1);
        others.FindChild("CircuitName").GetComponent<TextMesh>().text = slot.getCircuitName();
        others.FindChild("CreatorName").GetComponent<TextMesh>().text = slot.getCreatorName();
        // getBestTimes must hold at least five entries, since indexes 0 to 4 are read.
        String time = Utilities.transformTime(slot.getBestTimes()[0], true);
        others.FindChild("Time1").GetComponent<TextMesh>().text = time;
        time = Utilities.transformTime(slot.getBestTimes()[1], true);
        others.FindChild("Time2").GetComponent<TextMesh>().text = time;
        time = Utilities.transformTime(slot.getBestTimes()[2], true);
        others.FindChild("Time3").GetComponent<TextMesh>().text = time;
        time = Utilities.transformTime(slot.getBestTimes()[3], true);
        others.FindChild("Time4").GetComponent<TextMesh>().text = time;
        time = Utilities.transformTime(slot.getBestTimes()[4], true);
        others.FindChild("Time5").GetComponent<TextMesh>().text = time;
       

        String nameEnv = LanguageManager.Instance.translateEnvironment(EnvironmentsManager.Instance.getEnvironment().getName().ToUpper());


        others.FindChild("EnvName").GetComponent<TextMesh>().text = nameEnv;
    }
}
