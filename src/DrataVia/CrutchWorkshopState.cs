/*
 * Names workshop states; MaxState, value 3, equals the number of states before it.
 */
namespace DrataVia{
	public enum CrutchWorkshopState{
		Default,
		Hull,
		Sail,
		MaxState
	}
}
