/*
 * Plain record pairing a skin's string id with an availability flag.
 */
using UnityEngine;
public class SkinInfoClass
{
    public string id;
    
    public bool avaliable;
}
