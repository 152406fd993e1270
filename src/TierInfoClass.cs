using UnityEngine;
//PARA GUARDARLO EN LOCAL COMO SALDOS DE USUARIO
public class TierInfoClass
{
	/// <summary>
	/// Price per tier, kept locally as the user's balance.
	/// </summary>
	public string id;
	public int price;
}
