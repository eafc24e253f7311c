/// <summary>
/// Ad formats FIVE is started with (FiveAdConfig.formats), one for each wrapper class in FiveAdApi.cs.
/// </summary>
public enum FiveAdFormat {
	INTERSTITIAL,
	IN_FEED,
	W320_H180,
	CUSTOM_LAYOUT
}
