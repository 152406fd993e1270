/*
 * Empty behaviour: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class GManager : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {

    }
}
