using UnityEngine;
using System.Collections.Generic;

//namespace assets de los entornos (pistas, etc)
public class  EnvironmentsInfoClass
{
    /// <summary>
    /// Each environment holds its own list of assets. The list may be null when it is not filled
    /// in.
    /// </summary>
    public int id;

    public bool avaliable;

    public List<AssetsInfoClass> assets;
}
