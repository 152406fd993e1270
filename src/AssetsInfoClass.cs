using UnityEngine;

//namespace assets de los objetos de los entornos (cañon, pista de salto, etc)
public class AssetsInfoClass
{
    /// <summary>
    /// Asset availability flag, keyed by id inside its environment.
    /// </summary>
    public int id;

    public bool avaliable;
}
