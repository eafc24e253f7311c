namespace CTMOBFIVEInterface {
	/// <summary>
	/// Why a FIVE ad failed, as the Java side names it in its error event.
	/// </summary>
	public enum FiveAdErrorCode {
		NETWORK_ERROR,
		NO_CACHED_AD,
		NO_FILL,
		BAD_APP_ID,
		STORAGE_ERROR,
		INTERNAL_ERROR,
		UNSUPPORTED_OS_VERSION,
		INVALID_STATE,
		BAD_SLOT_ID,
		SUPPRESSED
	}
}
