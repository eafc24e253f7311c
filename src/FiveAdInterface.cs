namespace CTMOBFIVEInterface {
	/// <summary>
	/// The ad a FiveAdListener event is about.
	/// </summary>
	public interface FiveAdInterface {
		string GetSlotId();
		FiveAdState GetState();
	}
}
