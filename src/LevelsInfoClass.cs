/*
 * Plain record of a level entry: string id, position and a float time record.
 */
using UnityEngine;

public class LevelsInfoClass
{
    public string id;

    public int pos;

    public float timeRecord;
}
