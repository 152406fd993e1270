// Stand-in for the store behind Unity IAP (namespace UnityEngine.Purchasing). It answers unpaid:
// only a product that a test's own TestPay call paid for is reported paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class StoreService
	{
		static readonly List<string> paid = new List<string>();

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
