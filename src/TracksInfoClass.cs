using UnityEngine;

public class TracksInfoClass
{
    /// <summary>
    /// String id; num is the number used for records.
    /// </summary>
    public string id;

    public bool avaliable;

    //Número de carrera, para guard en los records de las partidas personalizadas
    public int num;
}
