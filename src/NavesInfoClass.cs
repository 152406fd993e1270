/*
 * Plain record with a string id, an availability flag and a list of SkinInfoClass skins.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavesInfoClass
{
    public string id;

    public bool avaliable;

	public List<SkinInfoClass> skins;

}
