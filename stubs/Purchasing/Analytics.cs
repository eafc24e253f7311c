// Stand-in for Unity Analytics (UnityEngine.Analytics): a transaction is only logged.
namespace UnityEngine.Analytics {
	public static class Analytics {
		internal static string LastTransaction;

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) {
			LastTransaction = productId + " " + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency;
			Debug.Log("Analytics.Transaction: " + LastTransaction);
		}
	}
}
