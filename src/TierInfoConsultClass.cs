/*
 * Plain record of a tier entry: id, type, tier, profile type, price type and integer price.
 */
using UnityEngine;

public class TierInfoConsultClass
{
	public string id;

	public string type;
	public string tier;
	public string profileType;

	public string priceType;
	public int price;
}
