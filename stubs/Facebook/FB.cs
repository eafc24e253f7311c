// Stand-in for the Facebook SDK for Unity (Facebook.Unity): app events are only logged.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity {
	public static class FB {
		internal static string LastPurchase;

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) {
			LastPurchase = logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency;
			Debug.Log("FB.LogPurchase: " + LastPurchase + (parameters == null ? "" : " (" + parameters.Count + " parameters)"));
		}
	}
}
