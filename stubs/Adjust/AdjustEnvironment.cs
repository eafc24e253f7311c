// Stand-in for the Adjust SDK (com.adjust.sdk): only the environment setting the game keeps.
namespace com.adjust.sdk {
	public enum AdjustEnvironment { Sandbox, Production }
}
