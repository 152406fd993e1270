using System;
using UnityEngine;

[Serializable]
public class TierInfoConsultClassBase
{
    public string id;

    /// <summary>
    /// iOS store product IDs are built by adding this prefix, the app bundle ID followed by a dot,
    /// to the tier ID.
    /// </summary>
    public static string IOSPREFIX = UnityEngine.Application.bundleIdentifier + ".";

    public string StoreOnlineID;
    //Esta variable, si es distinta de -1, informa de cuántas unidades (de un producto no consumible) vienen en este paquete. 
    //La usaremos cuando vendamos packs de "arrastres gratis".
	public int numConsumables = -1;

    public float price;
    public string priceText;

    public int discount;

    public bool serverSeted = false;
    public bool storeSeted= false;

    /// <summary>
    /// The online store ID defaults to the local ID. A price of -1 marks that no price has been
    /// loaded yet.
    /// </summary>
    public TierInfoConsultClassBase(string _id)
    {
        id = _id;
        StoreOnlineID = id;
        price = -1;
    }
}
