using UnityEngine;

/// <summary>
/// The price window of the ship hangar: shows the price the selected ship or skin costs.
/// </summary>
public class PriceNavesInfo : MonoBehaviour {

	public string price = string.Empty;
	public TextMesh priceText;

	void Update()
	{
		priceText.text = price;
	}
}
