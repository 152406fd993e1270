/*
 * Shows on each track button of the Galeria component how many of that piece the user has,
 * refreshing every frame, and blanks the counts when the editor is infinite.
 */
using UnityEngine;
using System.Collections.Generic;
public class PiezasDisponibles : MonoBehaviour
{

    public int[] piezasDisponibles;
    public List<GameObject> piezas;


    // Use this for initialization
    void Start()
    {
        piezas = GetComponent<Galeria>().TrackButtons;
        // Sized once from the button list; each button's GameObject name is the key for the user's
        // track count.
        piezasDisponibles = new int[piezas.Count];
        for (int i = 0; i < piezas.Count; i++)
        {
            piezasDisponibles[i] = UserInfoManager.Instance.GetTrack(piezas[i].name).num;

          
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < piezas.Count; i++)
        {
            if (UserInfoManager.Instance.GetStatsInfo().infiniteEditor)
            {
                piezas[i].GetComponent<ButtonScript>().text = string.Empty;
            }
            else
            {
                piezasDisponibles[i] = UserInfoManager.Instance.GetTrack(piezas[i].name).num;
                piezas[i].GetComponent<ButtonScript>().text = piezasDisponibles[i].ToString();
            }


        }
    }
}
