using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// The store side of the purchases, on the "UserInfoManager" object: at start it sets up the store
/// and gives each store tier the price the store shows (priceText, storeSeted); it asks the store
/// for the product of a store tier (its StoreOnlineID) and hands each product the store answers as paid
/// to UserInfoManager.PurchaseConfirmed, by tier id. A paid product is kept here until it has
/// been given; the weekend pass stays pending until the tournament server has added its attempts.
/// </summary>
public class Purchaser : MonoBehaviour
{
	private List<string> paidProducts = new List<string>();

	void Start()
	{
		StoreService.Initialize(prices => {
			foreach (TierInfoConsultClassBase tier in UserInfoManager.Instance.tierInfoOnlineStore.Values){
				if (prices.ContainsKey(tier.StoreOnlineID)){
					tier.priceText = prices[tier.StoreOnlineID];
					tier.storeSeted = true;
				}
			}
		});
	}

	public void BuyProductID(TierInfoConsultClassBase tier)
	{
		StoreService.Purchase(tier.StoreOnlineID, (productId, paid) => {
			if (paid){
				paidProducts.Add(tier.id);
				UserInfoManager.Instance.PurchaseConfirmed(tier.id, false);
			}
			UserInfoManager.Instance.PurchaseFinished();
		});
	}

	public void RestorePurchases()
	{
		StoreService.Restore(productIds => {
			foreach (string productId in productIds){
				foreach (TierInfoConsultClassBase tier in new List<TierInfoConsultClassBase>(UserInfoManager.Instance.tierInfoOnlineStore.Values)){
					if (tier.StoreOnlineID == productId){
						paidProducts.Add(tier.id);
						UserInfoManager.Instance.PurchaseConfirmed(tier.id, true);
					}
				}
			}
			UserInfoManager.Instance.PurchaseFinished();
		});
	}

	public bool isPaid(string id)
	{
		return paidProducts.Contains(id);
	}

	public void delivered(string id)
	{
		paidProducts.Remove(id);
	}

	/// <summary>
	/// The tournament server has added the attempts of the paid weekend pass: it is delivered.
	/// </summary>
	public void verifyPendingWeekendTournamentPassN()
	{
		delivered("TPN");
	}
}
