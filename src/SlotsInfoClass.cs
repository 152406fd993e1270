/*
 * Plain record of a slot: integer id, availability flag and a state string.
 */
using UnityEngine;

public class SlotsInfoClass
{
    public int id;

    public bool avaliable;

    public string state;
}
