/*
 * Spins two lens quads in opposite directions, one at 500 and one at 200 angle units per second,
 * and reverses each one after its own random interval.
 */
using UnityEngine;

public class QRCameraRotation : MonoBehaviour
{

    public ButtonScriptQuad lenteRot1;
    public ButtonScriptQuad lenteRot2;

    private float timer;
    private float timer2;

    private float limit1;
    private float limit2;

    private bool bChange;
    private bool bChange2;


    void Start()
    {
        // Random.Range with ints excludes 300, so each interval runs from 0 to 2.99 seconds; a 0
        // makes the direction flip on the next frame.
        limit1 = Random.Range(0, 300) * 0.01f;
        limit2 = Random.Range(0, 300) * 0.01f;
    }

    //Actualizacion de las posiciones en cada frame
    void Update()
    {
        timer += Time.deltaTime;
        timer2 += Time.deltaTime;
        if (!bChange)
        {
            lenteRot1.angle += Time.deltaTime * 500f;
        }
        else
        {
            lenteRot1.angle -= Time.deltaTime * 500f;
        }

        if (!bChange2)
        {
            lenteRot2.angle -= Time.deltaTime * 200f;
        }
        else
        {
            lenteRot2.angle += Time.deltaTime * 200f;
        }
        if (timer >= limit1)
        {
            bChange = !bChange;
            timer = 0f;
            limit1 = Random.Range(0, 300) * 0.01f;
        }
        if (timer2 >= limit2)
        {
            bChange2 = !bChange2;
            timer2 = 0f;
            limit2 = Random.Range(0, 300) * 0.01f;
        }
    }
}
