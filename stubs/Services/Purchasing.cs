// Stand-in for the store behind Unity IAP (namespace UnityEngine.Purchasing). It answers unpaid:
// only a product that a test's own TestPay call paid for is reported paid. Its catalogue gives
// each product's price as the store shows it to the player.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class StoreService
	{
		static readonly List<string> paid = new List<string>();
		static readonly Dictionary<string, string> catalogue = new Dictionary<string, string> {
			{ "UEd", "2,99 €" }, { "TPN", "0,99 €" }, { "packNaves", "1,99 €" }, { "packNaves2", "2,99 €" },
			{ "infiniteEnergy", "3,99 €" }, { "tokensPack", "0,99 €" } };

		/// <summary>The store is set up: the price of each product it sells, by product id.</summary>
		public static void Initialize(Action<Dictionary<string, string>> onInitialized)
		{
			onInitialized(new Dictionary<string, string>(catalogue));
		}

		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			onResult(productId, paid.Contains(productId));
		}

		public static void Restore(Action<string[]> onResult)
		{
			onResult(paid.ToArray());
		}

		// ONLY for a test's own call.
		public static void TestPay(string productId)
		{
			if (!paid.Contains(productId)) paid.Add(productId);
		}

		public static void Reset()
		{
			paid.Clear();
		}
	}
}
