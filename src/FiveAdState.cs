/// <summary>
/// State of one FIVE ad as the Java side reports it: NOT_LOADED -> LOADED -> SHOWING -> CLOSED,
/// or ERROR when a load fails.
/// </summary>
public enum FiveAdState {
	NOT_LOADED,
	LOADED,
	SHOWING,
	CLOSED,
	ERROR
}
