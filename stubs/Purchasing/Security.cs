// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and its tangle key classes: checks the local store's HMAC signature and bundle id.
using System;
using System.Text;
using System.Text.Json;
using System.Security.Cryptography;

public class GooglePlayTangle {
	static readonly byte[] key = Encoding.ASCII.GetBytes("stand-in google play store signing key");
	public static byte[] Data() { return (byte[])key.Clone(); }
}

public class AppleTangle {
	static readonly byte[] key = Encoding.ASCII.GetBytes("stand-in app store signing key");
	public static byte[] Data() { return (byte[])key.Clone(); }
}

namespace UnityEngine.Purchasing.Security {
	public class IAPSecurityException : Exception {
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt {
		string productID { get; }
		string transactionID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt {
		public string productID { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt {
		public string productID { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class CrossPlatformValidator {
		readonly byte[] googleKey;
		readonly string bundleId;

		/// <summary>
		/// appleRootCert is ignored here; Unity's validator uses it to check App Store receipts,
		/// which this stub turns away at the store check below.
		/// </summary>
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) {
			googleKey = googlePublicKey;
			bundleId = appBundleId ?? "";
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt) {
			string payload, signature;
			try {
				using (JsonDocument doc = JsonDocument.Parse(unityIAPReceipt ?? "")) {
					JsonElement r = doc.RootElement;
					if (r.GetProperty("Store").GetString() != "GooglePlay") throw new IAPSecurityException("Unsupported store");
					payload = r.GetProperty("Payload").GetString();
					signature = r.GetProperty("Signature").GetString();
				}
				// An HMAC-SHA256 of the payload, keyed with the Google key bytes, takes the place
				// of Unity's RSA signature check against the Play public key.
				byte[] expected = HMACSHA256.HashData(googleKey, Encoding.UTF8.GetBytes(payload));
				if (!CryptographicOperations.FixedTimeEquals(expected, Convert.FromBase64String(signature)))
					throw new IAPSecurityException("Invalid signature");
				using (JsonDocument doc = JsonDocument.Parse(payload)) {
					JsonElement p = doc.RootElement;
					string package = p.GetProperty("packageName").GetString();
					if (package != bundleId) throw new IAPSecurityException("Bundle id mismatch");
					return new IPurchaseReceipt[] { new GooglePlayReceipt {
						productID = p.GetProperty("productId").GetString(),
						transactionID = p.GetProperty("orderId").GetString() } };
				}
			} catch (IAPSecurityException) {
				throw;
			} catch (Exception e) {
				throw new IAPSecurityException("Invalid receipt data: " + e.Message);
			}
		}
	}
}
