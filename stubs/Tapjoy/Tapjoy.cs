// Stand-in for the Tapjoy plugin (TapjoyUnity): no network; the offer wall is cached on request, shown and dismissed at once, and the currency balance is the host's input.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public const string CurrencyName = "points";

		// Host input: points the user has earned on the offer wall and not spent yet.
		public static int HostEarnedPoints;

		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnEarnedCurrency;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		public static bool IsConnected { get; private set; }
		public static bool DebugEnabled { get; private set; }

		static int _lastBalance;

		internal static void Connect()
		{
			IsConnected = true;
			_lastBalance = HostEarnedPoints;
			Debug.Log("[Tapjoy] connected");
			if (OnConnectSuccess != null) OnConnectSuccess();
		}

		public static void SetDebugEnabled(bool enabled)
		{
			DebugEnabled = enabled;
		}

		// Answers at once with the balance; a rise since the last answer is reported as earned first.
		public static void GetCurrencyBalance()
		{
			if (!IsConnected) {
				if (OnGetCurrencyBalanceResponseFailure != null) OnGetCurrencyBalanceResponseFailure("not connected");
				return;
			}
			int balance = HostEarnedPoints;
			if (balance > _lastBalance && OnEarnedCurrency != null) OnEarnedCurrency(CurrencyName, balance - _lastBalance);
			_lastBalance = balance;
			if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CurrencyName, balance);
		}

		public static void SpendCurrency(int amount)
		{
			if (!IsConnected || amount <= 0 || HostEarnedPoints < amount) {
				if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("cannot spend " + amount);
				return;
			}
			HostEarnedPoints -= amount;
			_lastBalance = HostEarnedPoints;
			if (OnSpendCurrencyResponse != null) OnSpendCurrencyResponse(CurrencyName, HostEarnedPoints);
		}
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, string> OnRequestFailure;

		readonly string _name;
		bool _contentReady;

		TJPlacement(string name)
		{
			_name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public void RequestContent()
		{
			if (!Tapjoy.IsConnected) {
				if (OnRequestFailure != null) OnRequestFailure(this, "not connected");
				return;
			}
			_contentReady = true;
		}

		public bool IsContentReady()
		{
			return _contentReady;
		}

		// The wall is shown and the user leaves it at once; the cached content is used up.
		public void ShowContent()
		{
			if (!_contentReady) return;
			_contentReady = false;
			Debug.Log("[Tapjoy] content shown and dismissed: " + _name);
			if (OnContentDismiss != null) OnContentDismiss(this);
		}

		// Nothing stays on screen, so there is nothing to dismiss.
		public static void DismissContent()
		{
		}
	}

	public abstract class TapjoyRuntimeCallbacks
	{
		public abstract string GetFyberUserId();
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		// Before connecting, the plugin asks the game's runtime callbacks (its TapjoyRuntimeCallbacks subclass) for the user id.
		public static void Install()
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.IsSubclassOf(typeof(TapjoyRuntimeCallbacks)) && !t.IsAbstract)
						Debug.Log("[Tapjoy] user id: \"" + ((TapjoyRuntimeCallbacks)Activator.CreateInstance(t)).GetFyberUserId() + "\"");
			Tapjoy.Connect();
		}
	}
}
