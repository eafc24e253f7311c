using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// Extends Tapjoy callbacks.
	/// </summary>
	/// <remarks>
	/// This is an example of how to use Tapjoy callbacks in a Unity app.
	/// </remarks>
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		/// <summary>
		/// The user ID set for Fyber SDK.
		/// </summary>
		/// <returns>The Fyber user ID.</returns>
		public override string GetFyberUserId()
		{
			// This sample always returns an empty ID; a subclass of TapjoyRuntimeCallbacks
			// supplies its own.
			return string.Empty;
		}
	}
}
