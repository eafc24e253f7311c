using UnityEngine;

namespace TapjoyUnity.Internal
{
	/// <summary>
	/// Initializes the necessary components for Tapjoy to work on Unity.
	/// </summary>
	/// <remarks>
	/// If this component is attached to a GameObject in a scene and that
	/// GameObject is persistant, the library should initialize properly.
	/// </remarks>
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		#region Private methods

		// Set up Java ApiSignal method hooks when the component goes live
		void Awake ()
		{
			// Runs in Awake, so the Android bindings exist before other components' Start can call
			// Tapjoy.
			ApiBindingAndroid.Install ();
		}

		#endregion
	}
}
